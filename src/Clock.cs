using UnityEngine;

/// <summary>
/// A clock of the clock-reading quiz: its face object (parent) or the alternative face (altMesh, used
/// when useAltMesh is set), and its hand objects (children), each named after the time it shows.
/// </summary>
[System.Serializable]
public class Clock
{
	public bool useAltMesh;
	public GameObject altMesh;
	public GameObject parent;
	public GameObject[] children = new GameObject[0];
}
