/// <summary>The build the player runs as: the product (GalvoDex app or TelriLia book) and the platform; Unset in development.</summary>
public enum RenderPlayerMode
{
	Unset,
	GalvoDex_Windows,
	GalvoDex_Mac,
	GalvoDex_Linux,
	GalvoDex_Android,
	GalvoDex_Android_Chinese,
	GalvoDex_Ios,
	TelriLia_Windows,
	TelriLia_Android
}
