using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Loads dbinit, the scene's start-up settings: the text handed over by the editor, else the internal
/// file, else (External mode) the file from the server; the additive JSONs are merged over it.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/DbInit Data")]
public class DbInitData : kAsset
{
	public DbInitEditorData editor = new DbInitEditorData();

	[System.NonSerialized]
	public JsonData[] additiveDbInitJsons = new JsonData[0];

	private string passedDbinit;

	public virtual void SetPassedDbinit(string dbinit)
	{
		passedDbinit = dbinit;
	}

	public override void Initialize()
	{
		base.Initialize();
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		string text = passedDbinit;
		if (text == null && k.dataSource.accessMode == DataAccessMode.Internal && k.dataSource.internalFiles.dbinit)
			text = k.dataSource.internalFiles.dbinit.text;
		if (text == null && k.dataSource.accessMode == DataAccessMode.External)
		{
			DownloadStruct download = k.downloadManager.CreateDownload(k.dataSource.GetFileUrl(kConstants.FILENAME_DBINIT));
			yield return StartCoroutine(download.WaitForDownload());
			if (string.IsNullOrEmpty(download.error)) text = download.text;
			else Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT + " " + download.error);
			download.Dispose();
		}
		kData.dbinit = string.IsNullOrEmpty(text) ? new JsonData() : JsonMapper.ToObject(text);
		if (!kData.dbinit.IsObject) kData.dbinit.SetJsonType(JsonType.Object);
		foreach (JsonData additive in additiveDbInitJsons) Merge(kData.dbinit, additive);
		EndInitialization();
	}

	/// <summary>Each key of the source is set on the target; objects under the same key are merged key by key.</summary>
	public static void Merge(JsonData target, JsonData source)
	{
		if (source == null || !source.IsObject) return;
		foreach (string key in source.Keys)
		{
			if (source[key] != null && source[key].IsObject && ((System.Collections.IDictionary)target).Contains(key) && target[key] != null && target[key].IsObject)
				Merge(target[key], source[key]);
			else target[key] = source[key];
		}
	}
}
