using UnityEngine;

/// <summary>
/// A colour-logic window: rows of buttons (and images) read from the language XML child
/// xmlChildIndex (title @cim; its children are the groups, theirs the items). A click selects an
/// item by its group's rules; then each event whose buttons (by id) are in the wanted states starts
/// its TemplateEvent. Clicks count only while the window is fully shown.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Windows/Logic Color Window")]
public class WindowLogicColorWindow : kWindow
{
	public int xmlChildIndex;
	/// <summary>The picture that the image items show.</summary>
	public Texture2D image;
	public WindowLogicColorEventData[] eventData = new WindowLogicColorEventData[0];

	protected WindowLogicColorContentData content;
	protected float contentMaximumWidth;

	public override void Initialize()
	{
		base.Initialize();
		if (content == null) LoadXML();
	}

	public virtual void OnReady()
	{
		LoadXML();
	}

	public override void OnLanguageChanged()
	{
		LoadXML();
		base.OnLanguageChanged();
	}

	/// <summary>Reads the window's groups and items; the items keep their states across a reload (by id).</summary>
	public virtual void LoadXML()
	{
		XMLNode root = kData.language != null ? kData.language.dataXML : null;
		if (root == null || root.children.Length <= xmlChildIndex) return;
		XMLNode node = root.children[xmlChildIndex];
		rawTitle = node.HasAttribute("cim") ? node.attributes["cim"] : string.Empty;
		title = (k.data && k.data.IsRightToLeft()) ? kConverter.TextToRTL(rawTitle, GetType().Name + rawTitle) : rawTitle;
		WindowLogicColorContentData old = content;
		content = new WindowLogicColorContentData(node, this);
		if (old == null) return;
		foreach (WindowLogicColorGroupData group in content.groups)
			foreach (WindowLogicColorItemData item in group.items)
			{
				WindowLogicColorItemData oldItem = old.GetItem(item.id);
				if (oldItem != null) item.state = oldItem.state;
			}
	}

	public virtual float GetCurrentAlpha()
	{
		return currentAlpha;
	}

	/// <summary>Whether clicks count: the window is shown and not fading.</summary>
	public virtual bool IsInteractive()
	{
		return enabled && fadingState == GUIFadingState.None && currentAlpha >= 1f;
	}

	/// <summary>An item reports the width of its label; the widest sets the width of the columns.</summary>
	public virtual void UpdateContentMaximumWidth(float itemWidth)
	{
		contentMaximumWidth = Mathf.Max(contentMaximumWidth, itemWidth);
	}

	/// <summary>Starts the events whose buttons are all in their wanted states.</summary>
	public virtual void OnItemStateChanged()
	{
		if (content == null) return;
		foreach (WindowLogicColorEventData data in eventData)
		{
			if (data == null || data.buttonIds.Length == 0 || !data.@event) continue;
			bool met = true;
			for (int i = 0; i < data.buttonIds.Length && met; i++)
			{
				WindowLogicColorItemData item = content.GetItem(data.buttonIds[i]);
				bool wanted = i < data.buttonStates.Length ? data.buttonStates[i] : true;
				met = item != null && item.state == wanted;
			}
			if (met) data.@event.StartEvent();
		}
	}

	public override void Content(Rect rect, bool isRTL, Event @event)
	{
		if (content == null) return;
		contentMaximumWidth = 0;
		float rowsHeight = content.Content(rect, isRTL, @event);
		if (@event.type != EventType.Repaint) return;
		int columns = 1;
		foreach (WindowLogicColorGroupData group in content.groups) columns = Mathf.Max(columns, group.items.Length);
		float contentWidth = Mathf.Max(contentMaximumWidth * columns, minimumHeaderWidth - GetContentSizeOffset().x);
		ResizeToContentSize(Mathf.FloorToInt(contentWidth), Mathf.FloorToInt(rowsHeight));
	}
}
