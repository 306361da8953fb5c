using UnityEngine;

/// <summary>Click handler on the floor (the cubes' home area) of the cube puzzle: the click goes to the logic's FloorClick.</summary>
[System.Serializable]
public class FloorHandlerAlakzatokKirakasa : ClickHandlerAlakzatokKirakasa
{
	protected override void Click (LogicAlakzatokKirakasa logic)
	{
		logic.FloorClick(gameObject);
	}
}
