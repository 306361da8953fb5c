using UnityEngine;

/// <summary>
/// A player bar for a sound (a character's speech): play/pause button, time and length as m:ss and a
/// seek slider, following its AudioSource. Downloading until the source has a clip.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Sound Player")]
public class kSoundPlayer : kPlayer
{
	public AudioSource audioSource;

	public override void Awake()
	{
		base.Awake();
		if (!audioSource) audioSource = GetComponent<AudioSource>();
	}

	public override void Update()
	{
		if (audioSource && audioSource.clip)
		{
			if (GetLength() != audioSource.clip.length) SetLength(audioSource.clip.length);
			SetState(audioSource.isPlaying ? PlayerState.Playing : PlayerState.Paused);
			SetTime(audioSource.time);
		}
		else SetState(PlayerState.Downloading);
		base.Update();
	}

	protected override void Content(bool isRTL, Event @event)
	{
		if (showButton && GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL))) DoButtonClick();
		if (showLabel)
		{
			GUILayout.Label(FormatTime(time), "Player Label Time");
			GUILayout.Label("/", "Player Label Slash");
			GUILayout.Label(FormatTime(length), "Player Label Length");
		}
		float newTime = GUILayout.HorizontalSlider(time, 0, length, "Player Slider", "Player Slider Thumb");
		if (newTime != time && audioSource && audioSource.clip)
		{
			audioSource.time = newTime;
			SetTime(newTime);
			ResetUptimeTimer();
		}
	}

	protected override void DoButtonClick()
	{
		if (state == PlayerState.Playing) Pause();
		else if (state == PlayerState.Paused) Play();
		ResetUptimeTimer();
	}

	/// <summary>Plays from the current time; at the end it starts over.</summary>
	public override void Play()
	{
		if (audioSource && audioSource.clip)
		{
			if (audioSource.time >= audioSource.clip.length) audioSource.time = 0;
			audioSource.Play();
		}
		base.Play();
	}

	/// <summary>Stops the sound where it is.</summary>
	public override void Pause()
	{
		if (audioSource)
		{
			float position = audioSource.time;
			audioSource.Stop();
			audioSource.time = position;
		}
		base.Pause();
	}

	public override void Rewind()
	{
		if (audioSource) audioSource.time = 0;
		SetTime(0);
	}
}
