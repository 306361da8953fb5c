/*
 * Turns one related-content entry from LitJson data into display fields, builds an absolute image
 * address and wraps text for right-to-left languages. JsonToObject is the entry point. It clears
 * the layout rect, copies whichever keys are present and derives imageUrl. It then prefixes that
 * URL with the data source base URL when it has no protocol, and finishes with ConvertRightToLeft.
 * Fields absent from the JSON keep their earlier or constructor values.
 */
using LitJson;
using UnityEngine;
using RenderSharp;

[System.Serializable]
public class RelatedStruct
{
	public string id;
	public RelatedType type;
	public string category;
	public string title;
	public string description;
	public string rawDescription;
	public string url;
	public Texture2D image;
	public string imageUrl;
	public Rect rect;
	public Rect descriptionRect;
	public bool descriptionUpdated;
	/// <summary>
	/// Ordering weight, defaulting to 3 and readable only through GetWeight.
	/// </summary>
	int weight;
	
	public RelatedStruct ()
	{
		id = string.Empty;
		type = RelatedType.Scene;
		category = string.Empty;
		title = string.Empty;
		description = string.Empty;
		rawDescription = string.Empty;
		url = string.Empty;
		imageUrl = string.Empty;
		rect = kConstants.NULLRECT;
		descriptionRect = kConstants.NULLRECT;
		descriptionUpdated = true;
		weight = 3;
	}
	
	/// <summary>
	/// Null data leaves the object untouched. Any exception inside is logged and ends the parse,
	/// keeping the fields already set.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData, RelatedType _type)
	{
		if (jsonData != null) {
			try {
				ResetRect();
				type = _type;
				id = _id;
				if (kJson.JsonContainsKey(jsonData, "title")) title = kJson.JsonToString(jsonData["title"]);
				if (kJson.JsonContainsKey(jsonData, "description")) rawDescription = kJson.JsonToString(jsonData["description"]);
				if (kJson.JsonContainsKey(jsonData, "category")) category = kJson.JsonToString(jsonData["category"]);
				if (kJson.JsonContainsKey(jsonData, "url")) url = kJson.JsonToString(jsonData["url"]);
				// Weight arrives as text and is converted. A non-numeric value throws into the
				// catch, so the image and right-to-left steps are skipped.
				if (kJson.JsonContainsKey(jsonData, "weight")) weight = System.Convert.ToInt32(kJson.JsonToString(jsonData["weight"]));
				
				if (kJson.JsonContainsKey(jsonData, "image")) imageUrl = kJson.JsonToString(jsonData["image"]);
				else if (type == RelatedType.Scene) {
					// Scene entries without an image key get a conventional path, e.g. category
					// tours and id a1 give tours/a1/110.jpg. A dbinit address takes precedence
					// over a service one.
					imageUrl = category + "/" + id + "/110.jpg";
					if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress")) imageUrl = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]) + "/" + imageUrl;
					else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress")) imageUrl = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]) + "/" + imageUrl;
				}
				
				string tempImageUrl = string.Empty;
				tempImageUrl = k.dataSource.GetBaseUrl();
				if (!kUtils.HasProtocol(imageUrl))
					imageUrl = tempImageUrl + (!(IsStringNotAtIndex("/", tempImageUrl, tempImageUrl.Length - 1) && IsStringNotAtIndex("/", imageUrl, 0)) ? string.Empty : "/") + imageUrl;
					
				ConvertRightToLeft();
			}
			catch (System.Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_RELATED_FORMAT_ERROR);
			}
		}
	}
	
	public virtual bool IsStringNotAtIndex(string s, string haystack, int index)
	{
		return s != haystack[index] + string.Empty;
	}
	
	public virtual int GetWeight()
	{
		return weight;
	}
	
	public virtual void ResetRect()
	{
		rect = kConstants.NULLRECT;
	}
	
	void ConvertRightToLeft ()
	{
		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		if (skin && k.data.IsRightToLeft() && !kUtils.StringEmpty(title)) {
			GUIStyle imageStyle = skin.GetStyle("Related Image");
			GUIStyle labelStyle = skin.GetStyle("Related Label");
			
			// Text width is the page content width minus the label margins, then minus the floored
			// image margins plus fixed width, e.g. 500 - 8 - floor(114) = 378.
			int maxWidth = ((kPage)k.relatedPage).GetContentMaxWidth();
			maxWidth -= labelStyle.margin.left + labelStyle.margin.right;
			maxWidth -= Mathf.FloorToInt(imageStyle.margin.left + imageStyle.margin.right + imageStyle.fixedWidth);
			title = kConverter.TextToRTL(title, maxWidth, labelStyle);
			rawDescription = kConverter.TextToRTL(rawDescription, maxWidth, labelStyle);
		}
	}
}
