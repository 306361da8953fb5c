using UnityEngine;
using System;

[Serializable]
public class AlternativeLanguageGUI : MonoBehaviour {
	public string anchorToolButtonName = "Volume";
	public ToolButtonStruct anchorToolButton;		//Color switch is located next to this button
	public int padding = 10;						//Padding between this gui and the anchorToolButton
	public bool load;								//Serialized Bool, getter and setter
	public AlternativeLanguageGUILanguageIconData[] languageIconData = new AlternativeLanguageGUILanguageIconData[0];	//Editor exposed, determines languages that have alternatives
	public int depth = -300;
	private bool initialized = false;
	private int buttonHeight;		//all textures in the list must be the same size for now
	private int buttonWidth;
	private float languageChangeTime;		
	private float languageChangeDelay = 0.25f;
	private string desiredLanguage;
	
	/// <summary>
	/// Runs once, after the skin manager reports it is initialized, so the anchor button exists
	/// before it is looked up.
	/// </summary>
	public virtual void  DoReady (){
		GetAnchor();	
		this.Load();
	}
	public virtual void  GetAnchor (){
		anchorToolButton = k.toolButtons.GetButton(anchorToolButtonName);
	}
	public virtual void  Update (){
		//Load
		if(load)
		{
			Load();
			load = false;
		}
		//Initialize
		if(!initialized && k.skinManager && k.skinManager.IsInitialized())
		{
			DoReady();
			initialized = true;
		}
		//Quick API fix. set the chosen language on the next frame
		if (languageChangeTime > Time.time)
		{
			k.control.SetLanguage(desiredLanguage, SenderType.Anything);
			languageChangeTime = -1;
		}
	}
	/// <summary>
	/// Returns the entry with a matching id, or appends a new one, so the array grows by one for
	/// each unknown id.
	/// </summary>
	public virtual AlternativeLanguageGUILanguageIconData GetAlternativeLanguageIconData (  string id  ){
		int i = 0;
		for(; i < languageIconData.Length; i++)
		{
			if(languageIconData[i].id == id) return languageIconData[i];
		}
		
		AlternativeLanguageGUILanguageIconData newLanguageIconData = new AlternativeLanguageGUILanguageIconData(id);
		Array.Resize(ref languageIconData, languageIconData.Length + 1);
		languageIconData[languageIconData.Length - 1] = newLanguageIconData;
		return newLanguageIconData;
	}
	/// <summary>
	/// Copies each configured language's flag icon into its entry; ids that are not in the array
	/// yet get new entries.
	/// </summary>
	public virtual void  Load (){
		int i=0;
		for(; i < kData.languages.Length; i++)
		{
			AlternativeLanguageGUILanguageIconData languageIconData = GetAlternativeLanguageIconData(kData.languages[i].id);
			languageIconData.icon = kData.languages[i].flags.icon;
		}
	}
	/// <summary>
	/// The change is deferred by languageChangeDelay seconds, and Update applies it later, rather
	/// than during the OnGUI iteration that caught the click.
	/// </summary>
	public virtual void  SetLanguage (  AlternativeLanguageGUILanguageIconData chosenLanguageIconData  ){
		desiredLanguage = chosenLanguageIconData.id; //Quick API fix. set language a bit later so we don't mess up event registry
		languageChangeTime = Time.time + languageChangeDelay;
	}
	public virtual void  OnReady (){
		// The first element stands in for the previous language and is never read by
		// OnLanguageChanged; only index 1, the current language id, matters.
		OnLanguageChanged(new String[] {"dickbutt", kGlobals.languageId, null});
	}
	/// <summary>
	/// Exactly one entry, the one whose id equals the new language, is marked enabled; if no id
	/// matches, all entries are cleared.
	/// </summary>
	public virtual void  OnLanguageChanged (  object[] _params  ){
		String lastLanguage	=	Convert.ToString(_params[0]);
		String newLanguage	=	Convert.ToString(_params[1]);
		
		int i=0;
		for(; i < languageIconData.Length; i++)
		{
			if(languageIconData[i].id == newLanguage) languageIconData[i].enabled = true;
			else languageIconData[i].enabled = false;
		}
		
	}
	public virtual void  OnGUI (){
		GUI.depth = depth;
		
		if(anchorToolButton != null)
		{
			int i;
			// Icons are laid out leftwards from the anchor button's left edge. buttonWidth holds
			// the last icon drawn, so on the first frame the offset uses 0.
			int drawOffsetX = Mathf.FloorToInt(anchorToolButton.rect.x - padding*kGlobals.skinSize) - buttonWidth;
			// Centers the icon vertically against the anchor button within the visible toolbar
			// height.
			int drawOffsetY = Mathf.FloorToInt( k.toolBar.GetVisibleHeight() - buttonHeight - (anchorToolButton.rect.height - buttonHeight)*0.5f );
			for(i = languageIconData.Length - 1; i >= 0; i--)
			{
				//Draw alternative languages that have resources atribute and are togglable
				if(languageIconData[i].icon && languageIconData[i].iconEnabled)
				{
					buttonHeight = languageIconData[i].icon.height;
					buttonWidth = languageIconData[i].icon.width;
					Rect drawRect = new Rect(drawOffsetX, drawOffsetY, languageIconData[i].icon.width, languageIconData[i].icon.height);
					// The enabled entry, which is the current language, is drawn with its
					// iconEnabled texture; the others use the plain icon.
					GUI.DrawTexture(drawRect, !languageIconData[i].enabled ? languageIconData[i].icon : languageIconData[i].iconEnabled);
					
					//if Mouse was pressed change anchorLanguageIconData to what we want it to be
					if(drawRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseDown)
					{
						SetLanguage(languageIconData[i]);//Switch the language...probably need to lazy update because we're currently iterating through stuff
					}
					
					// Each drawn icon shifts the next one left by its own width plus the scaled
					// padding.
					drawOffsetX -= Mathf.FloorToInt( drawRect.width + padding*kGlobals.skinSize );//Update offset
				}
			}
		}
	}
}
