using UnityEngine;

/// <summary>
/// Asks for the difficulty of a game: the title (@cim), the intro (@kezdo) and one button per
/// difficulty (@difficulty_0, @difficulty_1...) of the language XML child xmlChildIndex. A click
/// hands the chosen level to the logic (SetDifficulty {level}) and hides the window.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Windows/Difficulty Window")]
public class WindowDifficulty : kWindow
{
	public int xmlChildIndex;
	public float buttonMargin = 10f;

	[System.NonSerialized]
	public MonoBehaviour logic;

	public override void Content(Rect rect, bool isRTL, Event @event)
	{
		XMLNode root = kData.language != null ? kData.language.dataXML : null;
		if (root == null || root.children.Length <= xmlChildIndex) return;
		XMLNode node = root.children[xmlChildIndex];
		rawTitle = node.HasAttribute("cim") ? node.attributes["cim"] : string.Empty;
		title = Convert(rawTitle, isRTL);
		GUIStyle labelStyle = new GUIStyle("label");
		GUIStyle buttonStyle = new GUIStyle("button");
		labelStyle.alignment = TextAnchor.UpperCenter;
		float contentHeight = 0;
		float contentWidth = rect.width;
		if (node.HasAttribute("kezdo"))
		{
			string intro = Convert(node.attributes["kezdo"], isRTL);
			GUILayout.Label(intro, labelStyle);
			contentHeight += labelStyle.CalcHeight(new GUIContent(intro), rect.width) + labelStyle.margin.vertical;
		}
		GUILayout.Space(buttonMargin);
		contentHeight += buttonMargin;
		for (int level = 0; node.HasAttribute("difficulty_" + level); level++)
		{
			string label = Convert(node.attributes["difficulty_" + level], isRTL);
			if (GUILayout.Button(label, buttonStyle)) ChooseDifficulty(level);
			Vector2 size = buttonStyle.CalcSize(new GUIContent(label));
			contentWidth = Mathf.Max(contentWidth, size.x);
			contentHeight += size.y + buttonStyle.margin.vertical;
		}
		if (@event.type == EventType.Repaint) ResizeToContentSize(Mathf.FloorToInt(Mathf.Max(contentWidth, minimumHeaderWidth - GetContentSizeOffset().x)), Mathf.FloorToInt(contentHeight));
	}

	/// <summary>Hands the level to the logic and closes the window.</summary>
	public virtual void ChooseDifficulty(int level)
	{
		if (logic) logic.SendMessage("SetDifficulty", new object[] { level }, SendMessageOptions.DontRequireReceiver);
		Hide();
	}

	protected virtual string Convert(string text, bool isRTL)
	{
		return isRTL ? kConverter.TextToRTL(text, GetType().Name + text) : text;
	}
}
