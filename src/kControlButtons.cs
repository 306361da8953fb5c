using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The buttons of the control bar, built from the scene's "controlButtons" JSON ({id: {type, style,
/// order, visible, toggle, infoId?, expandable?, popupButtons?}} in dbinit, else in the service data)
/// in their order. Their captions come from the language's UI texts, "controlButtons/&lt;id&gt;": a
/// string, or an object with "text" and overrides of type, style and visible. A click on a button
/// makes it the current one (a toggle button flips its state instead), and sends
/// OnControlButtonClick {sender, id, state}; the start button (settings/startButton, else the first
/// shown button) is clicked when the buttons are ready.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Control Buttons")]
public class kControlButtons : kAsset
{
	[System.NonSerialized]
	public ControlButtonStruct[] buttons = new ControlButtonStruct[0];

	private ControlButtonStruct currentButton;
	private Dictionary<ControlButtonStruct, JsonData> sourceData = new Dictionary<ControlButtonStruct, JsonData>();
	private bool lastHijacked;
	private bool lastQuizAvailable;

	public override void Initialize()
	{
		base.Initialize();
		// The quiz buttons' visibility depends on the settings that kControl applies.
		if (k.control && !k.control.HasExternalsBeenSet()) k.control.ApplyExternals();
		LoadButtons(kControl.GetSetting("controlButtons"));
		UpdateButtons();
		SelectStartButton();
		EndInitialization();
	}

	public virtual void LoadButtons(JsonData data)
	{
		List<ControlButtonStruct> list = new List<ControlButtonStruct>();
		sourceData.Clear();
		currentButton = null;
		if (data != null && data.IsObject)
		{
			foreach (string id in data.Keys)
			{
				ControlButtonStruct button = new ControlButtonStruct();
				button.JsonToObject(id, data[id]);
				AddSourceData(button, data[id]);
				list.Add(button);
			}
		}
		ControlButtonStruct[] loaded = list.ToArray();
		int[] order = new int[loaded.Length];
		for (int i = 0; i < order.Length; i++) order[i] = i;
		System.Array.Sort(order, (a, b) => loaded[a].order != loaded[b].order ? loaded[a].order.CompareTo(loaded[b].order) : a.CompareTo(b));
		buttons = new ControlButtonStruct[loaded.Length];
		for (int i = 0; i < order.Length; i++) buttons[i] = loaded[order[i]];
	}

	private void AddSourceData(ControlButtonStruct button, JsonData data)
	{
		sourceData[button] = data;
		foreach (ControlButtonStruct popupButton in button.popupButtons)
			if (kJson.JsonContainsKey(data, "popupButtons/" + popupButton.id)) AddSourceData(popupButton, data["popupButtons"][popupButton.id]);
	}

	/// <summary>Visibility (with the quiz and site-lock rules), language overrides and captions of every button.</summary>
	public virtual void UpdateButtons()
	{
		lastHijacked = k.siteLock && k.siteLock.hijacked;
		lastQuizAvailable = !k.control || k.control.IsQuizAvailable();
		foreach (ControlButtonStruct button in buttons) UpdateButton(button);
	}

	protected virtual void UpdateButton(ControlButtonStruct button)
	{
		JsonData texts = kData.language != null ? kData.language.service : null;
		JsonData entry = texts != null && kJson.JsonContainsKey(texts, "controlButtons/" + button.id) ? texts["controlButtons"][button.id] : null;
		// Without overrides of this language the button gets back the type and style it was loaded with.
		JsonData overrides = entry != null && entry.IsObject ? entry : JsonMapper.ToObject("{}");
		button.UpdateType(overrides);
		button.UpdateStyle(overrides);
		JsonData source;
		if (sourceData.TryGetValue(button, out source)) button.UpdateVisible(source, button.id);
		button.UpdateVisible(overrides, button.id);
		string text = kConstants.STRING_TRIPLE_DOTS;
		if (entry != null && entry.IsString) text = kJson.JsonToString(entry);
		else if (kJson.JsonContainsKey(overrides, "text")) text = kJson.JsonToString(overrides["text"]);
		if (button.IsButton()) button.SetText(text);
		else button.ResetRect();
		foreach (ControlButtonStruct popupButton in button.popupButtons) UpdateButton(popupButton);
	}

