using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the scene's logics as a queue of steps. Each entry of the queue is the index of a logic in
/// logics; a step enters that logic (with a reset the first time it is met in the run), then gets and
/// starts its current question. When a logic's step is done it calls DoNextLogic; after the last step
/// the current logic evaluates. The scores of the run are kept in scores.
/// </summary>
[System.Serializable]
public class LogicControl : MonoBehaviour
{
	public Logic[] logics = new Logic[0];
	/// <summary>The logic that DoStartQueue starts; follows the current step while a queue runs.</summary>
	public int logicIndex;
	/// <summary>Lets the logics skip waits and animations.</summary>
	public bool testMode;
	public LogicControlScores scores = new LogicControlScores();

	[System.NonSerialized]
	public int[] queue = new int[0];

	protected Logic currentLogic;
	protected bool running;
	protected bool evaluating;
	protected List<Logic> enteredLogics = new List<Logic>();

	public virtual void Awake()
	{
		for (int i = 0; i < logics.Length; i++)
			if (logics[i]) logics[i].logicControl = this;
	}

	/// <summary>Starts logics[logicIndex] for as many steps as it asks.</summary>
	public virtual void DoStartQueue()
	{
		DoStartLogicByIndex(logicIndex);
	}

	public virtual void DoStartLogicByIndex(int index)
	{
		if (index < 0 || index >= logics.Length || !logics[index])
		{
			Debug.LogWarning("(" + GetType() + ") No logic at index " + index);
			return;
		}
		logicIndex = index;
		int count = Mathf.Max(1, logics[index].GetMaxQuestion());
		int[] newQueue = new int[count];
		for (int i = 0; i < count; i++) newQueue[i] = index;
		StartQueue(newQueue);
	}

	/// <summary>Starts the given logic; one not yet in logics is added to them.</summary>
	public virtual void DoStartLogicByReference(Logic logic)
	{
		if (!logic) return;
		int index = System.Array.IndexOf(logics, logic);
		if (index < 0)
		{
			System.Array.Resize(ref logics, logics.Length + 1);
			index = logics.Length - 1;
			logics[index] = logic;
			logic.logicControl = this;
		}
		DoStartLogicByIndex(index);
	}

	/// <summary>
	/// Starts a queue given as a comma list of logic indexes, one step each, e.g. "0,1,1,2". Empty
	/// entries and entries that name no logic are left out.
	/// </summary>
	public virtual void DoStartSpecificQueue(string gameQueue)
	{
		List<int> newQueue = new List<int>();
		string[] entries = (gameQueue ?? string.Empty).Split(',');
		for (int i = 0; i < entries.Length; i++)
		{
			int index;
			if (int.TryParse(entries[i].Trim(), out index) && index > -1 && index < logics.Length && logics[index]) newQueue.Add(index);
		}
		StartQueue(newQueue.ToArray());
	}

	/// <summary>Runs the last queue again from its first step; with none yet, starts logics[logicIndex].</summary>
	public virtual void DoRestartQueue()
	{
		if (queue.Length > 0) StartQueue((int[])queue.Clone());
		else DoStartQueue();
	}

	/// <summary>Leaves the logic of a running or evaluated queue and starts the new queue.</summary>
	public virtual void StartQueue(int[] newQueue)
	{
		if (newQueue == null || newQueue.Length == 0) return;
		if (currentLogic)
		{
			if (currentLogic.isActive) currentLogic.DoExitLogic(true);
			else if (evaluating) currentLogic.ResetLogic();
		}
		currentLogic = null;
		enteredLogics.Clear();
		queue = newQueue;
		scores.Reset();
		scores.maxQuestion = queue.Length;
		running = true;
		evaluating = false;
		StartStep();
	}

	/// <summary>Enters the logic of the current step (leaving another running one), then starts its question.</summary>
	protected virtual void StartStep()
	{
		logicIndex = queue[scores.current];
		Logic next = logics[logicIndex];
		if (currentLogic && currentLogic != next && currentLogic.isActive) currentLogic.DoExitLogic(false);
		currentLogic = next;
		bool first = !enteredLogics.Contains(next);
		if (first) enteredLogics.Add(next);
		next.DoEnterLogic(first);
		next.DoGetCurrentQuestion();
		next.DoStartCurrentQuestion();
	}

	/// <summary>Called by the current logic when its step is done: the next step, or the evaluation after the last.</summary>
	public virtual void DoNextLogic()
	{
		if (!running) return;
		if (scores.current + 1 >= scores.maxQuestion) DoEvaluate();
		else
		{
			scores.current++;
			StartStep();
		}
	}

	public virtual void DoEvaluate()
	{
		running = false;
		evaluating = true;
		if (currentLogic) currentLogic.DoEvaluate();
	}

	public virtual void AddScore(bool right)
	{
		if (right) scores.scoreRight += 1;
		else scores.scoreWrong += 1;
	}

	public virtual Logic GetCurrentLogic()
	{
		return currentLogic;
	}

	/// <summary>The quiz window's restart (also sent when the language changes): a running or evaluated queue starts again.</summary>
	public virtual void OnEvaluateRestartClicked(object[] @params)
	{
		if (running || evaluating) DoRestartQueue();
	}
}
