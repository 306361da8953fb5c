using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quiz logic on the questions of kData.language.dataXML.children[xmlChildIndex]: each child is a
/// question, its text in @kerdes (else the group's @kerdes), its answers in @valasz1, @valasz2...,
/// the right ones in @nolang_helyes (1-based, comma list; the first answer when missing) and the
/// explanation in @megoldas. A step picks a question not given yet and shows it with its shuffled
/// answers in windowQuiz; the window's OnQuizCorrectAnswerClicked / OnQuizWrongAnswerClicked events
/// score it, its Next button (OnQuizNextClicked, ButtonClickNext) moves on, and after the last step the
/// window shows the evaluation. The window's inspector mode steps through all questions in order.
/// </summary>
[System.Serializable]
public class LogicQuiz : Logic
{
	public WindowQuiz windowQuiz;
	public int xmlChildIndex;
	/// <summary>The number of questions a queue of this logic asks.</summary>
	public int maxQuestion = 10;
	/// <summary>The number of random swaps when the answers are shuffled.</summary>
	public int shuffleCount = 25;

	[System.NonSerialized]
	public XMLNode allNodes;
	[System.NonSerialized]
	public XMLNode currentNode;
	[System.NonSerialized]
	public bool gotNodes;
	/// <summary>The index of currentNode among allNodes.children, -1 when none.</summary>
	[System.NonSerialized]
	public int currentIndex = -1;
	/// <summary>The ids of the questions given since the last reset, one per question, in order.</summary>
	[System.NonSerialized]
	public string[] hasGivenIds = new string[0];
	[System.NonSerialized]
	public QuizItem[] quizItems = new QuizItem[0];

