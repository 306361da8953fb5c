using UnityEngine;

/// <summary>
/// The evaluation window at the end of a game: the quiz window's evaluation page (band text of the
/// score percent, picture at 80 % and above, restart button sending OnEvaluateRestartClicked) for
/// the scores it is given. Its title is the UI text windows/evaluate/title.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Windows/Evaluate Window")]
public class WindowEvaluate : WindowQuiz
{
	public override void Awake()
	{
		windowDataType = "evaluate";
		base.Awake();
		buttonState = QuizButtonState.Evaluate;
	}

	/// <summary>New scores: the evaluation is read out and laid out again.</summary>
	public override void SetScores(int _scoreCorrect, int _scoreWrong, int _currentQuestion, int _maxQuestion)
	{
		base.SetScores(_scoreCorrect, _scoreWrong, _currentQuestion, _maxQuestion);
		buttonState = QuizButtonState.Evaluate;
		textsUpdated = false;
		heightUpdated = false;
	}

	/// <summary>The restart is announced; the window stays an evaluation page until it is hidden.</summary>
	protected override void DoRestartClick()
	{
		base.DoRestartClick();
		buttonState = QuizButtonState.Evaluate;
	}
}
