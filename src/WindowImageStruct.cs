/// <summary>
/// An image of a gallery window: its titles, file path and language flag, its loading state and
/// loaded texture, the index of an internal image of the window standing for it (-1: none), and
/// the label of its button.
/// </summary>
[System.Serializable]
public class WindowImageStruct
{
	public string title = string.Empty;
	public string rawTitle = string.Empty;
	public string filePath = string.Empty;
	public bool multiLanguage;
	public WindowImageLoadingState loadingState = WindowImageLoadingState.None;
	public UnityEngine.Texture image;
	public int internalImageIndex = -1;

	private string label = string.Empty;

	public WindowImageStruct(string _title, string _rawTitle, string _filePath)
	{
		title = _title ?? string.Empty;
		rawTitle = _rawTitle ?? string.Empty;
		filePath = _filePath ?? string.Empty;
	}

	public virtual void SetLabel(string _label)
	{
		label = _label ?? string.Empty;
	}

	public virtual string GetLabel()
	{
		return label;
	}
}
