/// <summary>
/// Draws a picture question: the question label at the top, then an optional image centred below
/// it, scaled and capped in height. It then resizes the window once to the height used. ContentQuiz
/// itself draws no answer buttons. SetImage swaps the picture and re-enables the buttons, and
/// SetCorrectAnswer stores the right index and clears any earlier click.
/// </summary>
[System.Serializable()]
public class WindowQuizNezetek : WindowQuiz
{
	public UnityEngine.Texture2D image;
	public int maxImageHeight;
	
	private UnityEngine.Rect correctRect;
	private UnityEngine.Rect wrongRect;
	
	public virtual void SetImage(UnityEngine.Texture2D _image)
	{
		image = _image;
		wrongRect = new UnityEngine.Rect(0, 0, 0, 0);
		correctRect = new UnityEngine.Rect(0, 0, 0, 0);
		SetButtonsEnabled(true);
	}

	public override void SetCorrectAnswer(int index)
	{
		correctAnswer = index;
		// -1 marks "nothing clicked yet", so a new question starts unanswered.
		clickedAnswer = -1;
	}
	
	protected override void ContentQuiz(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
	{
		if(!textsUpdated)
		{
			GetWindowTitle();
			
			textsUpdated = true;
		}

		bool isLatin = kService.data.IsLatin();

		UnityEngine.GUIStyle buttonStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Button");
		UnityEngine.GUIStyle letterStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Letter Normal");
		UnityEngine.GUIStyle questionStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Question Label");
		UnityEngine.GUIStyle answerStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Answer Label Normal");
		UnityEngine.GUIStyle separatorStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Button Separator");

		UnityEngine.GUIStyle boxStyle = new UnityEngine.GUIStyle();
		
		int y = 0;
		int i = 0;

		// In RTL the question is converted once and wrapped to rect.width, then the height is
		// recalculated. In LTR it is drawn as it was set.
		if(!questionUpdated)
		{
			if(isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				UpdateHeight();
				questionUpdated = true;
			}
		}
				
		y += questionStyle.margin.top;
		int questionHeight = (int) questionStyle.CalcHeight(new UnityEngine.GUIContent(question), rect.width);
		UnityEngine.GUI.Label(new UnityEngine.Rect(0, y, rect.width, questionHeight), question, questionStyle);
		y += questionHeight + questionStyle.margin.bottom;




		// image
		if(image && image.name != string.Empty)
		{
			// The image is scaled by kGlobals.skinSize and limited to the content width, keeping
			// its aspect ratio. For example, a 400x200 image with skinSize 1 in a 300-wide rect
			// becomes 300x150.
			float imageWidth = image.width * kGlobals.skinSize;
			if(imageWidth > rect.width) imageWidth = rect.width;
			float imageHeight = (image.height * 1f / (image.width * 1f)) * imageWidth;
			// The cap applies only when maxImageHeight is positive. For example, a cap of 100
			// turns 300x150 into 200x100, and the width is recomputed from the same ratio.
			if(maxImageHeight > 0 && imageHeight > maxImageHeight * kGlobals.skinSize)
			{
				imageHeight = maxImageHeight * kGlobals.skinSize;
				imageWidth = ((image.width * 1f) / (image.height * 1f)) * imageHeight;
			}
			
			UnityEngine.Rect imageRect = new UnityEngine.Rect((rect.width - imageWidth) / 2f, y, imageWidth, imageHeight);		
			
			boxStyle.normal.background = image;
			
			UnityEngine.GUI.Box(imageRect, string.Empty, boxStyle);
			
			y = (int) (y + imageHeight);
		}

		if(!heightUpdated)
		{
			// Runs once until heightUpdated is cleared. The final y, plus 4 pixels, sets the
			// content height.
			ResizeToContentSize(UnityEngine.Mathf.FloorToInt(rect.width), y + 4);
			heightUpdated = true;
		}
	}
}
