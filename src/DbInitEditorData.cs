/*
 * Holds a dbinit text asset; DbInitData keeps one in its editor field.
 */
using UnityEngine;

[System.Serializable]
public class DbInitEditorData
{
	public TextAsset passedDbinit;
}
