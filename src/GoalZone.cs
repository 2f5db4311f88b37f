/*
 * Tracks which colliders named with a "Pivot" prefix are currently inside this trigger, and tests
 * whether a car sits in the goal with its rear wheels in and its front wheels out. Start publishes
 * the object as the static Instance and calls Reset, which derives a ground-plane rectangle from
 * the box collider. IsInside then checks each tracked wheel's x and z against that rectangle, so
 * Reset must run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalZone : MonoBehaviour
{

	public bool IsReverse;
	public static GoalZone Instance;

	private Bounds RearBounds;
	private Rect RearRect;
	

	protected List<Transform> Wheels = new List<Transform>();
	
	void OnTriggerEnter(Collider c) {
		if(c.name.StartsWith("Pivot")) {
			Wheels.Add(c.transform);
			Debug.Log("WHEEL ENTERED");
		}
	}
	void OnTriggerExit(Collider c) {
		if(c.name.StartsWith("Pivot")) {
			Wheels.Remove(c.transform);
		}
	}
	
	public bool IsInside() {
		var rearInside = true;
		var frontOutside = true;
		
		// Any count other than exactly four tracked wheels returns false without checking
		// positions.
		if(Wheels.Count == 4) {
			foreach(Transform wheel in Wheels) {
				// Names containing "_F" count as front wheels, and every other tracked wheel
				// counts as rear.
				if(wheel.name.Contains("_F")) {
					// Height is dropped, so the test runs on the ground plane.
					Vector2 p = new Vector2(wheel.transform.position.x, wheel.transform.position.z);
					
					if(RearRect.Contains(p)) {
						Debug.DrawLine(wheel.transform.position, wheel.transform.position + new Vector3(0, 10, 0), Color.red, 0.5F);
						frontOutside = false;
					} else {
						Debug.DrawLine(wheel.transform.position, wheel.transform.position + new Vector3(0, 10, 0), Color.green, 0.5F);
					}
				} else {
					Vector2 p = new Vector2(wheel.transform.position.x, wheel.transform.position.z);
					
					if(!RearRect.Contains(p)) {
						Debug.DrawLine(wheel.transform.position, wheel.transform.position + new Vector3(0, 10, 0), Color.red, 0.5F);
						rearInside = false;
					} else {
						Debug.DrawLine(wheel.transform.position, wheel.transform.position + new Vector3(0, 10, 0), Color.green, 0.5F);
					}
				}
			}
			
			if(rearInside && frontOutside) {
				return true;
			}
		}
		
		return false;
	}
	void Update () {
	
	}
	
	public void Reset() {
		// The cast requires the attached collider to be a BoxCollider.
		Vector3 halfSize = ((BoxCollider)collider).size / 2;
		RearBounds  = new Bounds(transform.position + transform.rotation * new Vector3(0, 0, (halfSize.z / 2) + 1) + new Vector3(0, halfSize.y, 0), transform.rotation * new Vector3((halfSize.x * 2)+1, 0, halfSize.z + 1) + new Vector3(0, halfSize.y * 2, 0));
		RearRect = new Rect(RearBounds.min.x, RearBounds.min.z, RearBounds.size.x, RearBounds.size.z);
		// Rotating the size vector can make a width negative, so the rectangle is flipped to a
		// positive size starting from its lower corner.
		if(RearRect.size.x < 0) {
			RearRect.position = new Vector2(RearRect.position.x + RearRect.size.x, RearRect.position.y);
			RearRect.size = new Vector2(-RearRect.size.x, RearRect.size.y);
		}
		if(RearRect.size.y < 0) {
			RearRect.position = new Vector2(RearRect.position.x, RearRect.position.y + RearRect.size.y);
			RearRect.size = new Vector2(RearRect.size.x, -RearRect.size.y);
		}
	}
	
	void Start() {
		GoalZone.Instance = this;
		Reset();
	}
}
