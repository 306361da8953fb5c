using System;
using UnityEngine;

/// <summary>
/// The quiz window of the alphabet game. It also holds, per language (game data index), the
/// object whose children are the word sounds and whose MultiLanguageLoaderAlphabet lists the words.
/// </summary>
[Serializable]
public class WindowQuizAlphabet : WindowQuiz
{
	public GameObject[] externalSzavak = new GameObject[0];
}
