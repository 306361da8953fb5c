/// <summary>
/// A quiz window whose content shows only the question, whose footer shows the question counter and
/// a state button, and whose title is read from the language XML at xmlChildIndex. Content draws
/// the question and sizes the window once from the header, footer, padding and question height. It
/// then calls ReadContent once each time readContent is set. The footer button acts only in the
/// Next state, where DoNextClick raises the "OnScaleQuizNextClicked" custom event in place of the
/// base handling.
/// </summary>
[System.Serializable()]
public class WindowQuizScale : WindowQuiz
{
	public int xmlChildIndex;
	
	public override void Awake() 
	{
		base.Awake();
	}
	
	public override void Content(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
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
		
		if(!questionUpdated)
		{
			if(isRTL)
			{
				question = kConverter.TextToRTL(rawQuestion, rect.width, questionStyle);
				// The RTL text can wrap differently, so the height is recalculated right after
				// conversion.
				UpdateHeight();
				questionUpdated = true;
			}
		}

		y += questionStyle.margin.top;
		int questionHeight = UnityEngine.Mathf.FloorToInt(questionStyle.CalcHeight(new UnityEngine.GUIContent(question), rect.width));
		UnityEngine.GUI.Label(new UnityEngine.Rect(0, y, rect.width, questionHeight), question, questionStyle);
		y += questionHeight + questionStyle.margin.bottom;

		if(!heightUpdated)
		{
			// The window height is the header and footer fixed heights, plus the content's
			// vertical padding, plus the question block's y, plus 4.
			int viewHeight = UnityEngine.Mathf.FloorToInt(headerStyle.fixedHeight + footerStyle.fixedHeight + contentStyle.padding.top + contentStyle.padding.bottom + y + 4);
			SetSize(width, viewHeight);
			
			heightUpdated = true;
		}
		
		// Runs after the height step and clears the flag, so later repaints skip ReadContent until
		// the flag is set again.
		if(readContent == true)
		{
			ReadContent();
			readContent = false;
		}
	}
	
	protected override void Footer(UnityEngine.Rect rect, bool isRTL, UnityEngine.Event e)
	{
		UnityEngine.GUIStyle scoreStyle = UnityEngine.GUI.skin.GetStyle("Quiz Game Score Label");
		UnityEngine.GUIStyle stateButtonStyle = UnityEngine.GUI.skin.GetStyle("Quiz State Button");
		UnityEngine.Texture2D buttonTexture = null;

		// Every Begin call here must stay matched with the End calls at the bottom, in the same
		// order, on both branches.
		UnityEngine.GUILayout.BeginArea(rect);
		UnityEngine.GUILayout.BeginHorizontal();

		// RTL mirrors the row: state button first, then the separator, then the counter before its
		// icon. LTR puts the icon, the counter, the separator and the button last. The flexible
		// spaces centre the counter in its group.
		if(isRTL)
		{
			// The button image follows buttonState. A click in any state other than Next does
			// nothing here.
			buttonTexture = GetButtonTexture(buttonState);
			
			if(UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(buttonTexture), "Quiz State Button"))
				if(buttonState == QuizButtonState.Next) DoNextClick();

			UnityEngine.GUILayout.Box(string.Empty, "Quiz State Button Separator");

			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			
			UnityEngine.GUILayout.Label(string.Empty + currentQuestion, scoreStyle);
			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon All");

			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
		}
		else
		{		
			UnityEngine.GUILayout.BeginVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();

			UnityEngine.GUILayout.Box(string.Empty, "Quiz Game Score Icon All");
			UnityEngine.GUILayout.Label(string.Empty + currentQuestion, scoreStyle);
			
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
			
			UnityEngine.GUILayout.Box(string.Empty, "Quiz State Button Separator");

			buttonTexture = GetButtonTexture(buttonState);
			
			if(UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(buttonTexture), "Quiz State Button"))
				if(buttonState == QuizButtonState.Next) DoNextClick();
		}
		
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.EndArea();
	}
	
	protected override void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;
		
		// The title is the "cim" attribute of the language XML child at xmlChildIndex. rawTitle
		// keeps the unconverted text, and only title is converted for RTL.
		title = kData.language.dataXML.children[xmlChildIndex].attributes["cim"];
		rawTitle = title;
		
		if(k.data.IsRightToLeft())
			title = kConverter.TextToRTL(title);
	}
	
	protected override void DoNextClick()
	{
		// Raises a custom event with an empty parameter array in place of the base next handling.
		k.events.DoCustomEvent("OnScaleQuizNextClicked", new object[]{});
	}
}
