/*
 * Drives a set of audio sources from one timeline clock. Awake gives this object's AudioSource a
 * generated silent clip and fills in any missing length or endTime on each data entry, so it must
 * run before Update. Each frame, Update reads the clock from that source's playback time, or from
 * the reference Animation's clip when one is set. It then starts, seeks or stops each entry's
 * source so the entry plays only inside its startTime to endTime window, stretched by pitch to
 * fill it. The debug objects mirror this state, and their doPlay flag asks for a single Play call.
 */
using UnityEngine;

[System.Serializable]
public class AudioTimeManager : MonoBehaviour
{
	public float 				length;
	public kAnimationPlayer 	player;
	public int 					animationIndex;
	public Animation 			referenceAnimation;
	
	public AudioTimeManagerData[]	data = new AudioTimeManagerData[]{};
	public AudioTimeManagerDebug	debug = new AudioTimeManagerDebug();
	
	private int		sampleRate;
	private int		position;
	/// <summary>
	/// Serves as both the sample rate and the samples-per-second of the silent clip: length 10
	/// gives FloorToInt(10 * 440) = 4400 samples at 440 Hz, which is a 10-second clip.
	/// </summary>
	private float	frequency = 440;
	
	public virtual void Awake()
	{
		if(!GetComponent<AudioSource>())
			gameObject.AddComponent(typeof(AudioSource));
		
		// The clip's samples come from OnAudioRead, which writes only zeros, so the clip is silent
		// and exists to give the source a playback time to read.
		AudioClip empty = AudioClip.Create("dummy",Mathf.FloorToInt(length * frequency),1,Mathf.FloorToInt(frequency),false, false,
			new AudioClip.PCMReaderCallback(OnAudioRead), 
			new AudioClip.PCMSetPositionCallback(OnAudioSetPosition));
		
		sampleRate = AudioSettings.outputSampleRate;
		GetComponent<AudioSource>().clip = empty;
		
		for(var i = 0; i < data.Length; i++)
		{
			if(data[i].audio)
			{
				// Either field may be left at zero or below in the inspector. For example,
				// startTime 2 and endTime 5 give length 3, and startTime 2 with length 4 gives
				// endTime 6.
				if(data[i].length <= 0 && data[i].endTime > 0)
				{
					data[i].length = data[i].endTime - data[i].startTime;
				}
				
				if(data[i].endTime <= 0 && data[i].length > 0)
				{
					data[i].endTime = data[i].startTime + data[i].length;
				}
				
				// With neither length nor endTime set, the window is exactly as long as the
				// entry's clip, so its pitch later comes out as 1.
				if(data[i].length <= 0 && data[i].endTime <= 0)
				{
					data[i].length = data[i].audio.clip.length;
					data[i].endTime = data[i].startTime + data[i].audio.clip.length;
				}
			}
		}
	}
	
	/// <summary>
	/// The parameter shadows the data field. Each buffer element is zeroed and counted into
	/// position.
	/// </summary>
	public virtual void OnAudioRead(float[] data)
	{
		for(var i = 0; i < data.Length; i++)
		{
			data[i] = 0;
			position ++;
		}
	}
	
	public virtual void OnAudioSetPosition(int newPosition)
	{
		position = newPosition;
	}
	
	public virtual bool IsBeingPlayed()
	{
		// With no player assigned, every entry counts as playing. Otherwise the player must still
		// exist, be enabled, show this animationIndex and not be closing.
		return (player != null ? player && player.enabled && player.animationIndex == animationIndex && !player.IsClosing() : true);
	}
	
	public virtual void Update()
	{
		var	time = GetComponent<AudioSource>().time;
		
		if(referenceAnimation && referenceAnimation.clip)
		{
			time = referenceAnimation[referenceAnimation.clip.name].time;
		}
		
		if(GetComponent<AudioSource>() && GetComponent<AudioSource>().clip)
		{
			debug.length = GetComponent<AudioSource>().clip.length;
			debug.isPlaying = GetComponent<AudioSource>().isPlaying;
			debug.time = time;
			
			if(debug.doPlay)
			{
				GetComponent<AudioSource>().Play();
				debug.doPlay = false;
			}
		}
		
		for(var i = 0; i < data.Length; i++)
		{
			if(IsBeingPlayed() && data[i].audio)
			{
				// Entries play only while the clock source itself is playing, and each one stops
				// as soon as the clock stops.
				if(GetComponent<AudioSource>().isPlaying)
				{
					// Both comparisons are strict, so at exactly startTime or endTime the entry
					// counts as outside its window.
					if(data[i].startTime < time && data[i].endTime > time)
					{
						if(!data[i].audio.isPlaying)
						{
							data[i].audio.Play();
						}
						
						// This stretches the whole clip over the window. A 6-second clip in a
						// 3-second window gets pitch 2.
						data[i].audio.pitch 	= data[i].audio.clip.length / data[i].length;
						data[i].pitch   		= data[i].audio.pitch;
						
						// The time elapsed in the window is scaled by pitch into clip time. With
						// startTime 2, clock 3.5 and pitch 2, the result is (3.5 - 2) * 2 = 3
						// seconds into the clip.
						var	pos 				= (time - data[i].startTime) * data[i].audio.pitch;
						
						if(data[i].audio.loop)
						{
							// Looping sources wrap the position into the clip. A position of 7 in
							// a 6-second clip becomes 1.
							data[i].audio.time	= Mathf.Repeat(pos, data[i].audio.clip.length);
						}
						else
						{
							data[i].audio.time 	= pos;
						}
					}
					else if(data[i].audio.isPlaying)
					{
						data[i].audio.Stop();
					}
				}
				else
				{
					data[i].audio.Stop();
				}
			}
			
			// The debug mirror is updated even when IsBeingPlayed is false.
			if(data[i].audio && data[i].audio.clip)
			{
				data[i].debug.length = data[i].audio.clip.length;
				data[i].debug.isPlaying = data[i].audio.isPlaying;
				data[i].debug.time = data[i].audio.time;
				
				if(data[i].debug.doPlay)
				{
					data[i].audio.Play();
					data[i].debug.doPlay = false;
				}
			}
		}
	}
}
