/// <summary>What asked the player to quit (OnExternalApplicationQuit).</summary>
public enum ApplicationQuitEvent
{
	ToolBarExitButton,
	EscapeKeyCode,
	QuitDialogWindowYes
}
