using UnityEngine;

/// <summary>Scene marker that the click quizzes and the recon photos look up; nothing is called on it.</summary>
[System.Serializable]
public class CameraLinkManager : MonoBehaviour
{
}
