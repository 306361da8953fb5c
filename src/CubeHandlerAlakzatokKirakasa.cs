using UnityEngine;

/// <summary>Click handler on a cube of the cube puzzle: the click goes to the logic's CubeClick.</summary>
[System.Serializable]
public class CubeHandlerAlakzatokKirakasa : ClickHandlerAlakzatokKirakasa
{
	protected override void Click (LogicAlakzatokKirakasa logic)
	{
		logic.CubeClick(gameObject);
	}
}
