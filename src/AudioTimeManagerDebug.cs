/*
 * Holds an inspector snapshot of a clip's length, time and play state, plus a one-shot doPlay
 * request.
 */
using UnityEngine;

[System.Serializable]
public class AudioTimeManagerDebug
{
	public float 	length;
	public float 	time;
	public bool 	isPlaying;
	
	[HideInInspector] public bool	doPlay;
	
	public AudioTimeManagerDebug()
	{
		
	}
}
