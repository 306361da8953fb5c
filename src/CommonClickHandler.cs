using UnityEngine;

/// <summary>
/// Turns the mouse buttons into clicks and drags, polled by its owner: Update() reads Input once a
/// frame, the owner reads leftButton/rightButton/middleButton and calls Reset() when it has used
/// the click. A press counts only when the pointer is free (k.input, without the excluded checks);
/// a press that moves more than the drag threshold is a drag, not a click.
/// </summary>
[System.Serializable]
public class CommonClickHandler
{
	public CommonClickHandlerButtonState leftButton = new CommonClickHandlerButtonState(0);
	public CommonClickHandlerButtonState rightButton = new CommonClickHandlerButtonState(1);
	public CommonClickHandlerButtonState middleButton = new CommonClickHandlerButtonState(2);

	/// <summary>Movement in pixels after which a press is a drag.</summary>
	public float dragThreshold = 10f;
	/// <summary>The same threshold as a share of the shorter screen side; the larger of the two applies.</summary>
	public float dragThresholdScreenRatio = 0.025f;

	private FreeExclude[] freeExclude;

	public CommonClickHandler()
	{
	}

	public CommonClickHandler(float _dragThreshold, float _dragThresholdScreenRatio)
	{
		dragThreshold = _dragThreshold;
		dragThresholdScreenRatio = _dragThresholdScreenRatio;
	}

	public virtual void SetFreeExclude(FreeExclude[] _freeExclude)
	{
		freeExclude = _freeExclude;
	}

	public virtual void Update()
	{
		Vector2 mouse = Input.mousePosition;
		float threshold = Mathf.Max(dragThreshold, dragThresholdScreenRatio * Mathf.Min(Screen.width, Screen.height));
		foreach (CommonClickHandlerButtonState state in new CommonClickHandlerButtonState[] { leftButton, rightButton, middleButton })
		{
			bool down = Input.GetMouseButton(state.button);
			if (Input.GetMouseButtonDown(state.button) || (down && !state.buttonDown))
			{
				state.downPosition = mouse;
				state.drag = false;
				state.pressedFree = IsPointerFree();
			}
			if (down && !state.drag && Vector2.Distance(mouse, state.downPosition) > threshold) state.drag = true;
			if (Input.GetMouseButtonUp(state.button) || (!down && state.buttonDown))
			{
				if (!state.drag && state.pressedFree) state.click = true;
				state.drag = false;
			}
			state.buttonDown = down;
		}
	}

	/// <summary>Clears the clicks once they have been handled.</summary>
	public virtual void Reset()
	{
		leftButton.click = false;
		rightButton.click = false;
		middleButton.click = false;
	}

	private bool IsPointerFree()
	{
		return !k.input || k.input.IsMouseFree(freeExclude);
	}
}
