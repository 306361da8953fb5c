using UnityEngine;

/// <summary>The puzzle's record of one cube: whether it is built, its cell, and its home colour and place.</summary>
[System.Serializable]
public class CubeLogicAlakzatokKirakasa
{
	public GameObject @object;
	public bool built = false;
	public IndexLogicAlakzatokKirakasa index = new IndexLogicAlakzatokKirakasa();
	public Color origColor = Color.white;
	public Vector3 origPosition = Vector3.zero;
}
