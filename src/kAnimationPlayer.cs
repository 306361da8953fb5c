using UnityEngine;

/// <summary>
/// A player bar for animations: plays, pauses and scrubs the default clip of animations[animationIndex]
/// and shows its time and length. Paused, the clip stays posed at its time (speed 0); at the end of a
/// clip that does not loop the player pauses, and playing again starts from the beginning.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Animation Player")]
public class kAnimationPlayer : kPlayer {

	public Animation[] animations = new Animation[0];
	public int animationIndex;
	public bool playOnStart = true;

	private int lastAnimationIndex = -1;

	public virtual Animation GetAnimation() {
		if (animationIndex < 0 || animationIndex >= animations.Length) return null;
		return animations[animationIndex];
	}

	public virtual AnimationState GetAnimationState() {
		Animation anim = GetAnimation();
		if (anim == null || anim.clip == null) return null;
		return anim[anim.clip.name];
	}

	/// <summary>
	/// True while the bar fades out to be disabled.
	/// </summary>
	public virtual bool IsClosing() {
		return fadingState == GUIFadingState.FadingOut && disableAfterHide;
	}

	/// <summary>
	/// A new animation index stops the previous animation and takes the new one from its start.
	/// </summary>
	public virtual void SelectAnimation() {
		if (lastAnimationIndex >= 0 && lastAnimationIndex < animations.Length && animations[lastAnimationIndex]) animations[lastAnimationIndex].Stop();
		lastAnimationIndex = animationIndex;
		AnimationState animationState = GetAnimationState();
		SetLength(animationState != null ? animationState.length : 0);
		SetTime(0);
		if (animationState == null) {
			SetState(PlayerState.Downloading);
			return;
		}
		GetAnimation().Play();
		animationState.time = 0;
		if (playOnStart) Play(); else Pause();
	}

	public override void Update() {
		if (lastAnimationIndex != animationIndex || (state == PlayerState.Downloading && GetAnimationState() != null)) SelectAnimation();
		AnimationState animationState = GetAnimationState();
		if (animationState != null) {
			if (state == PlayerState.Playing && !animationState.enabled) {
				// A clip that does not loop stops at its end: the player shows the end, paused.
				SetTime(length);
				Pause();
			} else if (animationState.enabled) {
				SetTime(animationState.time);
			}
		}
		base.Update();
	}

	public override void Play() {
		AnimationState animationState = GetAnimationState();
		if (animationState != null) {
			if (time >= length) Rewind();
			GetAnimation().Play();
			animationState.time = time;
			animationState.speed = 1;
		}
		base.Play();
	}

	public override void Pause() {
		AnimationState animationState = GetAnimationState();
		if (animationState != null) {
			if (!animationState.enabled) {
				GetAnimation().Play();
				animationState.time = Mathf.Min(time, length);
			}
			animationState.speed = 0;
		}
		base.Pause();
	}

	public override void Rewind() {
		SetTime(0);
		AnimationState animationState = GetAnimationState();
		if (animationState != null) animationState.time = 0;
	}

	protected override void DoButtonClick() {
		base.DoButtonClick();
		if (state == PlayerState.Playing) Pause();
		else if (state == PlayerState.Paused) Play();
		ResetUptimeTimer();
	}

	protected override void Content(bool isRTL, Event @event) {
		base.Content(isRTL, @event);
		if (showButton && GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL))) {
			if (IsOpaque()) DoButtonClick();
		}
		if (showLabel) GUILayout.Label(FormatTime(time) + " / " + FormatTime(length), "Player Label Time");
		float sliderTime = GUILayout.HorizontalSlider(time, 0, length, "Player Slider", "Player Slider Thumb");
		if (sliderTime != time && IsOpaque()) {
			// Scrubbing moves the clip to the slider's time and keeps its pose there.
			SetTime(sliderTime);
			AnimationState animationState = GetAnimationState();
			if (animationState != null) {
				if (!animationState.enabled) {
					GetAnimation().Play();
					animationState.speed = state == PlayerState.Playing ? 1 : 0;
				}
				animationState.time = sliderTime;
			}
			ResetUptimeTimer();
		}
	}
}
