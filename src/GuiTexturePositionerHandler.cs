/*
 * Base receiver for OnGuiTextureEvent messages; this version ignores them, and subclasses override
 * it.
 */
using UnityEngine;

[System.Serializable]
public class GuiTexturePositionerHandler : MonoBehaviour {

	
	public virtual void  OnGuiTextureEvent ( object[] _params  ){
	}
}
