/// <summary>
/// Kind of button behind a click; its only member is Touch.
/// </summary>
public enum ClickedButton
{
	Touch
}
