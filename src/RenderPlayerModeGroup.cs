/// <summary>The modes of each group: development is the player whose mode was never set (the editor and test runs).</summary>
public class RenderPlayerModeGroup
{
	public static RenderPlayerMode[] GetModes(RenderPlayerModeGroups group)
	{
		switch (group)
		{
			case RenderPlayerModeGroups.GalvoDex:
				return new RenderPlayerMode[] { RenderPlayerMode.GalvoDex_Windows, RenderPlayerMode.GalvoDex_Mac, RenderPlayerMode.GalvoDex_Linux, RenderPlayerMode.GalvoDex_Android, RenderPlayerMode.GalvoDex_Android_Chinese, RenderPlayerMode.GalvoDex_Ios };
			case RenderPlayerModeGroups.TelriLia:
				return new RenderPlayerMode[] { RenderPlayerMode.TelriLia_Windows, RenderPlayerMode.TelriLia_Android };
			default:
				return new RenderPlayerMode[] { RenderPlayerMode.Unset };
		}
	}
}
