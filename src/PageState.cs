/// <summary>Where a side page is: closed, sliding in, fully open, sliding out.</summary>
public enum PageState
{
	None,
	Opening,
	Opened,
	Closing
}
