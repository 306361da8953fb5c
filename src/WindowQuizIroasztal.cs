/*
 * Quiz window drawing the question, three extra labels placed by per-label y offsets, and an image
 * centred below at its native pixel size. SetImage also clears the stored rects and enables the
 * buttons. SetCorrectAnswer starts a round with no clicked answer. The window height is fixed once
 * after the first draw.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WindowQuizIroasztal : WindowQuiz
{
	public Texture2D image = null;
	
	public string labelElol = string.Empty;
	public string labelOldal = string.Empty;
	public string labelFelul = string.Empty;
	
	/// <summary>
	/// Offsets are added to the question height, not to top. Each label is drawn as tall as the
	/// question.
	/// </summary>
	public int labelElolOffsetY = 0;
	public int labelOldalOffsetY = 0;
	public int labelFelulOffsetY = 0;
	
	private Rect correctRect;
	private Rect wrongRect;

	public virtual void SetImage(Texture2D _image)
	{
		this.image = _image;
		
		this.wrongRect   = new Rect(0,0,0,0);
		this.correctRect = new Rect(0,0,0,0);
		
		this.SetButtonsEnabled(true);
	}
	
	public override void SetCorrectAnswer(int index)
	{
		this.correctAnswer = index;
		this.clickedAnswer = -1;
	}
	
	public virtual void SetLabels(string _labelElol, string _labelOldal, string _labelFelul)
	{
		this.labelElol = _labelElol;
		this.labelOldal = _labelOldal;
		this.labelFelul = _labelFelul;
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
		GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
		
		int top = 0;
		int i = 0;
		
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
		int qHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.question), rect.width));
		GUI.Label(new Rect(0, top, rect.width, qHeight), this.question, questionStyle);
		
		// The labels do not advance top, so depending on their offsets they can overlap the
		// question or the image.
		GUI.Label(new Rect(0, qHeight + labelElolOffsetY, rect.width, qHeight), this.labelElol, questionStyle);
		GUI.Label(new Rect(0, qHeight + labelOldalOffsetY, rect.width, qHeight), this.labelOldal, questionStyle);
		GUI.Label(new Rect(0, qHeight + labelFelulOffsetY, rect.width, qHeight), this.labelFelul, questionStyle);
		
		top = top + qHeight + questionStyle.margin.bottom;
		
		// Image
		if (this.image)
		{
			Vector2 imgHalf = new Vector2(this.image.width * 0.5f, this.image.height * 0.5f);
			// Centres the image horizontally. For example, content width 400 and a 300-wide image
			// give x 50.
			float imgOffsetX = (rect.width - this.image.width) * 0.5f;
			
			Rect imgRect = new Rect(imgOffsetX, top, this.image.width, this.image.height);
			GUI.DrawTexture(imgRect, this.image);
			
			// The image is drawn and advanced at its unscaled pixel height, with no skinSize
			// factor.
			top += this.image.height;
		}
		
		if (this.heightUpdated == false)
		{
			// Resized once to content width and height plus 4 spare pixels.
			this.ResizeToContentSize(Mathf.FloorToInt(rect.width), top + 4);
			heightUpdated = true;
		}
	}
} // class WindowQuizIroasztal
