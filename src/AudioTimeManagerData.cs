/*
 * Holds one audio source's window on the AudioTimeManager clock, its computed pitch and its debug
 * state.
 */
using UnityEngine;

[System.Serializable]
public class AudioTimeManagerData
{
	public AudioSource 				audio;
	public float 					startTime;
	public float 					length;
	public float 					endTime;
	[HideInInspector] public float	pitch;
	
	public AudioTimeManagerDebug	debug = new AudioTimeManagerDebug();
}
