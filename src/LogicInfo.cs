/*
 * Animates the alpha of each object listed in data: entries blink between blinkAlphaMin and
 * blinkAlphaMax until hovered or selected, and every renderer eases toward its target alpha each
 * frame. Enter, exit and click handlers receive the entry index in _params[0]. A click selects one
 * entry, deselects and restarts blinking on the others, sends the index to windowData and shows
 * it. Entering or continuing the logic, or hiding windowData, returns every entry to unselected
 * and blinking.
 */
using UnityEngine;

[System.Serializable]
public class LogicInfoStruct {
	public ColliderClickHandler colliderClickHandler;
	[HideInInspector]
	public int dataIndex;
	/// <summary>
	/// Target the renderer's alpha eases toward in Update.
	/// </summary>
	public float desiredAlpha = 1;
	public bool hover, selected, blinking;
}

[System.Serializable]
public class LogicInfo : Logic {
	public kCustomWindow windowData;
	
	
	public LogicInfoStruct[] data = new LogicInfoStruct[0];
	
	public float hoverAlpha = 0.2f;
	public float selectedAlpha = 1f;
	public float blinkAlphaMin = 0.1f, blinkAlphaMax = 1;
	
	public float lerpSpeed = 1;
	public float blinkSpeed = 1;

	
	/// <summary>
	/// One blink phase shared by all entries, so they blink in step.
	/// </summary>
	private float smoothTime;
	
	private Color tempColor;
	
	public override void Awake() {
		base.Awake();
	}
	
	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset);
		ResetColliders();
	}
	
	public override void DoContinueLogic() {
		base.DoContinueLogic();
		ResetColliders();
	}
	
	public override void DoGetCurrentQuestion() {
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}
	
	public virtual void ResetColliders() {
		int i;
		for(i = 0; i < data.Length; i++) {			
			data[i].selected = false;
			data[i].blinking = true;
		}
		// Resetting also closes the window.
		if(windowData) windowData.Hide();
	}
	
	public override void Update () {
		base.Update();	
		
		int i;
		
		smoothTime+= Time.deltaTime * blinkSpeed;
  		for(i = 0; i < data.Length; i++) {
			Renderer ren = data[i].colliderClickHandler ? data[i].colliderClickHandler.gameObject.GetComponent<Renderer>() : null;
			// Selection beats hover; with neither, the previous target is kept.
			if(data[i].selected) data[i].desiredAlpha = selectedAlpha;
			else if(data[i].hover) data[i].desiredAlpha = hoverAlpha;
			
			if(ren && ren.material) {
				// Blinking overrides the target. Example: min 0.1, max 1, smoothTime 1.2:
				// PingPong(1.2, 0.9) is 0.6, so the target is 0.7.
				if(data[i].blinking && data[i].colliderClickHandler) data[i].desiredAlpha = Mathf.PingPong(smoothTime, blinkAlphaMax - blinkAlphaMin) + blinkAlphaMin;
				tempColor = ren.material.color;
				// Moves a fraction of the remaining gap per frame, so alpha approaches the target
				// gradually; Lerp clamps the fraction at 1.
				tempColor.a = Mathf.Lerp(ren.material.color.a, data[i].desiredAlpha, Time.deltaTime * lerpSpeed);
				ren.material.color = tempColor;
			}			
		}
	}
	
	public virtual void OnColliderClick(object[] _params) {
		int i;
		int index = -1;
		if(_params != null && _params.Length > 0)
			index = System.Convert.ToInt32(_params[0]);

		
		// An out-of-range index selects nothing, yet the loop below still deselects every entry
		// and the window still receives the index.
		if(index > -1 && index < data.Length) {
			data[index].selected = true;
			data[index].blinking = false;
		}
		
		for(i = 0; i < data.Length; i++) if(i != index) {
			data[i].selected = false;
			data[i].blinking = true;
		}
		
		if(windowData) {
			// DontRequireReceiver means no error when nothing on the window handles
			// SetContentIndex.
			windowData.gameObject.SendMessage("SetContentIndex", new object[]{index, null}, SendMessageOptions.DontRequireReceiver);
		
			if(!windowData.enabled) windowData.Show();
		}
	}
	
	public virtual void OnColliderEnter(object[] _params) {
		int index = -1;
		if(_params != null && _params.Length > 0)
			index = System.Convert.ToInt32(_params[0]);
		
		if(index > -1 && index < data.Length) {
			data[index].hover = true;				
			data[index].blinking = false;
		}
	}
	
	public virtual void OnColliderExit(object[] _params) {		
		int index = -1;
		if(_params != null && _params.Length > 0)
			index = System.Convert.ToInt32(_params[0]);
		
		if(index > -1 && index < data.Length) {
			data[index].hover = false;	
			// A selected entry stays steady after the pointer leaves.
			if(!data[index].selected) data[index].blinking = true;
		}
	}
	
	public virtual void OnWindowHide(object[] _params) {
		// Expects the hidden window as the first parameter and reacts only to its own window.
		kCustomWindow w = (kCustomWindow) _params[0];
		if(w == windowData) {
			ResetColliders();
		}		
	}
		
	public override void ResetLogic () {
		base.ResetLogic();
	}
	
	public override void ResetData () {
		base.ResetData();
	}
	
	public override void ResetWindows () {
		base.ResetWindows();
	}
}
