using UnityEngine;

/// <summary>Tells whether the Android player runs on a Chromebook (the ARC system feature of the package manager).</summary>
public class AndroidPlatformDetector
{
	public const string CHROME_OS_FEATURE = "org.chromium.arc.device_management";

	public static bool IsChromeOS()
	{
		if (Application.platform != RuntimePlatform.Android) return false;
		try
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
			return packageManager.Call<bool>("hasSystemFeature", CHROME_OS_FEATURE);
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
