/// <summary>The state shown by the quiz window's footer button.</summary>
[System.Serializable]
public enum QuizButtonState
{
	None,
	Correct,
	Next,
	Evaluate,
	Waiting,
	Wrong
}
