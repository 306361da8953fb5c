/// <summary>
/// A loading screen's state: None, In or Out.
/// </summary>
public enum LoadingScreenState
{
	None,
	In,
	Out
}
