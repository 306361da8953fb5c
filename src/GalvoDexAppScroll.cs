using UnityEngine;

/// <summary>
/// The finger on the app's lists: a press is a potential drag until the pointer has moved dragThreshold
/// pixels from where it went down (as Unity's event system counts it), then a drag until it is lifted.
/// </summary>
[System.Serializable]
public class GalvoDexAppScroll : MonoBehaviour
{
	public float dragThreshold = 10f;

	private bool pressed;
	private bool dragging;
	private Vector3 pressPosition;

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
			dragging = false;
			pressPosition = Input.mousePosition;
		}
		if (!Input.GetMouseButton(0))
		{
			pressed = false;
			dragging = false;
		}
		else if (pressed && (Input.mousePosition - pressPosition).magnitude >= dragThreshold)
		{
			dragging = true;
		}
	}

	public virtual bool IsDragging()
	{
		return dragging;
	}

	public virtual bool IsPotentialDragging()
	{
		return pressed && !dragging;
	}
}
