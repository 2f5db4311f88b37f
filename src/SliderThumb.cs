/*
 * Drags a slider thumb. While Selected is true, each frame converts the mouse position through the
 * nearest ancestor camera into a slider value, and releasing the left button ends the drag.
 */
using UnityEngine;

public class SliderThumb : MonoBehaviour {
	public Slider Slider;
	
	protected bool _Selected;
	public bool Selected {
		set {
			if (value) {
				Vector3 input = GUICamera.ScreenToWorldPoint(Input.mousePosition);
				Vector3 pointer = input - Slider.transform.position;
				
				// The stored offset keeps the thumb where it was grabbed relative to the pointer,
				// instead of snapping to the pointer.
				GrabOffset = transform.localPosition - pointer;
			}
			_Selected = value;
		}
	}
	protected Camera GUICamera;
	
	protected Vector3 GrabOffset = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		Transform ancestor = transform;
		while ((ancestor = ancestor.parent) != null) {
			if (ancestor.camera != null) {
				GUICamera = ancestor.camera;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (_Selected) {
			// Update value
			Vector3 input = GUICamera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 thisPosition = input - Slider.transform.position + GrabOffset;
			// This inverts Slider.UpdateThumb; the setter clamps, so dragging past either end pins
			// the value.
			Slider.Value = Slider.MinValue + ((thisPosition.x - Slider.MinX) / (Slider.MaxX - Slider.MinX)) * (Slider.MaxValue - Slider.MinValue);
			
			if (Input.GetMouseButtonUp(0)) {
				Selected = false;
			}
		}
	}
}
