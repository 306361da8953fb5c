/*
 * In Start, advances the ParticleEmitter by iterations steps of stepSize; 500 × 0.1 gives 50
 * seconds of simulated time. When freeze is set, the emitter is disabled afterwards.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/ParticleWarmUp")]
public class ParticleWarmUp : MonoBehaviour
{
    public int iterations;

    public float stepSize;

    public bool freeze;

    public ParticleWarmUp()
    {
        this.iterations = 500;
        this.stepSize = 0.1f;
    }

    public virtual void Start()
    {
        int i;
        for (i = 0; i < this.iterations; i++)
        {
            this.GetComponent<ParticleEmitter>().Simulate(this.stepSize);
        }
        if (this.freeze)
        {
            this.GetComponent<ParticleEmitter>().enabled = false;
        }
    }
}
