using UnityEngine;

/// <summary>
/// A bar along an edge of the screen (the tool bar, the control bar): as high as height at the skin's
/// size, it slides in and out (visible); kScreen leaves its visible height out of the scene's rect.
/// </summary>
[System.Serializable]
public class kBar : kGUIBase
{
	public float height = 40f;
	public bool visible = true;
	/// <summary>Share of the height slid in or out per second.</summary>
	public float slideSpeed = 4f;

	private float visibleAmount = 1f;

	public kBar()
	{
		depth = -100;
	}

	public virtual void Update()
	{
		visibleAmount = Mathf.MoveTowards(visibleAmount, visible ? 1f : 0f, slideSpeed * Time.deltaTime);
	}

	public virtual float GetVisibleHeight()
	{
		return Mathf.Floor(height * kGlobals.skinSize * visibleAmount);
	}
}
