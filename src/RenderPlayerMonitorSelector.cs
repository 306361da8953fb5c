using System;
using UnityEngine;

/// <summary>
/// Tells whether the player shows on a big screen (a projector or a large monitor): the screen's
/// physical diagonal, as the render player measures it, is at least bigScreenMinimumInches.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/RenderPlayer/Monitor Selector")]
public class RenderPlayerMonitorSelector : MonoBehaviour
{
	public float bigScreenMinimumInches = 40f;

	public virtual float GetScreenInches()
	{
		return RenderPlayer.renderPlayer ? RenderPlayer.renderPlayer.GetScreenPhysicalSize() : 0f;
	}

	public virtual bool HasBigScreen()
	{
		return GetScreenInches() >= bigScreenMinimumInches;
	}

	public virtual string GetProjectorCheckText()
	{
		return "Screen " + Screen.currentResolution.width + "x" + Screen.currentResolution.height + ", " + GetScreenInches().ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " inch, big screen: " + HasBigScreen();
	}
}
