/*
 * Draws a fading grid of image buttons whose labels come from the children of one node of the
 * language XML, and starts the matching item's template event when an image is clicked. Camera
 * events set the fading state: leaving the menu camera fades the grid out, and entering it or a
 * fade-out from the loader camera fades it in. Update eases alpha toward the target, while label
 * text fades separately with kGlobals.texts. Cell i sits at column i % cols and row i / cols and
 * uses aminoMenuItems[i], so that array needs at least as many entries as the node has children.
 */
using UnityEngine;

[System.Serializable]
public class AminoMenuItem {
	public Texture2D texture;
	public TemplateEvent callTemplate;
	
	public AminoMenuItem(Texture2D texture, TemplateEvent callTemplate) {
		this.texture = texture;
		this.callTemplate = callTemplate;
	}
}

[System.Serializable]
public class MainMenuAminosavak : MonoBehaviour {
	public int screenOffsetX = 50;
	public int screenOffsetY = 25;
	public int textHeight = 20;
	public int cols = 5;
	public int rows = 4;
	public Texture2D textureEmpty;
	
	public bool menuEnabled;
	/// <summary>
	/// Index of the language XML child whose children become the menu cells.
	/// </summary>
	public int XMLChildNum;
	
	public AminoMenuItem[] aminoMenuItems = new AminoMenuItem[0];
	
	public float textFadeSpeed = 2.0f;
	public float fadeSpeed = 2.0f;
	
	public kCameraControl menuCamera;

	private int x;
	private int y;
	
	private int xAdd = 40;
	
	private int yAdd = 3;
	
	private float alpha;
	private float textAlpha;
	private bool isRTL;
	private bool isStarted;
	private kControlButtons controlButtons;
	
	private Color labelColor = Color.white;
	private int fontSize = 14;

	private MainMenuAminosavakFadingState fadingState = MainMenuAminosavakFadingState.None;

	public virtual void TurnOnMenu(object[] _params) {
		menuEnabled = true;
	}

	public virtual void Awake() {
		controlButtons = (kControlButtons)FindObjectOfType(typeof(kControlButtons));
	}

	public virtual void OnCameraFadedOut(object[] _params) {
		kCameraControl from = _params[0] as kCameraControl;
		kCameraControl to = _params[1] as kCameraControl;
		FadingStruct fading = _params[2] as FadingStruct;
		
		// A fade-out coming from the loader camera starts the fade-in.
		if(from.name == kConstants.LOADER_CAMERA_OBJECT) OnFadingIn();
	}

	public virtual void OnBeforeCameraChange(object[] _params) {
		kCameraControl from = _params[0] as kCameraControl;
		kCameraControl to = _params[1] as kCameraControl;

		// Only transitions involving menuCamera change the state: if it is the source the grid
		// fades out, otherwise if it is the target it fades in.
		if(from == menuCamera) fadingState = MainMenuAminosavakFadingState.FadingOut;
		else if(to == menuCamera) fadingState = MainMenuAminosavakFadingState.FadingIn;
	}

	public virtual void OnFadingIn() {
		fadingState = MainMenuAminosavakFadingState.FadingIn;
	}

