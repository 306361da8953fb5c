using UnityEngine;

/// <summary>The app's list pages; the one at activeViewIndex is shown. Their scroll views start under the header.</summary>
[System.Serializable]
public class GalvoDexAppViews : MonoBehaviour
{
	public RectTransform header;
	public GalvoDexAppView[] views = new GalvoDexAppView[0];
	public int activeViewIndex;

	public GalvoDexAppView activeView
	{
		get { return activeViewIndex >= 0 && activeViewIndex < views.Length ? views[activeViewIndex] : null; }
	}

	/// <summary>Moves the top edge of every view's scroll area to the header's lower edge (one header height down).</summary>
	public virtual void SetScrollBasedOnHeader()
	{
		foreach (GalvoDexAppView view in views)
		{
			if (!view.scroll) continue;
			RectTransform area = view.scroll.GetComponent<RectTransform>();
			if (area) area.offsetMax = new Vector2(area.offsetMax.x, -header.sizeDelta.y);
		}
	}
}
