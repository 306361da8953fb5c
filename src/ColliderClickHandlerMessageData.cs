using UnityEngine;

/// <summary>One message of a ColliderClickHandler: the function sent to an object, with its object and number parameters.</summary>
[System.Serializable]
public class ColliderClickHandlerMessageData
{
	public GameObject @object;
	public string functionName = "";
	public GameObject[] gameObjectParameters = new GameObject[0];
	public int[] intParameters = new int[0];
}
