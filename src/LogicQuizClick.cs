using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quiz answered by clicking 3D objects. Each question node names its right objects in the attribute
/// clickAttributeName (several separated by clickAttributeNameDelimiter); without it, the numbered
/// attributes clickAttributeName1, 2... give an ordered answer whose steps must be clicked in turn. A
/// click is cast through the current camera at the pointer; the nearest collider of a click object
/// counts: one of the right objects (or the last step of the order) is right, any other is wrong.
/// </summary>
[System.Serializable]
public class LogicQuizClick : LogicQuiz
{
	public LogicQuizClickObjectData[] clickObjects = new LogicQuizClickObjectData[0];
	public string clickAttributeName = "nolang_obj";
	public string clickAttributeNameDelimiter = ",";
	/// <summary>Puts an empty line above and below the question text.</summary>
	public bool verticalSpace;

	[System.NonSerialized]
	public LogicQuizClickObjectData[] rightClickObjects = new LogicQuizClickObjectData[0];

	protected CommonClickHandler commonClickHandler;
	/// <summary>The steps of an ordered answer clicked so far.</summary>
	protected int queueStep;
	protected bool collidersEnabled = true;

	public override void Awake()
	{
		base.Awake();
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null) clickObjects[i].index = i;
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		queueStep = 0;
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		EnableColliders(false);
	}

	/// <summary>The clicks are off until the new question has named its right objects.</summary>
	public override void DoStartCurrentQuestion()
	{
		queueStep = 0;
		rightClickObjects = new LogicQuizClickObjectData[0];
		EnableColliders(false);
		base.DoStartCurrentQuestion();
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		if (currentNode == null || !windowQuiz || !gotNodes) yield break;
		windowQuiz.SetQuestion((verticalSpace ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode) + (verticalSpace ? "\n" : string.Empty));
		windowQuiz.ClearAnswers();
		rightClickObjects = GetRightClickObjects(currentNode);
		windowQuiz.SetButtonState(QuizButtonState.Waiting);
		DoShowScore();
		if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
		EnableColliders(true);
	}

	/// <summary>The click objects named by the node: a plain list, or one queue entry for an ordered answer.</summary>
	public virtual LogicQuizClickObjectData[] GetRightClickObjects(XMLNode node)
	{
		List<LogicQuizClickObjectData> rights = new List<LogicQuizClickObjectData>();
		if (node.HasAttribute(clickAttributeName))
		{
			string[] names = node.attributes[clickAttributeName].Split(clickAttributeNameDelimiter[0]);
			for (int i = 0; i < clickObjects.Length; i++)
				if (clickObjects[i] != null && IsClickObjectNamed(clickObjects[i], names)) rights.Add(clickObjects[i]);
		}
		else
		{
			LogicQuizClickObjectData queued = new LogicQuizClickObjectData();
			queued.queue = true;
			List<LogicQuizClickObjectQueueIndexData> steps = new List<LogicQuizClickObjectQueueIndexData>();
			for (int step = 1; node.HasAttribute(clickAttributeName + step); step++)
			{
				string[] names = node.attributes[clickAttributeName + step].Split(clickAttributeNameDelimiter[0]);
				List<int> list = new List<int>();
				for (int i = 0; i < clickObjects.Length; i++)
					if (clickObjects[i] != null && IsClickObjectNamed(clickObjects[i], names)) list.Add(i);
				LogicQuizClickObjectQueueIndexData data = new LogicQuizClickObjectQueueIndexData();
				data.list = list.ToArray();
				steps.Add(data);
			}
			queued.queueIndexes = steps.ToArray();
			if (steps.Count > 0) rights.Add(queued);
		}
		return rights.ToArray();
	}

	protected virtual bool IsClickObjectNamed(LogicQuizClickObjectData data, string[] names)
	{
		return (data.click && IsStringInArray(data.click.name, names)) || (data.@object && IsStringInArray(data.@object.name, names));
	}

	public override void Update()
	{
		base.Update();
		if (!Application.isPlaying || commonClickHandler == null || !isActive) return;
		// The right objects of a new question are known once it is shown: its clicks are turned on then.
		if (!collidersEnabled && answerRating == QuizRating.Pending && !waitingForNext && rightClickObjects.Length > 0) EnableColliders(true);
		commonClickHandler.Update();
		if (commonClickHandler.leftButton.click) DoClickAt(GetClickedCollider());
		commonClickHandler.Reset();
	}

	/// <summary>A click whose nearest collider is the given one (null when nothing was hit).</summary>
	public virtual void DoClickAt(Collider clicked)
	{
		if (answerRating != QuizRating.Pending || waitingForNext || rightClickObjects.Length == 0) return;
		int index = clicked ? GetClickObjectIndexByCollider(clicked) : -1;
		if (index > -1) DoClick(index);
	}

	/// <summary>The nearest collider under the pointer, seen by the current camera.</summary>
	public virtual Collider GetClickedCollider()
	{
		kCameraControl cameraControl = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
		Camera cam = cameraControl ? cameraControl.GetComponent<Camera>() : null;
		if (!cam) return null;
		RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, cam.cullingMask);
		Collider nearest = null;
		float distance = Mathf.Infinity;
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].collider && hits[i].distance < distance)
			{
				distance = hits[i].distance;
				nearest = hits[i].collider;
			}
		}
		return nearest;
	}

	/// <summary>Rates a click on clickObjects[index]; an ordered answer advances one step per right click.</summary>
	public virtual void DoClick(int index)
	{
		LogicQuizClickObjectData data = clickObjects[index];
		LogicQuizClickObjectData queued = null;
		for (int i = 0; i < rightClickObjects.Length; i++)
			if (rightClickObjects[i] != null && rightClickObjects[i].queue) queued = rightClickObjects[i];
		if (queued != null)
		{
			if (queueStep < queued.queueIndexes.Length && System.Array.IndexOf(queued.queueIndexes[queueStep].list, index) > -1)
			{
				queueStep++;
				if (queueStep >= queued.queueIndexes.Length) DoRight(rightClickObjects);
			}
			else DoWrong(rightClickObjects, data);
		}
		else if (IsClickObjectInArray(data, rightClickObjects)) DoRight(rightClickObjects);
		else DoWrong(rightClickObjects, data);
	}

	public virtual void DoRight(LogicQuizClickObjectData[] rights)
	{
		EnableColliders(false);
		DoRight();
	}

	public virtual void DoWrong(LogicQuizClickObjectData[] rights, LogicQuizClickObjectData clicked)
	{
		EnableColliders(false);
		DoWrong();
	}

	public virtual string GetQuestion(XMLNode groupNode, XMLNode node)
	{
		return GetQuestion(groupNode, node, false);
	}

	/// <summary>
	/// The node's @kerdes, else the group's @kerdes followed by the node's @cim; with the solution, the
	/// node's @megoldas on a new line.
	/// </summary>
	public virtual string GetQuestion(XMLNode groupNode, XMLNode node, bool withSolution)
	{
		string question = string.Empty;
		if (node == null) return question;
		if (node.HasAttribute("kerdes")) question = node.attributes["kerdes"];
		else
		{
			if (groupNode != null && groupNode.HasAttribute("kerdes")) question = groupNode.attributes["kerdes"];
			if (node.HasAttribute("cim")) question = (question + " " + node.attributes["cim"]).Trim();
		}
		if (withSolution && node.HasAttribute("megoldas")) question += "\n" + node.attributes["megoldas"];
		return question;
	}

	public virtual bool IsStringInArray(string value, string[] array)
	{
		if (value == null || array == null) return false;
		for (int i = 0; i < array.Length; i++)
			if (array[i] != null && array[i].Trim() == value.Trim()) return true;
		return false;
	}

	public virtual int GetClickObjectIndexByCollider(Collider collider)
	{
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null && clickObjects[i].click && clickObjects[i].click == collider) return i;
		return -1;
	}

	public virtual bool IsClickObjectInArray(LogicQuizClickObjectData data, LogicQuizClickObjectData[] array)
	{
		return data != null && array != null && System.Array.IndexOf(array, data) > -1;
	}

	public virtual void SetCollidersEnabled(bool _enabled)
	{
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null && clickObjects[i].click) clickObjects[i].click.enabled = _enabled;
	}

	protected virtual void EnableColliders(bool _enabled)
	{
		collidersEnabled = _enabled;
		SetCollidersEnabled(_enabled);
	}
}
