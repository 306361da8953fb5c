/// <summary>Debug switches of a drag-and-drop logic.</summary>
[System.Serializable]
public class LogicDragAndDropDebugSettings
{
	public bool log;
}
