using UnityEngine;

/// <summary>
/// The right/wrong feedback of a logic: on an answer it plays the sound and starts the events of that
/// rating and stays active for duration seconds; the logic moves on once it is no longer active.
/// PrepareFeedback readies it for a new question, EndFeedback cuts it short, OnExitLogic ends it when
/// the logic is left.
/// </summary>
[System.Serializable]
public class LogicFeedback : MonoBehaviour
{
	public float duration = 1f;
	public AudioSource rightSound;
	public AudioSource wrongSound;
	public TemplateEvent[] rightEvents = new TemplateEvent[0];
	public TemplateEvent[] wrongEvents = new TemplateEvent[0];
	/// <summary>Started when the feedback ends, early or on time.</summary>
	public TemplateEvent[] endEvents = new TemplateEvent[0];
	public TemplateEvent[] exitEvents = new TemplateEvent[0];

	/// <summary>The rating of the last feedback: Pending before any answer of the current question.</summary>
	[System.NonSerialized]
	public QuizRating rating = QuizRating.Pending;

	protected bool active;
	protected float endTime;

	public virtual void PrepareFeedback()
	{
		if (active) EndFeedback();
		rating = QuizRating.Pending;
	}

	public virtual void StartFeedback(bool right)
	{
		if (active) EndFeedback();
		rating = right ? QuizRating.Right : QuizRating.Wrong;
		active = true;
		endTime = Time.time + duration;
		AudioSource sound = right ? rightSound : wrongSound;
		if (sound) sound.Play();
		StartEvents(right ? rightEvents : wrongEvents);
	}

	/// <summary>Whether the feedback is still showing; it ends by itself once its time is up.</summary>
	public virtual bool IsActive()
	{
		if (active && Time.time >= endTime) EndFeedback();
		return active;
	}

	public virtual void EndFeedback()
	{
		if (!active) return;
		active = false;
		if (rightSound) rightSound.Stop();
		if (wrongSound) wrongSound.Stop();
		StartEvents(endEvents);
	}

	public virtual void OnExitLogic()
	{
		EndFeedback();
		rating = QuizRating.Pending;
		StartEvents(exitEvents);
	}

	protected virtual void StartEvents(TemplateEvent[] events)
	{
		for (int i = 0; i < events.Length; i++)
			if (events[i]) events[i].StartEvent();
	}
}
