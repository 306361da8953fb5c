/// <summary>
/// Eleven style values for a control button; None is the zero default.
/// </summary>
public enum ControlButtonStyle
{
	None,
	NarrAnim,
	Narration,
	Animation,
	QuizGame,
	OtherGame,
	Timeline,
	Walking,
	Globe,
	Related,
	Custom
}
