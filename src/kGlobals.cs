using UnityEngine;

/// <summary>
/// The scene-wide settings that the scripts read and the service, the player controls and the start-up
/// JSON set. Derives from k, so the managers are reachable through it too; vr, dragDrop and contrast
/// are settings here, not the managers of those names.
/// </summary>
[System.Serializable]
public class kGlobals : k
{
	public static bool sceneStarted;
	public static bool sceneStartedWithErrors;
	public static bool telrilia;
	public static bool offlineModeActive;
	public static float skinSize = 1f;
	public static string skinId = "";
	public static string languageId = "";
	public static string secondaryLanguageId = "";
	public static string pageId = "";
	public static bool texts = true;
	public static bool windowsVisible = true;
	public static new bool vr;
	public static float volume = 1f;
	public static bool music = true;
	public static float fontSize = 100f;
	public static new float contrast;
	public static JoystickHorizontalAlign joystickAlign = JoystickHorizontalAlign.Right;
	public static new bool dragDrop = true;
	public static bool exercise = true;
	public static bool screenshotVisible = true;
	public static bool relatedVisible = true;
	public static bool menu3DVisible = true;
	public static bool helpVisible = true;
	public static bool linksVisible = true;
}
