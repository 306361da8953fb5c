/*
 * Holds one skin's identity, its left-to-right and right-to-left GUI skins, fonts and asset
 * bundle, and Reset releases the loaded ones so the skin can load again.
 */
using UnityEngine;

[System.Serializable]
public class SkinStruct
{
	public string id;
	public string prefix;
	public string text;
	public int order;
	public AssetBundle assetBundle;
	public GUISkin skinLTR;
	public GUISkin skinRTL;
	public Font fontRegular;
	public Font fontBold;
	public LitJson.JsonData settings;
	public bool hasLoaded;
	public bool isDevelopment;
	
	public SkinStruct ()
	{
		id = string.Empty;
		prefix = string.Empty;
		text = string.Empty;
	}
	
	public virtual void Reset ()
	{
		skinLTR = null;
		skinRTL = null;
		fontRegular = null;
		fontBold = null;
		// Unload(false) frees the bundle itself but leaves assets already loaded from it in
		// memory.
		if (assetBundle) assetBundle.Unload(false);
		assetBundle = null;
		id = string.Empty;
		hasLoaded = false;
		isDevelopment = false;
	}
}
