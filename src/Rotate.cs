using UnityEngine;

public class Rotate : MonoBehaviour
{
	protected float rotation;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.rotation = Quaternion.AngleAxis(rotation,new Vector3(0,1,0));
		// Turns 40 degrees per second using unscaled time, so it keeps spinning when timeScale is
		// 0.
		rotation += Time.unscaledDeltaTime*40;
	}
}
