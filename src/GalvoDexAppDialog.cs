using UnityEngine;

/// <summary>
/// A dialog of the app (e.g. "no connection"). The dialog last shown is the current one; the static
/// DismissCallback closes it.
/// </summary>
[System.Serializable]
public class GalvoDexAppDialog : MonoBehaviour
{
	[System.NonSerialized]
	public static GalvoDexAppDialog current;

	public virtual void OnEnable()
	{
		current = this;
	}

	public static void DismissCallback()
	{
		if (current)
		{
			current.gameObject.SetActive(false);
		}
		current = null;
	}
}
