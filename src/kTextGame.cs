using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The text game: the questions of the language XML child xmlChildIndex (@kerdes, answers @valasz1...,
/// right ones in @nolang_helyes, else the first) asked one at a time in random order in the text game
/// window, up to maxQuestion. Play starts it; after an answer the window's next button calls back the
/// handler set with SetPlayNextHandler (HandlePlayNext {right, asked, count}), which steps on with
/// PlayNext; without a handler the game steps on by itself. After the last question the window shows
/// the result; Stop ends the game and hides the window.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Games/Text Game")]
public class kTextGame : kAsset
{
	public int xmlChildIndex;
	public int maxQuestion = 10;

	[System.NonSerialized]
	public bool playing;
	[System.NonSerialized]
	public bool finished;
	[System.NonSerialized]
	public int scoreRight;
	[System.NonSerialized]
	public int scoreWrong;
	/// <summary>The number of questions asked so far, the current one included.</summary>
	[System.NonSerialized]
	public int questionNumber;
	/// <summary>The number of questions of the current game.</summary>
	[System.NonSerialized]
	public int questionCount;
	[System.NonSerialized]
	public XMLNode currentNode;
	[System.NonSerialized]
	public string question = string.Empty;
	[System.NonSerialized]
	public string[] answers = new string[0];
	[System.NonSerialized]
	public int[] correctAnswers = new int[0];
	[System.NonSerialized]
	public int clickedAnswer = -1;

	protected GameObject playNextHandler;
	protected List<XMLNode> questions = new List<XMLNode>();

	public override void Initialize()
	{
		base.Initialize();
		EndInitialization();
	}

	public virtual void SetPlayNextHandler(GameObject handler)
	{
		playNextHandler = handler;
	}

	/// <summary>Starts a new game on the questions of the current language.</summary>
	public virtual void Play()
	{
		questions.Clear();
		XMLNode root = kData.language != null ? kData.language.dataXML : null;
		if (root != null && root.children.Length > xmlChildIndex && root.children[xmlChildIndex] != null)
			questions.AddRange(root.children[xmlChildIndex].children);
		for (int i = 0; i < questions.Count; i++)
		{
			int j = Random.Range(i, questions.Count);
			XMLNode swap = questions[i];
			questions[i] = questions[j];
			questions[j] = swap;
		}
		questionCount = Mathf.Min(maxQuestion, questions.Count);
		scoreRight = 0;
		scoreWrong = 0;
		questionNumber = 0;
		currentNode = null;
		finished = false;
		playing = questionCount > 0;
		if (!playing)
		{
			Debug.LogWarning("(" + GetType() + ") No text game questions at " + xmlChildIndex);
			return;
		}
		ShowNextQuestion();
	}

	/// <summary>
	/// Steps on: an answered question gives way to the next one (or the result after the last); an
	/// unanswered one stays. With show set the window is shown again. Not playing, a new game starts.
	/// </summary>
	public virtual void PlayNext(bool show)
	{
		if (!playing)
		{
			Play();
			return;
		}
		if (!finished && (currentNode == null || clickedAnswer > -1))
		{
			if (questionNumber >= questionCount) finished = true;
			else ShowNextQuestion();
		}
		if (show) SetWindowVisible(true);
	}

	public virtual void Stop()
	{
		playing = false;
		finished = false;
		currentNode = null;
		SetWindowVisible(false);
	}

	protected virtual void ShowNextQuestion()
	{
		currentNode = questions[questionNumber];
		questionNumber++;
		question = currentNode.HasAttribute("kerdes") ? currentNode.attributes["kerdes"] : string.Empty;
		List<string> list = new List<string>();
		for (int i = 1; currentNode.HasAttribute("valasz" + i); i++) list.Add(currentNode.attributes["valasz" + i]);
		answers = list.ToArray();
		List<int> correct = new List<int>();
		if (currentNode.HasAttribute("nolang_helyes"))
		{
			foreach (string entry in currentNode.attributes["nolang_helyes"].Split(','))
			{
				int number;
				if (int.TryParse(entry.Trim(), out number) && number > 0 && number <= answers.Length) correct.Add(number - 1);
			}
		}
		if (correct.Count == 0 && answers.Length > 0) correct.Add(0);
		correctAnswers = correct.ToArray();
		clickedAnswer = -1;
		SetWindowVisible(true);
	}

	/// <summary>The player's answer to the current question; only the first one counts.</summary>
	public virtual void Answer(int index)
	{
		if (!playing || finished || currentNode == null || clickedAnswer > -1 || index < 0 || index >= answers.Length) return;
		clickedAnswer = index;
		if (IsCorrectAnswer(index)) scoreRight++;
		else scoreWrong++;
	}

	public virtual bool IsCorrectAnswer(int index)
	{
		return System.Array.IndexOf(correctAnswers, index) > -1;
	}

	/// <summary>The window's next button: the handler steps the game on, else the game does.</summary>
	public virtual void OnNextClicked()
	{
		if (!playing) return;
		if (finished)
		{
			Stop();
			return;
		}
		if (clickedAnswer < 0) return;
		if (playNextHandler) playNextHandler.SendMessage("HandlePlayNext", new object[] { IsCorrectAnswer(clickedAnswer), questionNumber, questionCount }, SendMessageOptions.DontRequireReceiver);
		else PlayNext(true);
	}

	protected virtual void SetWindowVisible(bool visible)
	{
		if (k.textGameWindow) k.textGameWindow.visible = visible;
	}
}
