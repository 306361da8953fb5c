using UnityEngine;

/// <summary>
/// Where the data comes from: the internal files gathered from the scene's InternalData objects, or,
/// in External mode, files under the base URL of the server.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Data Source")]
public class kDataSource : kAsset
{
	public DataAccessMode accessMode = DataAccessMode.Internal;
	public InternalFilesStruct internalFiles = new InternalFilesStruct();

	private string baseUrl = "";
	private string authBaseUrl = "";
	private string bundlePath = "";
	private string onlineBundlePath = "";
	private string bundleUrlPostFix = "";

	public virtual void Awake()
	{
		foreach (InternalData data in (InternalData[])FindObjectsOfType(typeof(InternalData))) AddInternalData(data);
	}

	public virtual void AddInternalData(InternalData data)
	{
		if (data) internalFiles.Add(data.internalFiles);
	}

	public virtual void SetBaseUrl(string url) { baseUrl = url ?? ""; }
	public virtual string GetBaseUrl() { return baseUrl; }
	public virtual void SetAuthBaseUrl(string url) { authBaseUrl = url ?? ""; }
	public virtual string GetAuthBaseUrl() { return authBaseUrl; }
	public virtual void SetBundlePath(string path) { bundlePath = path ?? ""; }
	public virtual void SetOnlineBundlePath(string path) { onlineBundlePath = path ?? ""; }
	public virtual void SetBundleUrlPostFix(string postFix) { bundleUrlPostFix = postFix ?? ""; }

	/// <summary>The scene was opened from a bundle, so its thumbnails and files belong to the bundle.</summary>
	public virtual bool IsBundleScene()
	{
		return !string.IsNullOrEmpty(bundlePath);
	}

	/// <summary>A file of the scene on the server: under the online bundle path, else the bundle path, else the base URL.</summary>
	public virtual string GetFileUrl(string file)
	{
		string root = !string.IsNullOrEmpty(onlineBundlePath) ? onlineBundlePath : !string.IsNullOrEmpty(bundlePath) ? bundlePath : baseUrl;
		return root.TrimEnd('/') + "/" + file.TrimStart('/') + bundleUrlPostFix;
	}
}
