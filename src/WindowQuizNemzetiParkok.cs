/// <summary>
/// A quiz window whose content area is drawn by an attached WindowInfo, and which resizes itself
/// every frame to fit what that content reports. ContentQuiz stores the rect returned by
/// windowInfo.Content in cumulativeRect. Update reads that rect and, outside the Evaluate button
/// state, resizes the window to its bottom edge.
/// </summary>
[System.Serializable()]
public class WindowQuizNemzetiParkok : WindowQuiz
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

		// Width is kept at least minimumHeaderWidth minus the content offset. Height is the
		// content's bottom edge: for example, y 10 plus height 200 gives 210.
		if (buttonState != QuizButtonState.Evaluate && IsSizeValid(new UnityEngine.Vector2(cumulativeRect.width, cumulativeRect.height)))
			ResizeToContentSize(UnityEngine.Mathf.FloorToInt(UnityEngine.Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, width - GetContentSizeOffset().x)), UnityEngine.Mathf.FloorToInt(cumulativeRect.y + cumulativeRect.height));
	}

	protected virtual bool IsSizeValid(UnityEngine.Vector2 textSize)
	{
		// Rejects only the exact sizes (0,0) and (1,1). (0,0) is cumulativeRect's value before
		// ContentQuiz has stored anything.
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
		
		// Without a windowInfo, cumulativeRect keeps its last value and Update keeps resizing from
		// it.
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
	
	public override void OnLanguageChanged(object[] _params) 
	{
		base.OnLanguageChanged(_params);
	}
	
	/// <summary>
	/// Empty and without a base call, so the base class's skin-change handling does not run for
	/// this window.
	/// </summary>
	public override void OnSkinChanged(object[] _params) 
	{

	}
}
