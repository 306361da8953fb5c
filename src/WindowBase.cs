using UnityEngine;

/// <summary>
/// A window whose texts come from the language XML: rootNode is the language's data, dataNode its
/// child at xmlChildIndex. The texts are read when the window starts, when the service is ready
/// and when the language changes (LoadTextsFromXML); AddText reads an attribute of a node given by
/// its index path from the root. A click on a text asks for its speech.
/// </summary>
[System.Serializable]
public class WindowBase : kWindow
{
	public int xmlChildIndex;

	[System.NonSerialized]
	public XMLNode rootNode;
	[System.NonSerialized]
	public XMLNode dataNode;

	protected TextRenderData[] texts = new TextRenderData[0];
	private bool textsLoaded;

	public override void Initialize()
	{
		base.Initialize();
		if (!textsLoaded) ReloadTexts();
	}

	public virtual void OnReady()
	{
		ReloadTexts();
	}

	public override void OnLanguageChanged()
	{
		ReloadTexts();
		base.OnLanguageChanged();
	}

	/// <summary>Reads the texts of the current language again.</summary>
	protected virtual void ReloadTexts()
	{
		if (kData.language == null || kData.language.dataXML == null) return;
		rootNode = kData.language.dataXML;
		texts = new TextRenderData[0];
		LoadTextsFromXML();
		textsLoaded = true;
	}

	/// <summary>Takes the window's data node; subclasses read their texts from it.</summary>
	protected virtual void LoadTextsFromXML()
	{
		dataNode = (rootNode != null && rootNode.children.Length > xmlChildIndex) ? rootNode.children[xmlChildIndex] : null;
		if (dataNode == null) DebugLog("LoadTextsFromXML - no data node @" + xmlChildIndex);
	}

	public virtual TextRenderData AddText(string attribute, int[] indexList)
	{
		return AddText(attribute, indexList, true);
	}

	/// <summary>
	/// The attribute of the node at the index path (child indexes from the root), as a text of the
	/// window; a missing node or attribute gives an empty text. Language texts are converted for
	/// right-to-left languages, data attributes are not.
	/// </summary>
	public virtual TextRenderData AddText(string attribute, int[] indexList, bool languageText)
	{
		XMLNode node = rootNode;
		for (int i = 0; node != null && i < indexList.Length; i++)
			node = (indexList[i] >= 0 && indexList[i] < node.children.Length) ? node.children[indexList[i]] : null;
		string value = (node != null && node.HasAttribute(attribute)) ? node.attributes[attribute] : string.Empty;
		TextRenderData textData = new TextRenderData(value, languageText);
		texts = ArrayExtensions.AddArrays(texts, new TextRenderData[] { textData });
		return textData;
	}

	/// <summary>Zero and (1,1) are the sizes of a layout not measured yet.</summary>
	protected virtual bool IsSizeValid(Vector2 size)
	{
		return size != Vector2.zero && size != Vector2.one;
	}

	/// <summary>The kind of text that this window's speech is (the window's type name).</summary>
	public virtual string GetTextToSpeechType()
	{
		return GetType().Name;
	}

	/// <summary>A text of the window was clicked: its speech is asked for.</summary>
	public virtual void GetSpeech(TextRenderData textData)
	{
		if (textData != null && k.textToSpeech) k.textToSpeech.GetSpeechByType(textData.GetRawText(), GetTextToSpeechType());
	}

	protected virtual void DebugLog(string debugLog)
	{
		Debug.Log(GetType().Name + ": " + debugLog);
	}
}
