/*
 * Freezes a set of animations while a hint is shown and resumes them when it hides. Pausing saves
 * the current clip's speed and sets it to zero. Resuming writes the saved speeds back, but only if
 * this handler did the pausing.
 */
using System;
using UnityEngine;

[Serializable]
public class HintEventHandler : MonoBehaviour
{
	public Animation[] animations = new Animation[0];
	private float[] animationSpeeds = new float[0];
	private bool pausedByHint;
	
	public virtual void  Awake()
	{
		int i;
		
		// The speeds saved here are replaced on each pause, so a resume restores the speeds from
		// the moment of pausing.
		animationSpeeds = new float[0];
		
		for (i = 0; i < animations.Length; i++) {
			animationSpeeds = ((float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), animationSpeeds, new float[]{animations[i][animations[i].clip.name].speed}));
		}
	}
	
	public virtual void  ContinueAnimations()
	{
		int i;
		
		for (i = 0; i < animations.Length; i++) {
			animations[i][animations[i].clip.name].speed = animationSpeeds[i];
		}
	}
	
	public virtual void  PauseAnimations()
	{
		int i;
		
		for (i = 0; i < animations.Length; i++) {
			animationSpeeds[i] = animations[i][animations[i].clip.name].speed;
			animations[i][animations[i].clip.name].speed = 0;
		}
	}
	
	public virtual void  OnHintShow(object[] @params)
	{
		PauseAnimations();
		pausedByHint = true;
	}
	
	public virtual void  OnHintHide(object[] @params)
	{
		if (pausedByHint) {
			ContinueAnimations();
			pausedByHint = false;
		}
	}
}
