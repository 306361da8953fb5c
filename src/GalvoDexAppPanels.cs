using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The app's full-screen panels: the objects below this one, found by name. A transition hides the
/// current panel and shows the next one, fading them when they carry a GalvoDexAndroidFade;
/// isTransitioning stays set until the fades have ended. A reason given with a transition is shown as
/// a toast (a language id, e.g. why the login is needed).
/// </summary>
[System.Serializable]
public class GalvoDexAppPanels : MonoBehaviour
{
	public bool isTransitioning;
	public string currentPanel = "";
	public List<string> history = new List<string>();

	public virtual void PanelTransitionByName(string name, string reason)
	{
		PanelTransitionByName(name, true, reason);
	}

	public virtual void PanelTransitionByName(string name, bool saveHistory)
	{
		PanelTransitionByName(name, saveHistory, "");
	}

	public virtual void PanelTransitionByName(string name, bool saveHistory, string reason)
	{
		GameObject next = m3DStatic.FindObject(gameObject, name);
		if (!next)
		{
			Debug.LogError("GalvoDexAppPanels: no panel named " + name);
			return;
		}
		GameObject previous = currentPanel != "" ? m3DStatic.FindObject(gameObject, currentPanel) : null;
		if (saveHistory && currentPanel != "" && currentPanel != name) history.Add(currentPanel);
		currentPanel = name;

		isTransitioning = false;
		if (previous && previous != next)
		{
			GalvoDexAndroidFade fadeOut = previous.GetComponent<GalvoDexAndroidFade>();
			CanvasGroup shown = previous.GetComponent<CanvasGroup>();
			if (fadeOut && shown && previous.activeInHierarchy)
			{
				// A shown panel is opaque and takes input, so its fade toggle fades it out.
				shown.alpha = 1;
				shown.blocksRaycasts = true;
				isTransitioning = true;
				fadeOut.panelFadeHandler();
			}
			else previous.SetActive(false);
		}
		CanvasGroup group = next.GetComponent<CanvasGroup>();
		// Hidden: switched off, or faded out only visually.
		if (!next.activeSelf || (group && group.alpha == 0))
		{
			GalvoDexAndroidFade fadeIn = next.GetComponent<GalvoDexAndroidFade>();
			// A hidden panel starts from transparent, so its fade toggle fades it in.
			if (group) group.alpha = 0;
			next.SetActive(true);
			if (fadeIn && group)
			{
				isTransitioning = true;
				fadeIn.panelFadeHandler();
			}
			else if (group)
			{
				group.alpha = 1;
				group.blocksRaycasts = true;
			}
		}

		if (!string.IsNullOrEmpty(reason) && app.utilities) app.utilities.PopToast(reason, 5);
	}

	/// <summary>Goes back to the panel shown before the current one.</summary>
	public virtual void PanelHistory()
	{
		if (history.Count == 0) return;
		string previous = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		PanelTransitionByName(previous, false);
	}
}
