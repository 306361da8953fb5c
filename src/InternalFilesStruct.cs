using UnityEngine;

/// <summary>
/// The files: dbinit and the service JSON, a language XML and a text JSON per language (each
/// named by its language id), and the images (by name).
/// </summary>
[System.Serializable]
public class InternalFilesStruct
{
	public TextAsset dbinit;
	public TextAsset service;
	public TextAsset[] languageData = new TextAsset[0];
	public TextAsset[] languageTexts = new TextAsset[0];
	public Texture2D[] images = new Texture2D[0];

	public virtual Texture2D GetImage(string name)
	{
		string wanted = System.IO.Path.GetFileNameWithoutExtension(name);
		foreach (Texture2D image in images) if (image && image.name == wanted) return image;
		return null;
	}

	public static TextAsset Find(TextAsset[] files, string name)
	{
		foreach (TextAsset file in files) if (file && file.name == name) return file;
		return null;
	}

	/// <summary>The other's files are added; a file of a name already here is replaced.</summary>
	public virtual void Add(InternalFilesStruct other)
	{
		if (other.dbinit) dbinit = other.dbinit;
		if (other.service) service = other.service;
		languageData = Merge(languageData, other.languageData);
		languageTexts = Merge(languageTexts, other.languageTexts);
		images = Merge(images, other.images);
	}

	private static T[] Merge<T>(T[] mine, T[] theirs) where T : Object
	{
		System.Collections.Generic.List<T> merged = new System.Collections.Generic.List<T>(mine);
		foreach (T file in theirs)
		{
			if (!file) continue;
			merged.RemoveAll(f => f && f.name == file.name);
			merged.Add(file);
		}
		return merged.ToArray();
	}
}
