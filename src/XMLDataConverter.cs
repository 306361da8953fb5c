using UnityEngine;

/// <summary>
/// Puts a piece of the language XML into a layout window: with create set, the next Update (or a direct
/// call) points the window at the XML child xmlChildIndex, reloading its texts when that changed, and
/// selects its content contentIndex at once. The node shown is kept in currentNode.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class XMLDataConverter : MonoBehaviour
{
	public int xmlChildIndex;
	public int contentIndex;
	public bool create;
	/// <summary>The window to fill; the WindowBase on this object when not set.</summary>
	public WindowBase window;

	[System.NonSerialized]
	public XMLNode currentNode;

	public virtual void Update()
	{
		if (!create) return;
		create = false;
		Convert();
	}

	public virtual void Convert()
	{
		if (!window) window = GetComponent<WindowBase>();
		XMLNode root = kData.language != null ? kData.language.dataXML : null;
		XMLNode group = (root != null && xmlChildIndex > -1 && root.children.Length > xmlChildIndex) ? root.children[xmlChildIndex] : null;
		currentNode = (group != null && contentIndex > -1 && group.children.Length > contentIndex) ? group.children[contentIndex] : null;
		if (!window) return;
		if (window.xmlChildIndex != xmlChildIndex || window.dataNode != group)
		{
			window.xmlChildIndex = xmlChildIndex;
			window.OnReady();
		}
		WindowLayout layout = window as WindowLayout;
		if (layout) layout.SetContentIndex(contentIndex, true);
		else window.gameObject.SendMessage("SetContentIndex", new object[] { contentIndex, true }, SendMessageOptions.DontRequireReceiver);
	}
}
