using UnityEngine;

/// <summary>
/// A type icon of the chemistry game's side menu (a GUITexture with its GUIText label). It shows
/// its type's colour, measures its label for the menu width, and a click on it while visible
/// selects its atom type in the game.
/// </summary>
[System.Serializable]
public class IconHandler : MonoBehaviour
{
	public bool visible;
	public int atomContainerTypeID;
	public string label = "";
	public Color color = Color.white;
	public ChemGame logic;
	
	// The label's screen rect, read by the menu for its width.
	public Rect textRect = new Rect(0, 0, 0, 0);
	
	public virtual void Update()
	{
		GUIText text = GetComponent<GUIText>();
		if (text) textRect = text.GetScreenRect();
		
		GUITexture texture = GetComponent<GUITexture>();
		if (texture) texture.color = color;
	}
	
	public virtual void OnMouseUpAsButton()
	{
		if (visible && logic != null && logic.isPlaying) logic.selectedTypeID = atomContainerTypeID;
	}
}
