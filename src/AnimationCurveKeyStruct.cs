using UnityEngine;
using System;

[Serializable]
public class AnimationCurveKeyStruct {
	public string name;
	public float[] times = new float[0];	//6 frames [0, 1/6, 2/6, 3/6, 4/6, 5/6, 6/6]
	public float[] values = new float[0];
	public float[] speeds = new float[0];			//speed during the intervals [0/6 -> 1/6], [1/6 -> 2/6], ...etc.
	public WrapMode wrapMode;
	
	/// <summary>
	/// Stores the curve keys and the slope of each interval; the last key repeats the previous
	/// slope. A null curve leaves empty arrays.
	/// </summary>
	public AnimationCurveKeyStruct (string _name, AnimationCurve curve, float frameRate, WrapMode _wrapMode) {
		name = _name;
		wrapMode = _wrapMode;
		
		if (curve!= null)
		{
			
			times = new float[curve.keys.Length];
			speeds = new float[curve.keys.Length];
			values = new float[curve.keys.Length];
			
			int i=0;
			for(; i < curve.keys.Length; i++)
			{
				times[i] = curve.keys[i].time;
				values[i] = curve.keys[i].value;
			}
			
			
			i = 0;
			for(; i < curve.keys.Length; i++)
			{
				if (i < curve.keys.Length - 1)	// if it has a one after it
				{
					if (values[i+1] == values[i])
					{
						speeds[i] = 0;
					}
					else if (times[i+1] - times[i] <= (1/frameRate)*2)
					{
						speeds[i] = 0;
					}
					else
					{
						speeds[i] = (values[i+1] - values[i]) / (times[i+1] - times[i]);
					}
				}
				else if (i > 0) speeds[i] = speeds[i-1]; else speeds[i] = 0;	//if there is nothing after him just duplicate last one : : : + makes it possible because otherwise speed [array.length - 1] would throw out of bounds proxy error
			}
		}
	}
	
	/// <summary>
	/// Returns the speed of the first interval that ends at or after the time. Past the end,
	/// ClampForever returns the last speed and negative times return the first one; otherwise the
	/// result is 1.
	/// </summary>
	public virtual float GetSpeedAtTime(float time)	// return speed at specific times
	{
		for (int i = 1; i < times.Length && i < speeds.Length; i++)
		{
			if	(times[i] >= time)
			{
				return speeds[i-1];
			}
		}
		
		if (wrapMode == WrapMode.ClampForever && speeds.Length > 0)		//have to check if you have speed.length > 0 because if a clip is used but doesnt have a certain animation it will throw an index out of bounds nullpointer exception
		{
			return time >= 0 ? speeds[speeds.Length-1] : speeds[0];
		}
		
		return 1;
	}
}
