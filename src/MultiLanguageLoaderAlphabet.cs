using System;
using UnityEngine;

/// <summary>
/// The word list of one language of the alphabet game, on that language's word-sound object.
/// Each entry is "soundName;word": the name of the child sound object and the word it says. The
/// entries come from the inspector or, when a source text is given, from its lines.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class MultiLanguageLoaderAlphabet : MonoBehaviour
{
	public TextAsset source;
	public string[] wordTranslates = new string[0];
	
	public virtual void Awake()
	{
		if (source) Load(source.text);
	}
	
	/// <summary>Keeps the non-empty lines that hold a ';', trimmed.</summary>
	public virtual void Load(string text)
	{
		string[] lines = text.Replace("\r", string.Empty).Split('\n');
		int count = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = lines[i].Trim();
			if (lines[i].IndexOf(';') >= 0) lines[count++] = lines[i];
		}
		Array.Resize(ref lines, count);
		wordTranslates = lines;
	}
}
