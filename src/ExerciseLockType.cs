/// <summary>What keeps the exercise controls visible while it is shown.</summary>
[System.Serializable]
public enum ExerciseLockType
{
	Quiz
}
