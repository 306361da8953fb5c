/// <summary>
/// Quiz window drawn by a WindowInfo panel and resized each frame to fit it.
/// </summary>
[System.Serializable()]
public class WindowQuizTortTopoCsatak : WindowQuiz
{
	public WindowInfo windowInfo = null;

	protected UnityEngine.Rect cumulativeRect;

	public override void Awake() 
	{
		base.Awake();
	}

	public override void Update() 
	{
		base.Update();

		// Skipped until the panel reports a real size, and while evaluating.
		if (buttonState != QuizButtonState.Evaluate && IsSizeValid(new UnityEngine.Vector2(cumulativeRect.width, cumulativeRect.height)))
			ResizeToContentSize(UnityEngine.Mathf.FloorToInt(UnityEngine.Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, width - GetContentSizeOffset().x)), UnityEngine.Mathf.FloorToInt(cumulativeRect.y + cumulativeRect.height));
	}

	/// <summary>
	/// Zero and one-by-one sizes mean the panel has not measured yet.
	/// </summary>
	protected virtual bool IsSizeValid(UnityEngine.Vector2 textSize)
	{
		return textSize != UnityEngine.Vector2.zero && textSize != UnityEngine.Vector2.one;
	}

	protected override void Header(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event  e)
	{
		base.Header(rect, isRTL, e);
	}

	protected override void ContentQuiz(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
	{
		if(!textsUpdated)
		{
			GetWindowTitle();
			
			textsUpdated = true;
		}
		
		if(windowInfo)
			cumulativeRect = windowInfo.Content(rect, isRTL, e, true);
	}

	protected override void Footer(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
	{
		base.Footer(rect, isRTL, e);
	}

	public override void OnDisable() 
	{
		base.OnDisable();
	}
}
