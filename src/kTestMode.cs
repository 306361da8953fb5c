using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The test-mode overlay: the version notes that the parts of the player add (owner, name, version),
/// one note per owner and name, drawn in the top left corner while the component is enabled.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Test Mode")]
public class kTestMode : kAsset
{
	public List<TestModeVersionNote> versionNotes = new List<TestModeVersionNote>();

	public virtual void AddVersionNote(object owner, string name, string version)
	{
		foreach (TestModeVersionNote note in versionNotes)
		{
			if (note.owner == owner && note.name == name)
			{
				note.version = version;
				return;
			}
		}
		versionNotes.Add(new TestModeVersionNote(owner, name, version));
	}

	public virtual void OnGUI()
	{
		float top = 10;
		foreach (TestModeVersionNote note in versionNotes)
		{
			GUI.Label(new Rect(10, top, Screen.width - 20, 20), note.name + ": " + note.version);
			top += 20;
		}
	}
}
