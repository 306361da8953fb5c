using UnityEngine;

/// <summary>
/// Keeps the side pages in step with kGlobals.pageId: the page of that id opens and any other one
/// closes. The current page is the one opening or open, else the one still sliding out.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Page Manager")]
public class kPageManager : kAsset
{
	private string shownPageId = string.Empty;

	public virtual kPage[] GetPages()
	{
		return (kPage[])FindObjectsOfType(typeof(kPage));
	}

	public virtual void ShowPage(string id)
	{
		shownPageId = id ?? string.Empty;
		foreach (kPage page in GetPages())
		{
			if (!kUtils.StringEmpty(shownPageId) && kUtils.StringsEqual(page.pageId, shownPageId)) page.Open();
			else page.Close();
		}
	}

	public virtual void Update()
	{
		if (!kUtils.StringsEqual(shownPageId, kGlobals.pageId)) ShowPage(kGlobals.pageId);
	}

	public virtual kPage GetCurrentPage()
	{
		kPage closing = null;
		foreach (kPage page in GetPages())
		{
			if (page.state == PageState.Opening || page.state == PageState.Opened) return page;
			if (page.state == PageState.Closing) closing = page;
		}
		return closing;
	}

	public virtual bool IsMouseOverAnyPage()
	{
		foreach (kPage page in GetPages()) if (page.IsMouseOver()) return true;
		return false;
	}

	public virtual bool IsTouchOverAnyPage()
	{
		foreach (kPage page in GetPages()) if (page.IsTouchOver()) return true;
		return false;
	}
}
