/// <summary>The icon that a window shows in its header.</summary>
public enum WindowIconType
{
	None,
	Quiz,
	OtherGame,
	TextGame,
	Eye,
	Custom
}