	public virtual void Update() {
		// Lerp only approaches its target, so alpha is snapped to 1 above 0.9 and to 0 below 0.1
		// to finish the fade.
		if(fadingState == MainMenuAminosavakFadingState.FadingIn && alpha < 1) {
			alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * fadeSpeed);
			if(alpha > 0.9f) alpha = 1;
		} else if(fadingState == MainMenuAminosavakFadingState.FadingOut && alpha > 0) {
			alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * fadeSpeed);
			if(alpha < 0.1f) alpha = 0;
		}
		
		if(kGlobals.texts) {
			if(textAlpha < 1) {
				textAlpha = Mathf.Lerp(textAlpha, 1, Time.deltaTime * textFadeSpeed);
				if(textAlpha > 0.9f) textAlpha = 1;
			}
		} else if(textAlpha > 0) {
			// Same as easing textAlpha toward 0: from 0.5 with a step of 0.1 it becomes 1 - (0.5 +
			// 0.05) = 0.45.
			textAlpha = 1 - Mathf.Lerp(1 - textAlpha, 1, Time.deltaTime * textFadeSpeed);
			if(textAlpha < 0.1f) textAlpha = 0;
		}
	}
	
	public virtual void OnGUI() {
		var skin = k.skinManager.GetCurrentGUISkin();
		// Nothing is drawn until the language XML and a skin exist and the grid is at least partly
		// visible.
		if(kData.language.dataXML != null && skin != null && alpha > 0) 
		{
			var labelStyle = new GUIStyle((GUIStyle)"label");
			
			//- RTL
			isRTL = k.data.IsRightToLeft();

			XMLNode cme = kData.language.dataXML.children[XMLChildNum];
			
			int _screenOffsetX = screenOffsetX;
			int _screenOffsetY = Mathf.FloorToInt(screenOffsetY + skin.GetStyle("Tool Bar").fixedHeight);
			// Cell size splits the free area: a width of 1280 with offset 50 and 5 columns gives a
			// stepX of 236. The height loses both vertical offsets, the tool bar and the control
			// bar before it is divided by rows.
			int stepX = Mathf.FloorToInt((Screen.width - (_screenOffsetX*2)) * 1.0f / cols);
			int stepY = Mathf.FloorToInt((Screen.height - skin.GetStyle("Control Bar").fixedHeight - _screenOffsetY - screenOffsetY) * 1.0f / rows);
			
			for(int i = 0; i < cme.children.Length; i++) {
				string cs = null;
				x = _screenOffsetX + (i%cols)*stepX;
				y = _screenOffsetY + (i/cols)*stepY;
				
				GUIContent gc = new GUIContent();
				if(isRTL) cs = kConverter.TextToRTL(cme.children[i].attributes["nev"], this.GetType().Name + cme.children[i].attributes["nev"]);
				else cs = cme.children[i].attributes["nev"];
				
				if(aminoMenuItems[i].texture) gc.image = aminoMenuItems[i].texture;
				else gc.image = textureEmpty;
				
				labelStyle.imagePosition = ImagePosition.ImageAbove;
				labelStyle.normal.textColor = new Color(0.0f, 0.0f, 0.0f);
				labelStyle.alignment = TextAnchor.MiddleCenter;
				
				//-- x, y, width, height
				Rect r = new Rect();
				// The image is a square taken from the smaller cell side. In a wide cell it is
				// stepY wide and stepY minus textHeight tall, centred horizontally. In a tall cell
				// it is stepX square and centred vertically, leaving room for the text.
				if(stepX >= stepY) r = new Rect(x + (stepX - stepY)/2, y, stepY, stepY - textHeight);
				else r = new Rect(x, y + (stepY - stepX - textHeight)/2, stepX, stepX);
				
				// The label fills the cell from the image's bottom edge down to the cell's bottom.
				Rect s = new Rect(x, r.y + r.height, stepX, y + stepY - (r.y + r.height));
				
				GUI.color = new Color(1, 1, 1, alpha);
				GUI.Label(r, gc, labelStyle);
				
				GUIStyle style = skin.GetStyle("Label Black");
				style.alignment = TextAnchor.MiddleCenter;
				style.normal.textColor = new Color(labelColor.r, labelColor.g, labelColor.b, textAlpha);
				// Font size scales with screen height, e.g. 14 at twice
				// kConstants.DEFAULT_WINDOW_HEIGHT becomes 28.
				style.fontSize = Mathf.FloorToInt(fontSize * (Screen.height * 1.0f / kConstants.DEFAULT_WINDOW_HEIGHT));
				GUI.Label(s, cs, style);
				
				// A mouse-down inside the image starts the item's event only when the control
				// buttons are initialized and the pointer is not over the popup menu; items
				// without a template ignore the click.
				if(controlButtons.IsInitialized() && Event.current.type == EventType.MouseDown && r.Contains(Event.current.mousePosition) && !k.popupMenu.IsMouseOverMenu()) {
					if(aminoMenuItems[i].callTemplate) {
						aminoMenuItems[i].callTemplate.StartEvent();
						menuEnabled = false;
					}
				}
			}
		}
	}
	
	public virtual void SetLabelColor(object[] _params) {
		if(_params.Length == 3) 
			labelColor = new Color((float)System.Convert.ToDouble(_params[0]), (float)System.Convert.ToDouble(_params[1]), (float)System.Convert.ToDouble(_params[2]));
	}
	
	public virtual void SetFontSize(object[] _params) {
		fontSize = System.Convert.ToInt32(_params[0]);
	}
	
	public virtual void OnSkinChanged() {
		// Only the first skin change enables the menu.
		if(!isStarted) {
			isStarted = true;
			menuEnabled = true;
		}
	}
	
	public virtual void Main() {}
}
