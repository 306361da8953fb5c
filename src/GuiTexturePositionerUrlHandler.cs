/*
 * Opens a link when a GuiTexturePositioner reports the chosen event, then quits the application if
 * quitAfter is set; the link can differ per runtime platform.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexturePositionerUrlHandlerStruct {

	public RuntimePlatform runTarget = RuntimePlatform.Android;
	public string urlToOpen = "???";
}

[System.Serializable]
public class GuiTexturePositionerUrlHandler : GuiTexturePositionerHandler {
	
	
	public string urlToOpen = "???";

	public GuiTexturePositionerUrlHandlerStruct[] urlToOpenPlatforms = new GuiTexturePositionerUrlHandlerStruct[0];

	public GuiTextureEvent onEvent = GuiTextureEvent.OnMouseUpAsButton;
	
	public bool quitAfter = true;
	
	
	public override void  OnGuiTextureEvent ( object[] _params  ){
		// Only the two-element array the positioner sends is handled; any other shape is ignored.
		if (_params.Length == 2) {
			GuiTextureEvent _guiTextureEvent = (GuiTextureEvent)_params[0];
			
			GuiTexturePositioner _guiTexturePositioner = _params[1] as GuiTexturePositioner;
			
			if (_guiTextureEvent == onEvent) {
				Application.OpenURL(GetUrlToOpen());
				
				//quit after, helps people archieve their goals ... sometimes
				if (quitAfter) Application.Quit();
			}
		}
	}
	
	public virtual string GetUrlToOpen (){
		// The first entry matching the current platform wins; if none matches, urlToOpen is used.
		for (int i = 0; i < urlToOpenPlatforms.Length; i++) if (urlToOpenPlatforms[i].runTarget == Application.platform) return urlToOpenPlatforms[i].urlToOpen;
		return urlToOpen;
	}
}
