using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buttons of the tool bar. Their visibility and state follow the player's settings (kGlobals),
/// the page shown, the bundle history and the exit icon flag of the tool bar. A click toggles a
/// toggle button, does the button's job through kControl and sends "OnToolButton" + id + "Click"
/// {button} to the scene.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Tool Buttons")]
public class kToolButtons : kAsset
{
	public ToolButtonStruct[] buttons = new ToolButtonStruct[] {
		new ToolButtonStruct("Back", 0, false, true),
		new ToolButtonStruct("Forward", 1, false, true),
		new ToolButtonStruct("Volume", 10, true, false),
		new ToolButtonStruct("Texts", 11, true, false),
		new ToolButtonStruct("DragDrop", 12, true, false),
		new ToolButtonStruct("Screenshot", 13, false, false),
		new ToolButtonStruct("Related", 14, true, false),
		new ToolButtonStruct("Help", 15, true, false),
		new ToolButtonStruct("Exit", 16, false, false)
	};
	/// <summary>Buttons the scene does not use (DragDrop by default) stay hidden.</summary>
	public string[] hiddenButtons = new string[] { "DragDrop" };

	private float volumeBeforeMute = 1f;

	public override void Initialize()
	{
		base.Initialize();
		LoadIcons();
		UpdateButtons();
		EndInitialization();
	}

	public virtual void OnSkinChanged(object[] _params)
	{
		LoadIcons();
	}

	/// <summary>The skin's textures "Tool Button &lt;id&gt;" and "Tool Button &lt;id&gt; enabled", where the inspector gave none.</summary>
	public virtual void LoadIcons()
	{
		if (!k.skinManager) return;
		foreach (ToolButtonStruct button in buttons)
		{
			Texture2D icon = k.skinManager.LoadTextureFromSkin("Tool Button " + button.id);
			Texture2D iconEnabled = k.skinManager.LoadTextureFromSkin("Tool Button " + button.id + " " + kConstants.ENABLED);
			if (icon) button.icon = icon;
			if (iconEnabled) button.iconEnabled = iconEnabled;
		}
	}

	public virtual ToolButtonStruct GetButton(string id)
	{
		foreach (ToolButtonStruct button in buttons) if (kUtils.StringsEqual(button.id, id)) return button;
		return null;
	}

	/// <summary>The shown buttons in their order.</summary>
	public virtual ToolButtonStruct[] GetVisibleButtons()
	{
		List<ToolButtonStruct> list = new List<ToolButtonStruct>();
		foreach (ToolButtonStruct button in buttons) if (button.visible) list.Add(button);
		list.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : System.Array.IndexOf(buttons, a).CompareTo(System.Array.IndexOf(buttons, b)));
		return list.ToArray();
	}

	/// <summary>Visibility and state of the known buttons from the settings.</summary>
	public virtual void UpdateButtons()
	{
		int historyLength = k.toolBar ? k.toolBar.historyLength : 0;
		int historyId = k.toolBar ? k.toolBar.historyId : 0;
		foreach (ToolButtonStruct button in buttons)
		{
			bool hidden = kUtils.IsStringInArray(button.id, hiddenButtons, true);
			switch (button.id)
			{
				case "Back":
					button.visible = !hidden && historyLength > 1;
					button.interactable = historyId > 0;
					break;
				case "Forward":
					button.visible = !hidden && historyLength > 1;
					button.interactable = historyId < historyLength - 1;
					break;
				case "Volume":
					button.visible = !hidden;
					button.state = kGlobals.volume > 0;
					break;
				case "Texts":
					button.visible = !hidden;
					button.state = kGlobals.texts;
					break;
				case "DragDrop":
					button.visible = !hidden;
					button.state = kGlobals.dragDrop;
					break;
				case "Screenshot":
					button.visible = !hidden && kGlobals.screenshotVisible;
					break;
				case "Related":
					button.visible = !hidden && kGlobals.relatedVisible;
					button.state = kUtils.StringsEqual(kGlobals.pageId, "related");
					break;
				case "Help":
					button.visible = !hidden && kGlobals.helpVisible;
					button.state = kUtils.StringsEqual(kGlobals.pageId, "help");
					break;
				case "Exit":
					button.visible = !hidden && (!k.toolBar || k.toolBar.exitIconVisible);
					break;
			}
		}
	}

	public virtual void ButtonClick(ToolButtonStruct button)
	{
		if (button == null || !button.visible || !button.interactable) return;
		if (button.toggle) button.state = !button.state;
		switch (button.id)
		{
			case "Back":
				if (RenderPlayer.renderPlayer) RenderPlayer.renderPlayer.LoadPreviousBundle();
				break;
			case "Forward":
				if (RenderPlayer.renderPlayer) RenderPlayer.renderPlayer.LoadNextBundle();
				break;
			case "Volume":
				if (!button.state) volumeBeforeMute = kGlobals.volume;
				if (k.control) k.control.SetVolume(button.state ? (volumeBeforeMute > 0 ? volumeBeforeMute : 1f) : 0f);
				break;
			case "Texts":
				if (k.control) k.control.SetTexts(button.state);
				break;
			case "DragDrop":
				kGlobals.dragDrop = button.state;
				break;
			case "Screenshot":
				if (k.screen) k.screen.TakeScreenshot();
				break;
			case "Related":
			case "Help":
				if (k.control) k.control.SetPage(button.id.ToLower(), button.state);
				break;
			case "Exit":
				if (k.events) k.events.SendEvent("OnQuitToApp", new object[0]);
				break;
		}
		if (k.events) k.events.SendEvent("OnToolButton" + button.id + "Click", new object[] { button });
	}
}
