using UnityEngine;

/// <summary>
/// The chariot race's settings that its info window chooses: the difficulty (one of three marked)
/// and the speed boost that goes with it.
/// </summary>
[System.Serializable]
public class RaceLogicCircusMaximus : MonoBehaviour
{
	public bool[] difficulty = new bool[] { true, false, false };
	public float[] difficultyBoostSpeeds = new float[] { 1f, 1.25f, 1.5f };
	public float speedBoost = 1f;
}
