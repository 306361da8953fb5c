// Stand-in for the Water script of Unity's Standard Assets (not available here; global namespace like
// the original): its mode enum.
using UnityEngine;

public class Water : MonoBehaviour
{
    public enum WaterMode { Simple = 0, Reflective = 1, Refractive = 2 }
}
