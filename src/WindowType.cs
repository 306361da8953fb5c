/// <summary>The frame of a window: a header only, a header and a footer, or the quiz frame.</summary>
public enum WindowType
{
	Header,
	HeaderAndFooter,
	Quiz
}
