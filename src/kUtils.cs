using System;

/// <summary>Small helpers that the scripts share.</summary>
public class kUtils
{
	/// <summary>Ordinal comparison of two ids or texts; two nulls are equal.</summary>
	public static bool StringsEqual(string a, string b)
	{
		return string.Equals(a, b, StringComparison.Ordinal);
	}
}
