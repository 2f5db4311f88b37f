/*
 * Holds a single shared static float, Value, starting at 0.
 */
using UnityEngine;

public class BrakeArea : MonoBehaviour {

	public static float Value = 0;
}