	protected bool questionRequested;
	protected bool waitingForNext;
	protected bool inspector;
	protected int inspectorIndex = -1;

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		waitingForNext = false;
		DoGetQuestions();
		if (windowQuiz)
		{
			windowQuiz.SetLogicQuizObject(gameObject);
			windowQuiz.SetDefaultLogic(IsDefaultLogic());
			windowQuiz.SetQuizItems(quizItems);
		}
		// A question asked for before the questions could be read (e.g. while a difficulty was being
		// chosen) is picked now.
		if (questionRequested && currentNode == null) DoGetCurrentQuestion();
	}

	/// <summary>Leaving hides the window, unless it shows the evaluation.</summary>
	public override void DoExitLogic(bool needReset)
	{
		waitingForNext = false;
		base.DoExitLogic(needReset);
		if (windowQuiz && windowQuiz.GetButtonState() != QuizButtonState.Evaluate) windowQuiz.Hide();
	}

	public override void DoBreakLogic()
	{
		base.DoBreakLogic();
		if (windowQuiz) windowQuiz.Hide();
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		if (windowQuiz && currentNode != null && !windowQuiz.enabled) windowQuiz.Show();
	}

	/// <summary>Reads the question group; a difficulty filter or other selection overrides this.</summary>
	public virtual void DoGetQuestions()
	{
		if (kData.language.dataXML != null && kData.language.dataXML.children.Length > xmlChildIndex && kData.language.dataXML.children[xmlChildIndex] != null)
		{
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			gotNodes = true;
			quizItems = new QuizItem[allNodes.children.Length];
			for (int i = 0; i < allNodes.children.Length; i++)
				quizItems[i] = new QuizItem(GetQuestionText(allNodes.children[i]), GetAnswers(allNodes.children[i]), GetTranslationId(i));
		}
		else Debug.LogWarning("(" + GetType() + ") No k.data.language.dataXML child " + xmlChildIndex);
	}

	/// <summary>Picks a random question not given yet; once all were given they may come again.</summary>
	public override void DoGetCurrentQuestion()
	{
		base.DoGetCurrentQuestion();
		waitingForNext = false;
		currentNode = null;
		currentIndex = -1;
		if (!gotNodes || allNodes == null)
		{
			questionRequested = true;
			return;
		}
		questionRequested = false;
		if (allNodes.children.Length == 0) return;
		List<int> candidates = new List<int>();
		for (int i = 0; i < allNodes.children.Length; i++)
			if (!HasObjectIdGiven(i + string.Empty)) candidates.Add(i);
		if (candidates.Count == 0)
			for (int i = 0; i < allNodes.children.Length; i++) candidates.Add(i);
		currentIndex = candidates[Random.Range(0, candidates.Count)];
		currentNode = allNodes.children[currentIndex];
		SetObjectIdToGiven(currentIndex + string.Empty);
		// The window's button waits for the answer, also in logics that show the question themselves.
		if (windowQuiz && !inspector) windowQuiz.SetButtonState(QuizButtonState.Waiting);
	}

	public override void DoStartCurrentQuestion()
	{
		base.DoStartCurrentQuestion();
		StartCoroutine(DoShowQuestion(shuffleCount));
	}

	public virtual void DoShowQuestion()
	{
		StartCoroutine(DoShowQuestion(shuffleCount));
	}

	/// <summary>Shows the current question again with its answers in their XML order.</summary>
	public virtual void DoShowQuestionWithoutShuffle()
	{
		StartCoroutine(DoShowQuestion(0));
	}

	/// <summary>Puts the current question and its answers into the window, shuffled by the given number of swaps.</summary>
	public virtual IEnumerator DoShowQuestion(int shuffle)
	{
		if (currentNode == null || !windowQuiz) yield break;
		windowQuiz.SetQuestion(GetQuestionText(currentNode));
		// Answer by answer: SetAnswers would share one array between the shown and the raw answers, and
		// ShuffleAnswers swaps both.
		windowQuiz.ClearAnswers();
		string[] answers = GetAnswers(currentNode);
		for (int i = 0; i < answers.Length; i++) windowQuiz.AddAnswer(answers[i]);
		int[] correct = GetCorrectAnswers(currentNode);
		for (int i = 0; i < correct.Length; i++) windowQuiz.SetCorrectAnswer(correct[i]);
		if (shuffle > 0) windowQuiz.ShuffleAnswers(shuffle);
		if (currentNode.HasAttribute("megoldas")) windowQuiz.SetExplanation(currentNode.attributes["megoldas"]);
		else if (windowQuiz.HasExplanation()) windowQuiz.SetExplanation(string.Empty);
		windowQuiz.SetButtonsEnabled(!inspector);
		windowQuiz.SetButtonState(inspector ? QuizButtonState.None : QuizButtonState.Waiting);
		DoShowScore();
		if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
	}

	public virtual string GetQuestionText(XMLNode node)
	{
		if (node.HasAttribute("kerdes")) return node.attributes["kerdes"];
		if (allNodes != null && allNodes.HasAttribute("kerdes")) return allNodes.attributes["kerdes"];
		return string.Empty;
	}

	/// <summary>The answers @valasz1, @valasz2... up to the first missing one.</summary>
	public virtual string[] GetAnswers(XMLNode node)
	{
		List<string> answers = new List<string>();
		for (int i = 1; node.HasAttribute("valasz" + i); i++) answers.Add(node.attributes["valasz" + i]);
		return answers.ToArray();
	}

	/// <summary>The 0-based indexes of the right answers: @nolang_helyes (1-based, comma list), else the first.</summary>
	public virtual int[] GetCorrectAnswers(XMLNode node)
	{
		List<int> correct = new List<int>();
		int count = GetAnswers(node).Length;
		if (node.HasAttribute("nolang_helyes"))
		{
			string[] entries = node.attributes["nolang_helyes"].Split(',');
			for (int i = 0; i < entries.Length; i++)
			{
				int number;
				if (int.TryParse(entries[i].Trim(), out number) && number > 0 && number <= count && !correct.Contains(number - 1)) correct.Add(number - 1);
			}
		}
		if (correct.Count == 0 && count > 0) correct.Add(0);
		return correct.ToArray();
	}

	public virtual string GetTranslationId(int index)
	{
		return xmlChildIndex + "/" + index;
	}

	public override string[] GetQuizItemTranslationIds()
	{
		if (!gotNodes) DoGetQuestions();
		string[] ids = new string[quizItems.Length];
		for (int i = 0; i < quizItems.Length; i++) ids[i] = quizItems[i].translationId;
		return ids;
	}

	public override int GetMaxQuestion()
	{
		return maxQuestion;
	}

	/// <summary>The plain multiple-choice quiz offers the window's inspector mode.</summary>
	public virtual bool IsDefaultLogic()
	{
		return GetType() == typeof(LogicQuiz);
	}

	public virtual void DoShowScore()
	{
		if (!windowQuiz) return;
		if (inspector) windowQuiz.SetScores(0, 0, inspectorIndex + 1, allNodes != null ? allNodes.children.Length : 0);
		else if (logicControl)
			windowQuiz.SetScores(Mathf.FloorToInt(logicControl.scores.scoreRight), Mathf.FloorToInt(logicControl.scores.scoreWrong), logicControl.scores.current, logicControl.scores.maxQuestion);
	}

	public override void DoRight()
	{
		base.DoRight();
		if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.Correct);
		DoShowScore();
	}

	public override void DoWrong()
	{
		base.DoWrong();
		if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.Wrong);
		DoShowScore();
	}

	/// <summary>With the window showing, its button turns to Next and waits for the click; else the next step starts at once.</summary>
	public override void DoWhatNext()
	{
		if (windowQuiz && windowQuiz.enabled && logicControl && logicControl.GetCurrentLogic() == this)
		{
			answerRating = QuizRating.Pending;
			waitingForNext = true;
			windowQuiz.SetButtonState(QuizButtonState.Next);
		}
		else base.DoWhatNext();
	}

	/// <summary>Shows the scores and the evaluation text in the window, then leaves the logic.</summary>
	public override void DoEvaluate()
	{
		waitingForNext = false;
		if (windowQuiz)
		{
			DoShowScore();
			windowQuiz.SetButtonState(QuizButtonState.Evaluate);
			windowQuiz.UpdateTexts();
			windowQuiz.UpdateHeight();
			if (!windowQuiz.enabled) windowQuiz.Show();
		}
		base.DoEvaluate();
	}

	/// <summary>Only the window of this quiz has a clicked answer, so the events of other windows are ignored.</summary>
	public virtual void OnQuizCorrectAnswerClicked(object[] @params)
	{
		if (IsAnswerClickForThis()) DoRight();
	}

	public virtual void OnQuizWrongAnswerClicked(object[] @params)
	{
		if (IsAnswerClickForThis()) DoWrong();
	}

	protected virtual bool IsAnswerClickForThis()
	{
		return isActive && !inspector && !waitingForNext && answerRating == QuizRating.Pending && windowQuiz && windowQuiz.enabled && windowQuiz.HasClickedAnswer();
	}

	public virtual void OnQuizNextClicked(object[] @params)
	{
		if (!isActive || !waitingForNext) return;
		waitingForNext = false;
		if (logicControl && logicControl.GetCurrentLogic() == this) logicControl.DoNextLogic();
		else
		{
			DoGetCurrentQuestion();
			DoStartCurrentQuestion();
		}
	}

	/// <summary>The window's forward button: the next question in inspector mode, else the Next step.</summary>
	public virtual void ButtonClickNext()
	{
		if (inspector) ShowInspectorQuestion(inspectorIndex + 1);
		else OnQuizNextClicked(null);
	}

	public virtual void ButtonClickPrevious()
	{
		if (inspector) ShowInspectorQuestion(inspectorIndex - 1);
	}

	/// <summary>The window's eye button: the quiz stops and its questions can be browsed with their answers.</summary>
	public virtual void EnableDebugLogicWindow()
	{
		inspector = true;
		inspectorIndex = -1;
		waitingForNext = false;
		if (!gotNodes) DoGetQuestions();
		if (windowQuiz)
		{
			windowQuiz.SetInspectorWindow(true);
			windowQuiz.SetQuestionCount(allNodes != null ? allNodes.children.Length : 0);
		}
	}

	public virtual void DisableDebugLogicWindow()
	{
		inspector = false;
		if (windowQuiz)
		{
			windowQuiz.SetInspectorWindow(false);
			windowQuiz.SetButtonsEnabled(true);
		}
	}

	public virtual void ShowInspectorQuestion(int index)
	{
		if (allNodes == null || allNodes.children.Length == 0) return;
		inspectorIndex = Mathf.Clamp(index, 0, allNodes.children.Length - 1);
		currentIndex = inspectorIndex;
		currentNode = allNodes.children[inspectorIndex];
		if (windowQuiz) windowQuiz.SetCurrentQuestionNum(inspectorIndex + 1);
		StartCoroutine(DoShowQuestion(0));
	}

	/// <summary>The window asks for the quiz to start again (after the inspector mode).</summary>
	public virtual void DoStartQueue()
	{
		// A control on this same object gets the message itself.
		if (logicControl && logicControl.gameObject != gameObject) logicControl.DoRestartQueue();
	}

	public virtual bool HasObjectIdGiven(string id)
	{
		return System.Array.IndexOf(hasGivenIds, id) > -1;
	}

	public virtual void SetObjectIdToGiven(string id)
	{
		System.Array.Resize(ref hasGivenIds, hasGivenIds.Length + 1);
		hasGivenIds[hasGivenIds.Length - 1] = id;
	}

	public override void ResetData()
	{
		base.ResetData();
		gotNodes = false;
		currentNode = null;
		currentIndex = -1;
		hasGivenIds = new string[0];
		waitingForNext = false;
	}

	public override void ResetWindows()
	{
		base.ResetWindows();
		ResetWindowQuiz();
	}

	public virtual void ResetWindowQuiz()
	{
		if (!windowQuiz) return;
		windowQuiz.ResetWindow();
		windowQuiz.Hide();
	}

	/// <summary>Reads the questions of the new language; the current question keeps its place.</summary>
	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		if (!gotNodes) return;
		DoGetQuestions();
		if (windowQuiz) windowQuiz.SetQuizItems(quizItems);
		if (allNodes != null && currentIndex > -1 && currentIndex < allNodes.children.Length) currentNode = allNodes.children[currentIndex];
	}
}
