using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The scene's data: dbinit, the service JSON with its list of languages, and the current language's
/// XML (dataXML: the document's root element, whose children are the sections the scripts index) and
/// UI texts (service). The language is kGlobals.languageId, else dbinit's
/// settings/language, else the first of the service's languages.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Data")]
public class kData : kAsset
{
	public static JsonData dbinit;
	public static JsonData service;
	public static LanguageStruct language = new LanguageStruct();
	public static LanguageStruct[] languages = new LanguageStruct[0];

	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		string text = null;
		if (k.dataSource.accessMode == DataAccessMode.External)
		{
			DownloadStruct download = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl("service"));
			yield return StartCoroutine(download.WaitForDownload());
			text = Read(download);
			download.Dispose();
		}
		else if (k.dataSource.internalFiles.service) text = k.dataSource.internalFiles.service.text;
		if (string.IsNullOrEmpty(text))
		{
			Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + "service");
			kGlobals.sceneStartedWithErrors = true;
			service = new JsonData();
			service.SetJsonType(JsonType.Object);
		}
		else service = JsonMapper.ToObject(text);
		languages = ReadLanguages(service);
		string id = kGlobals.languageId;
		if (string.IsNullOrEmpty(id) && dbinit != null && kJson.JsonContainsKey(dbinit, "settings/language")) id = kJson.JsonToString(dbinit["settings"]["language"]);
		if (GetLanguage(id) == null && languages.Length > 0) id = languages[0].id;
		yield return StartCoroutine(LoadLanguage(id));
		if (k.events) k.events.SendEvent("OnDataLoaded", new object[0]);
		EndInitialization();
	}

	private static LanguageStruct[] ReadLanguages(JsonData service)
	{
		List<LanguageStruct> list = new List<LanguageStruct>();
		if (!kJson.JsonContainsKey(service, "languages")) return list.ToArray();
		JsonData entries = service["languages"];
		for (int i = 0; i < entries.Count; i++)
		{
			LanguageStruct entry = new LanguageStruct();
			entry.id = kJson.JsonToString(entries[i]["id"]);
			entry.name = kJson.JsonContainsKey(entries[i], "name") ? kJson.JsonToString(entries[i]["name"]) : entry.id;
			entry.rightToLeft = kJson.JsonContainsKey(entries[i], "rtl") && kJson.JsonToBoolean(entries[i]["rtl"]);
			entry.latin = !kJson.JsonContainsKey(entries[i], "latin") || kJson.JsonToBoolean(entries[i]["latin"]);
			if (kJson.JsonContainsKey(entries[i], "flag")) entry.flags.icon = k.dataSource.internalFiles.GetImage(kJson.JsonToString(entries[i]["flag"]));
			list.Add(entry);
		}
		return list.ToArray();
	}

	public static LanguageStruct GetLanguage(string id)
	{
		foreach (LanguageStruct entry in languages) if (entry.id == id) return entry;
		return null;
	}

	/// <summary>Makes the language current: its XML and its UI texts are read, from the internal files or the server.</summary>
	public virtual IEnumerator LoadLanguage(string id)
	{
		LanguageStruct entry = GetLanguage(id) ?? new LanguageStruct { id = id };
		string xml = null, texts = null;
		if (k.dataSource.accessMode == DataAccessMode.External)
		{
			DownloadStruct xmlDownload = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl("lang/" + id + ".xml"));
			yield return StartCoroutine(xmlDownload.WaitForDownload());
			xml = Read(xmlDownload);
			xmlDownload.Dispose();
			// A failed file may clear the scene at once: the load ends with its object.
			if (!this) yield break;
			DownloadStruct textDownload = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl("lang/" + id + ".json"));
			yield return StartCoroutine(textDownload.WaitForDownload());
			texts = Read(textDownload);
			textDownload.Dispose();
		}
		else
		{
			TextAsset xmlFile = InternalFilesStruct.Find(k.dataSource.internalFiles.languageData, id);
			TextAsset textFile = InternalFilesStruct.Find(k.dataSource.internalFiles.languageTexts, id);
			if (xmlFile) xml = xmlFile.text;
			if (textFile) texts = textFile.text;
		}
		if (xml == null) Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + "language " + id);
		XMLNode document = xml != null ? kXML.Parse(xml) : null;
		entry.dataXML = document != null && document.children.Length > 0 ? document.children[0] : null;
		entry.service = texts != null ? JsonMapper.ToObject(texts) : new JsonData();
		if (!entry.service.IsObject) entry.service.SetJsonType(JsonType.Object);
		language = entry;
		kGlobals.languageId = id;
	}

	/// <summary>The downloaded text, or null when the file failed: that is announced as OnDataLoadError {url, error}.</summary>
	private string Read(DownloadStruct download)
	{
		if (string.IsNullOrEmpty(download.error)) return download.text;
		if (k.events) k.events.SendEvent("OnDataLoadError", new object[] { download.url, download.error });
		return null;
	}

	public virtual bool IsRightToLeft()
	{
		return language != null && language.rightToLeft;
	}

	public virtual bool IsLatin()
	{
		return language == null || language.latin;
	}

	public virtual string GetSceneId()
	{
		return dbinit != null && kJson.JsonContainsKey(dbinit, "id") ? kJson.JsonToString(dbinit["id"]) : string.Empty;
	}
}
