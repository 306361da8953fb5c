/// <summary>The rating of the answer given to the current question.</summary>
[System.Serializable]
public enum QuizRating
{
	Pending,
	Right,
	Wrong
}
