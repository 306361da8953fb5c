/// <summary>One question of a quiz with its answers, and the id that names it for translation.</summary>
[System.Serializable]
public class QuizItem
{
	public string question = string.Empty;
	public string[] answers = new string[0];
	public string translationId = string.Empty;

	public QuizItem()
	{
	}

	public QuizItem(string _question, string[] _answers, string _translationId)
	{
		question = _question;
		answers = _answers;
		translationId = _translationId;
	}
}
