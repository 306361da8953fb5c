/*
 * Quiz window that draws a question, then up to two optional blocks (an event and a year), then a
 * column of lettered or numbered answer rows that can be clicked. Each block has a caption framed
 * by separator bars, with its text below. Each text is stored twice: a raw copy from
 * SetQuestionEvent or SetQuestionYear, and a display copy. For right-to-left languages,
 * ContentQuiz rewraps the display copy from the raw copy at the current content width. The
 * questionEventUpdated and questionYearUpdated flags record whether that display copy is current,
 * and ResetWindow and width changes clear or refresh them. After the first full layout, the total
 * content height sizes the window once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Windows/WindowQuiz")]
public class WindowQuizIdospiral : WindowQuiz
{
	/// <summary>
	/// Extra vertical room added to each caption's measured height, scaled by kGlobals.skinSize
	/// before the sum is rounded up.
	/// </summary>
	public int textPadding = 10;
	
	/// <summary>
	/// Display copy of the event text. For RTL languages ContentQuiz overwrites it with a converted
	/// rawQuestionEvent, so the raw copy must stay intact to allow reconversion at another width.
	/// </summary>
	protected string questionEvent = string.Empty;
	protected string rawQuestionEvent = string.Empty;
	protected string questionEventHeader = string.Empty;
	protected string rawQuestionEventHeader = string.Empty;
	
	protected string questionYear = string.Empty;
	protected string rawQuestionYear = string.Empty;
	protected string questionYearHeader = string.Empty;
	protected string rawQuestionYearHeader = string.Empty;
	
	/// <summary>
	/// False means the event display texts still need RTL conversion on the next draw. Only the RTL
	/// path leaves these flags false.
	/// </summary>
	protected bool questionEventUpdated = false;
	protected bool questionYearUpdated = false;

	/// <summary>
	/// Clearing both flags makes the next ContentQuiz pass convert the event and year texts again
	/// for right-to-left languages.
	/// </summary>
	public override void ResetWindow()
	{
		base.ResetWindow();
		
		this.questionEventUpdated = false;
		this.questionYearUpdated = false;
	}
	
	/// <summary>
	/// Only a width change refreshes the texts, because RTL conversion wraps to the width. The
	/// height-only resize that ContentQuiz requests after layout therefore leaves the flags alone.
	/// </summary>
	public override void SetSize(int newWidth, int newHeight)
	{
		if (this.lastWidth != newWidth)
		{	
			this.UpdateQuestionEvent();
			this.UpdateQuestionYear();
		}
			
		base.SetSize(newWidth, newHeight);
	}
	
	public override void ReadContent()
	{
		// Speech covers the raw question and raw event only. The year is spoken separately, when
		// SetQuestionYear runs.
		string newSpeechText = this.rawQuestion + " " + this.rawQuestionEvent;
		
		// Speech is requested only when the combined text differs from the last one, so unchanged
		// content stays silent. Whitespace-only text is remembered but not spoken.
		if (lastSpeechText != newSpeechText)
		{
			if (newSpeechText != null &&
			    newSpeechText.Trim() != string.Empty)
			{
				k.textToSpeech.GetSpeechByType(newSpeechText, "WindowQuiz");
			}
			
			this.lastSpeechText = newSpeechText;
		}
	}
	
	public virtual void SetQuestionEvent(string header, string text)
	{
		// Surrounding newlines add an empty line above and below the body when it is measured and
		// drawn. This method does not touch questionEventUpdated, so RTL conversion happens on the
		// next draw only while that flag is false.
		this.questionEvent = "\n" + text + "\n";
		this.rawQuestionEvent = "\n" + text + "\n";
		this.questionEventHeader = header;
		this.rawQuestionEventHeader = header;
	}
	
	public virtual void SetQuestionYear(string header, string text)
	{
		this.questionYear = "\n" + text + "\n";
		this.rawQuestionYear = "\n" + text + "\n";
		this.questionYearHeader = header;
		this.rawQuestionYearHeader = header;
		
		// The year is spoken as soon as it is set, newlines included, unless kUtils.StringsEqual
		// matches the text with "?".
		if (!kUtils.StringsEqual(text, "?"))
		{
			k.textToSpeech.GetSpeechByType(this.rawQuestionYear, "WindowQuiz");
		}
	}
	
	public virtual void UpdateQuestionEvent()
	{
		// RTL conversion happens in ContentQuiz with the drawing width and styles, so here the
		// flag is only cleared to defer it. For left-to-right text the raw copy is already the
		// display copy, so only the height is refreshed.
		if (kService.data.IsRightToLeft() == true)
		{
			this.questionEventUpdated = false;
		}
		else
		{
			this.UpdateHeight();
			this.questionEventUpdated = true;
		}
	}
	
	public virtual void UpdateQuestionYear()
	{
		// Same rule as UpdateQuestionEvent, applied to the year block.
		if (kService.data.IsRightToLeft() == true)
		{
			this.questionYearUpdated = false;
		}
		else
		{
			this.UpdateHeight();
			this.questionYearUpdated = true;
		}
	}
	
	protected override void ContentQuiz(Rect rect, bool isRTL, Event currentEvent)
	{
		if (this.textsUpdated == false)
		{
			this.GetWindowTitle();
			textsUpdated = true;
		}
		
		// Chooses between letters and numbers for the answer markers further down.
		bool isLatin = kService.data.IsLatin();
		
		// Update Style for question and answers
		GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
		GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
		GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
		
		// The caption style is a fresh copy of the default label style, taking only the background
		// from the skin's selected text-game button.
		GUIStyle questionHeaderStyle = new GUIStyle((GUIStyle)"label");
		questionHeaderStyle.normal.background = kService.skinManager.GetCurrentGUISkin().GetStyle("Text Game Button Selected").normal.background;
		questionHeaderStyle.alignment = TextAnchor.MiddleCenter;
		questionHeaderStyle.margin = new RectOffset(0,0,0,0);
		questionHeaderStyle.padding = new RectOffset(0,0,0,0);
		
		GUIStyle questionYearStyle = new GUIStyle((GUIStyle)"label");
		questionYearStyle.alignment = TextAnchor.MiddleCenter;
		questionYearStyle.margin = new RectOffset(0,0,0,0);
		questionYearStyle.padding = new RectOffset(0,0,0,0);
	
		separatorStyle.margin = new RectOffset(0,0,0,0);
		separatorStyle.padding = new RectOffset(0,0,0,0);
		
		// Running y offset inside the content rect. Every drawn block adds its height here, and
		// the final value sizes the window.
		int top = 0;
		int i = 0;
		
		// Event Arabic RTL
		if (this.questionEventUpdated == false)
		{
			if (isRTL == true)
			{
				// Captions are converted with the caption style and bodies with the question
				// style, both at the full content width they are drawn across.
				this.questionEventHeader = kConverter.TextToRTL(this.rawQuestionEventHeader, rect.width, questionHeaderStyle);
				this.questionEvent = kConverter.TextToRTL(this.rawQuestionEvent, rect.width, questionStyle);
				
				this.UpdateHeight();
				this.questionEventUpdated = true;
			}
		}
		
		// Year Arabic RTL
		if (this.questionYearUpdated == false)
		{
			if (isRTL == true)
			{
				this.questionYearHeader = kConverter.TextToRTL(this.rawQuestionYearHeader, rect.width, questionHeaderStyle);
				this.questionYear = kConverter.TextToRTL(this.rawQuestionYear, rect.width, questionStyle);
				
				this.UpdateHeight();
				this.questionYearUpdated = true;
			}
		}
		
		if (this.questionUpdated == false)
		{
			if (isRTL == true)
			{
				// The question follows the same deferred RTL conversion, controlled by the
				// inherited questionUpdated flag.
				this.question = kConverter.TextToRTL(this.rawQuestion, rect.width, questionStyle);
				
				this.UpdateHeight();
				this.questionUpdated = true;
			}
		}
		
		// Question Height
		top = top + questionStyle.margin.top;
		int qHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.question), rect.width));
		GUI.Label(new Rect(0, top, rect.width, qHeight), this.question, questionStyle);
		top = top + qHeight + questionStyle.margin.bottom;
		
		// Event Height
		if (kUtils.StringEmpty(this.questionEvent) == false)
		{
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = top + Mathf.FloorToInt(separatorStyle.fixedHeight);
			
			// Caption height is rounded up after padding. For example, 21.3 measured plus 10 × 1.5
			// padding gives 36.3, which becomes 37.
			int questionEventHeaderHeight = Mathf.CeilToInt(questionHeaderStyle.CalcHeight(new GUIContent(this.questionEventHeader), rect.width) + textPadding * kGlobals.skinSize);
			GUI.Label(new Rect(0, top, rect.width, questionEventHeaderHeight), this.questionEventHeader, questionHeaderStyle);
			top = top + questionEventHeaderHeight;
			
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = top + Mathf.FloorToInt(separatorStyle.fixedHeight);
			
			int qeHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.questionEvent), rect.width));
			GUI.Label(new Rect(0, top, rect.width, qeHeight), this.questionEvent, questionStyle);
			top = top + qeHeight;
		}
		
		// Year Height
		if (kUtils.StringEmpty(this.questionYear) == false)
		{
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = top + Mathf.FloorToInt(separatorStyle.fixedHeight);
			
			// Same rounding as the event caption, so both captions get equal padding.
			int questionYearHeaderHeight = Mathf.CeilToInt(questionHeaderStyle.CalcHeight(new GUIContent(this.questionYearHeader), rect.width) + textPadding * kGlobals.skinSize);
			GUI.Label(new Rect(0, top, rect.width, questionYearHeaderHeight), this.questionYearHeader, questionHeaderStyle);
			top = top + questionYearHeaderHeight;
			
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = top + Mathf.FloorToInt(separatorStyle.fixedHeight);
			
			int qyHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.questionYear), rect.width));
			GUI.Label(new Rect(0, top, rect.width, qyHeight), this.questionYear, questionStyle);
			top = top + qyHeight;
		}
		
		// Find the anwer with the biggest width
		int	maxAnswerWidth = 0;
		int	maxLetterWidth = Mathf.FloorToInt(letterStyle.fixedWidth + letterStyle.margin.left + letterStyle.margin.right);
		
		for (i=0; i < this.rawAnswers.Length; i++)
		{
			float	maxWidth = rect.width - maxLetterWidth;
			// RTL answers are converted without a width just for measuring. The wrapped versions
			// are built below, once the column width is known.
			string	answer = isRTL == false ? this.rawAnswers[i] : kConverter.TextToRTL(this.rawAnswers[i]);
			Vector2	answerSize = answerStyle.CalcSize(new GUIContent(answer));
			
			if (answerSize.x <= maxWidth)
				maxWidth = answerSize.x;
			
			if (maxWidth > maxAnswerWidth)
				maxAnswerWidth = Mathf.FloorToInt(maxWidth);
		}
		
		// Update Answers - Hebrew RTL
		if (this.answersUpdated == false)
		{
			if (isRTL == true)
			{
				// Answers are rebuilt from rawAnswers and wrapped to maxAnswerWidth, which is why
				// this must run after the width scan.
				this.answers = new string[]{};
				
				for (i=0; i < this.rawAnswers.Length; i++)
					this.answers = (string[])RuntimeServices.AddArrays(typeof(string), this.answers, new string[]{kConverter.TextToRTL(this.rawAnswers[i], maxAnswerWidth, answerStyle)});
				
				this.UpdateHeight();
				this.answersUpdated = true;
			}
		}
		
		// Centres the letter-plus-answer block. With width 400, answers 200 and letter 40: LTR
		// text starts at 120 with the letter at 80. RTL gives 320, from which the row code
		// subtracts both widths, placing the text at 80 and the letter at 280 plus its margin.
		float answerX = isRTL == false ? rect.width / 2 - maxAnswerWidth/2 + maxLetterWidth/2 : rect.width / 2 + maxAnswerWidth/2 + maxLetterWidth/2;
		
		// Draw answers
		for (i=0; i < this.answers.Length; i++)
		{
			// Once both the clicked and the correct answer are known, the clicked wrong row uses
			// the wrong styles, the correct row the correct styles, and all others the normal
			// styles.
			if (this.clickedAnswer > -1 && this.correctAnswer > -1)
			{
				if (i == this.clickedAnswer && i != this.correctAnswer)
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Wrong");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Wrong");
				}
				else if (i == this.correctAnswer)
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Correct");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Correct");
				}
				else
				{
					letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
					answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
				}
			}
			
			// Row height is the button's fixed height, grown to fit a taller wrapped answer, plus
			// the button margins.
			int layoutH = Mathf.FloorToInt(buttonStyle.fixedHeight);
			int answerH = Mathf.FloorToInt(answerStyle.CalcHeight(new GUIContent(this.answers[i]), maxAnswerWidth));
			
			// See if the anser doesn't go over the default button height
			if (answerH > layoutH)
				layoutH = answerH;
			
			layoutH += buttonStyle.margin.top + buttonStyle.margin.bottom;
			
			Rect buttonRect = new Rect(0, top, rect.width, layoutH);
			
			// Answer is clickable
			if (this.buttonsEnabled && (this.clickedAnswer < 0) && GUI.Button(buttonRect, string.Empty, GUIStyle.none))
				this.DoAnswerClick(i);
			
			float answerXTemp = isRTL == true ? answerX  - maxAnswerWidth  - maxLetterWidth : answerX;
			
			// Answer Text
			Rect answerRect = new Rect(answerXTemp, top, maxAnswerWidth, layoutH);
			GUI.Label(answerRect, this.answers[i], answerStyle);
			
			// Letter
			string	letter		= isLatin == false ? kConverter.TextToRTL("" + (i + 1)) : "" + kConstants.QUIZ_ABC_LETTERS[i];
			float 	letterXTemp	= isRTL == true ? answerX - maxLetterWidth + letterStyle.margin.left : answerX - maxLetterWidth;
			
			// The letter is centred vertically in the row using its fixed height.
			Rect letterRect = new Rect(letterXTemp, top + (layoutH / 2 - letterStyle.fixedHeight / 2), letterStyle.fixedWidth, letterStyle.fixedHeight);
			GUI.Label(letterRect, letter, letterStyle);
			
			top += layoutH;
			
			// Separators go between rows, not after the last one.
			if (i < this.answers.Length - 1)
			{
				Rect separatorRect = new Rect(0, top, rect.width, separatorStyle.fixedHeight);
				GUI.Box(separatorRect, string.Empty, separatorStyle);
				top = top + Mathf.FloorToInt(separatorStyle.fixedHeight);
			}
		}
		
		// Done once: header, footer, content padding, laid-out content and 4 spare pixels. Passing
		// the current width means SetSize sees no width change and keeps the RTL flags.
		if (this.heightUpdated == false)
		{
			int ah = Mathf.FloorToInt(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + this.contentStyle.padding.top + this.contentStyle.padding.bottom + top + 4);
			this.SetSize(this.width, ah);
			heightUpdated = true;
		}
	}
	
	public override void Main ()
	{
	
	}
} // class WindowQuizIdospiral
