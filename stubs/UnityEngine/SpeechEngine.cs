// Stand-in for the platform's speech engine (text-to-speech of the device; not available here): it
// speaks nothing and records what it was asked to say, in order, with the language asked for.
using System.Collections.Generic;

public static class SpeechEngine
{
	public sealed class Utterance
	{
		public string text;
		public string language;
		public override string ToString() { return "[" + language + "] " + text; }
	}

	static readonly List<Utterance> spoken = new List<Utterance>();

	/// <summary>Whether the device has a speech engine; the tests may switch it off.</summary>
	public static bool Available { get; set; } = true;

	/// <summary>What the engine was asked to say, oldest first.</summary>
	public static IReadOnlyList<Utterance> Spoken { get { return spoken; } }

	/// <summary>Says the text in the language; false when there is no engine.</summary>
	public static bool Speak(string text, string language)
	{
		if (!Available || string.IsNullOrEmpty(text)) return false;
		spoken.Add(new Utterance { text = text, language = language ?? "" });
		return true;
	}

	/// <summary>Forgets what was said (for a new test).</summary>
	public static void Clear() { spoken.Clear(); Available = true; }
}
