/// <summary>Array helpers of the layout windows.</summary>
public static class ArrayExtensions
{
	/// <summary>A new array with the items of the first array followed by those of the second; a null array counts as empty.</summary>
	public static T[] AddArrays<T>(T[] first, T[] second)
	{
		if (first == null) first = new T[0];
		if (second == null) second = new T[0];
		T[] result = new T[first.Length + second.Length];
		System.Array.Copy(first, result, first.Length);
		System.Array.Copy(second, 0, result, first.Length, second.Length);
		return result;
	}
}
