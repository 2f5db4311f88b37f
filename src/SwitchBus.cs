/*
 * PageUp and PageDown step through the buses, wrapping at both ends; only the selected bus reads
 * user input, and the camera orbits it.
 */
using UnityEngine;

public class SwitchBus : MonoBehaviour
{
	public CarControl[] Busses;
	public CameraRotateAround Around;

	protected int currentBus;

	// Use this for initialization
	void Start ( )
	{

	}

	// Update is called once per frame
	void Update ( )
	{
		if ( Input.GetKeyDown(KeyCode.PageUp) )
		{
			Busses[currentBus].readUserInput = false;
			// With three buses, index 2 wraps forward to 0.
			if ( currentBus == Busses.Length-1 )
			{
				currentBus = 0;
			}
			else
			{
				currentBus++;
			}
			Busses[currentBus].readUserInput = true;
			Around.around = Busses[currentBus].transform;
		}
		if ( Input.GetKeyDown(KeyCode.PageDown) )
		{
			Busses[currentBus].readUserInput = false;
			if ( currentBus == 0 )
			{
				currentBus = Busses.Length-1;
			}
			else
			{
				currentBus--;
			}
			Busses[currentBus].readUserInput = true;
			Around.around = Busses[currentBus].transform;
		}
	}
}
