// The part of LogicTangram that LogicTangram.cs calls but does not hold.
public partial class LogicTangram
{
	/// <summary>
	/// Builds the double-mirrored form of a combination the way QuadMirror builds the quad one: each
	/// cell value moves to GetDoubleMirrorIndex and takes GetDoubleMirrorValue, so the first and last
	/// rows swap and the triangles turn to match.
	/// </summary>
	public virtual string DoubleMirror(string combination)
	{
		string[] doubleMirror = new string[combination.Length];
		
		for (int i = 0; i < combination.Length; i++)
		{
			int mirrorIndex = GetDoubleMirrorIndex(i);
			if (mirrorIndex < doubleMirror.Length) doubleMirror[mirrorIndex] = GetDoubleMirrorValue(combination, i);
		}
		
		string doubleMirrorCombination = string.Empty;
		for (int i = 0; i < doubleMirror.Length; i++)
		{
			doubleMirrorCombination += string.IsNullOrEmpty(doubleMirror[i])? combination.Substring(i, 1): doubleMirror[i];
		}
		
		return doubleMirrorCombination;
	}
}
