/*
 * Tweens one float from a start value over a duration, shaping progress with a Transition. To
 * registers the instance with a single lazily created static InterpolationUpdater, which calls
 * Update every frame with unscaled time. Update fires OnUpdate each step and OnComplete at the
 * end, then unregisters itself on the next call. Set jumps to a value at once, and Stop halts
 * where the value is; neither of them fires OnComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class Interpolator 
{
	public delegate void Complete(float value);

	public delegate void _Update(float value);
	
	protected static InterpolationUpdater InterpolationUpdater;
	
	public float value = 0;
	
	protected float change = 0;
	protected float lastDeltaTime = 0;
	
	protected float time = 0;
	protected float start = 0;
	
	public float phase = 0;
	
	public bool running = false;
	
	public Transition transition = Transition.LINEAR;

	public _Update OnUpdate;
	
	public Complete OnComplete;
	
	public Interpolator(){}
	
	public Interpolator(Transition transition)
	{
		this.transition = transition;
	}
	
	public float nextValue
	{
		get
		{
			return GetValueIn(lastDeltaTime);
		}
	}
	
	/// <summary>
	/// Predicts the value deltaTime ahead without changing any state, and clamps the phase at 1.
	/// While no tween is running (time is 0), it returns the current value.
	/// </summary>
	public float GetValueIn(float deltaTime)
	{
		if(time == 0) return value;
		
		float predictedPhase = phase + deltaTime / time;
		if(predictedPhase > 1) predictedPhase = 1;
		
		return start + transition.GetValue(predictedPhase) * change;
	}
	
	protected bool Added = false;

	protected void AddToList()
	{
		// A scene load that destroyed the updater also dropped this tween from its list.
		if(Added && InterpolationUpdater != null && InterpolationUpdater.Interpolaters.Contains(this))
			return;
		
		if(InterpolationUpdater == null)
		{
			InterpolationUpdater = new GameObject("InterpolationUpdater").AddComponent<InterpolationUpdater>();
		}
		
		InterpolationUpdater.GetComponent<InterpolationUpdater>().Interpolaters.Add(this);
		Added = true;
	}
	
	public void Stop()
	{
		running = false;
		time = 0;
		RemoveFromList();
	}
	
	protected void RemoveFromList()
	{
		if(InterpolationUpdater == null)
		{
			InterpolationUpdater = new GameObject("InterpolationUpdater").AddComponent<InterpolationUpdater>();
		}
		
		InterpolationUpdater.GetComponent<InterpolationUpdater>().Interpolaters.Remove(this);
		Added = false;
	}
	
	public void To(float from, float to, float time)
	{
		AddToList();
		
		start = from;
		// A duration of 0 finishes on the next update.
		this.time = time == 0 ? float.Epsilon : time;
		change = to - from;
		phase = 0;
		
		running = true;
	}
	
	public void To(float to, float time)
	{
		AddToList();
		
		// Starting from the current value lets a retarget in the middle of a tween continue
		// without a jump.
		start = value;
		this.time = time == 0 ? float.Epsilon : time;
		change = to - start;
		phase = 0;
		
		running = true;
	}
	
	public void Set(float value)
	{
		RemoveFromList();
		
		this.value = value;
		
		change = 0;
		phase = 0;
		time = 0;
		
		if(OnUpdate != null)
			OnUpdate(this.value);
		
		running = false;
	}
	
	public bool Update(float deltaTime)
	{
		if(time != 0)
		{
			phase += deltaTime / time;
			if(phase > 1) phase = 1;
			
			// Example: QUAD_EASEOUT from 0 to 1 over 0.5 s with a deltaTime of 0.1 gives phase
			// 0.2, and value = 1 − 0.8² = 0.36.
			value = start + (transition.GetValue(phase) * change);
			
			if(OnUpdate != null)
				OnUpdate(value);
			
			if(phase == 1)
			{
				value = start + change;
				time = 0;
				
				if(OnComplete != null)
					OnComplete(value);
			}
			
			lastDeltaTime = deltaTime;
			
			return true;
		}
		else
		{
			// This branch is reached on the call after completion. Removing the tween shortens the
			// updater's list, and returning false tells the updater's loop to step its index back.
			RemoveFromList();
			
			change = 0;
			phase = 0;
			running = false;
			
			return false;
		}
	}
}
