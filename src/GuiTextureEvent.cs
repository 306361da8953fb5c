/// <summary>The GUITexture events that GuiTexturePositioner hands on to its target.</summary>
public enum GuiTextureEvent
{
	OnMouseUpAsButton
}
