// Stand-in for the Standard Assets image effect TiltShift (a third-party Unity package, not the engine):
// it keeps its settings; the blur itself is not drawn here.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Camera/Tilt Shift")]
public class TiltShift : MonoBehaviour
{
    /// <summary>Distance from the camera to the sharp plane.</summary>
    public float focalPoint = 1f;
    /// <summary>How quickly the blur grows away from the sharp plane.</summary>
    public float smoothness = 1.65f;
}
