// Stand-in for the Standard Assets image effect Vignetting (a third-party Unity package, not the engine):
// it keeps its settings; the darkening itself is not drawn here.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Camera/Vignette and Chromatic Aberration")]
public class Vignetting : MonoBehaviour
{
    /// <summary>How dark the screen corners get.</summary>
    public float intensity = 0.375f;
}
