/*
 * Horizontal slider whose Value is clamped to MinValue..MaxValue and mapped linearly onto the
 * first child's SliderThumb, between local x MinX and MaxX.
 */
using UnityEngine;

public class Slider : MonoBehaviour {
	protected SliderThumb thumb;
	
	public delegate void ValueChanged(float value);
	public ValueChanged OnValueChanged;
	
	public float MinX;
	
	public float MaxX = 11.68f;
	
	public float MinValue;
	public float MaxValue;
	
	[SerializeField]
	protected float _Value;
	
	public float Value {
		set {
			_Value = value;
			
			if (_Value < MinValue) _Value = MinValue;
			if (_Value > MaxValue) _Value = MaxValue;
			
			// Listeners receive the clamped value.
			if (OnValueChanged != null) OnValueChanged(_Value);
			
			UpdateThumb();
		}
		get {
			return _Value;
		}
	}
	
	// Use this for initialization
	void Start () {
		thumb = transform.GetChild(0).GetComponent<SliderThumb>();
		thumb.Slider = this;
		
		UpdateThumb();
	}
	
	/// <summary>
	/// For example, MinX 0, MaxX 11.68, a range of 0 to 1 and a value of 0.25 place the thumb at x
	/// 2.92.
	/// </summary>
	public void UpdateThumb() {
		if (thumb != null) {
			thumb.transform.localPosition = new Vector3(MinX + (_Value - MinValue) / (MaxValue - MinValue) * (MaxX - MinX), thumb.transform.localPosition.y, thumb.transform.localPosition.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
