/// <summary>
/// Marks an HTML text as a whole paragraph or its beginning, middle or end part.
/// </summary>
public enum HTMLTextType
{
	Paragraph,
	ParagraphBegin,
	ParagraphMiddle,
	ParagraphEnd
}
