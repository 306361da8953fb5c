using UnityEngine;
using Xunit;

// The engine world and the k.* managers are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests build as a scene would hold it.</summary>
static class Scene
{
	/// <summary>An inactive object: its components get Awake once it is activated, after their fields are set.</summary>
	public static GameObject Inactive(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static Camera Camera(string name, Vector3 position, Vector3 lookAt)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.transform.LookAt(lookAt);
		return go.AddComponent<Camera>();
	}
}
