/*
 * Sizes and places this object's GUITexture using fractions of the screen. It uses the landscape
 * settings when the screen is at least as wide as it is tall, and the portrait settings otherwise.
 * UpdateGuiTexture runs once in Awake, and again each frame only when updateRealTime is set, so a
 * later resize or rotation is followed only with that flag. OnGUI can draw a matching outline box,
 * and a click on the texture is passed on as an OnGuiTextureEvent message.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexturePositionerStructure
{
	public Texture2D texture;

	/// <summary>
	/// All three are fractions of the screen size: the point on the texture that is pinned, where
	/// on screen that point goes, and the largest box the texture may fill.
	/// </summary>
	public Vector2 pivotN = new Vector2(0.5f, 0.5f);
	public Vector2 positionN = new Vector2(0.5f, 0.5f);
	public Vector2 maxSizeN = new Vector2(1f, 1f);
}

[System.Serializable]
public class GuiTexturePositioner : MonoBehaviour {
	
	public GuiTexturePositionerStructure landscapeStructure = new GuiTexturePositionerStructure();
	public GuiTexturePositionerStructure portainStructure = new GuiTexturePositionerStructure();

	public GameObject callOnGuiTextureEventTarget;

	public bool strecthTexture = false;
	public bool updateRealTime = false;
	public bool testBoxShow = false;

	
	/// <summary>
	/// Holds the settings picked by the last UpdateGuiTexture; OnGUI reads them, and Awake has set
	/// them by then.
	/// </summary>
	private GuiTexturePositionerStructure actual;
	private Rect tempRect;
	
	public static string version = "1.1.5";
	
	//-----------------------------------------------
	
	public virtual void  Awake (){
		UpdateGuiTexture ();
	}
	
	public virtual void  OnGUI (){
		
		if(testBoxShow){
			Vector2 vP = actual.maxSizeN;
			
			vP.x *= Screen.width;
			vP.y *= Screen.height;
			
			// GUI coordinates run down from the top while pixelInset runs up from the bottom, so y
			// is flipped to draw the box over the texture.
			GUI.Box(new Rect(Screen.width * actual.positionN.x - actual.pivotN.x * vP.x, (Screen.height - vP.y) - (Screen.height * actual.positionN.y - actual.pivotN.y * vP.y), vP.x, vP.y), "Test Rect: " + ((Screen.width < Screen.height)? "Portain": "Landscape"));
		}
	}

	//-----------------------------------------------
	
	public virtual void  UpdateGuiTexture(){
	
		float newWidth = 0;
		float newHeigth = 0;
		float thermalRate = 0;
		
		
		//determine which texture settings to use
		if (Screen.width >= Screen.height) actual = landscapeStructure;
		else actual = portainStructure;
		
		GetComponent<GUITexture>().texture = actual.texture;
		
		// Stretching ignores the texture's aspect and fills the max box exactly.
		if (strecthTexture)
		{
			tempRect = GetComponent<GUITexture>().pixelInset;
			tempRect.width = actual.maxSizeN.x * Screen.width;
			tempRect.height = actual.maxSizeN.y * Screen.height;
			GetComponent<GUITexture>().pixelInset = tempRect;
		}
		else{
			//match texture aspect ratio
			if (GetComponent<GUITexture>().texture.width >= GetComponent<GUITexture>().texture.height)
			{
				// A wide texture is fitted to the max width first, then shrunk to the max height
				// if it is too tall. For example, a 400x400 texture on an 800x600 screen with max
				// 0.5 gets width 400; height 400 exceeds 300, so it becomes 300x300.
				newWidth = Screen.width * actual.maxSizeN.x;
				thermalRate = newWidth / GetComponent<GUITexture>().texture.width;
				
				tempRect = GetComponent<GUITexture>().pixelInset;
				tempRect.width = newWidth;
				tempRect.height = GetComponent<GUITexture>().texture.height * thermalRate;
				
				GetComponent<GUITexture>().pixelInset = tempRect;
				
				if(GetComponent<GUITexture>().pixelInset.height > actual.maxSizeN.y * Screen.height)
				{
					newHeigth = Screen.height * actual.maxSizeN.y;
					thermalRate = newHeigth / GetComponent<GUITexture>().texture.height;
					
					tempRect = GetComponent<GUITexture>().pixelInset;
					tempRect.height = newHeigth;
					tempRect.width = GetComponent<GUITexture>().texture.width * thermalRate;
					
					GetComponent<GUITexture>().pixelInset = tempRect;
				}
			}else
			{
				// A tall texture mirrors this, fitting the height first and then the width.
				newHeigth = Screen.height * actual.maxSizeN.y;
				thermalRate = newHeigth / GetComponent<GUITexture>().texture.height;
				
				tempRect = GetComponent<GUITexture>().pixelInset;
				tempRect.height = newHeigth;
				tempRect.width = GetComponent<GUITexture>().texture.width * thermalRate;
				
				GetComponent<GUITexture>().pixelInset = tempRect;
				
				if(GetComponent<GUITexture>().pixelInset.width > actual.maxSizeN.x * Screen.width)
				{
					newWidth = Screen.width * actual.maxSizeN.x;
					thermalRate = newWidth / GetComponent<GUITexture>().texture.width;
					
					tempRect = GetComponent<GUITexture>().pixelInset;
					tempRect.width = newWidth;
					tempRect.height = GetComponent<GUITexture>().texture.height * thermalRate;
					
					GetComponent<GUITexture>().pixelInset = tempRect;
				}
			}
		}
		
		tempRect = GetComponent<GUITexture>().pixelInset;
		
		// The pivot is subtracted in the texture's own pixel size; for example, position 0.5,
		// pivot 0.5 and width 300 on an 800 wide screen give x 250, which centres it.
		tempRect.x = Screen.width * actual.positionN.x - actual.pivotN.x * GetComponent<GUITexture>().pixelInset.width;
		tempRect.y = Screen.height * actual.positionN.y - actual.pivotN.y * GetComponent<GUITexture>().pixelInset.height;
		
		GetComponent<GUITexture>().pixelInset = tempRect;
	}
	
	public virtual void  Update (){
		//if set for realtime update...
		if (updateRealTime) UpdateGuiTexture ();
	}
	
	public virtual void  OnMouseUpAsButton (){
		// Sends the event kind and this positioner as a two-element array, which is the shape the
		// handlers' OnGuiTextureEvent checks for.
		if (callOnGuiTextureEventTarget) callOnGuiTextureEventTarget.SendMessage("OnGuiTextureEvent",new object[]{GuiTextureEvent.OnMouseUpAsButton, this},SendMessageOptions.DontRequireReceiver);
	}
}
