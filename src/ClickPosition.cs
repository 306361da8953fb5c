using UnityEngine;

/// <summary>Where a click or tap happened, in screen pixels.</summary>
public class ClickPosition
{
	public Vector2 position;

	public ClickPosition(Vector2 position)
	{
		this.position = position;
	}
}
