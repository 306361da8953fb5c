using UnityEngine;

/// <summary>
/// Click handler on a floor position of the cube puzzle. While occlusion is on (a question is being solved) its
/// collider takes part in picking, and a click on it is handed to the puzzle logic's PositionClick.
/// </summary>
[System.Serializable]
public class PositionHandlerAlakzatokKirakasa : MonoBehaviour
{
	public bool occlusion = false;
	public LogicAlakzatokKirakasa logic;
	
	public virtual void OnMouseUpAsButton ()
	{
		if (!occlusion || !enabled) return;
		if (k.input != null && !k.input.IsMouseFree()) return;
		
		if (logic == null) logic = (LogicAlakzatokKirakasa)UnityEngine.Object.FindObjectOfType(typeof(LogicAlakzatokKirakasa));
		if (logic != null) logic.PositionClick(gameObject);
	}
}
