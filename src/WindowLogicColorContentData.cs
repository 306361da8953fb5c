using UnityEngine;

/// <summary>The content of a colour-logic window: its groups (the children of its XML node), one row each.</summary>
[System.Serializable]
public class WindowLogicColorContentData
{
	public WindowLogicColorGroupData[] groups = new WindowLogicColorGroupData[0];

	private WindowLogicColorWindow window;

	public WindowLogicColorContentData(XMLNode contentNode, WindowLogicColorWindow _window)
	{
		window = _window;
		for (int i = 0; i < contentNode.children.Length; i++)
			groups = ArrayExtensions.AddArrays(groups, new WindowLogicColorGroupData[] { new WindowLogicColorGroupData(contentNode.children[i], this) });
	}

	public virtual WindowLogicColorWindow GetWindow()
	{
		return window;
	}

	/// <summary>The item of that id in any group, or null.</summary>
	public virtual WindowLogicColorItemData GetItem(string id)
	{
		foreach (WindowLogicColorGroupData group in groups)
			foreach (WindowLogicColorItemData item in group.items)
				if (item.id == id) return item;
		return null;
	}

	/// <summary>Draws the groups as rows of their items; returns the height of the rows (0 while laying out).</summary>
	public virtual float Content(Rect rect, bool isRTL, Event @event)
	{
		float rowsHeight = 0;
		foreach (WindowLogicColorGroupData group in groups)
		{
			GUILayout.BeginHorizontal();
			if (isRTL) for (int i = group.items.Length - 1; i >= 0; i--) group.items[i].Content(rect, isRTL, @event);
			else for (int i = 0; i < group.items.Length; i++) group.items[i].Content(rect, isRTL, @event);
			GUILayout.EndHorizontal();
			if (@event.type == EventType.Repaint) rowsHeight += GUILayoutUtility.GetLastRect().height;
		}
		return rowsHeight;
	}
}
