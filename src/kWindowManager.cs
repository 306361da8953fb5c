using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the windows on the screen: every window registers itself in windows, and other screen
/// parts that act as windows (a corner camera view) give their rect with SetWindowRect. The input
/// asks it whether the pointer or a touch is over any window; those screen parts are GUI elements,
/// which the input finds through the camera's GUILayer (so a click handler may exclude them).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Window Manager")]
public class kWindowManager : kAsset
{
	public static kCustomWindow[] windows = new kCustomWindow[0];

	private Dictionary<GameObject, Rect> windowRects = new Dictionary<GameObject, Rect>();

	/// <summary>Adds a window to the list once; destroyed windows are dropped on the way.</summary>
	public static void AddWindow(kCustomWindow window)
	{
		List<kCustomWindow> list = new List<kCustomWindow>();
		foreach (kCustomWindow w in windows) if (w) list.Add(w);
		if (!list.Contains(window)) list.Add(window);
		windows = list.ToArray();
	}

	public static void RemoveWindow(kCustomWindow window)
	{
		List<kCustomWindow> list = new List<kCustomWindow>();
		foreach (kCustomWindow w in windows) if (w && w != window) list.Add(w);
		windows = list.ToArray();
	}

	/// <summary>The screen rect (GUI coordinates) that an object covers like a window; an empty rect removes it.</summary>
	public virtual void SetWindowRect(GameObject owner, Rect rect)
	{
		if (!owner) return;
		if (rect.width <= 0 || rect.height <= 0) windowRects.Remove(owner);
		else windowRects[owner] = rect;
	}

	public virtual bool IsMouseOverAnyWindow()
	{
		foreach (kCustomWindow window in windows) if (window && window.IsMouseOverWindow()) return true;
		return false;
	}

	public virtual bool IsTouchOverAnyWindow()
	{
		foreach (kCustomWindow window in windows) if (window && window.IsTouchOverWindow()) return true;
		return false;
	}
}
