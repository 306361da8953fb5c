/*
 * Quiz window that draws only the question, with an optional image at its left and the text beside
 * it. The text is centred vertically when the image is taller. The title is either read from the
 * language service data under windows/windowDataType/title or set with SetTitle, and both paths
 * convert it for RTL languages. The window height is fixed once after the first draw.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WindowQuizImageKerekparBiztonsag : WindowQuiz
{
	public Texture2D image = null;
	public int imageBorder = 4;
	
	public override void Awake()
	{
		base.Awake();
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
		
		// The rect starts imageBorder from the left. Without an image it stays zero-sized, so the
		// question takes the full width.
		Rect imgRect = new Rect(this.imageBorder, top, 0, 0);
		
		if (image)
		{
			// The width counts the border on both sides. For a 100-wide image with border 4, the
			// rect is 108 wide and the text starts at 112.
			imgRect.width = this.image.width + this.imageBorder * 2;
			imgRect.height = this.image.height;
		
			GUI.DrawTexture(imgRect, this.image);
		}
		
		int qHeight = Mathf.FloorToInt(questionStyle.CalcHeight(new GUIContent(this.question), rect.width - imgRect.width));
		
		float lYOffset = 0;
		float qH = qHeight + questionStyle.margin.top + questionStyle.margin.bottom;
		
		if (imgRect.height > qH)
		{
			// Centring offset: a 120-high image against a 60-high question with margins 10 and 10
			// gives qH 80, so the text drops by 20.
			lYOffset = (imgRect.height - qH) * 0.5f;
		}
		
		GUI.Label(new Rect(imgRect.x + imgRect.width, top + lYOffset, rect.width - imgRect.width, qHeight), this.question, questionStyle);
		
		// top advances by whichever is taller, the question or the image.
		top = top + Mathf.FloorToInt(Mathf.Max(qHeight, imgRect.height) + questionStyle.margin.bottom);
		
		if (this.heightUpdated == false)
		{
			int ah = Mathf.FloorToInt(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + this.contentStyle.padding.top + this.contentStyle.padding.bottom + top + 4);
			this.SetSize(this.width, ah);
			
			this.heightUpdated = true;
		}
	}
	
	protected override void Footer(Rect rect, bool isRTL, Event currentEvent)
	{
		base.Footer(rect, isRTL, currentEvent);
	}
	
	protected override void GetWindowTitle()
	{
		// The title is read only when the key path exists. A failure while reading logs the
		// missing-key message and keeps the previous title.
		if (kJson.JsonContainsKey(kData.language.service, "windows/" + this.windowDataType) == true)
		{
			try
			{
				this.title = kJson.JsonToString(kData.language.service["windows"][this.windowDataType]["title"]);
				
				if (kService.data.IsRightToLeft() == true)
					this.title = kConverter.TextToRTL(this.title);
			}
			catch(Exception e)
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}
	
	public virtual void SetTitle(string _title)
	{
		this.title = _title;
		
		if (kService.data.IsRightToLeft() == true)
			this.title = kConverter.TextToRTL(this.title);
	}
	
	public virtual void SetImage(Texture2D _image)
	{
		this.image = _image;
	}
}
