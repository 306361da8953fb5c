using UnityEngine;

/// <summary>
/// The home of the objects that scripts create at runtime (helper transforms, clones, symbols): one
/// root object, with a child group per name given to Attach.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Temporary")]
public class kTemporary : kAsset
{
	public string objectName = "Temporary";

	private GameObject temporaryObject;

	/// <summary>The root of the temporary objects, created on first use.</summary>
	public virtual GameObject GetObject()
	{
		if (!temporaryObject) temporaryObject = new GameObject(objectName);
		return temporaryObject;
	}

	public virtual void Attach(GameObject @object)
	{
		if (@object) @object.transform.parent = GetObject().transform;
	}

	/// <summary>Puts the object under the group of that name, so each owner's helpers stay together.</summary>
	public virtual void Attach(GameObject @object, string group)
	{
		if (@object) Attach(@object.transform, group);
	}

	public virtual void Attach(Transform @object, string group)
	{
		if (!@object) return;
		if (string.IsNullOrEmpty(group)) { @object.parent = GetObject().transform; return; }
		Transform root = GetObject().transform, groupTransform = null;
		for (int i = 0; i < root.childCount && !groupTransform; i++)
			if (root.GetChild(i).name == group) groupTransform = root.GetChild(i);
		if (!groupTransform)
		{
			groupTransform = new GameObject(group).transform;
			groupTransform.parent = root;
		}
		@object.parent = groupTransform;
	}
}
