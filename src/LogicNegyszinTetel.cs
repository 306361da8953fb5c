using System.Collections;
using UnityEngine;

/// <summary>
/// The four-colour map game: while playing, a click on a region paints it with the colour chosen in the
/// window's palette (colorId); ShowSolution ends the play and paints the regions one by one with their
/// solution colours. The window shows the group's @cim as title, @kerdes as task and @megoldas on the
/// solution button.
/// </summary>
[System.Serializable]
public class LogicNegyszinTetel : LogicQuiz
{
	public int colorId;
	public Color[] colors = new Color[] { Color.red, Color.green, Color.blue, Color.yellow };
	public Color neutralColor = Color.white;
	public Renderer[] regions = new Renderer[0];
	/// <summary>The index in colors of each region's solution colour.</summary>
	public int[] solution = new int[0];
	public float solutionStepTime = 0.25f;

	[System.NonSerialized]
	public bool playing;

	protected CommonClickHandler commonClickHandler;

	public override void Awake()
	{
		base.Awake();
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
	}

	public virtual bool IsActive()
	{
		return isActive;
	}

	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		playing = true;
		ResetRegions();
	}

	public override void DoExitLogic(bool needReset)
	{
		playing = false;
		base.DoExitLogic(needReset);
	}

	public override IEnumerator DoShowQuestion(int shuffle)
	{
		if (!windowQuiz || allNodes == null) yield break;
		WindowQuizNegyszinTetel window = windowQuiz as WindowQuizNegyszinTetel;
		if (window)
		{
			if (allNodes.HasAttribute("cim")) window.SetTitle(allNodes.attributes["cim"]);
			if (allNodes.HasAttribute("megoldas")) window.SetSolutionLabel(allNodes.attributes["megoldas"]);
			window.logic = this;
		}
		windowQuiz.SetQuestion(GetQuestionText(allNodes));
		windowQuiz.ClearAnswers();
		if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
	}

	public override void Update()
	{
		base.Update();
		if (!Application.isPlaying || commonClickHandler == null || !isActive || !playing) return;
		commonClickHandler.Update();
		if (commonClickHandler.leftButton.click)
		{
			int region = GetClickedRegion();
			if (region > -1 && colorId > -1 && colorId < colors.Length) regions[region].material.color = colors[colorId];
		}
		commonClickHandler.Reset();
	}

	/// <summary>The region whose collider is the nearest under the pointer, -1 when none.</summary>
	public virtual int GetClickedRegion()
	{
		kCameraControl cameraControl = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
		Camera cam = cameraControl ? cameraControl.GetComponent<Camera>() : null;
		if (!cam) return -1;
		RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), Mathf.Infinity, cam.cullingMask);
		float distance = Mathf.Infinity;
		int region = -1;
		for (int i = 0; i < hits.Length; i++)
		{
			if (!hits[i].collider || hits[i].distance >= distance) continue;
			distance = hits[i].distance;
			region = -1;
			for (int j = 0; j < regions.Length; j++)
				if (regions[j] && regions[j].gameObject == hits[i].collider.gameObject) region = j;
		}
		return region;
	}

	public virtual void ResetRegions()
	{
		for (int i = 0; i < regions.Length; i++)
			if (regions[i]) regions[i].material.color = neutralColor;
	}

	public virtual IEnumerator ShowSolution()
	{
		playing = false;
		for (int i = 0; i < regions.Length; i++)
		{
			if (regions[i] && i < solution.Length && solution[i] > -1 && solution[i] < colors.Length) regions[i].material.color = colors[solution[i]];
			if (solutionStepTime > 0) yield return new WaitForSeconds(solutionStepTime);
		}
	}
}
