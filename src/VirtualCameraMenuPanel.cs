using UnityEngine;

/// <summary>
/// A panel of gaze buttons of the virtual camera menu. Each frame it fades the buttons with the menu's
/// uiAlpha, lays them out (3D around the dial, or in a flat row in Layout2D), and finds the button the
/// camera looks at: the one nearest the view's centre within focusAngle degrees. Gazing at it for
/// focusTime seconds fills its dial and triggers it: the "Texts" button switches the texts, any other
/// switches to the camera named by its id.
/// </summary>
[System.Serializable()]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/VR/Virtual Camera Menu Panel")]
public class VirtualCameraMenuPanel : MonoBehaviour {

	public VirtualCameraMenuPanelButtonLayoutMode buttonLayoutMode = VirtualCameraMenuPanelButtonLayoutMode.Layout3D;
	public bool useUI;
	public bool morphTransform = true;
	public float dialZOffset = 0.05f;
	public float dialButtonDistance = 1.0f;
	public float focusAngle = 10.0f;
	public float focusTime = 2.0f;
	public float buttonSize2D = 100.0f;
	public float buttonSpacing2D = 20.0f;
	public VirtualCameraMenuButton[] buttons = new VirtualCameraMenuButton[0];

	[HideInInspector]
	public kCameraControl cameraControl;
	[HideInInspector]
	public kCameraOrbit cameraOrbit;

	private VirtualCameraMenu virtualCameraMenu;

	public virtual void Awake () {
		if (buttons.Length == 0) buttons = GetComponentsInChildren<VirtualCameraMenuButton>(true);
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].SetVirtualCameraMenuPanel(this);
		}
	}

	public virtual void Start () {
		// The buttons were enabled before they knew their panel: they are set at dialButtonDistance now.
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].SetInitialButtonDirection();
		}
	}

	public virtual VirtualCameraMenu GetVirtualCameraMenu () {
		if (virtualCameraMenu == null) virtualCameraMenu = (VirtualCameraMenu)GetComponentInParent(typeof(VirtualCameraMenu));
		return virtualCameraMenu;
	}

	public virtual void Update () {
		VirtualCameraMenu menu = GetVirtualCameraMenu();
		cameraControl = menu != null ? menu.GetCameraControl() : null;
		cameraOrbit = cameraControl != null ? cameraControl.GetComponent<kCameraOrbit>() : null;

		float visibility = menu != null ? menu.uiAlpha : 1.0f;
		VirtualCameraMenuButton focusedButton = Application.isPlaying ? FindFocusedButton() : null;

		int activeCount = 0;
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons[i].IsActive()) activeCount++;
		}
		int activeIndex = 0;

		for (int i = 0; i < buttons.Length; i++) {
			VirtualCameraMenuButton button = buttons[i];

			button.SetDesiredCrosshairAlpha(button == focusedButton ? 0.5f : 0.25f);
			button.SetVisibility(visibility);

			if (buttonLayoutMode == VirtualCameraMenuPanelButtonLayoutMode.Layout2D && button.IsActive()) {
				button.SetSize(buttonSize2D);
				button.SetAnchoredPosition(new Vector3((activeIndex - (activeCount - 1) * 0.5f) * (buttonSize2D + buttonSpacing2D), 0.0f, 0.0f));
				activeIndex++;
			}

			if (Application.isPlaying) UpdateFocus(button, button == focusedButton);

			button.UpdateButton();
		}
	}

	/// <summary>
	/// The visible, active button nearest the centre of the camera's view, within focusAngle.
	/// </summary>
	public virtual VirtualCameraMenuButton FindFocusedButton () {
		if (cameraControl == null) return null;
		VirtualCameraMenuButton focusedButton = null;
		for (int i = 0; i < buttons.Length; i++) {
			VirtualCameraMenuButton button = buttons[i];
			float angle = Vector3.Angle(cameraControl.transform.forward, button.GetPosition() - cameraControl.transform.position);
			button.SetAngleDifference(angle);
			button.SetButtonAtRange(button.IsActive() && angle <= focusAngle);
			if (button.GetButtonAtRange() && button.activeButton && (focusedButton == null || angle < focusedButton.GetAngleDifference())) focusedButton = button;
		}
		return focusedButton;
	}

	/// <summary>
	/// A newly gazed button starts its dwell; the dial fills over focusTime and the button triggers
	/// once when full. Looking away empties it.
	/// </summary>
	public virtual void UpdateFocus (VirtualCameraMenuButton button, bool focused) {
		if (focused) {
			if (!button.GetButtonFocused()) {
				button.SetButtonFocused(true);
				button.SetFocusing(true);
				button.SetFocusStartTime(Time.time);
			}
			if (button.GetFocusing()) {
				float fill = focusTime > 0 ? Mathf.Clamp01((Time.time - button.GetFocusStartTime()) / focusTime) : 1.0f;
				button.SetFillAmount(fill);
				if (fill >= 1.0f) {
					button.SetFocusing(false);
					TriggerButton(button);
				}
			}
		} else if (button.GetButtonFocused()) {
			button.SetButtonFocused(false);
			button.SetFocusing(false);
			button.SetFillAmount(0.0f);
		}
	}

	public virtual void TriggerButton (VirtualCameraMenuButton button) {
		if (kUtils.StringsEqual(button.id, "Texts")) {
			if (k.control != null) k.control.SetTexts(!kGlobals.texts);
		} else if (k.cameraManager != null && !string.IsNullOrEmpty(button.id)) {
			k.cameraManager.Switch(button.id);
		}
	}
}
