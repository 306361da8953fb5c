using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Text conversions: right-to-left display (the engine draws every line left to right, so the
/// right-to-left runs of a line are put in visual order), word wrap, BBCode and HTML entities, Base64.
/// </summary>
[Serializable]
public class kConverter : kAsset
{
	private static Dictionary<string, string> rtlCache = new Dictionary<string, string>();

	private static bool IsRightToLeftChar(char c)
	{
		return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
	}

	/// <summary>Each line in visual order: the whole line reversed, runs of left-to-right letters and digits kept in reading order.</summary>
	public static string TextToRTL(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		bool hasRightToLeft = false;
		foreach (char c in text) if (IsRightToLeftChar(c)) { hasRightToLeft = true; break; }
		if (!hasRightToLeft) return text;
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) lines[i] = LineToVisualOrder(lines[i]);
		return string.Join("\n", lines);
	}

	private static string LineToVisualOrder(string line)
	{
		List<string> runs = new List<string>();
		StringBuilder run = new StringBuilder();
		bool runIsLeftToRight = false;
		foreach (char c in line)
		{
			bool leftToRight = char.IsLetterOrDigit(c) && !IsRightToLeftChar(c);
			if (run.Length > 0 && leftToRight != runIsLeftToRight)
			{
				runs.Add(runIsLeftToRight ? run.ToString() : Reverse(run.ToString()));
				run.Length = 0;
			}
			runIsLeftToRight = leftToRight;
			run.Append(c);
		}
		if (run.Length > 0) runs.Add(runIsLeftToRight ? run.ToString() : Reverse(run.ToString()));
		runs.Reverse();
		return string.Concat(runs);
	}

	private static string Reverse(string s)
	{
		char[] chars = s.ToCharArray();
		Array.Reverse(chars);
		return new string(chars);
	}

	/// <summary>The conversion kept under a key, so that texts drawn every frame are converted once.</summary>
	public static string TextToRTL(string text, string cacheKey)
	{
		if (text == null) return null;
		string converted;
		if (cacheKey != null && rtlCache.TryGetValue(cacheKey, out converted)) return converted;
		converted = TextToRTL(text);
		if (cacheKey != null) rtlCache[cacheKey] = converted;
		return converted;
	}

	/// <summary>Wrapped to the width first, so that each wrapped line is put in visual order on its own.</summary>
	public static string TextToRTL(string text, float width, GUIStyle style)
	{
		return TextToRTL(WordWrap(text, width, style));
	}

	public static string TextToRTL(string text, ControlButtonStruct button)
	{
		return TextToRTL(text, button.id + text);
	}

	/// <summary>Line breaks put between words so that no line is wider than width in the style.</summary>
	public static string WordWrap(string text, float width, GUIStyle style)
	{
		if (string.IsNullOrEmpty(text) || style == null || width <= 0) return text;
		StringBuilder result = new StringBuilder();
		foreach (string paragraph in text.Split('\n'))
		{
			if (result.Length > 0) result.Append('\n');
			string line = "";
			foreach (string word in paragraph.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && style.CalcSize(new GUIContent(candidate)).x > width)
				{
					result.Append(line).Append('\n');
					line = word;
				}
				else line = candidate;
			}
			result.Append(line);
		}
		return result.ToString();
	}

	/// <summary>[b], [i], [u], [color=..] and [size=..] become the engine's rich-text tags, [br] a line break.</summary>
	public static string BBCodesToHTML(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		text = Regex.Replace(text, @"\[br\s*/?\]", "\n", RegexOptions.IgnoreCase);
		return Regex.Replace(text, @"\[(/?)(b|i|u|color|size)(=[^\]]*)?\]", "<$1$2$3>", RegexOptions.IgnoreCase);
	}

	public static string HTMLEntitiesToChar(string text)
	{
		return string.IsNullOrEmpty(text) ? text : System.Net.WebUtility.HtmlDecode(text);
	}

	/// <summary>
	/// Balances the rich-text tags of a piece cut out of a longer text: tags closed but never opened in
	/// it are opened at its start, tags left open are closed at its end.
	/// </summary>
	public static string RecoupMissingTags(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		List<string> open = new List<string>();
		List<string> missingOpen = new List<string>();
		foreach (Match tag in Regex.Matches(text, @"<(/?)(b|i|u|color|size)(=[^>]*)?>", RegexOptions.IgnoreCase))
		{
			string name = tag.Groups[2].Value.ToLowerInvariant();
			if (tag.Groups[1].Value.Length == 0) open.Add(tag.Value);
			else
			{
				int index = open.FindLastIndex(t => t.Substring(1).StartsWith(name, StringComparison.OrdinalIgnoreCase));
				if (index >= 0) open.RemoveAt(index);
				else missingOpen.Insert(0, "<" + name + ">");
			}
		}
		StringBuilder result = new StringBuilder();
		foreach (string tag in missingOpen) result.Append(tag);
		result.Append(text);
		for (int i = open.Count - 1; i >= 0; i--) result.Append("</" + Regex.Match(open[i], @"<(\w+)").Groups[1].Value + ">");
		return result.ToString();
	}

	/// <summary>Accented letters replaced by their plain ASCII letters, e.g. for file names in URLs.</summary>
	public static string SpecialCharactersToASCII(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		StringBuilder result = new StringBuilder();
		foreach (char c in text.Normalize(NormalizationForm.FormD))
			if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) result.Append(c);
		return result.ToString().Normalize(NormalizationForm.FormC);
	}

	public static string EncodeBase64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
	}

	public static string DecodeBase64(string text)
	{
		if (string.IsNullOrEmpty(text)) return "";
		return Encoding.UTF8.GetString(Convert.FromBase64String(text));
	}
}
