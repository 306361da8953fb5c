/*
 * Turns field changes into calls on the ParticleAndSoundAnimator of the same GameObject, which
 * Awake looks up. Each action has a bool, an index and a private copy of the bool's last value.
 * Update fires the action once whenever the bool differs from that copy, whether it went on or
 * off, and then records the new value.
 */
using System;
using UnityEngine;
[Serializable]
public class ParticleAndSoundAnimatorControl : MonoBehaviour
{
	public bool emitParticle = false;
	/// <summary>
	/// Indexes are floats cast to int, which truncates toward zero. So 2.7 selects entry 2 and -1
	/// selects every entry, but -0.5 becomes 0 and selects entry 0.
	/// </summary>
	public float emitParticleIndex = -1;
	private bool lastEmitParticle;
	public bool clearParticle = false;
	public float clearParticleIndex = -1;
	private bool lastClearParticle;
	public bool emitParticleSystem = false;
	public float emitParticleSystemIndex = -1;
	private bool lastEmitParticleSystem;
	public bool stopParticleSystem = false;
	public float stopParticleSystemIndex = -1;
	private bool lastStopParticleSystem;
	public bool clearParticleSystem = false;
	public float clearParticleSystemIndex = -1;
	private bool lastClearParticleSystem;
	public bool playSound = false;
	public float playSoundIndex = -1;
	private bool lastPlaySound;
	public bool stopSound = false;
	public float stopSoundIndex = -1;
	private bool lastStopSound;
	public bool playAnimation = false;
	public float playAnimationIndex = -1;
	private bool lastPlayAnimation;
	public bool stopAnimation = false;
	public float stopAnimationIndex = -1;
	private bool lastStopAnimation;
	private ParticleAndSoundAnimator particleAndSoundAnimator;
	private AudioManager audioManager;
	/// <summary>
	/// Starts false and is set only through SetSoundsEnabled, so no sound toggle fires before that
	/// call.
	/// </summary>
	private bool soundsEnabled;

	public virtual void Awake() {
		particleAndSoundAnimator = (ParticleAndSoundAnimator)this.gameObject.GetComponent(typeof(ParticleAndSoundAnimator));
		audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		if (audioManager != null) audioManager.AddSetSoundEnabledCallback(this.gameObject);
	}

	public virtual void Start() {
	}

	public virtual void SetSoundsEnabled(object[] @params) {
		soundsEnabled = Convert.ToBoolean(@params[0]);
	}

	public virtual void SetSoundsEnabled(bool _soundsEnabled) {
		soundsEnabled = _soundsEnabled;
	}

	public virtual void Update() {

		// Flipping emitParticle from false to true fires one emit, and flipping it back fires
		// another; holding it true fires nothing more.
		if (emitParticle != lastEmitParticle) {
			particleAndSoundAnimator.EmitParticle((int)emitParticleIndex);
			lastEmitParticle = emitParticle;
		}

		if (clearParticle != lastClearParticle) {
			particleAndSoundAnimator.ClearParticle((int)clearParticleIndex);
			lastClearParticle = clearParticle;
		}

		if (emitParticleSystem != lastEmitParticleSystem) {
			particleAndSoundAnimator.EmitParticleSystem((int)emitParticleSystemIndex);
			lastEmitParticleSystem = emitParticleSystem;
		} 

		if (stopParticleSystem != lastStopParticleSystem) {
			particleAndSoundAnimator.StopParticleSystem((int)stopParticleSystemIndex);
			lastStopParticleSystem = stopParticleSystem;
		} 

		if (clearParticleSystem != lastClearParticleSystem) {
			particleAndSoundAnimator.ClearParticleSystem((int)clearParticleSystemIndex);
			lastClearParticleSystem = clearParticleSystem;
		}

		// While sounds are disabled, the sound toggles are not recorded, so a flip made meanwhile
		// fires once sounds are enabled. The animator also applies its own soundsEnabled check.
		if (soundsEnabled) {
			if (playSound != lastPlaySound) {
				particleAndSoundAnimator.PlaySound((int)playSoundIndex);
				lastPlaySound = playSound;
			} 

			if (stopSound != lastStopSound) {
				particleAndSoundAnimator.StopSound((int)stopSoundIndex);
				lastStopSound = stopSound;
		  }
		}

		if (playAnimation != lastPlayAnimation) {
			particleAndSoundAnimator.PlayAnimation((int)playAnimationIndex);
			lastPlayAnimation = playAnimation;
		} 

		if (stopAnimation != lastStopAnimation) {
			particleAndSoundAnimator.StopAnimation((int)stopAnimationIndex);
			lastStopAnimation = stopAnimation;
		} 
	}
}
