using UnityEngine;
using UnityEngine.UI;

/// <summary>One list page of the app: its scroll view and the holder object of its tiles.</summary>
[System.Serializable]
public class GalvoDexAppView
{
	public string name = "";
	public ScrollRect scroll;
	public GameObject holder;
}
