/// <summary>
/// A quiz window showing a question, a picture with an optional silhouette drawn beneath it, and a
/// column of lettered answer rows split by separators. After a click, answer rows are coloured as
/// right or wrong. ContentQuiz lays everything out top-down with a running y and widens the content
/// to the scaled image width. It converts the question and answers to RTL once when needed and, on
/// its first pass, sets the window height from the total. SetImage and SetImageSilouette swap
/// textures and re-enable the buttons.
/// </summary>
[System.Serializable()]
public class WindowQuizRobot : WindowQuiz
{
	/// <summary>
	/// Multiplies the texture's pixel size for both layout and the drawn size.
	/// </summary>
	public float imageScale = 1f;
	public UnityEngine.Texture2D image;
	public UnityEngine.Texture2D imageSilouette;
	
	private UnityEngine.Rect correctRect;
	private UnityEngine.Rect wrongRect;
	
	public virtual void SetImage(UnityEngine.Texture2D _image)
	{
		image = _image;
		wrongRect = new UnityEngine.Rect(0, 0, 0, 0);
		correctRect = new UnityEngine.Rect(0, 0, 0, 0);
		SetButtonsEnabled(true);
	}

	public virtual void SetImageSilouette(UnityEngine.Texture2D _image)
	{
		imageSilouette = _image;
		wrongRect = new UnityEngine.Rect(0, 0, 0, 0);
		correctRect = new UnityEngine.Rect(0, 0, 0, 0);
		SetButtonsEnabled(true);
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

		int y = 0;
		int i = 0;

		// image is larger than the quiz
		if(image)
			rect.width = UnityEngine.Mathf.Max(rect.width, image.width * imageScale);

		// This runs after the width may have been widened for the image, so RTL wrapping uses the
		// wider width.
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
		int questionHeight = UnityEngine.Mathf.FloorToInt(questionStyle.CalcHeight(new UnityEngine.GUIContent(question), rect.width));
		UnityEngine.GUI.Label(new UnityEngine.Rect(0, y, rect.width, questionHeight), question, questionStyle);
		y += questionHeight + questionStyle.margin.bottom;

		// image
		if(image)
		{
			// Centres the scaled image. For example, a 500-wide rect and a 200px image at scale
			// 1.5 (300 wide) give x = 100.
			float x = UnityEngine.Mathf.Max(0, (rect.width - image.width * imageScale) * 0.5f);
			UnityEngine.Rect imageRect = new UnityEngine.Rect(x, y, image.width * imageScale, image.height * imageScale);
			
			// The silhouette is drawn first in the same rect, so the image is painted over it.
			if(imageSilouette)
				UnityEngine.GUI.DrawTexture(imageRect, imageSilouette);
				
			UnityEngine.GUI.DrawTexture(imageRect, image);
			
			y += UnityEngine.Mathf.FloorToInt(image.height * imageScale);
		}

		// RTL answers
		int maxAnswerTextWidth = 0;
		// The letter column's width is its fixed width plus its left and right margins.
		int letterWidth = UnityEngine.Mathf.FloorToInt(letterStyle.fixedWidth + letterStyle.margin.left + letterStyle.margin.right);
		i = 0;
		
		// Each answer's single-line width is capped at the space beside the letter column, and the
		// widest result becomes the shared text width. For example, with rect 400 and letter 40
		// the cap is 360, so answers measuring 120 and 500 give 360.
		while(i < rawAnswers.Length)
		{
			float testWidth = rect.width - letterWidth;
			string testText =  isRTL ? kConverter.TextToRTL(rawAnswers[i]) : rawAnswers[i];
			UnityEngine.Vector2 answerSize = answerStyle.CalcSize(new UnityEngine.GUIContent(testText));
			
			if(answerSize.x <= testWidth) testWidth = answerSize.x;
			if(testWidth > maxAnswerTextWidth) maxAnswerTextWidth = UnityEngine.Mathf.FloorToInt(testWidth);
			
			i ++;
		}
		
		// In RTL the answers are rebuilt once, each wrapped to maxAnswerTextWidth. In LTR the
		// answers array is used as already set, and the drawing loop below walks that array.
		if(!answersUpdated)
		{
			if(isRTL)
			{
				answers = new string[0];
				
				i = 0;
				while(i < rawAnswers.Length)
				{
					answers = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), answers, new string[]{ kConverter.TextToRTL(rawAnswers[i], maxAnswerTextWidth, answerStyle) });
					
					i ++;
				}
				
				UpdateHeight();
				answersUpdated = true;
			}
		}

		// Anchor for the letter-plus-text block, centred on the row; halves of the int widths
		// round down. In LTR, with width 400, text 200 and letter 40, x2 = 200 - 100 + 20 = 120,
		// so the letter spans 80–120 and the text 120–320. In RTL, x2 = 320: the text starts at 80
		// and the letter near 280.
		float x2 = isRTL ? rect.width / 2 + maxAnswerTextWidth / 2 + letterWidth / 2 : rect.width / 2 - maxAnswerTextWidth / 2 + letterWidth / 2;
		i = 0;

		while(i < answers.Length)
		{
			// Styles change only once both a click and a correct answer exist. The clicked wrong
			// row gets the Wrong styles, the correct row gets the Correct styles, and the rest get
			// Normal.
			if(clickedAnswer > -1 && correctAnswer > -1)
			{
				if(i == clickedAnswer && i != correctAnswer)
				{
					letterStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Letter Wrong");
					answerStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
				}
				else if(i == correctAnswer)
				{
					letterStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Letter Correct");
					answerStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Answer Label Correct");
				}
				else
				{
					letterStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Letter Normal");
					answerStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Answer Label Normal");
				}
			}

			// The row height is the larger of the button's fixed height and the wrapped answer
			// height, plus the button's top and bottom margins.
			int height = UnityEngine.Mathf.FloorToInt(buttonStyle.fixedHeight);
			int answerHeight = UnityEngine.Mathf.FloorToInt(answerStyle.CalcHeight(new UnityEngine.GUIContent(answers[i]), maxAnswerTextWidth));
			if(answerHeight > height) height = answerHeight;
			height += buttonStyle.margin.top + buttonStyle.margin.bottom;

			// The whole row acts as an invisible button. A click counts only while buttons are
			// enabled and nothing has been clicked yet, so each question accepts one answer.
			UnityEngine.Rect buttonRect = new UnityEngine.Rect(0, y, rect.width, height); // button rect

			// Handle button clicked
			if(buttonsEnabled && clickedAnswer < 0 && UnityEngine.GUI.Button(buttonRect, string.Empty, UnityEngine.GUIStyle.none))
				DoAnswerClick(i);

			float w;

			if(isRTL)
				w = x2 - maxAnswerTextWidth - letterWidth;
			else
				w = x2;

			UnityEngine.Rect answerRect = new UnityEngine.Rect(w, y, maxAnswerTextWidth, height); // answer rect
			UnityEngine.GUI.Label(answerRect, answers[i], answerStyle);

			// Non-Latin data shows the 1-based number converted with TextToRTL. Otherwise the row
			// shows the i-th entry of kConstants.QUIZ_ABC_LETTERS.
			string letterText = !isLatin ? kConverter.TextToRTL((i + 1) + string.Empty) : kConstants.QUIZ_ABC_LETTERS[i] + string.Empty; // letter text

			float w2;

			if(isRTL)
				w2 = x2 - letterWidth + letterStyle.margin.left;
			else
				w2 = x2 - letterWidth;

			// Centres the letter vertically within the row height.
			UnityEngine.Rect letterRect = new UnityEngine.Rect(w2, y + (height / 2 - letterStyle.fixedHeight / 2), letterStyle.fixedWidth, letterStyle.fixedHeight); // letter rect
			UnityEngine.GUI.Label(letterRect, letterText, letterStyle);

			y += height;

			// Separators go only between rows, never after the last one.
			if(i < answers.Length - 1)
			{
				UnityEngine.Rect separatorRect = new UnityEngine.Rect(0, y, rect.width, separatorStyle.fixedHeight);
				UnityEngine.GUI.Box(separatorRect, string.Empty, separatorStyle);
				y += UnityEngine.Mathf.FloorToInt(separatorStyle.fixedHeight);
			}
			
			i ++;
		}
		
		if(!heightUpdated)
		{
			// The window height is the header and footer fixed heights, plus the content's
			// vertical padding, plus y, plus 4. The width is left unchanged.
			int viewHeight = UnityEngine.Mathf.FloorToInt(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + y + 4);
			SetSize(width, viewHeight);
			
			heightUpdated = true;
		}
	}
}
