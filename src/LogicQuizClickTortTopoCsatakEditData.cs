using UnityEngine;

/// <summary>Edit-mode commands of a map quiz; each flag runs once and clears itself.</summary>
[System.Serializable]
public class LogicQuizClickTortTopoCsatakEditData
{
	/// <summary>Builds clickObjects from the colliders under the quiz's clickObjectsParent.</summary>
	public bool createReferences;
}
