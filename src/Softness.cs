using UnityEngine;

/// <summary>
/// Holds only a value for other scripts to read and has no behaviour of its own.
/// </summary>
public class Softness : MonoBehaviour
{
	public float DamageReduction;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
