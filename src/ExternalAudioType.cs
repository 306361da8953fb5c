/// <summary>
/// What an ExternalAudio holds: narration audio, reloaded with each language's narration.
/// </summary>
public enum ExternalAudioType
{
	Audio
}
