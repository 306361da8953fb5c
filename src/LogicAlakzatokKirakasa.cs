using UnityEngine;

/// <summary>
/// The base of the cube-building puzzle ("alakzatok kirakása"): a quiz logic whose cubes, floor
/// positions and floor carry click handlers (Cube/Position/FloorHandlerAlakzatokKirakasa). The
/// handlers hand each click to these methods; the puzzle version deriving from this class holds
/// the rules (select, stack, place, return) and the target check.
/// </summary>
[System.Serializable]
public class LogicAlakzatokKirakasa : LogicQuiz
{
	/// <summary>A cube was clicked; the base puzzle has no rules, so nothing happens.</summary>
	public virtual void CubeClick(GameObject cube)
	{
	}
	
	/// <summary>A floor position was clicked; the base puzzle has no rules, so nothing happens.</summary>
	public virtual void PositionClick(GameObject position)
	{
	}
	
	/// <summary>The floor (the cubes' home area) was clicked; the base puzzle has no rules, so nothing happens.</summary>
	public virtual void FloorClick(GameObject floor)
	{
	}
}
