/// <summary>
/// A change of a layout window that waits for its fade out: a content index or an alignment, each
/// with a flag telling that it is set.
/// </summary>
[System.Serializable]
public class PendingWindowsLayoutSettingsStruct
{
	public bool setContentIndex;
	public int contentIndex;
	public bool setHorizontalAlign;
	public HorizontalAlign horizontalAlign;
	public bool setVerticalAlign;
	public VerticalAlign verticalAlign;

	public PendingWindowsLayoutSettingsStruct(int _contentIndex)
	{
		setContentIndex = true;
		contentIndex = _contentIndex;
	}

	public PendingWindowsLayoutSettingsStruct(HorizontalAlign _horizontalAlign)
	{
		setHorizontalAlign = true;
		horizontalAlign = _horizontalAlign;
	}

	public PendingWindowsLayoutSettingsStruct(VerticalAlign _verticalAlign)
	{
		setVerticalAlign = true;
		verticalAlign = _verticalAlign;
	}
}
