/// <summary>
/// A group of items of a colour-logic window (a child of the content node, its items its children).
/// Its rules, from @nolang_preserved and @nolang_deselectable ("1"): a preserved group keeps its
/// other items selected when one is clicked (else only the clicked one stays selected), and in a
/// deselectable group a click on a selected item deselects it.
/// </summary>
[System.Serializable]
public class WindowLogicColorGroupData
{
	public WindowLogicColorItemData[] items = new WindowLogicColorItemData[0];
	public bool preserved;
	public bool deselectable;

	private WindowLogicColorContentData content;

	private const string ATTR_PRESERVED = "nolang_preserved";
	private const string ATTR_DESELECTABLE = "nolang_deselectable";

	public WindowLogicColorGroupData(XMLNode groupNode, WindowLogicColorContentData _content)
	{
		content = _content;
		preserved = groupNode.HasAttribute(ATTR_PRESERVED) && groupNode.attributes[ATTR_PRESERVED] == "1";
		deselectable = groupNode.HasAttribute(ATTR_DESELECTABLE) && groupNode.attributes[ATTR_DESELECTABLE] == "1";
		for (int i = 0; i < groupNode.children.Length; i++)
			items = ArrayExtensions.AddArrays(items, new WindowLogicColorItemData[] { new WindowLogicColorItemData(groupNode.children[i], this) });
	}

	public virtual bool IsPreserved()
	{
		return preserved;
	}

	public virtual bool IsDeselectable()
	{
		return deselectable;
	}

	public virtual WindowLogicColorContentData GetContent()
	{
		return content;
	}

	/// <summary>An item was clicked: it is selected (or deselected) by the group's rules, then the window checks its events.</summary>
	public virtual void ButtonClick(WindowLogicColorItemData item)
	{
		if (item.state)
		{
			if (!item.IsDeselectable()) return;
			item.state = false;
		}
		else
		{
			if (!item.IsPreserved())
				foreach (WindowLogicColorItemData other in items) other.state = false;
			item.state = true;
		}
		if (content != null && content.GetWindow()) content.GetWindow().OnItemStateChanged();
	}
}
