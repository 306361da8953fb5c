/*
 * Shows a window with an optional picture and one button per child of a language XML node, and
 * plays the animation clip that matches the pressed button. Clicks and a timer only raise
 * per-frame requests in states. UpdateAnim runs after UpdateAutoAnim in Update; it turns the first
 * pending request into the playing clip, records the choice in lastStates and clears all requests.
 * Content draws the chosen button at full opacity and the rest at half.
 */
using System;
using UnityEngine;

[Serializable]
public class HearthGUI : kWindow
{
	public int xmlChildNum;
	public Texture texture;
	public float scale = 1f;
	public Animation anim;
	public AnimationClip[] clips = new AnimationClip[0];
	public int buttonHeight = 20;
	public int buttonGap = 2;
	public bool[] states = new bool[0];
	public bool[] lastStates = new bool[0];
	private XMLNode rootNode;
	/// <summary>
	/// Set by the first click. Nothing in this class clears it, so automatic clip switching stops
	/// for good after that.
	/// </summary>
	private bool userInput;
	private Color tempColor;
	
	public override void  Awake()
	{
		base.Awake();
		
		// The clip already on anim is requested here. The first UpdateAnim records it in
		// lastStates without replaying it, because DoAction skips a clip that is unchanged.
		states = new bool[clips.Length];
		lastStates = new bool[clips.Length];
		
		for (int i = 0; i < clips.Length; i++) {
			if (anim.clip == clips[i]) {
				states[i] = true;
				break;
			}
		}
	}
	
	public override void  Hide()
	{
		base.Hide();
	}
	
	public override void  Show()
	{
		base.Show();
	}
	
	public virtual void  DoAction(int index)
	{
		if (anim.clip != clips[index]) {
			anim.clip = clips[index];
			anim.Play();
		}
	}
	
	public override void  Update()
	{
		base.Update();
		UpdateAutoAnim();
		UpdateAnim();
	}
	
	public virtual void  UpdateAnim()
	{
		int i;
		int j;
		
		for (i = 0; i < states.Length; i++) {
			// A request counts only for a clip that is not already selected, and it waits while
			// the current clip is still playing short of its end. The first index that qualifies
			// clears every other request and selection, so later ones in the same pass are
			// dropped.
			if (states[i] != lastStates[i] && states[i] == true) {
				if (!anim.isPlaying || anim[anim.clip.name].time >= anim[anim.clip.name].length) {
					for (j = 0; j < states.Length; j++) {
						if (i != j) {
							states[j] = false;
							lastStates[j] = false;
						} else {
							DoAction(j);
						}
					}
					
					lastStates[i] = states[i];
				}
			}
		}
		
		for (i = 0; i < states.Length; i++) {
			states[i] = false;
		}
	}
	
	public virtual void  UpdateAutoAnim()
	{
		int i;
		
		// Two seconds past the end of the current clip, every other clip is requested and
		// UpdateAnim picks the lowest index. With clip 0 playing among three clips, clip 1 plays
		// next.
		if (!userInput && anim[anim.clip.name].time >= anim[anim.clip.name].length + 2f) {
			for (i = 0; i < states.Length; i++) {
				if (anim.clip != clips[i]) {
					states[i] = true;
				}
			}
		}
	}
	
	public override void  Content(Rect rect, bool isRTL, Event @event)
	{
		GUIStyle style = null;
		float maxWidth = 0;
		Vector2 tempVector2;
		GUIStyle boxStyle = new GUIStyle("Panel Window Separator");
		style = new GUIStyle("Quiz Game Button");
		style.fontStyle = FontStyle.Normal;
		tempColor = style.normal.textColor;
		tempColor.a = 1f;
		style.normal.textColor = tempColor;
		tempColor = style.hover.textColor;
		tempColor.a = 1f;
		style.hover.textColor = tempColor;
		style.alignment = TextAnchor.MiddleCenter;
		
		GUIStyle closeStyle = new GUIStyle("button");
		closeStyle.fontStyle = FontStyle.Normal;
		closeStyle.padding = new RectOffset(0, 0, 0, 0);
		closeStyle.margin = new RectOffset(0, 0, 0, 0);
		closeStyle.contentOffset = new Vector2(0, 0);
		
		int youY = 0;
		
		if (kData.language.dataXML != null) {
			rootNode = kData.language.dataXML;
		
			if (rootNode != null && rootNode.children[xmlChildNum] != null) {
				GUI.BeginGroup(new Rect(0, 0, rect.width, rect.height));
				
				int youX = 0;
				
				youY = 0;
				rawTitle = rootNode.children[xmlChildNum].attributes["title"];
				
				if (k.data.IsRightToLeft()) {
					title = kConverter.TextToRTL(rawTitle, GetType().Name + rawTitle);
				} else {
					title = rawTitle;
				}
				
				if (texture) {
					GUI.DrawTexture(new Rect(youX, youY, 
						texture.width * scale * kGlobals.skinSize, 
						texture.height * scale * kGlobals.skinSize), texture);
					// Rows start below the picture plus two scaled gaps: height 100, scale 1, skin
					// size 1 and gap 2 give 104.
					youY = Mathf.FloorToInt(texture.height * scale * kGlobals.skinSize + (buttonGap * kGlobals.skinSize) * 2);
				}
				
				string text = null;
				for (int i = 0; i < rootNode.children[xmlChildNum].children.Length; i++) {
					GUI.Box(new Rect(0, youY, rect.width, boxStyle.fixedHeight), "", boxStyle);
					youY += Mathf.FloorToInt(buttonGap * kGlobals.skinSize);
					
					if (lastStates[i]) {
						tempColor = GUI.color;
						tempColor.a = 1;
						GUI.color = tempColor;
					} else {
						tempColor = GUI.color;
						tempColor.a = 0.5f;
						GUI.color = tempColor;
					}
					
					text = null;
					string original = rootNode.children[xmlChildNum].children[i].attributes["button"];
					if (k.data.IsRightToLeft()) {
						text = kConverter.TextToRTL(original, GetType().Name + original);
					} else {
						text = original;
					}
					
					tempVector2 = style.CalcSize(new GUIContent(text));
					maxWidth = Mathf.Max(maxWidth, tempVector2.x);
					
					// A click raises the request and sends the untranslated label to speech.
					if (!states[i]) {
						states[i] = GUI.Button(new Rect(youX, youY, rect.width, tempVector2.y), text, style);
						
						if (states[i]) {
							userInput = true;
							k.textToSpeech.GetSpeechByType(original, "HeartGUI");
						}
					}
					
					// Each row advances by gap, label height, separator height and gap again: 2 +
					// 20 + 4 + 2 = 28.
					youY += Mathf.FloorToInt(tempVector2.y + boxStyle.fixedHeight + (buttonGap * kGlobals.skinSize));
				}
				
				GUI.EndGroup();
			}
		}
		
		if (texture) {
			maxWidth = Mathf.Max(maxWidth, texture.width * scale * kGlobals.skinSize);
		}
				
		// Width is the widest label or picture. Height is where the last row ended, or 0 without
		// XML data.
		ResizeToContentSize(Mathf.FloorToInt(maxWidth), youY);
	}
}
