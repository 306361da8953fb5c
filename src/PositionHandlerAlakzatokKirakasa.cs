using UnityEngine;

/// <summary>Click handler on a floor position of the cube puzzle: the click goes to the logic's PositionClick.</summary>
[System.Serializable]
public class PositionHandlerAlakzatokKirakasa : ClickHandlerAlakzatokKirakasa
{
	protected override void Click (LogicAlakzatokKirakasa logic)
	{
		logic.PositionClick(gameObject);
	}
}