	/// <summary>The start button (settings/startButton, else the first shown button) becomes current; for a button with popup buttons, its first shown one.</summary>
	public virtual void SelectStartButton()
	{
		ControlButtonStruct start = GetButton(kJson.JsonToString(kControl.GetSetting("settings/startButton")));
		if (start == null) start = GetFirstSelectable(GetVisibleButtons());
		if (start != null && start.hasPopupButtons) start = GetFirstSelectable(start.popupButtons);
		if (start != null) ButtonClick(start);
	}

	private ControlButtonStruct GetFirstSelectable(ControlButtonStruct[] list)
	{
		foreach (ControlButtonStruct button in list)
			if (IsShown(button) && button.IsButton() && !button.toggle) return button;
		return null;
	}

	public virtual void Update()
	{
		if (!IsInitialized()) return;
		// The site lock and the quiz availability may change after the start: the rules are applied again.
		if ((k.siteLock && k.siteLock.hijacked) != lastHijacked || (!k.control || k.control.IsQuizAvailable()) != lastQuizAvailable) UpdateButtons();
		foreach (ControlButtonStruct button in buttons)
			if (button.style == ControlButtonStyle.Related && button.state != kUtils.StringsEqual(kGlobals.pageId, "related")) button.SetState(!button.state);
	}

	public virtual void OnLanguageChanged(object[] _params)
	{
		if (IsInitialized()) UpdateButtons();
	}

	public virtual void OnSkinChanged(object[] _params)
	{
		foreach (ControlButtonStruct button in buttons) ReloadIcons(button);
	}

	private void ReloadIcons(ControlButtonStruct button)
	{
		button.ReloadIcons();
		button.ResetRect();
		foreach (ControlButtonStruct popupButton in button.popupButtons) ReloadIcons(popupButton);
	}

	/// <summary>The button of that id, popup buttons included.</summary>
	public virtual ControlButtonStruct GetButton(string id)
	{
		if (kUtils.StringEmpty(id)) return null;
		return FindButton(buttons, id);
	}

	private static ControlButtonStruct FindButton(ControlButtonStruct[] list, string id)
	{
		foreach (ControlButtonStruct button in list)
		{
			if (kUtils.StringsEqual(button.id, id)) return button;
			ControlButtonStruct found = FindButton(button.popupButtons, id);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>The top-level buttons shown on the bar; the related-scenes buttons only while related scenes are shown.</summary>
	public virtual ControlButtonStruct[] GetVisibleButtons()
	{
		List<ControlButtonStruct> list = new List<ControlButtonStruct>();
		foreach (ControlButtonStruct button in buttons)
			if (IsShown(button)) list.Add(button);
		return list.ToArray();
	}

	public virtual bool IsShown(ControlButtonStruct button)
	{
		return button.visible && !button.forceHidden && !(button.style == ControlButtonStyle.Related && !kGlobals.relatedVisible);
	}

	public virtual ControlButtonStruct GetCurrentButton()
	{
		return currentButton;
	}

	public virtual void ButtonClick(ControlButtonStruct button)
	{
		if (button == null || !button.IsButton()) return;
		if (button.hasPopupButtons)
		{
			if (k.popupMenu) k.popupMenu.Toggle(button);
			return;
		}
		if (button.isPopupButton && k.popupMenu) k.popupMenu.Hide();
		if (button.toggle) button.SetState(!button.state);
		else
		{
			if (currentButton != null && currentButton != button)
			{
				currentButton.SetState(false);
				if (currentButton.parent != null) currentButton.parent.SetState(false);
			}
			button.SetState(true);
			if (button.parent != null) button.parent.SetState(true);
			currentButton = button;
		}
		if (button.style == ControlButtonStyle.Related && k.control) k.control.SetPage("related", button.state);
		if (k.events) k.events.SendEvent("OnControlButtonClick", new object[] { this, button.id, button.state });
	}
}
