using LitJson;
using UnityEngine;

/// <summary>
/// The page of related scenes: the entries of "related" ({id: {title, description, category, image,
/// weight...}}) in the language's UI texts, else in dbinit, heaviest first. Clicking an entry closes
/// the page and sends OnExecuteRelated {RelatedStruct}, which opens that scene.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Pages/Related Page")]
public class kRelatedPage : kPage
{
	[System.NonSerialized]
	public RelatedStruct[] related = new RelatedStruct[0];

	public kRelatedPage()
	{
		pageId = "related";
	}

	public override void Initialize()
	{
		base.Initialize();
		LoadRelated();
		EndInitialization();
	}

	public virtual void OnLanguageChanged(object[] _params)
	{
		LoadRelated();
	}

	public virtual void LoadRelated()
	{
		JsonData data = null;
		if (kData.language != null && kData.language.service != null && kJson.JsonContainsKey(kData.language.service, "related")) data = kData.language.service["related"];
		else if (kData.dbinit != null && kJson.JsonContainsKey(kData.dbinit, "related")) data = kData.dbinit["related"];
		System.Collections.Generic.List<RelatedStruct> list = new System.Collections.Generic.List<RelatedStruct>();
		if (data != null && data.IsObject)
		{
			foreach (string id in data.Keys)
			{
				RelatedStruct entry = new RelatedStruct();
				entry.JsonToObject(id, data[id], RelatedType.Scene);
				list.Add(entry);
			}
		}
		// A stable sort keeps the data's order among entries of equal weight.
		RelatedStruct[] sorted = list.ToArray();
		int[] order = new int[sorted.Length];
		for (int i = 0; i < order.Length; i++) order[i] = i;
		System.Array.Sort(order, (a, b) => sorted[a].GetWeight() != sorted[b].GetWeight() ? sorted[b].GetWeight().CompareTo(sorted[a].GetWeight()) : a.CompareTo(b));
		related = new RelatedStruct[sorted.Length];
		for (int i = 0; i < order.Length; i++) related[i] = sorted[order[i]];
	}

	protected override void DrawContent(Rect content, GUISkin skin)
	{
		GUIStyle style = GetStyle(skin, "Related Label", skin.button);
		float y = content.y;
		for (int i = 0; i < related.Length; i++)
		{
			float height = style.CalcHeight(new GUIContent(related[i].title), content.width);
			related[i].rect = new Rect(content.x, y, content.width, height);
			if (GUI.Button(related[i].rect, related[i].title, style)) ExecuteRelated(related[i]);
			y += height + style.margin.bottom;
		}
	}

	public virtual void ExecuteRelated(RelatedStruct entry)
	{
		if (k.control) k.control.SetPage(pageId, false);
		if (k.events) k.events.SendEvent("OnExecuteRelated", new object[] { entry });
	}
}
