using System;
using UnityEngine;

/// <summary>
/// The word list of one language of the alphabet game, on that language's word-sound object.
/// Each entry is "soundName;word": the name of the child sound object and the word it says. The
/// entries come from the inspector.
/// </summary>
[Serializable]
public class MultiLanguageLoaderAlphabet : MonoBehaviour
{
	public string[] wordTranslates = new string[0];
}
