/*
 * Measures frame rate once OnReady starts it. Update counts frames and sums per-frame rates over
 * updateInterval seconds of real time. It then stores their mean as the current rate and folds
 * that into a running average. After ResetAverageFPS, the getters report the average saved at the
 * reset until four intervals have completed.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Fps")]
public class kFps : kAsset
{
	public float updateInterval = 0.5f;
	
	private float accum = 0f; // FPS accumulated over the interval 
	private float rts = 0;
	private int frames = 0; // Frames drawn over the interval
	private float timeLeft;
	
	private float fps;
	private float fpsAverage;
	private int intervalsCount = 1;
	
	private double lastSample = 0;
	private bool waitForStart = true;
	
	private float averageFpsBeforeReset;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{	
		if (!waitForStart)
		{
			frames++;
		
			rts = Time.realtimeSinceStartup;
			float newSample = Time.realtimeSinceStartup;
			float deltaTime = System.Convert.ToSingle(newSample - lastSample);
			lastSample = newSample;
			
			timeLeft -= deltaTime;
			// accum sums per-frame rates, so fps is their mean: frames of 0.01 s and 0.03 s give
			// (100 + 33.3) / 2 ≈ 66.7.
			accum += 1/deltaTime;
		
			if (timeLeft <= 0)
			{
				if (!float.IsNaN(accum))
				{
					fps = accum/frames;
					
					if (float.IsNaN(fps))
						fps = fpsAverage;
					
					if (fpsAverage == 0)
						fpsAverage = fps;
					else
						fpsAverage = Mathf.Lerp(fps, fpsAverage, 1.0f*(intervalsCount-1)/intervalsCount * 1.0f);
				}
			
				timeLeft = updateInterval;
				accum = 0;
    	    	frames = 0;
			
				intervalsCount++;
			}
		}
	}
	
	public virtual float GetFPS() 
	{
		return fps;
	}
	
	public virtual void ResetAverageFPS()
	{
		averageFpsBeforeReset = fpsAverage;
		// With intervalsCount at 1 the next weight is 0, so the average restarts at the next
		// interval's fps.
		fpsAverage = fps;
		intervalsCount = 1;
	}
	
	public virtual float GetAverageFPS() 
	{
		return (intervalsCount <= 4) ? averageFpsBeforeReset : fpsAverage;
	}
	
	public virtual string GetFPSText() 
	{
		return GetFPS().ToString("f2");
	}
	
	public virtual string GetAverageFPSText() 
	{
		return GetAverageFPS().ToString("f2");
	}
	
	public virtual bool HasFPS()
	{
		return (intervalsCount <= 4) ? averageFpsBeforeReset != 0 : true;
	}
	
	public virtual void OnReady(object[] _params)
	{
		timeLeft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
		waitForStart = false;
	}
	
	#region UnityScript main function (will be converted)
	public virtual void Main ()
	{

	}
	#endregion
}
