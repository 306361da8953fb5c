using UnityEngine;

/// <summary>
/// The side menu of the chemistry game, drawn with legacy GUI textures: the frame pieces, the
/// type icons (items) with their labels, the evaluation mark and the layout numbers.
/// </summary>
[System.Serializable]
public class ChemGameClickMenuClass
{
	public bool visible;
	public IconHandler[] items = new IconHandler[0];
	
	public GUITexture header;
	public GUITexture footer;
	public GUITexture body;
	public GUITexture window;
	public GUITexture icon;
	public GUITexture evaluate;
	
	public float originalHeaderHeight;
	public float originalFooterHeight;
	
	public Color rightColor = Color.green;
	public Color wrongColor = Color.red;
	public Color fontColor = Color.white;
	public int fontSize = 14;
	
	public float iconSpace = 50;
	public float labelHeight = 20;
	public float verticalMargin = 10;
	public float horizontalMargin = 20;
	public float iconSize = 40;
	public float scaleMultiplier = 1.2f;
	public float iconOffset = 0;
	
	public int verticalOffset = 10;
	public int horizontalOffset = 10;
	public bool verticalAlignToCenter = true;
}
