/*
 * Smoothly turns this object toward targetCam. When the target has no enabled Camera and
 * lookAtObject is off, it turns toward where targetCam stood at Awake instead.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/LookAtTheCamera")]
public class LookAtTheCamera : MonoBehaviour
{
    public GameObject targetCam;

    public float damping;

    public bool lookAtObject;

    private Vector3 reset;

    public LookAtTheCamera()
    {
        this.damping = 6f;
        this.reset = Vector3.zero;
    }

    public virtual void Awake()
    {
        if (this.targetCam)
        {
            this.reset = this.targetCam.transform.position;
        }
    }

    public virtual void Start()
    {
        if (this.GetComponent<Rigidbody>())
        {
            // Frozen rotation keeps physics from turning the body against this script.
            this.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public virtual void LateUpdate()
    {
        if (this.targetCam)
        {
            Vector3 lookAt = new Vector3();
            if (this.targetCam.GetComponent<Camera>() && this.targetCam.GetComponent<Camera>().enabled || this.lookAtObject)
                lookAt = this.targetCam.transform.position;
            else lookAt = this.reset;
            Quaternion rot = Quaternion.LookRotation(lookAt - this.transform.position);
            // Slerps by deltaTime times damping: at 6 and 60 fps, each frame covers a tenth of the
            // remaining angle.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, Time.deltaTime * this.damping);
        }
    }
}
