using UnityEngine;

/// <summary>The zoom of the scene's view (0 = none .. 1 = most) and its bar.</summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Zoom")]
public class kZoom : kAsset
{
	[System.NonSerialized]
	public float zoom;

	public virtual void SetZoom(float value)
	{
		zoom = Mathf.Clamp01(value);
		if (k.events) k.events.SendEvent("OnZoomChanged", new object[] { zoom });
	}

	public virtual bool IsMouseOverBar()
	{
		return k.zoomBar && k.zoomBar.IsMouseOver();
	}

	public virtual bool IsTouchOverBar()
	{
		return k.zoomBar && k.zoomBar.IsTouchOver();
	}
}
