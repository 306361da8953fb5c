using UnityEngine;

/// <summary>The data files that a scene or bundle carries with it; the data source gathers them.</summary>
[System.Serializable]
public class InternalData : MonoBehaviour
{
	public InternalFilesStruct internalFiles = new InternalFilesStruct();
}
