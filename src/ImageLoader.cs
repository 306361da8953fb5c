using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the windows their images by path. An image is looked for, in order, among the textures of
/// this component (and the render textures of its cameras), in the data source's internal files,
/// in Resources, and else it is downloaded (a URL, or a file of the server in external mode or when
/// the data source has a base URL). GetImage returns null until the image is there (and for good
/// when it failed). A multi-language image is looked for under "languages/&lt;language&gt;/" first
/// and is loaded again for each language.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Image Loader")]
public class ImageLoader : MonoBehaviour
{
	public Texture[] images = new Texture[0];
	/// <summary>Cameras rendering into textures that the windows show; those textures are images too.</summary>
	public Camera[] renderCameras = new Camera[0];

	protected List<ImagesLoaderData> loaderData = new List<ImagesLoaderData>();
	protected ImageLoaderRenderTextureData[] renderTextures = new ImageLoaderRenderTextureData[0];
	protected bool skinSizeBasedRenderTextures = true;

	public virtual void Awake()
	{
		List<ImageLoaderRenderTextureData> list = new List<ImageLoaderRenderTextureData>();
		for (int i = 0; i < renderCameras.Length; i++)
			if (renderCameras[i] && renderCameras[i].targetTexture) list.Add(new ImageLoaderRenderTextureData(renderCameras[i].targetTexture, renderCameras[i], i));
		renderTextures = list.ToArray();
	}

	/// <summary>Whether the render textures follow the skin size (base size times kGlobals.skinSize).</summary>
	public virtual void SetSkinSizeBasedRenderTextures(bool state)
	{
		skinSizeBasedRenderTextures = state;
	}

	public virtual void Update()
	{
		if (!skinSizeBasedRenderTextures) return;
		foreach (ImageLoaderRenderTextureData data in renderTextures)
			if (data.renderTexture && data.renderCamera) data.UpdateSize(kGlobals.skinSize);
	}

	/// <summary>The image of the path, or null while it loads or when it could not be loaded.</summary>
	public virtual Texture GetImage(string path, bool multiLanguage)
	{
		if (string.IsNullOrEmpty(path)) return null;
		string language = multiLanguage ? kGlobals.languageId : string.Empty;
		foreach (ImagesLoaderData data in loaderData)
			if (data.path == path && data.language == language) return data.loadingState == ImageLoadingState.Done ? data.image : null;
		ImagesLoaderData newData = new ImagesLoaderData(path, language);
		newData.multiLanguage = multiLanguage;
		loaderData.Add(newData);
		Texture found = FindLocalImage(path, language);
		if (found) newData.RegisterImage(found);
		else if (isActiveAndEnabled) StartCoroutine(Download(newData));
		else newData.loadingState = ImageLoadingState.Error;
		return newData.loadingState == ImageLoadingState.Done ? newData.image : null;
	}

	/// <summary>The image from this component, the internal files or Resources; null when none has it.</summary>
	protected virtual Texture FindLocalImage(string path, string language)
	{
		string[] paths = kUtils.StringEmpty(language) ? new string[] { path } : new string[] { "languages/" + language + "/" + path, path };
		foreach (string candidate in paths)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(candidate);
			foreach (Texture image in images) if (image && image.name == name) return image;
			foreach (ImageLoaderRenderTextureData data in renderTextures) if (data.renderTexture && data.renderTexture.name == name) return data.renderTexture;
			if (k.dataSource)
			{
				Texture2D internalImage = k.dataSource.internalFiles.GetImage(candidate);
				if (internalImage) return internalImage;
			}
			string resource = candidate;
			string extension = System.IO.Path.GetExtension(resource);
			if (!kUtils.StringEmpty(extension)) resource = resource.Substring(0, resource.Length - extension.Length);
			Texture2D resourceImage = Resources.Load(resource, typeof(Texture2D)) as Texture2D;
			if (resourceImage) return resourceImage;
		}
		return null;
	}

	/// <summary>Downloads the image: the path itself when it is a URL, else the file of the server.</summary>
	protected virtual IEnumerator Download(ImagesLoaderData data)
	{
		string url = null;
		if (kUtils.HasProtocol(data.path)) url = data.path;
		else if (k.dataSource && (k.dataSource.accessMode == DataAccessMode.External || !kUtils.StringEmpty(k.dataSource.GetBaseUrl())))
			url = k.dataSource.GetFileUrl(data.multiLanguage ? "languages/" + data.language + "/" + data.path : data.path);
		if (url == null || !k.downloadManager)
		{
			data.loadingState = ImageLoadingState.Error;
			Debug.LogWarning("ImageLoader: image not found: " + data.path);
			yield break;
		}
		DownloadStruct download = k.downloadManager.CreateDownload(url);
		data.SetDownload(download);
		yield return StartCoroutine(download.WaitForDownload());
		if (string.IsNullOrEmpty(download.error)) data.RegisterImage(download.texture);
		else
		{
			data.loadingState = ImageLoadingState.Error;
			Debug.LogWarning("ImageLoader: image not loaded: " + url + " (" + download.error + ")");
		}
		data.SetDownload(null);
		download.Dispose();
	}
}
