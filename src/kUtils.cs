using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>Small helpers that the scripts share.</summary>
[Serializable]
public class kUtils : kAsset
{
	/// <summary>Ordinal comparison of two ids or texts; two nulls are equal.</summary>
	public static bool StringsEqual(string a, string b)
	{
		return string.Equals(a, b, StringComparison.Ordinal);
	}

	public static bool StringEmpty(string s)
	{
		return string.IsNullOrEmpty(s);
	}

	public static bool IsStringInArray(string s, string[] array, bool ignoreCase)
	{
		if (array == null) return false;
		foreach (string item in array)
			if (string.Equals(item, s, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) return true;
		return false;
	}

	public static bool IsIntInArray(int value, int[] array)
	{
		return array != null && Array.IndexOf(array, value) >= 0;
	}

	/// <summary>A sorted copy, so that two lists of the same strings compare equal.</summary>
	public static string[] QuickSortString(string[] array)
	{
		string[] sorted = (string[])array.Clone();
		Array.Sort(sorted, StringComparer.Ordinal);
		return sorted;
	}

	public static T[] SubArray<T>(T[] array, int index, int length)
	{
		T[] result = new T[length];
		Array.Copy(array, index, result, 0, length);
		return result;
	}

	public static bool HasProtocol(string url)
	{
		return !string.IsNullOrEmpty(url) && url.Contains("://");
	}

	public static float IncreaseByPercent(float value, float percent)
	{
		return value * (1f + percent / 100f);
	}

	/// <summary>value mapped from [min, max] to [0, 1].</summary>
	public static float NormalizeMinMax(float value, float min, float max)
	{
		return (value - min) / (max - min);
	}

	public static bool IsLayerInLayerMask(int layer, int layerMask)
	{
		return (layerMask & (1 << layer)) != 0;
	}

	/// <summary>Flips between screen (origin bottom-left) and GUI (origin top-left) coordinates.</summary>
	public static float ReverseY(float y)
	{
		return Screen.height - y;
	}

	public static Vector3 ReverseY(Vector3 position)
	{
		return new Vector3(position.x, Screen.height - position.y, position.z);
	}

	public static Vector3 AveragePosition(Component[] objects)
	{
		Vector3 sum = Vector3.zero;
		int count = 0;
		foreach (Component c in objects)
		{
			if (!c) continue;
			sum += c.transform.position;
			count++;
		}
		return count == 0 ? sum : sum / count;
	}

	public static IEnumerator WaitFrames(int frames)
	{
		for (int i = 0; i < frames; i++) yield return null;
	}

	/// <summary>Adds a component of the template's type and copies the template's fields into it.</summary>
	public static T AddComponent<T>(GameObject target, T template) where T : Component
	{
		Component added = target.AddComponent(template.GetType());
		for (Type t = template.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				field.SetValue(added, field.GetValue(template));
		return (T)added;
	}
}
