using UnityEngine;

/// <summary>
/// Click handler on the floor (the cubes' home area) of the cube puzzle. While occlusion is on (a question is being solved) its
/// collider takes part in picking, and a click on it is handed to the puzzle logic's FloorClick.
/// </summary>
[System.Serializable]
public class FloorHandlerAlakzatokKirakasa : MonoBehaviour
{
	public bool occlusion = false;
	public LogicAlakzatokKirakasa logic;
	
	public virtual void OnMouseUpAsButton ()
	{
		if (!occlusion || !enabled) return;
		if (k.input != null && !k.input.IsMouseFree()) return;
		
		if (logic == null) logic = (LogicAlakzatokKirakasa)UnityEngine.Object.FindObjectOfType(typeof(LogicAlakzatokKirakasa));
		if (logic != null) logic.FloorClick(gameObject);
	}
}
