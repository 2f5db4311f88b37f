/*
 * Holds a list of materials; Start and Update do nothing.
 */
using UnityEngine;

public class CarColor : MonoBehaviour 
{
	public Material[] colors;
	
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
