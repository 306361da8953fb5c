/// <summary>
/// The initial-letters quiz of the alphabet kit, a quiz on its group of the language data. On a
/// language change it reads the new language's questions and shows the current one again.
/// </summary>
[System.Serializable]
public class LogicKezdoBetukAlphabet : LogicQuiz
{
	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		if (isActive && windowQuiz && windowQuiz.enabled) DoShowQuestionWithoutShuffle();
	}
}
