/// <summary>
/// Whether a header is required to be visible, hidden, or neither (None).
/// </summary>
public enum HeaderRequiredState
{
	None,
	Visible,
	Hidden
}
