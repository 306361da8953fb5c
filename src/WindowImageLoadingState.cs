/// <summary>Where the loading of a gallery image stands; None asks the loader again.</summary>
public enum WindowImageLoadingState
{
	None,
	Done,
	Error
}
