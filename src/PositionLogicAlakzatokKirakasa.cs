using UnityEngine;

/// <summary>The puzzle's record of one floor position: whether a cube stands on it, and its cell.</summary>
[System.Serializable]
public class PositionLogicAlakzatokKirakasa
{
	public GameObject @object;
	public bool empty = true;
	public IndexLogicAlakzatokKirakasa index = new IndexLogicAlakzatokKirakasa();
}
