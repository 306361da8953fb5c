using UnityEngine;

/// <summary>The animations object a click quiz refers to; the quiz calls nothing on it.</summary>
[System.Serializable]
public class Animations : MonoBehaviour
{
}
