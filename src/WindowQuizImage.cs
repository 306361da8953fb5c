/*
 * Quiz window showing a question, then either a picture or a separator bar, then an optional label
 * and an optional answer text, all centred. The picture is scaled to fit the width and an optional
 * height cap. SetAnswer and SetLabel convert RTL text using contentWidth, which holds the width
 * from the latest ContentQuiz call, or 0 before any draw. After the first draw the window is
 * resized once to the total content height.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class WindowQuizImage : WindowQuiz
{
	public Texture2D image = null;
	/// <summary>
	/// Height cap in unscaled pixels, multiplied by skinSize when applied. Zero or less disables
	/// it.
	/// </summary>
	public int maxImageHeight = 0;
	
	protected string answer = string.Empty;
	protected string label = string.Empty;
	
	private Rect correctRect;
	private Rect wrongRect;
	
	/// <summary>
	/// Content width recorded on each draw for SetAnswer and SetLabel.
	/// </summary>
	private	float contentWidth = 0f;

	/// <summary>
	/// A new image clears the stored rects and re-enables the buttons.
	/// </summary>
	public virtual void SetImage(Texture2D _image)
	{
		this.image = _image;
		
		this.wrongRect   = new Rect(0,0,0,0);
		this.correctRect = new Rect(0,0,0,0);
		
		this.SetButtonsEnabled(true);
	}
	
	public override void SetCorrectAnswer(int index)
	{
		// Resetting clickedAnswer to -1 starts the round with no answer chosen.
		this.correctAnswer = index;
		this.clickedAnswer = -1;
	}
	
	public virtual void SetAnswer(string _answer)
	{
		if (k.data.IsRightToLeft() == true)
			this.answer = kConverter.TextToRTL(_answer, this.contentWidth, this.GetCurrentContentStyle());
		else
			this.answer = _answer;
	}
	
	public virtual void SetLabel(string _label)
	{
		if (k.data.IsRightToLeft() == true)
			this.label = kConverter.TextToRTL(_label, this.contentWidth, this.GetCurrentContentStyle());
		else
			this.label = _label;
	}

	protected override void ContentQuiz(Rect rect, bool isRTL, Event currentEvent)
	{
		if (this.textsUpdated == false)
		{
			this.GetWindowTitle();
			textsUpdated = true;
		}
		
		bool isLatin = kService.data.IsLatin();
		
		// Update Style for question and answers
		GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
		GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
		GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
		GUIStyle answerStyle = questionStyle;
		GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
		GUIStyle fillStyle = new GUIStyle();
		GUIStyle contentStyle = this.GetCurrentContentStyle();
		
		int top = 0;
		int i = 0;
		
		this.contentWidth = rect.width;
		
		contentStyle.padding.top = 0;
		contentStyle.padding.bottom   = 0;
		
		answerStyle.alignment = TextAnchor.MiddleCenter;
		
		// contentWidth keeps the incoming width. Layout below uses the window width minus the
		// content size offset instead.
		rect.width = this.width - this.GetContentSizeOffset().x;
		
		// Question - Hebrew RTL
		if (this.questionUpdated == false)
		{
			if (isRTL == true)
			{
				this.question = kConverter.TextToRTL(this.rawQuestion, rect.width, questionStyle);
				
				this.UpdateHeight();
				this.questionUpdated = true;
			}
		}
		
		// Question Height
		top = top + questionStyle.margin.top;
		// Twice the font size is added as extra room around the question; the label and answer
		// texts get the same.
		int qHeight = (int)(questionStyle.CalcHeight(new GUIContent(this.question), rect.width) + questionStyle.fontSize * 2);
		GUI.Label(new Rect(0, top, rect.width, qHeight), this.question, questionStyle);
		top = top + qHeight + questionStyle.margin.bottom;
		
		// A picture is drawn only when present and its name is non-empty. Otherwise a separator
		// bar takes its place.
		if (image != null && image.name != string.Empty)
		{
			// Width is the pixel size times skinSize, capped at the content width, with height
			// kept proportional. The cap then rescales both. For example, an 800×600 image at
			// skinSize 1 and width 400 becomes 400×300; with maxImageHeight 200 it becomes
			// 266.7×200.
			float width = image.width * kGlobals.skinSize;
			
			if (width > rect.width)
			{
				width = rect.width;
			}
			
			float height = (image.height * 1f / (image.width * 1f)) * width;
			
			if (maxImageHeight > 0 && height > maxImageHeight * kGlobals.skinSize)
			{
				height = maxImageHeight * kGlobals.skinSize;
				width = (image.width * 1f / (image.height * 1f)) * height;
			}
			
			// Calculate Y position of image
			Rect imgRect = new Rect((rect.width - width) / 2, top, width, height);
			
			// Draw texture
			fillStyle.normal.background = image as Texture2D;
			GUI.Box(imgRect, string.Empty, fillStyle);
			
			top = (int)(top + height);
		}
		else
		{
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = (int)(top + separatorStyle.fixedHeight);
		}
		
		// Label
		if (kUtils.StringEmpty(this.label) == false)
		{
			top += answerStyle.margin.top;
			
			int lHeight = (int)(answerStyle.CalcHeight(new GUIContent(this.label), rect.width) + answerStyle.fontSize * 2);
			GUI.Label(new Rect(0, top, rect.width, lHeight), this.label, answerStyle);
			
			top = top + lHeight + answerStyle.margin.bottom;
		}
		
		// Answer
		if (kUtils.StringEmpty(this.answer) == false)
		{
			// The answer gets its own separator bar above it, unlike the label.
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			top = (int)(top + separatorStyle.fixedHeight);
			
			top += answerStyle.margin.top;
			
			int aHeight = (int)(answerStyle.CalcHeight(new GUIContent(this.answer), rect.width) + answerStyle.fontSize * 2);
			GUI.Label(new Rect(0, top, rect.width, aHeight), this.answer, answerStyle);
			
			top = top + aHeight + answerStyle.margin.bottom;
		}
		
		if (this.heightUpdated == false)
		{
			// Resized once to the content width and height plus 4 spare pixels. heightUpdated
			// prevents a resize every frame.
			this.ResizeToContentSize(Mathf.FloorToInt(rect.width), top + 4);
			heightUpdated = true;
		}
	}
} // class WindowQuizImage
