/// <summary>The kind of an XML layout item: a content page (rows), a label or an image.</summary>
public enum WindowLayoutDataType
{
	Content,
	Label,
	Image
}
