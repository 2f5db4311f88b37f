using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance holds every active Interpolator.
/// </summary>
public class InterpolationUpdater : MonoBehaviour {
	
	public List<Interpolator> Interpolaters = new List<Interpolator>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Unscaled time keeps tweens moving while Time.timeScale is 0.
		float deltaTime = Time.unscaledDeltaTime;
		
		for(int i=0;i<Interpolaters.Count;i++)
		{
			// A false return means the item removed itself, so i-- revisits the index now held by
			// the next item.
			if(!Interpolaters[i].Update(deltaTime))
				i--;
		}
	}
}
