using UnityEngine;

/// <summary>The inspector settings of a drag-and-drop logic.</summary>
[System.Serializable]
public class LogicDragAndDropSettings
{
	// The number of items dealt.
	public int itemCount;
	// The drop areas the items are dealt over.
	public DragAndDropBounds[] bounds = new DragAndDropBounds[0];
	// The items appear one after the other at this interval when the game starts; 0 shows them at once.
	public float itemsPopupOnStartInterval;
	// A second pick of the same item within this time is ignored.
	public float selectionTimeGap = 0.2f;
	// The collider the dragged item follows the pointer on.
	public Collider hitPlane;
	// An item this near to a target place is in place.
	public float itemCorrectDistance = 0.05f;
	// The place is checked only when the item is let go.
	public bool itemCheckOnRelease = true;
	public LogicDragAndDropDebugSettings debug = new LogicDragAndDropDebugSettings();
}
