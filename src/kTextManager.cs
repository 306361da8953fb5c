using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the scene's labels: the kText2D and kText3D objects (they add themselves; the active ones
/// are also collected at start), and finds the one under a GUI element or collider hit.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Text/TextManager")]
public class kTextManager : kAsset
{
	public kText2D[] text2Ds = new kText2D[0];
	public kText3D[] text3Ds = new kText3D[0];

	public virtual void Awake()
	{
		foreach (kText2D text in (kText2D[])FindObjectsOfType(typeof(kText2D))) AddText2D(text);
		foreach (kText3D text in (kText3D[])FindObjectsOfType(typeof(kText3D))) AddText3D(text);
	}

	public virtual void AddText2D(kText2D text)
	{
		List<kText2D> list = new List<kText2D>(text2Ds);
		if (!text || list.Contains(text)) return;
		list.Add(text);
		text2Ds = list.ToArray();
	}

	public virtual void RemoveText2D(kText2D text)
	{
		List<kText2D> list = new List<kText2D>(text2Ds);
		if (list.Remove(text)) text2Ds = list.ToArray();
	}

	public virtual void AddText3D(kText3D text)
	{
		List<kText3D> list = new List<kText3D>(text3Ds);
		if (!text || list.Contains(text)) return;
		list.Add(text);
		text3Ds = list.ToArray();
	}

	public virtual void RemoveText3D(kText3D text)
	{
		List<kText3D> list = new List<kText3D>(text3Ds);
		if (list.Remove(text)) text3Ds = list.ToArray();
	}

	/// <summary>The 2D label drawn by that GUI element, or null.</summary>
	public virtual kText2D GetText2DByGUIElement(GUIElement element)
	{
		foreach (kText2D text in text2Ds)
			if (text && element && text.label == element) return text;
		return null;
	}

	/// <summary>The 3D text whose collider that is, or null.</summary>
	public virtual kText3D GetText3DByCollider(Collider collider)
	{
		foreach (kText3D text in text3Ds)
			if (text && collider && text.GetCollider() == collider) return text;
		return null;
	}
}
