using UnityEngine;

/// <summary>
/// A slideshow of quads in front of a camera. Each frame it sizes the slides to the camera's view
/// (SlideshowImageData.Update), pans and zooms the visible ones (SlideshowMovementData.Update, by their
/// image index) and cross-fades from one slide to the next (SlideshowTransitionData.Update). A slide is
/// shown for slideDuration, then fades into the next over transitionDuration; its movement runs from 0
/// to 1 over the whole time it is visible.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/Slideshow/Slideshow Manager")]
public class SlideshowManager : MonoBehaviour
{
	public kCameraControl slideshowCamera;
	public SlideshowImageData[] imageData = new SlideshowImageData[0];
	public SlideshowMovementData[] movementData = new SlideshowMovementData[0];
	public SlideshowTransitionData transitionData = new SlideshowTransitionData();
	[HideInInspector]
	public Vector2 screenSize;
	public float apparentSize = 0.8f;
	[Range(0, 1)]
	public float imageLeanWeight = 0.5f;
	public float slideDuration = 6.0f;
	public float transitionDuration = 1.5f;
	public bool autoPlay = true;
	public bool loop = true;
	public int currentIndex;

	private float slideTime;
	private float[] imageTimes = new float[0];

	public virtual void Start()
	{
		if (!Application.isPlaying) return;
		imageTimes = new float[imageData.Length];
		currentIndex = Mathf.Clamp(currentIndex, 0, Mathf.Max(imageData.Length - 1, 0));
		transitionData.active = false;
		for (int i = 0; i < imageData.Length; i++) {
			// The slides are placed in the camera's space: their local position and scale are
			// measured from the camera.
			if (slideshowCamera != null && imageData[i].renderer != null && imageData[i].renderer.transform.parent == null) {
				imageData[i].renderer.transform.parent = slideshowCamera.transform;
			}
			SetSlideVisible(i, i == currentIndex);
		}
	}

	/// <summary>
	/// Starts the cross-fade from the current slide to the given one; ignored during a fade.
	/// </summary>
	public virtual void ShowSlide(int index)
	{
		if (transitionData.active || index == currentIndex || index < 0 || index >= imageData.Length) return;
		transitionData.indexFrom = currentIndex;
		transitionData.indexTo = index;
		transitionData.progress = 0;
		transitionData.active = true;
		if (index < imageTimes.Length) imageTimes[index] = 0;
	}

	public virtual void Next()
	{
		if (currentIndex + 1 < imageData.Length) ShowSlide(currentIndex + 1);
		else if (loop) ShowSlide(0);
	}

	public virtual void Update()
	{
		if (Application.isPlaying && k.service != null && k.service.IsInitialized()) {
			screenSize = new Vector2(kScreen.rect.width, kScreen.rect.height);
		} else {
			screenSize = new Vector2(Screen.width, Screen.height);
		}

		if (Application.isPlaying) Advance(Time.deltaTime);

		for (int i = 0; i < imageData.Length; i++) {
			if (imageData[i] == null) continue;
			imageData[i].SetSlideshowCamera(slideshowCamera);
			imageData[i].Update();
		}
		for (int i = 0; i < movementData.Length; i++) {
			if (Application.isPlaying) {
				movementData[i].active = IsSlideVisible(movementData[i].index);
				movementData[i].normalizedProgress = GetSlideProgress(movementData[i].index);
				movementData[i].progress = movementData[i].normalizedProgress;
			}
			movementData[i].Update(this);
		}
		if (transitionData.active) transitionData.Update(this);
	}

	/// <summary>
	/// Runs the clocks: the visible slides' times, the slide's own time until it fades into the next,
	/// and the fade, which makes its target the current slide when it ends.
	/// </summary>
	public virtual void Advance(float deltaTime)
	{
		if (imageTimes.Length != imageData.Length) System.Array.Resize(ref imageTimes, imageData.Length);
		for (int i = 0; i < imageTimes.Length; i++) {
			if (IsSlideVisible(i)) imageTimes[i] += deltaTime;
		}
		if (transitionData.active) {
			transitionData.progress = transitionDuration > 0 ? Mathf.Clamp01(transitionData.progress + deltaTime / transitionDuration) : 1;
			if (transitionData.progress >= 1) {
				transitionData.Update(this);
				transitionData.active = false;
				currentIndex = transitionData.indexTo;
				slideTime = 0;
			}
		} else {
			slideTime += deltaTime;
			if (autoPlay && slideTime >= slideDuration) Next();
		}
	}

	public virtual bool IsSlideVisible(int index)
	{
		return index == currentIndex || (transitionData.active && (index == transitionData.indexFrom || index == transitionData.indexTo));
	}

	/// <summary>
	/// 0 to 1 over the time a slide is on screen: its fade in, its own time and its fade out.
	/// </summary>
	public virtual float GetSlideProgress(int index)
	{
		if (index < 0 || index >= imageTimes.Length) return 0;
		float visibleTime = slideDuration + transitionDuration * 2;
		return visibleTime > 0 ? Mathf.Clamp01(imageTimes[index] / visibleTime) : 1;
	}

	protected virtual void SetSlideVisible(int index, bool visible)
	{
		if (imageData[index] == null || imageData[index].material == null || imageData[index].renderer == null) return;
		imageData[index].SetAlpha(visible ? 1 : 0);
		if (imageData[index].text2D != null) imageData[index].text2D.textColor.a = visible ? 1 : 0;
	}
}
