/*
 * Holds fixed log texts as public constants, so callers share one wording. ERR_DATA_MISSINGKEY
 * ends in a colon and space so the missing key can be appended; the other texts are complete
 * sentences.
 */
using UnityEngine;

/// <summary>The messages that the scripts log.</summary>
[System.Serializable]
public class kLogMessages : kAsset
{
	public const string ERR_DATA_MISSINGKEY = "Missing data key: ";
	public const string ERR_DATA_MISSINGKEY_DBINIT = "Missing data key in dbinit.";
	public const string ERR_DATA_MISSINGKEY_SERVICE_LANG = "Missing data key in the language's service texts.";
	public const string ERR_JOYSTICK_CREATE_FAILED = "The virtual joystick could not be created.";
	public const string ERR_LINESYMBOL_CREATE_FAILED = "The line symbol could not be created.";
	public const string ERR_RELATED_FORMAT_ERROR = "Wrong format of a related scene entry.";
}
