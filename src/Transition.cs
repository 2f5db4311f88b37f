/*
 * Maps normalized progress in 0..1 to an eased output for tweens. A Transition is either a
 * built-in formula chosen by Type together with an Ease mode, or a Unity AnimationCurve. The
 * static presets provide a shared instance for each formula and ease. GetValue turns the ease-in
 * formula into ease-out and ease-in-out by mirroring the input before the formula and the output
 * after it.
 */
using UnityEngine;

public class Transition 
{
	public const int TYPE_LINEAR = 0;
	public const int TYPE_POW = 1;
	public const int TYPE_EXPO = 2;
	public const int TYPE_CIRC = 3;
	public const int TYPE_SINE = 4;
	public const int TYPE_BACK = 5;
	public const int TYPE_BOUNCE = 6;
	public const int TYPE_ELASTIC = 7;
	public const int TYPE_QUAD = 8;
	public const int TYPE_CUBIC = 9;
	public const int TYPE_QUART = 10;
	public const int TYPE_QUINT = 11;
	
	public const int EASEIN = 0;
	public const int EASEOUT = 1;
	public const int EASEINOUT = 2;
	
	/// <summary>
	/// Set only by the AnimationCurve constructor. In that case Ease is ignored and Curve.Evaluate
	/// alone produces the result.
	/// </summary>
	public const int TYPE_CURVE = 100;
	
	protected AnimationCurve Curve;
	
	public int Type = TYPE_LINEAR;
	public int Ease = EASEIN;
	
	public Transition(int type, int ease = EASEIN)
	{
		this.Type = type;
		this.Ease = ease;
	}
	
	public Transition(AnimationCurve Curve)
	{
		this.Curve = Curve;
		this.Type = TYPE_CURVE;
	}
	
