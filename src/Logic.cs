using UnityEngine;

/// <summary>
/// The base of the scene logics (quizzes, games, info hotspots). A LogicControl drives the lifecycle:
/// for each step DoEnterLogic, DoGetCurrentQuestion and DoStartCurrentQuestion; DoRight/DoWrong
/// score the answer on the control and rate it; once no feedback is showing, Update hands over to
/// DoWhatNext, which asks the control for the next step. DoBreakLogic/DoContinueLogic pause and resume,
/// DoExitLogic leaves (with a reset when asked), DoEvaluate ends the queue.
/// </summary>
[System.Serializable]
public class Logic : MonoBehaviour
{
	/// <summary>True between DoEnterLogic (or DoContinueLogic) and DoExitLogic (or DoBreakLogic).</summary>
	public bool isActive;
	/// <summary>The camera this logic belongs to.</summary>
	public kCameraControl mainCamera;
	/// <summary>Shows the right/wrong feedback; optional.</summary>
	public LogicFeedback feedback;
	/// <summary>The control that runs this logic; found in the parents or in the scene when not set.</summary>
	public LogicControl logicControl;

	/// <summary>The rating of the current answer; Pending until DoRight or DoWrong, again after DoWhatNext.</summary>
	[System.NonSerialized]
	public QuizRating answerRating = QuizRating.Pending;

	public virtual void Awake()
	{
		if (!logicControl) logicControl = FindLogicControl();
	}

	public virtual void Start()
	{
		if (!logicControl) logicControl = FindLogicControl();
	}

	/// <summary>
	/// A rated answer is handed over to DoWhatNext once the feedback (if any) has finished.
	/// </summary>
	public virtual void Update()
	{
		if (isActive && answerRating != QuizRating.Pending && (!feedback || !feedback.IsActive())) DoWhatNext();
	}

	/// <summary>The control whose logics list this one, else one on a parent object.</summary>
	public virtual LogicControl FindLogicControl()
	{
		LogicControl[] controls = (LogicControl[])FindObjectsOfType(typeof(LogicControl));
		for (int i = 0; i < controls.Length; i++)
			if (System.Array.IndexOf(controls[i].logics, this) > -1) return controls[i];
		return GetComponentInParent<LogicControl>();
	}

	public virtual void DoEnterLogic(bool needReset)
	{
		isActive = true;
		if (needReset) ResetLogic();
		answerRating = QuizRating.Pending;
	}

	public virtual void DoExitLogic(bool needReset)
	{
		isActive = false;
		if (feedback) feedback.OnExitLogic();
		if (needReset) ResetLogic();
	}

	/// <summary>Pauses the logic (e.g. the camera left it); its state is kept for DoContinueLogic.</summary>
	public virtual void DoBreakLogic()
	{
		isActive = false;
		if (feedback) feedback.EndFeedback();
	}

	public virtual void DoContinueLogic()
	{
		isActive = true;
	}

	/// <summary>Fetches the data of the next step; the base logic has none, so only the rating is cleared.</summary>
	public virtual void DoGetCurrentQuestion()
	{
		answerRating = QuizRating.Pending;
	}

	/// <summary>Begins asking the current step.</summary>
	public virtual void DoStartCurrentQuestion()
	{
		answerRating = QuizRating.Pending;
		if (feedback) feedback.PrepareFeedback();
	}

	public virtual void DoRight()
	{
		answerRating = QuizRating.Right;
		if (logicControl) logicControl.AddScore(true);
		if (feedback) feedback.StartFeedback(true);
	}

	public virtual void DoWrong()
	{
		answerRating = QuizRating.Wrong;
		if (logicControl) logicControl.AddScore(false);
		if (feedback) feedback.StartFeedback(false);
	}

	/// <summary>The step is done: the control moves on to the next one.</summary>
	public virtual void DoWhatNext()
	{
		answerRating = QuizRating.Pending;
		if (logicControl && logicControl.GetCurrentLogic() == this) logicControl.DoNextLogic();
	}

	/// <summary>The queue has ended on this logic.</summary>
	public virtual void DoEvaluate()
	{
		DoExitLogic(false);
	}

	/// <summary>How many steps this logic asks when a queue is built from it.</summary>
	public virtual int GetMaxQuestion()
	{
		return 1;
	}

	/// <summary>The translation ids of the quiz items this logic shows; none for a logic without quiz data.</summary>
	public virtual string[] GetQuizItemTranslationIds()
	{
		return new string[0];
	}

	public virtual void ResetLogic()
	{
		ResetFeedback();
		ResetData();
		ResetWindows();
	}

	public virtual void ResetFeedback()
	{
		if (feedback) feedback.EndFeedback();
	}

	public virtual void ResetData()
	{
		answerRating = QuizRating.Pending;
	}

	/// <summary>The base logic owns no window; logics with windows hide and clear them here.</summary>
	public virtual void ResetWindows()
	{
	}

	/// <summary>The message form sent by the events hub.</summary>
	public virtual void OnLanguageChanged(object[] @params)
	{
		OnLanguageChanged();
	}

	/// <summary>Logics that read language data reload it here; the base logic has none.</summary>
	public virtual void OnLanguageChanged()
	{
	}
}
