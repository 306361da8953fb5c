/*
 * Holds one image entry for a loader: its path, texture, optional language and loading state, plus
 * a download handle. The constructors and AddImage set the path and pass the texture to
 * RegisterImage, which marks the entry Done, or Error for a missing texture. RegisterLanguage sets
 * the language and the multiLanguage flag.
 */
using System;
using UnityEngine;

[Serializable]
public class ImagesLoaderData
{
	public String path;
	public Texture image;
	public bool multiLanguage;
	public String language;
	public ImageLoadingState loadingState;
	public WWW www;
	
	private DownloadStruct download;
	
	public ImagesLoaderData()
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData(String _path)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		path = _path;
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData(String _path, Texture2D _texture)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		// The path comes from the texture's name, not from _path, and the same holds for every
		// constructor that takes a texture.
		path = _texture.name;
		RegisterImage(_texture);
	}
	public ImagesLoaderData(String _path, Texture _texture)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		path = _texture.name;
		RegisterImage(_texture);
	}
	public ImagesLoaderData(String _path, String _language)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		path = _path;
		RegisterLanguage(_language);
		loadingState = ImageLoadingState.None;
	}
	public ImagesLoaderData(String _path, Texture2D _texture, String _language)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		path = _texture.name;
		RegisterLanguage(_language);
		RegisterImage(_texture);
	}
	public ImagesLoaderData(String _path, Texture _texture, String _language)
	{
		language = String.Empty;
		loadingState = ImageLoadingState.None;
		path = _texture.name;
		RegisterLanguage(_language);
		RegisterImage(_texture);
	}
	
	/// <summary>
	/// The download handle is private and is reached only through this getter and SetDownload.
	/// </summary>
	public virtual DownloadStruct GetDownload()
	{
		return download;
	}
	
	public virtual void SetDownload(DownloadStruct _download)
	{
		download = _download;
	}
	
	public virtual void AddImage(Texture2D _texture)
	{
		path = _texture.name;
		RegisterImage(_texture);
	}
	
	/// <summary>
	/// Unlike the one-argument overloads, these keep the given path instead of the texture name.
	/// </summary>
	public virtual void AddImage(String _path, Texture2D _texture)
	{
		path = _path;
		RegisterImage(_texture);
	}
	
	public virtual void AddImage(Texture _texture)
	{
		path = _texture.name;
		RegisterImage(_texture);
	}
	
	public virtual void AddImage(String _path, Texture _texture)
	{
		path = _path;
		RegisterImage(_texture);
	}
	
	public virtual void RegisterImage(Texture2D _texture)
	{
		// A null or destroyed texture leaves image unchanged and sets the state to Error.
		if (_texture) {
			image = _texture;
			loadingState = ImageLoadingState.Done;
		} else {
			loadingState = ImageLoadingState.Error;
		}
	}
	
	public virtual void RegisterImage(Texture _texture)
	{
		if (_texture) {
			image = _texture;
			loadingState = ImageLoadingState.Done;
		} else {
			loadingState = ImageLoadingState.Error;
		}
	}
	
	public virtual void RegisterLanguage(String _language)
	{
		// Any value other than the empty string, including null, sets multiLanguage. The empty
		// string clears both fields.
		if (_language != String.Empty) {
			language = _language;
			multiLanguage = true;
		} else {
			language = String.Empty;
			multiLanguage = false;
		}
	}
}
