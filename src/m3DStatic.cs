using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>Small helpers of the phone app.</summary>
public static class m3DStatic
{
	public static bool ArrayContains(string[] array, string value)
	{
		return Array.IndexOf(array, value) >= 0;
	}

	/// <summary>The first object named name below parent (the parent itself excluded), active or not; null when there is none.</summary>
	public static GameObject FindObject(GameObject parent, string name)
	{
		foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject != parent && t.name == name) return t.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Puts the text into the label with the largest font size, from its best-fit maximum down to its
	/// minimum, at which the text fits the label's rect.
	/// </summary>
	public static void FitTextToRectWithSize(string text, Text label)
	{
		label.text = text;
		RectTransform rt = label.rectTransform;
		if (!rt) return;
		Rect r = rt.rect;
		label.fontSize = label.resizeTextMaxSize;
		while (label.fontSize > label.resizeTextMinSize && (label.preferredWidth > r.width || label.preferredHeight > r.height))
			label.fontSize--;
	}
}
