/// <summary>
/// The letter-finder quiz of the alphabet kit, a quiz on its group of the language data. On a
/// language change it reads the new language's questions and shows the current one again.
/// </summary>
[System.Serializable]
public class LogicBetuKeresoAlphabet : LogicQuiz
{
	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		if (isActive && windowQuiz && windowQuiz.enabled) DoShowQuestionWithoutShuffle();
	}
}
