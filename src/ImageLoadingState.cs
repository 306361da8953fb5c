/// <summary>Where the loading of an image stands.</summary>
public enum ImageLoadingState
{
	None,
	Done,
	Error
}
