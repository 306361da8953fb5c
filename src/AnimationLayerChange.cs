using UnityEngine;

/// <summary>
/// Changes the layers rendered by an animated camera as its animation plays: each frame the camera's
/// culling mask becomes the mask of the last phase whose startTime the clip has reached.
/// </summary>
[System.Serializable]
public class AnimationLayerChange : MonoBehaviour
{
	public kCameraAnimated animatedCamera;
	public AnimationLayerChangePhase[] phases = new AnimationLayerChangePhase[0];

	public virtual void Update()
	{
		if (!animatedCamera || !animatedCamera.camera || phases.Length == 0) return;
		int phase = GetPhaseIndex(GetAnimationTime());
		if (phase > -1) animatedCamera.camera.cullingMask = phases[phase].layerMask;
	}

	/// <summary>The time of the camera's current clip, 0 without an animation.</summary>
	public virtual float GetAnimationTime()
	{
		Animation anim = animatedCamera.GetComponent<Animation>();
		if (!anim || !anim.clip || anim[anim.clip.name] == null) return 0;
		return anim[anim.clip.name].time;
	}

	public virtual int GetPhaseIndex(float time)
	{
		int index = -1;
		float start = float.NegativeInfinity;
		for (int i = 0; i < phases.Length; i++)
			if (phases[i] != null && phases[i].startTime <= time && phases[i].startTime >= start)
			{
				start = phases[i].startTime;
				index = i;
			}
		return index;
	}
}
