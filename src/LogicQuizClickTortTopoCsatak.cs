using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A click quiz on the coloured areas of a map. In info mode a click on an area opens its info in
/// windowInfo (content index = the area's index among clickObjects); in game mode each question asks
/// for an area: a right click scores, a wrong one scores wrong and flies the camera to the right area
/// after cameraSwitchDelay; either way the right areas flash and the question shows its solution.
/// The subclass's Update takes the clicks, hover and flashing. Without clickObjects set in the scene, they
/// are built from the XML nodes (the object named in clickAttributeName, its camera in @nolang_camera).
/// </summary>
[System.Serializable]
public class LogicQuizClickTortTopoCsatak : LogicQuizClick
{
	public LogicQuizClickTortTopoCsatakGameType type = LogicQuizClickTortTopoCsatakGameType.Game;
	public WindowInfo windowInfo;
	public bool clickable = true;
	/// <summary>The alpha of the click mesh under the pointer; 0 turns hover highlighting off.</summary>
	public float highlightColliderAlpha = 0.5f;
	public float defaultColliderAlpha;
	public float cameraSwitchDelay = 1f;
	public GameObject clickObjectsParent;
	public LogicQuizClickTortTopoCsatakColorData[] colorData = new LogicQuizClickTortTopoCsatakColorData[0];
	public bool setAllColor;
	public LogicQuizClickTortTopoCsatakEditData edit = new LogicQuizClickTortTopoCsatakEditData();

	[System.NonSerialized]
	public int infoId = -1;
	/// <summary>The indexes of the click objects that flash (the right answer of the question just rated).</summary>
	[System.NonSerialized]
	public int[] flashingIndexes = new int[0];
	/// <summary>The camera that shows the right answer of the question just rated.</summary>
	[System.NonSerialized]
	public kCameraControl solutionCamera;

	protected CameraLinkManager cameraLinkManager;
	protected bool hideAndShow;
	protected bool dataLoaded;
	protected int shownInfoId = -1;

