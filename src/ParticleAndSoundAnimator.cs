/*
 * Plays, stops or clears the particle emitters, particle systems, sounds and animations listed in
 * its arrays, either by index or all at once. Awake registers the GameObject with the scene's
 * AudioManager. Sound calls do nothing until SetSoundsEnabled sets soundsEnabled to true, since it
 * starts false.
 */
using System;
using UnityEngine;
[Serializable]
public class ParticleAndSoundAnimator : MonoBehaviour
{
	public ParticleEmitter[] particles = new ParticleEmitter[0];
	public ParticleSystem[] particleSystems = new ParticleSystem[0];
	public GameObject[] sounds = new GameObject[0];
	public Animation[] animations = new Animation[0];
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
	/// An index of 0 or more targets one entry and skips it when that entry is empty; any negative
	/// index, such as -1, targets every entry of the array.
	/// </summary>
	public virtual void EmitParticle(int n) {
		if (n > -1) {
			if (particles[n]) particles[n].Emit();
		} else {
			for (int i = 0; i < particles.Length; i++) particles[i].Emit();
		}
	}

	public virtual void ClearParticle(int n) {
		if (n > -1) {
			if (particles[n]) particles[n].ClearParticles();
		} else {
			for (int i = 0; i < particles.Length; i++) particles[i].ClearParticles();
		}
	}

	/// <summary>
	/// Emission is switched on or off without removing particles already alive; ClearParticleSystem
	/// is what removes those.
	/// </summary>
	public virtual void EmitParticleSystem(int n) {
		if (n > -1) {
			if (particleSystems[n]) particleSystems[n].enableEmission = true;
		} else {
			for (int i = 0; i < particleSystems.Length; i++) particleSystems[i].enableEmission = true;
		}
	}

	public virtual void StopParticleSystem(int n) {
		if (n > -1) {
			if (particleSystems[n]) particleSystems[n].enableEmission = false;
		} else {
			for (int i = 0; i < particleSystems.Length; i++) particleSystems[i].enableEmission = false;
		}
	}

	public virtual void ClearParticleSystem(int n) {
		if (n > -1) {
			if (particleSystems[n]) particleSystems[n].Clear();
		} else {
			for (int i = 0; i < particleSystems.Length; i++) particleSystems[i].Clear();
		}
	}

	/// <summary>
	/// Each sound entry is a GameObject whose AudioSource is played or stopped; with soundsEnabled
	/// false, both PlaySound and StopSound return without doing anything.
	/// </summary>
	public virtual void PlaySound(int n) {
		if (soundsEnabled) {
			if (n > -1) {
				if (sounds[n]) sounds[n].GetComponent<AudioSource>().Play();
			} else {
				for (int i = 0; i < sounds.Length; i++) sounds[i].GetComponent<AudioSource>().Play();
			}
		}
	}

	public virtual void StopSound(int n) {
		if (soundsEnabled) {
			if (n > -1) {
				if (sounds[n]) sounds[n].GetComponent<AudioSource>().Stop();
			} else {
				for (int i = 0; i < sounds.Length; i++) sounds[i].GetComponent<AudioSource>().Stop();
			}
		}
	}

	/// <summary>
	/// Animation.Play plays each listed component's default clip.
	/// </summary>
	public virtual void PlayAnimation(int n) {
		if (n > -1) {
			if (animations[n]) animations[n].Play();
		} else {
			for (int i = 0; i < animations.Length; i++) animations[i].Play();
		}
	}

	public virtual void StopAnimation(int n) {
		if (n > -1) {
			if (animations[n]) animations[n].Stop();
		} else {
			for (int i = 0; i < animations.Length; i++) animations[i].Stop();
		}
	}
}
