using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// The locator of the phone app: its parts are reached as app.manager, app.panels... Placed on the
/// app's canvas, it fills each field in Awake with the part's component on its own object, its
/// children, or the scene.
/// </summary>
[Serializable]
public class app : MonoBehaviour
{
	[NonSerialized]
	public static GalvoDexAppQR qr;
	[NonSerialized]
	public static GalvoDexAppManager manager;
	[NonSerialized]
	public static GalvoDexAppPanels panels;
	[NonSerialized]
	public static GalvoDexAppServer server;
	[NonSerialized]
	public static GalvoDexAppUtilities utilities;
	[NonSerialized]
	public static GalvoDexAppLanguage language;
	[NonSerialized]
	public static GalvoDexAppScroll scroll;
	[NonSerialized]
	public static GalvoDexAppViews views;
	[NonSerialized]
	public static GalvoDexAppOffline offline;
	[NonSerialized]
	public static GalvoDexAppController controller;

	public virtual void Awake()
	{
		foreach (FieldInfo field in typeof(app).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			Component part = GetComponent(field.FieldType);
			if (!part) part = GetComponentInChildren(field.FieldType, true);
			if (!part) part = (Component)FindObjectOfType(field.FieldType);
			field.SetValue(null, part);
		}
	}
}
