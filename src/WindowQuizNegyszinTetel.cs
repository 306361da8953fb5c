/*
 * Quiz window whose content is a palette of colour icon buttons in two rows, then the question,
 * then a solution button. The solution button appears only while the linked logic is playing and
 * active, and it starts that logic's ShowSolution coroutine. Picking an icon stores its index in
 * brushIndex and, when logic is set, in logic.colorId. The brush texture is drawn over the
 * selected icon. The title comes only from SetTitle, because GetWindowTitle is empty.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WindowQuizNegyszinTetel : WindowQuiz
{
	public Texture2D brush = null;
	public int brushIndex = 0;
	public Texture2D[] icons = new Texture2D[0];
	
	public LogicNegyszinTetel logic = null;
	
	private string solutionLabel = string.Empty;
	
	/// <summary>
	/// Empty strings are ignored, so the current question stays.
	/// </summary>
	public override void SetQuestion(string s)
	{
		if (s != string.Empty)
		{
			base.SetQuestion(s);
		}
	}
	
	public virtual void SetSolutionLabel(string _solutionLabel)
	{
		this.solutionLabel = _solutionLabel;
		
		if (kService.data.IsRightToLeft() == true)
			this.solutionLabel = kConverter.TextToRTL(this.solutionLabel);
	}
	
	public virtual void SetTitle(string _title)
	{
		this.title = _title;
		
		if (kService.data.IsRightToLeft() == true)
			this.title = kConverter.TextToRTL(this.title);
	}
	
	protected override void GetWindowTitle()
	{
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
		
		int left = 0;
		int top = 0;
		int j = 0;
		
		Rect position = new Rect();
		
		// draw color buttons
		int c = (int)(this.icons.Length * 0.5f);
		float colorBrushWidth = (rect.width - c * this.icons[0].width) / (c + 1f);
		
		left = (int)colorBrushWidth;
		top += (int)colorBrushWidth;
		
		for (j = 0; j < this.icons.Length; j++)
		{
			// Draw size is scaled by skinSize, but the next x advances by the unscaled icon width
			// plus the gap.
			position = new Rect(left, top, this.icons[j].width * kGlobals.skinSize, this.icons[j].height * kGlobals.skinSize);
			
			if (GUI.Button(position, string.Empty))
			{
				this.brushIndex = j;
				
				if (this.logic)
					this.logic.colorId = j;
			}
			
			GUI.DrawTexture(position, this.icons[j]);
			
			// Draw brush over active
			if (brushIndex == j)
			{
				// The brush is centred using the width difference for both axes, scaled like the
				// icon.
				float oX = (this.icons[j].width - this.brush.width) * 0.5f;
				Rect brushPos = new Rect(left + oX * kGlobals.skinSize, top + oX * kGlobals.skinSize, this.brush.width * kGlobals.skinSize, this.brush.height * kGlobals.skinSize);
				
				GUI.DrawTexture(brushPos, this.brush);
			}
			
			left = (int)(left + (this.icons[j].width + colorBrushWidth));
			
			// After the last icon of the first row, x returns to the first gap and y moves down
			// one icon height plus one gap.
			if (j == c - 1)
			{
				left = (int)colorBrushWidth;
				top = (int)(top + (this.icons[j].height + colorBrushWidth));
			}
		}
		
		// Two gaps separate the palette from the question.
		top = (int)(top + colorBrushWidth * 2);
		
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
		int qHeight = (int)questionStyle.CalcHeight(new GUIContent(this.question), rect.width);
		GUI.Label(new Rect(0, top, rect.width, qHeight), this.question, questionStyle);
		top = top + qHeight + questionStyle.margin.bottom;
		
		// Show solution button
		if (this.logic.playing && this.logic.IsActive())
		{
			GUI.Box(new Rect(0, top, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			// The separator advances top by its fixed height plus its margins.
			top = (int)(top + (separatorStyle.fixedHeight + separatorStyle.margin.top + separatorStyle.margin.bottom));
			
			GUIStyle evRestart = GUI.skin.GetStyle("Evaluate Button Restart");
			
			// Height 
			int solutionLabelHeight = (int)evRestart.CalcHeight(new GUIContent(this.solutionLabel), rect.width);
			
			// Answer is clickable
			if (GUI.Button(new Rect(0, top, rect.width, solutionLabelHeight), this.solutionLabel, evRestart))
				this.StartCoroutine(this.logic.ShowSolution());
			
			top = top + solutionLabelHeight;
		}
		
		if (this.heightUpdated == false)
		{
			// Done once: header, footer, content padding, content and 4 spare pixels;
			// heightUpdated prevents a resize every frame.
			int ah = (int)(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + this.contentStyle.padding.top + this.contentStyle.padding.bottom + top + 4);
			this.SetSize(width, ah);
			
			heightUpdated = true;
		}
	}
} // class WindowQuizNegyszinTetel
