/*
 * Drives a play/pause slider that fades the selected photo's image from alpha 0.5 at time 0 down
 * to 0 at fadeLength. Each GUI pass rebuilds the fade position from the image's current alpha and
 * advances it on Repaint while playing. When time changes, it is written back through SetAlpha.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class ReconPhotosAlphaSlider : kPlayer {

	public float fadeLength = 4.0f;
	public bool autorewind = false;
	private ReconPhotos reconPhotos;
	private float currentFade = 0;
	private Color tempColor;

public override void Awake () {
	base.Awake();
	reconPhotos = (ReconPhotos) FindObjectOfType(typeof(ReconPhotos));
	state = PlayerState.Paused;
	uptime = 9999;
}

protected override void DoButtonClick () {
	base.DoButtonClick();
	if (state == PlayerState.Playing)
		Pause();
	else if (state == PlayerState.Paused){
		// A play press at the end rewinds to time 0 first.
		if (time >= fadeLength) Rewind();
		Play();
		}
	ResetUptimeTimer();
}

protected override void Content (bool isRTL, Event @event) {
	base.Content(isRTL, @event);
	if (state == PlayerState.Playing || state == PlayerState.Paused) {
		if (showButton)
			if (GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL))) {
				if (IsOpaque() && kGlobals.sceneStarted) DoButtonClick();
			}
		// This inverts SetAlpha: with fadeLength 4, alpha 0.25 gives (0.5 - 0.25) * 2 * 4 = 2, and
		// the slider shows 4 - 2 = 2.
		currentFade = (0.5f - reconPhotos.photos[reconPhotos.activeIndex].image.color.a) * 2.0f * fadeLength;
		if (state == PlayerState.Playing && @event.type == EventType.Repaint)
			currentFade += Time.deltaTime;
		float slider = GUILayout.HorizontalSlider(fadeLength - currentFade, 0, fadeLength, "Player Slider", "Player Slider Thumb");
		if(kGlobals.sceneStarted) {
			if (IsOpaque())
				time = fadeLength - slider;
			else {
				time = currentFade;
				lastTime = time;
			}
			}
		// At the end, playback pauses. With autorewind, time returns to 0, so the SetAlpha below
		// restores alpha 0.5.
		if (state == PlayerState.Playing && time >= fadeLength) {
			if (autorewind) time = 0;
			Pause();
			ResetVisibility();
		}
		if (lastTime != time) {
			lastTime = time;
			SetAlpha();
		}
		isGUIChanged = GUI.changed;
		if (isGUIChanged) {
			ResetUptimeTimer();
		}
	}
}

public virtual void SetAlpha() {
	tempColor = reconPhotos.photos[reconPhotos.activeIndex].image.color;
	tempColor.a = 0.5f - (time/(fadeLength*2));
	reconPhotos.photos[reconPhotos.activeIndex].image.color = tempColor;

}

public override void ResetPlayer() {
	base.ResetPlayer();
	state = PlayerState.Paused;
}

public override void Rewind() {
	time = 0;
	SetAlpha();
}

public override void Play() {
	if (time >= fadeLength)
		Rewind();
	base.Play();
}

public override void Pause() {
	base.Pause();
}
}
