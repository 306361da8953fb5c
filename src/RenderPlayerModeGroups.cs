/// <summary>
/// Groups player modes; RenderPlayerModeGroup.GetModes maps Development to Unset alone.
/// </summary>
public enum RenderPlayerModeGroups
{
	Development,
	GalvoDex,
	TelriLia
}
