/*
 * Runs a clock-reading click quiz: questions can be filtered by a chosen difficulty, and each
 * question randomly shows one of two meshes per clock and sets which clock faces or hands are
 * visible. Entering the quiz either opens a difficulty window, which later calls SetDifficulty, or
 * starts at once with difficulty -1. DoGetQuestions drops questions of other difficulty levels.
 * DoShowQuestion marks the right click targets for the current question. SetCollidersEnabled must
 * follow it, because it reads the per-clock mesh choice that DoShowQuestion makes.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LogicQuizClickMennyiAzIdo : LogicQuizClick
{
	public Animations animations;

	public float blinkingSpeed = 1f;

	public GameObject clicksParent;

	public GameObject clocksParent;

	public Color colorRight = new Color(0f, 1f, 0f, 1f);

	public Color colorWrong = new Color(1f, 0f, 0f, 1f);

	public GameType gameType = GameType.None;

	public GameDifficulty gameDifficulty = GameDifficulty.Easy;

	public string difficultyLevelAttribute = string.Empty;

	/// <summary>
	/// Hides the base field, so code that reaches this object through the LogicQuizClick type reads
	/// the base value and not this one.
	/// </summary>
	public new int maxQuestion = 5;

	public Animation rollTop;

	public float rollTopSpeed = 1f;

	public bool testMode;

	public Texture2D textureNextButton;

	public Texture2D textureStartButton;

	public GUISkin skin;

	public float autoContinueTime = 2f;

	public int XMLChildNum;

	/// <summary>
	/// Set to -1 when there is no difficulty window, which turns off filtering in DoGetQuestions;
	/// any value of 0 or more keeps only questions of that level.
	/// </summary>
	public int difficulty;

	public WindowDifficulty windowDifficulty;

	/// <summary>
	/// Each clock has a main mesh (parent), an alternative mesh, a useAltMesh flag chosen per
	/// question, and child renderers that can be shown or hidden.
	/// </summary>
	public Clock[] clocks = new Clock[0];

	public override void DoGetQuestions()
	{
		base.DoGetQuestions();
		// The difficulty is matched as text, so difficulty 2 keeps children whose level attribute
		// is "2". Children without the attribute are kept at every level.
		if (difficulty > -1)
		{
			XMLNode filteredNode = new XMLNode();
			// The root attributes are copied so the filtered node can replace allNodes without
			// losing them; only the children list is rebuilt.
			filteredNode.attributes = allNodes.attributes;
			filteredNode.attributeNames = allNodes.attributeNames;
			int index = 0;
			while (index < allNodes.children.Length)
			{
				if (allNodes.children[index].HasAttribute(difficultyLevelAttribute))
				{
					if (RuntimeServices.op_Addition(difficulty, string.Empty) == allNodes.children[index].attributes[difficultyLevelAttribute])
					{
						filteredNode.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), filteredNode.children, new XMLNode[1] { allNodes.children[index] });
					}
				}
				else
				{
					filteredNode.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), filteredNode.children, new XMLNode[1] { allNodes.children[index] });
				}
				index++;
			}
			allNodes = filteredNode;
		}
	}

	public override void DoEnterLogic(bool needReset)
	{
		// With a difficulty window the quiz waits for SetDifficulty to be called from the window
		// before starting; the later steps keep the difficulty chosen.
		if ((bool)windowDifficulty && needReset)
		{
			windowDifficulty.logic = this;
			windowDifficulty.Show();
		}
		else
		{
			// -1 stops DoGetQuestions from filtering by difficulty.
			if (!windowDifficulty) difficulty = -1;
			DoEnterLogicByDifficulty(needReset);
		}
	}

	public virtual void DoEnterLogicByDifficulty()
	{
		// Passes true, so a start triggered from the difficulty window always resets the quiz.
		DoEnterLogicByDifficulty(true);
	}

	public virtual void DoEnterLogicByDifficulty(bool needReset)
	{
		base.DoEnterLogic(needReset);
		if (rollTop != null)
		{
			rollTop[rollTop.clip.name].speed = rollTopSpeed;
			// The clip time is clamped to 0 if it is negative, so Play starts the roll animation
			// from its start.
			if (rollTop[rollTop.clip.name].time < 0f)
			{
				rollTop[rollTop.clip.name].time = 0f;
			}
			rollTop.Play();
		}
	}

	public virtual void SetDifficulty(object[] _params)
	{
		// Convert.ToInt32 accepts the value as a number or as numeric text; the array must have at
		// least one element.
		difficulty = Convert.ToInt32(_params[0]);
		DoEnterLogicByDifficulty();
	}

	public virtual void SetDifficulty(int[] _params)
	{
		difficulty = _params[0];
		DoEnterLogicByDifficulty();
	}

	public override System.Collections.IEnumerator DoShowQuestion(int shuffle)
	{
		// Polls every half second, logging each time, until a current question exists.
		while (currentNode == null)
		{
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
		if ((bool)windowQuiz && gotNodes && currentNode != null)
		{
			windowQuiz.SetQuestion(RuntimeServices.op_Addition(RuntimeServices.op_Addition((!verticalSpace) ? string.Empty : "\n", GetQuestion(allNodes, currentNode)), (!verticalSpace) ? string.Empty : "\n"));
			// Cleared for every question, so right answers from the previous question do not carry
			// over.
			rightClickObjects = new LogicQuizClickObjectData[0];
			if (currentNode.HasAttribute(clickAttributeName))
			{
				string clickName = currentNode.attributes[clickAttributeName];
				string[] clickNameFields = clickName.Split(clickAttributeNameDelimiter[0]);
				int rightGroupIndex = -1;
				for (int i = 0; i < clocks.Length; i++)
				{
					// Range(0, 2) with ints returns 0 or 1, so each clock uses its alternative
					// mesh about half the time.
					clocks[i].useAltMesh = UnityEngine.Random.Range(0, 2) > 0;
					int m;
					if (clocks[i].useAltMesh)
					{
						m = 0;
						while (m < clickObjects.Length)
						{
							if (clickObjects[m].@object == clocks[i].altMesh)
							{
								clickObjects[m].click.GetComponent<Renderer>().enabled = true;
							}
							if (clickObjects[m].@object == clocks[i].parent)
							{
								clickObjects[m].click.GetComponent<Renderer>().enabled = false;
							}
							m++;
						}
						clocks[i].altMesh.GetComponent<Renderer>().enabled = true;
						clocks[i].parent.GetComponent<Renderer>().enabled = false;
					}
					else
					{
						m = 0;
						while (m < clickObjects.Length)
						{
							if (clickObjects[m].@object == clocks[i].parent)
							{
								clickObjects[m].click.GetComponent<Renderer>().enabled = true;
							}
							if (clickObjects[m].@object == clocks[i].altMesh)
							{
								clickObjects[m].click.GetComponent<Renderer>().enabled = false;
							}
							m++;
						}
						clocks[i].parent.GetComponent<Renderer>().enabled = true;
						clocks[i].altMesh.GetComponent<Renderer>().enabled = false;
					}
					for (int j = 0; j < clocks[i].children.Length; j++)
					{
						// A child whose name is listed in the click attribute is shown, and the
						// click object of the mesh shown for that clock becomes a right answer.
						// Every other child is hidden.
						if (IsStringInArray(clocks[i].children[j].name, clickNameFields))
						{
							rightGroupIndex = i;
							GameObject clockObject = ((!clocks[i].useAltMesh) ? clocks[i].parent : clocks[i].altMesh);
							for (m = 0; m < clickObjects.Length; m++)
							{
								if (clickObjects[m].@object == clockObject)
								{
									rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[1] { clickObjects[m] });
								}
							}
							clocks[i].children[j].GetComponent<Renderer>().enabled = true;
						}
						else
						{
							clocks[i].children[j].GetComponent<Renderer>().enabled = false;
						}
					}
				}
				for (int k = 0; k < clocks.Length; k++)
				{
					// Each clock that is not the right one shows one random child, so every clock
					// face still has something visible.
					if (k != rightGroupIndex)
					{
						clocks[k].children[UnityEngine.Random.Range(0, clocks[k].children.Length)].GetComponent<Renderer>().enabled = true;
					}
				}
			}
			else
			{
				LogicQuizClickObjectData queueClickObject = new LogicQuizClickObjectData();
				queueClickObject.queue = true;
				// Reads numbered attributes in order, stopping at the first one that is missing.
				// For example, if click1 and click2 exist but click3 does not, two queue steps are
				// built. There are at most 99 steps.
				for (int l = 1; l < 100; l++)
				{
					if (!currentNode.HasAttribute(RuntimeServices.op_Addition(clickAttributeName, l)))
					{
						break;
					}
					string queuedClickName = currentNode.attributes[RuntimeServices.op_Addition(clickAttributeName, l)];
					string[] queuedClickNameFields = queuedClickName.Split(clickAttributeNameDelimiter[0]);
					queueClickObject.queueIndexes = (LogicQuizClickObjectQueueIndexData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectQueueIndexData), queueClickObject.queueIndexes, new LogicQuizClickObjectQueueIndexData[1] { new LogicQuizClickObjectQueueIndexData() });
					// Each queue step lists the indexes into clickObjects whose click names appear
					// in that step's attribute.
					for (int n = 0; n < clickObjects.Length; n++)
					{
						if ((bool)clickObjects[n].click && IsStringInArray(clickObjects[n].click.name, queuedClickNameFields))
						{
							queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list = (int[])RuntimeServices.AddArrays(typeof(int), queueClickObject.queueIndexes[queueClickObject.queueIndexes.Length - 1].list, new int[1] { n });
						}
					}
				}
				rightClickObjects = (LogicQuizClickObjectData[])RuntimeServices.AddArrays(typeof(LogicQuizClickObjectData), rightClickObjects, new LogicQuizClickObjectData[1] { queueClickObject });
			}
			DoShowScore();
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut)
			{
				windowQuiz.Show();
			}
		}
		// Feedback is prepared even when the question could not be shown.
		if ((bool)feedback)
		{
			feedback.PrepareFeedback();
		}
	}

	public override void SetCollidersEnabled(bool _enabled)
	{
		for (int i = 0; i < clocks.Length; i++)
		{
			int j;
			// Only the click object of the mesh shown for a clock follows _enabled. The click
			// object of the hidden mesh is always disabled, so hidden meshes can never be clicked.
			if (clocks[i].useAltMesh)
			{
				for (j = 0; j < clickObjects.Length; j++)
				{
					if (clocks[i].altMesh == clickObjects[j].@object)
					{
						clickObjects[j].click.enabled = _enabled;
					}
					if (clocks[i].parent == clickObjects[j].@object)
					{
						clickObjects[j].click.enabled = false;
					}
				}
				continue;
			}
			for (j = 0; j < clickObjects.Length; j++)
			{
				if (clocks[i].parent == clickObjects[j].@object)
				{
					clickObjects[j].click.enabled = _enabled;
				}
				if (clocks[i].altMesh == clickObjects[j].@object)
				{
					clickObjects[j].click.enabled = false;
				}
			}
		}
	}
}
