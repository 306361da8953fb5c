/*
 * Shows and hides an interaction window and a sound player for a character, keeping each call from
 * repeating while it is already in that state. Each Update places the window on the screen side
 * away from the character's head, fires the one-shot show and hide flags, and runs any pending
 * delayed show. Show(delay) only records a time that Update later turns into a show.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerInterfaceSettings
{
	public HorizontalAlign interfaceAlignment = HorizontalAlign.Left;
	public WindowData windowData;
	public kSoundPlayer soundPlayer;
	public bool show;
	public bool hide;
	
	NonPlayerCharacterController nonPlayerCharacterController;

	Vector3 headScreenPosition;
	bool shown;

	float showTime;

	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController)
	{
		nonPlayerCharacterController = _nonPlayerCharacterController;
	}
	
	public virtual bool IsShown()
	{
		return shown;
	}
	
	public virtual void Update()
	{
		if((nonPlayerCharacterController != null) && (nonPlayerCharacterController.attentionSettings.characterCamera != null))
		{
			headScreenPosition = nonPlayerCharacterController.attentionSettings.characterCamera.WorldToViewportPoint(nonPlayerCharacterController.headBiped.position);
			
			// Head in the left third puts the interface on the right, head in the right third puts
			// it on the left. The middle third keeps the last choice, so small head moves don't
			// flip it.
			if(headScreenPosition.x < 0.33f)
			{
				interfaceAlignment = HorizontalAlign.Right;
			}
			if(headScreenPosition.x > 0.66f)
			{
				interfaceAlignment = HorizontalAlign.Left;
			}
			
			if(windowData != null)
			{
				// Alignment is only changed while the window is disabled, so an open window never
				// jumps sides.
				if(windowData.enabled == false)
				{
					windowData.horizontalAlign = interfaceAlignment;
				}
			}
		}

		// A positive showTime marks a pending delayed show; it fires once and is reset to 0.
		if(showTime > 0)
		{
			if(Time.time > showTime)
			{
				show = true;
				showTime = 0;
			}
		}
		
		// show and hide are one-shot triggers, so a frame with both set shows and then hides.
		if(show == true)
		{
			Show();

			show = false;
		}
		if(hide == true)
		{
			Hide();

			hide = false;
		}
	}

	public virtual void Hide()
	{
		// Clearing showTime cancels a pending delayed show even when nothing is shown.
		showTime = 0;

		if(shown == true)
		{
			if(windowData != null)
			{
				windowData.Hide();
			}
			if(soundPlayer != null)
			{
				soundPlayer.Hide();
			}
			
			shown = false;
		}
	}

	public virtual void Show()
	{
		if(shown == false)
		{
			if(windowData != null)
			{
				windowData.Show();
			}
			if(soundPlayer != null)
			{
				soundPlayer.Show();
			}
			
			shown = true;
		}
	}

	public virtual void Show(float delay)
	{
		showTime = Time.time + delay;
	}
}
