/*
 * Drives child particle systems from the playback time of an Animation, so they follow scrubbing,
 * pausing and replay. Awake moves each system's start delay into ParticleSystemAnimatorData.
 * Update then plays, positions, pauses or stops each system by comparing the clip time with that
 * delay, and setting play starts every system once.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class ParticleSystemAnimatorData
{
	public ParticleSystem particleSystem;
	public float startDelay;
	public bool started;
	public float simulatedTime;
}

[Serializable]
public class ParticleSystemAnimator : MonoBehaviour
{
	public Animation anim;
	public ParticleSystemAnimatorData[] particleData = new ParticleSystemAnimatorData[0];
	public bool play;
	private float lastTime;

	public virtual void Awake() {
		// GetComponentsInChildren also returns this GameObject's own systems. The delay is zeroed
		// on each system, so only the stored value offsets it against the clip.
		Component[] childParticleSystems = GetComponentsInChildren(typeof(ParticleSystem));
		for (int i = 0; i < childParticleSystems.Length; i++) {
			ParticleSystem p = childParticleSystems[i] as ParticleSystem;
			ParticleSystemAnimatorData d = new ParticleSystemAnimatorData();
			d.particleSystem = p;
			d.startDelay = p.startDelay;
			d.particleSystem.startDelay = 0;
			particleData = particleData.Concat(new ParticleSystemAnimatorData[]{d}).ToArray();
		}
	}

	public virtual void Play() {
		for (int i = 0; i < particleData.Length; i++) {
			particleData[i].particleSystem.Play();
		}
	}

	public virtual void ClearParticles() {
		for (int i = 0; i < particleData.Length; i++) {
			particleData[i].particleSystem.Clear();
			particleData[i].particleSystem.Stop();
		}
	}

	public virtual void Update() {
		if (anim && anim.isPlaying) {
			for (int i = 0; i < particleData.Length; i++) {
				// The window runs from the delay to delay plus duration in clip time. For example,
				// with delay 1, duration 2 and clip time 1.5, the system time becomes 0.5.
				if (anim[anim.clip.name].time > particleData[i].startDelay && anim[anim.clip.name].time < particleData[i].startDelay + particleData[i].particleSystem.duration) {
					if (anim[anim.clip.name].speed != 0) {
						if (!particleData[i].started) {
							particleData[i].particleSystem.Play();
							particleData[i].started = true;
						}
					}

					// A paused system is moved to the offset by playing it, simulating up to that
					// time and pausing it again.
					if (particleData[i].particleSystem.isPaused) {
						particleData[i].particleSystem.Play();
						particleData[i].particleSystem.Simulate(anim[anim.clip.name].time - particleData[i].startDelay);
						particleData[i].particleSystem.Pause();
					} else particleData[i].particleSystem.time = anim[anim.clip.name].time - particleData[i].startDelay;
					particleData[i].simulatedTime = anim[anim.clip.name].time - particleData[i].startDelay;
				} else {
					// Particles are cleared only before the window; after it, the system stops
					// emitting but its existing particles are not cleared.
					if (anim[anim.clip.name].time < particleData[i].startDelay) particleData[i].particleSystem.Clear();
					particleData[i].particleSystem.Stop();
					particleData[i].started = false;
					particleData[i].simulatedTime = -1;
				}

				if (anim[anim.clip.name].speed == 0) {
					particleData[i].particleSystem.Pause();
					particleData[i].started = false;
				} else if (particleData[i].particleSystem.isPaused) particleData[i].particleSystem.Play();
			}
			lastTime = anim[anim.clip.name].time;
		}
		if (play) {
			Play();
			play = false;
		}
	}
}