	/// <summary>Stores the object's renderers (the root first) with their colours for flashing.</summary>
	public virtual void PrepareClickObject(int index)
	{
		LogicQuizClickObjectData data = clickObjects[index];
		if (data == null) return;
		data.index = index;
		if (!data.@object) return;
		List<GameObject> objects = new List<GameObject>();
		List<LogicQuizClickObjectColorData> colors = new List<LogicQuizClickObjectColorData>();
		Renderer[] renderers = data.@object.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			objects.Add(renderers[i].gameObject);
			colors.Add(new LogicQuizClickObjectColorData(renderers[i]));
		}
		data.objects = objects.ToArray();
		data.originalObjectColors = colors.ToArray();
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		clickable = true;
		infoId = -1;
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		StopFlashing();
		HideClickMeshes();
		infoId = -1;
		SwitchContent(false);
	}

	public override void DoStartCurrentQuestion()
	{
		StopFlashing();
		solutionCamera = null;
		base.DoStartCurrentQuestion();
	}

	/// <summary>Info mode asks nothing: the areas are just made clickable.</summary>
	public override IEnumerator DoShowQuestion(int shuffle)
	{
		if (type == LogicQuizClickTortTopoCsatakGameType.Info)
		{
			EnableColliders(true);
			yield break;
		}
		IEnumerator show = base.DoShowQuestion(shuffle);
		while (show.MoveNext()) yield return show.Current;
	}

	public override void DoRight(LogicQuizClickObjectData[] rights)
	{
		base.DoRight(rights);
		StartFlashing(rights);
		if (windowQuiz) windowQuiz.SetQuestion((verticalSpace ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode, true) + (verticalSpace ? "\n" : string.Empty));
	}

	public override void DoWrong(LogicQuizClickObjectData[] rights, LogicQuizClickObjectData clicked)
	{
		base.DoWrong(rights, clicked);
		StartFlashing(rights);
		if (windowQuiz) windowQuiz.SetQuestion((verticalSpace ? "\n" : string.Empty) + GetQuestion(allNodes, currentNode, true) + (verticalSpace ? "\n" : string.Empty));
	}

	public virtual IEnumerator DoSwitchCamera(string cameraName, float delay)
	{
		if (delay > 0) yield return new WaitForSeconds(delay);
		if (k.cameraManager) k.cameraManager.Switch(cameraName);
	}

	/// <summary>
	/// Shows the info of infoId in windowInfo; with show false, or no area, the window is hidden. A window
	/// showing another area is hidden first and refilled once it has closed (see Update).
	/// </summary>
	public virtual void SwitchContent(bool show)
	{
		if (!windowInfo) return;
		if (!show || infoId < 0)
		{
			hideAndShow = false;
			if (windowInfo.enabled) windowInfo.Hide();
			return;
		}
		if (!windowInfo.enabled)
		{
			windowInfo.gameObject.SendMessage("SetContentIndex", new object[] { infoId, true }, SendMessageOptions.DontRequireReceiver);
			shownInfoId = infoId;
			windowInfo.Show();
		}
		else if (shownInfoId != infoId)
		{
			windowInfo.Hide();
			hideAndShow = true;
		}
	}

	public virtual int GetInfoId(Collider c)
	{
		return GetClickObjectIndexByCollider(c);
	}

	/// <summary>After a rated question, the camera that shows its right area.</summary>
	public virtual void SetSolutionCamera()
	{
		solutionCamera = null;
		if (answerRating == QuizRating.Pending && !waitingForNext) return;
		for (int i = 0; i < rightClickObjects.Length; i++)
			if (rightClickObjects[i] != null && rightClickObjects[i].camera)
			{
				solutionCamera = rightClickObjects[i].camera;
				return;
			}
	}

	protected virtual void SetClickMeshAlpha(LogicQuizClickObjectData data, float alpha)
	{
		Renderer renderer = data.click.GetComponent<Renderer>();
		if (!renderer) return;
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}

	public virtual void HideClickMeshes()
	{
		for (int i = 0; i < clickObjects.Length; i++)
			if (clickObjects[i] != null && clickObjects[i].click) SetClickMeshAlpha(clickObjects[i], defaultColliderAlpha);
	}

	public virtual void StartFlashing(LogicQuizClickObjectData[] rights)
	{
		StopFlashing();
		List<int> indexes = new List<int>();
		for (int i = 0; i < rights.Length; i++)
		{
			if (rights[i] == null) continue;
			if (rights[i].queue)
			{
				for (int j = 0; j < rights[i].queueIndexes.Length; j++)
					for (int m = 0; m < rights[i].queueIndexes[j].list.Length; m++)
						if (!indexes.Contains(rights[i].queueIndexes[j].list[m])) indexes.Add(rights[i].queueIndexes[j].list[m]);
			}
			else if (System.Array.IndexOf(clickObjects, rights[i]) > -1 && !indexes.Contains(System.Array.IndexOf(clickObjects, rights[i]))) indexes.Add(System.Array.IndexOf(clickObjects, rights[i]));
		}
		flashingIndexes = indexes.ToArray();
	}

	/// <summary>Restores the colours of the flashing objects.</summary>
	public virtual void StopFlashing()
	{
		for (int i = 0; i < flashingIndexes.Length; i++)
		{
			LogicQuizClickObjectData data = clickObjects[flashingIndexes[i]];
			for (int j = 0; j < data.objects.Length && j < data.originalObjectColors.Length; j++)
				if (data.objects[j]) data.originalObjectColors[j].Restore(data.objects[j].GetComponent<Renderer>());
		}
		flashingIndexes = new int[0];
	}

	/// <summary>Builds clickObjects from the question nodes: node i names the object of click object i.</summary>
	public virtual void GetClickObjects()
	{
		if (allNodes == null) return;
		List<LogicQuizClickObjectData> list = new List<LogicQuizClickObjectData>();
		for (int i = 0; i < allNodes.children.Length; i++)
		{
			XMLNode node = allNodes.children[i];
			LogicQuizClickObjectData data = new LogicQuizClickObjectData();
			if (node.HasAttribute(clickAttributeName)) data.@object = GameObject.Find(node.attributes[clickAttributeName]);
			if (data.@object)
			{
				data.click = data.@object.GetComponent<Collider>();
				if (!data.click) data.click = data.@object.GetComponentInChildren<Collider>();
			}
			if (node.HasAttribute("nolang_camera"))
			{
				GameObject cameraObject = GameObject.Find(node.attributes["nolang_camera"]);
				if (cameraObject) data.camera = cameraObject.GetComponent<kCameraControl>();
			}
			list.Add(data);
		}
		clickObjects = list.ToArray();
		for (int i = 0; i < clickObjects.Length; i++) PrepareClickObject(i);
		if (!isActive) SetCollidersEnabled(false);
		HideClickMeshes();
	}

	/// <summary>Edit mode: a click object for each collider under clickObjectsParent.</summary>
	public virtual void CreateReferences()
	{
		if (!clickObjectsParent) return;
		Collider[] colliders = clickObjectsParent.GetComponentsInChildren<Collider>(true);
		clickObjects = new LogicQuizClickObjectData[colliders.Length];
		for (int i = 0; i < colliders.Length; i++)
		{
			clickObjects[i] = new LogicQuizClickObjectData();
			clickObjects[i].@object = colliders[i].gameObject;
			clickObjects[i].click = colliders[i];
			clickObjects[i].index = i;
		}
	}

	/// <summary>Edit mode: click objects without a collider take the one on (or under) their object.</summary>
	public virtual void UpdateReferences()
	{
		for (int i = 0; i < clickObjects.Length; i++)
		{
			if (clickObjects[i] == null) continue;
			clickObjects[i].index = i;
			if (!clickObjects[i].click && clickObjects[i].@object) clickObjects[i].click = clickObjects[i].@object.GetComponentInChildren<Collider>();
		}
	}

	/// <summary>Gives each colour group's material to its renderers.</summary>
	public virtual void SetAllColor()
	{
		for (int i = 0; i < colorData.Length; i++)
		{
			if (colorData[i] == null || !colorData[i].material) continue;
			for (int j = 0; j < colorData[i].renderers.Length; j++)
				if (colorData[i].renderers[j]) colorData[i].renderers[j].sharedMaterial = colorData[i].material;
		}
	}
}