	/// <summary>
	/// These are shared instances, and Type and Ease are public, so changing a field on a preset
	/// changes it for every tween that uses that preset.
	/// </summary>
	public static Transition 	LINEAR = new Transition(Transition.TYPE_LINEAR, Transition.EASEIN),
							POW_EASEIN = new Transition(Transition.TYPE_POW, Transition.EASEIN), 
							POW_EASEOUT = new Transition(Transition.TYPE_POW, Transition.EASEOUT), 
							POW_EASEINOUT = new Transition(Transition.TYPE_POW, Transition.EASEINOUT),
							EXPO_EASEIN = new Transition(Transition.TYPE_EXPO, Transition.EASEIN), 
							EXPO_EASEOUT = new Transition(Transition.TYPE_EXPO, Transition.EASEOUT), 
							EXPO_EASEINOUT = new Transition(Transition.TYPE_EXPO, Transition.EASEINOUT),
							CIRC_EASEIN = new Transition(Transition.TYPE_CIRC, Transition.EASEIN), 
							CIRC_EASEOUT = new Transition(Transition.TYPE_CIRC, Transition.EASEOUT), 
							CIRC_EASEINOUT = new Transition(Transition.TYPE_CIRC, Transition.EASEINOUT),
							SINE_EASEIN = new Transition(Transition.TYPE_SINE, Transition.EASEIN), 
							SINE_EASEOUT = new Transition(Transition.TYPE_SINE, Transition.EASEOUT), 
							SINE_EASEINOUT = new Transition(Transition.TYPE_SINE, Transition.EASEINOUT),
							BACK_EASEIN = new Transition(Transition.TYPE_BACK, Transition.EASEIN), 
							BACK_EASEOUT = new Transition(Transition.TYPE_BACK, Transition.EASEOUT), 
							BACK_EASEINOUT = new Transition(Transition.TYPE_BACK, Transition.EASEINOUT),
							BOUNCE_EASEIN = new Transition(Transition.TYPE_BOUNCE, Transition.EASEIN), 
							BOUNCE_EASEOUT = new Transition(Transition.TYPE_BOUNCE, Transition.EASEOUT), 
							BOUNCE_EASEINOUT = new Transition(Transition.TYPE_BOUNCE, Transition.EASEINOUT),
							ELASTIC_EASEIN = new Transition(Transition.TYPE_ELASTIC, Transition.EASEIN), 
							ELASTIC_EASEOUT = new Transition(Transition.TYPE_ELASTIC, Transition.EASEOUT), 
							ELASTIC_EASEINOUT = new Transition(Transition.TYPE_ELASTIC, Transition.EASEINOUT),
							QUAD_EASEIN = new Transition(Transition.TYPE_QUAD, Transition.EASEIN), 
							QUAD_EASEOUT = new Transition(Transition.TYPE_QUAD, Transition.EASEOUT), 
							QUAD_EASEINOUT = new Transition(Transition.TYPE_QUAD, Transition.EASEINOUT),
							CUBIC_EASEIN = new Transition(Transition.TYPE_CUBIC, Transition.EASEIN), 
							CUBIC_EASEOUT = new Transition(Transition.TYPE_CUBIC, Transition.EASEOUT), 
							CUBIC_EASEINOUT = new Transition(Transition.TYPE_CUBIC, Transition.EASEINOUT),
							QUART_EASEIN = new Transition(Transition.TYPE_QUART, Transition.EASEIN), 
							QUART_EASEOUT = new Transition(Transition.TYPE_QUART, Transition.EASEOUT), 
							QUART_EASEINOUT = new Transition(Transition.TYPE_QUART, Transition.EASEINOUT),
							QUINT_EASEIN = new Transition(Transition.TYPE_QUINT, Transition.EASEIN), 
							QUINT_EASEOUT = new Transition(Transition.TYPE_QUINT, Transition.EASEOUT), 
							QUINT_EASEINOUT = new Transition(Transition.TYPE_QUINT, Transition.EASEINOUT);
														
	
	public float GetValue(float phase)
	{
		if(Type == TYPE_CURVE)
		{
			return Curve.Evaluate(phase);
		}
		else
		{
			float value = phase;
			
			// Ease-out runs the formula on 1 − phase and returns 1 minus the result. For QUAD at
			// phase 0.25 this gives 1 − 0.75² = 0.4375.
			if(Ease == EASEOUT)
				value = 1 - phase;
			
			// Ease-in-out folds the input into a climb to 1 at the midpoint: phase 0.25 gives 0.5,
			// and phase 0.75 also gives 0.5. After the formula, the first half is halved and the
			// second half is mirrored, so QUAD at phase 0.75 gives 1 − 0.25/2 = 0.875.
			if(Ease == EASEINOUT)
			{
				if(phase <= .5f)
					value = phase * 2;
				else
					value = 2 * (1 - phase);
			}
				
			// LINEAR, and any Type not listed below, leaves value unchanged, so only the ease
			// mirroring applies.
			switch(Type)
			{
				case Transition.TYPE_POW:
					value = Mathf.Pow(value, 6);
					break;
				case Transition.TYPE_EXPO:
					value = Mathf.Pow(2, 8 * (value - 1));
					break;
				case Transition.TYPE_CIRC:
					value = 1 - Mathf.Sin(Mathf.Acos(value));
					break;
				case Transition.TYPE_SINE:
					value = 1 - Mathf.Cos(value * Mathf.PI / 2);
					break;
				case Transition.TYPE_BACK:
					// The constant 1.618 controls the overshoot below 0 early on. For example, v =
					// 0.3 gives 0.09 × (2.618 × 0.3 − 1.618) ≈ −0.075.
					value = Mathf.Pow(value, 2) * ((1.618f + 1) * value - 1.618f);
					break;
				case Transition.TYPE_ELASTIC:
					float s = value - 1;
					value = s;
					// With s = v − 1, v = 1 gives 1 × cos(0) = 1, and earlier values oscillate
					// inside an envelope of 2^(10s).
					value = Mathf.Pow(2, 10 * (s)) * Mathf.Cos(20 * value * Mathf.PI * 1 / (3));
					break;
				case Transition.TYPE_QUAD:
					value = Mathf.Pow(value, 2);
					break;
				case Transition.TYPE_CUBIC:
					value = Mathf.Pow(value, 3);
					break;
				case Transition.TYPE_QUART:
					value = Mathf.Pow(value, 4);
					break;
				case Transition.TYPE_QUINT:
					value = Mathf.Pow(value, 5);
					break;
				case Transition.TYPE_BOUNCE:
					float bounce = 0;
					float n = 0;
					float d = 1;
					while(true)
					{
						// Each pass lowers the threshold (7 − 4n)/11, with n going 0, 1, 1.5, 1.75
						// while d halves, and each segment is a parabola that peaks at d².
						// Example: v = 0.8 passes at n = 0, giving 1 − ((11 − 8.8)/4)² = 0.6975. v
						// = 0 passes at n = 1.75 and gives 0.
						if( value >= (7 - 4 *n)/11 )
						{
							bounce = d * d - Mathf.Pow(( 11 - 6 * n - 11 *value)/4,2);
							break;
						}
						n += d;
						d /= 2;
					}
					value = bounce;
					break;
			}

			if(Ease == EASEOUT)
				return 1 - value;

			if(Ease == EASEINOUT)
			{
				if(phase <= .5f)
					return value / 2;
				else
					return 1 - value / 2;
			}
			
			return value;
		}
	}
}
