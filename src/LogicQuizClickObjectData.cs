using UnityEngine;

/// <summary>
/// A clickable answer of a click quiz: the object it stands for, the collider that takes the click and
/// the camera that shows it. A queue entry (queue set) is an ordered answer instead: its queueIndexes
/// list, step by step, the indexes of the click objects to click. objects and originalObjectColors are
/// the object's renderers and their colours for flashing.
/// </summary>
[System.Serializable]
public class LogicQuizClickObjectData
{
	public GameObject @object;
	public Collider click;
	public kCameraControl camera;
	public Color flashObjectColor = new Color(1f, 1f, 0f, 1f);
	public bool queue;
	public LogicQuizClickObjectQueueIndexData[] queueIndexes = new LogicQuizClickObjectQueueIndexData[0];

	[HideInInspector]
	public int index;
	[HideInInspector]
	public GameObject[] objects = new GameObject[0];
	[HideInInspector]
	public LogicQuizClickObjectColorData[] originalObjectColors = new LogicQuizClickObjectColorData[0];
}
