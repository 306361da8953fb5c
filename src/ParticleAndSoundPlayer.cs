/*
 * Emits particles and plays or stops sounds chosen by a float index. Each call acts only while the
 * component is enabled, and sound calls also need soundsEnabled to be true.
 */
using System;
using UnityEngine;
[Serializable]
public class ParticleAndSoundPlayer : MonoBehaviour
{
	public ParticleEmitter[] Particles = new ParticleEmitter[0];
	public GameObject[] Sounds = new GameObject[0];
	private AudioManager audioManager;
	private bool soundsEnabled;

	public virtual void Awake() {
		audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		if (audioManager != null) audioManager.AddSetSoundEnabledCallback(this.gameObject);
	}

	public virtual void SetSoundsEnabled(object[] @params) {
		soundsEnabled = Convert.ToBoolean(@params[0]);
	}

	public virtual void SetSoundsEnabled(bool _soundsEnabled) {
		soundsEnabled = _soundsEnabled;
	}

	/// <summary>
	/// The index is floored, so 1.9 selects entry 1; an empty entry is skipped.
	/// </summary>
	public virtual void DoParticles(float n) {
		if (this.enabled && Particles[Mathf.FloorToInt(n)]) Particles[Mathf.FloorToInt(n)].Emit();
	}

	/// <summary>
	/// Playing also needs the entry's AudioSource to exist and be enabled, whereas StopSound only
	/// needs it to exist.
	/// </summary>
	public virtual void DoSounds(float n) {
		if (soundsEnabled && this.enabled && Sounds[Mathf.FloorToInt(n)] && Sounds[Mathf.FloorToInt(n)].GetComponent<AudioSource>() && (Sounds[Mathf.FloorToInt(n)].GetComponent<AudioSource>()).enabled) Sounds[Mathf.FloorToInt(n)].GetComponent<AudioSource>().Play();
	}

	public virtual void StopSound(float n) {
		if (soundsEnabled && this.enabled && Sounds[Mathf.FloorToInt(n)] && Sounds[Mathf.FloorToInt(n)].GetComponent<AudioSource>()) Sounds[Mathf.FloorToInt(n)].GetComponent<AudioSource>().Stop();
	}
}
