/// <summary>
/// Whether a drag-and-drop item sits at a target place; items start as Wrong.
/// </summary>
[System.Serializable]
public enum DragAndDropClickPositionState
{
	Wrong,
	Correct
}
