using UnityEngine;

/// <summary>The app's main state: the search mode, the "load more" button of the lists, and the reset to the start page.</summary>
[System.Serializable]
public class GalvoDexAppController : MonoBehaviour
{
	public bool searchActive;
	public GameObject moreButton;
	public string mainPanel = "Main";

	/// <summary>Back to the start: search off, history dropped, the main panel at its top, its tiles loaded again.</summary>
	public virtual void ResetAll()
	{
		searchActive = false;
		if (app.panels)
		{
			app.panels.history.Clear();
			app.panels.PanelTransitionByName(mainPanel, false);
		}
		if (app.views && app.views.activeView != null && app.views.activeView.scroll)
			app.views.activeView.scroll.verticalNormalizedPosition = 1;
		if (app.manager) app.manager.RestartLoading();
	}
}
