using UnityEngine;

public class TrafficWaypoint : MonoBehaviour {

	public bool StartingPoint = false;
	/// <summary>
	/// Onward links; a car picks one at random, so it needs at least one.
	/// </summary>
	public System.Collections.Generic.List<TrafficWaypoint> Connections = new System.Collections.Generic.List<TrafficWaypoint>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
