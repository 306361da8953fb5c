using UnityEngine;

/// <summary>
/// The shared part of the cube puzzle's click handlers (on a cube, a floor position or the floor).
/// While occlusion is on (a question is being solved) a click on the object is handed to the
/// puzzle logic's click method for that kind of object.
/// </summary>
[System.Serializable]
public abstract class ClickHandlerAlakzatokKirakasa : MonoBehaviour
{
	public bool occlusion = false;
	public LogicAlakzatokKirakasa logic;
	
	public virtual void OnMouseUpAsButton ()
	{
		if (!occlusion || !enabled) return;
		if (k.input != null && !k.input.IsMouseFree()) return;
		
		if (logic == null) logic = (LogicAlakzatokKirakasa)UnityEngine.Object.FindObjectOfType(typeof(LogicAlakzatokKirakasa));
		if (logic != null) Click(logic);
	}
	
	protected abstract void Click (LogicAlakzatokKirakasa logic);
}
