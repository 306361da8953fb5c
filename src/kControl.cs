using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's settings hub. Each setter updates its kGlobals setting and announces the change to
/// the scene through k.events (OnLanguageChanged {last, new, sender}, OnPageChanged {last, new},
/// OnVolumeChanged {volume}, OnTextsChanged {texts}, OnMenu3DVisibleChanged / OnRelatedVisibleChanged
/// {visible}, OnExerciseVisibleChanged {visible, lockType}, OnJoystickAlignChanged {align, sender}).
/// At its start it applies the settings handed over by the scene data or the host ("externals":
/// settings/... and controls/... of dbinit, else of the service data).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Control/Control")]
public class kControl : kAsset
{
	private bool externalsSet;
	private bool languageLoading;
	private string pendingLanguage;
	private SenderType pendingLanguageSender;
	private List<ExerciseLockType> exerciseLocks = new List<ExerciseLockType>();

	public override void Initialize()
	{
		base.Initialize();
		ApplyExternals();
		EndInitialization();
	}

	/// <summary>A setting of the scene: dbinit's value at that path, else the service data's, else null.</summary>
	public static JsonData GetSetting(string path)
	{
		if (kData.dbinit != null && kJson.JsonContainsKey(kData.dbinit, path)) return kJson.JsonGetData(kData.dbinit, path);
		if (kData.service != null && kJson.JsonContainsKey(kData.service, path)) return kJson.JsonGetData(kData.service, path);
		return null;
	}

	public virtual void ApplyExternals()
	{
		JsonData value;
		if ((value = GetSetting("settings/volume")) != null) kGlobals.volume = Mathf.Clamp01(kJson.JsonToFloat(value));
		if ((value = GetSetting("settings/fontSize")) != null) kGlobals.fontSize = kJson.JsonToFloat(value);
		if ((value = GetSetting("settings/secondaryLanguage")) != null) kGlobals.secondaryLanguageId = kJson.JsonToString(value);
		if ((value = GetSetting("settings/dragDrop")) != null) kGlobals.dragDrop = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/exercise")) != null) kGlobals.exercise = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/music")) != null) kGlobals.music = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/vr")) != null) kGlobals.vr = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/texts")) != null) kGlobals.texts = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/contrast")) != null) kGlobals.contrast = Mathf.Clamp01(kJson.JsonToFloat(value));
		if ((value = GetSetting("settings/skinSize")) != null) kGlobals.skinSize = kJson.JsonToFloat(value);
		if ((value = GetSetting("controls/related")) != null) kGlobals.relatedVisible = kJson.JsonToBoolean(value);
		if ((value = GetSetting("controls/menu3D")) != null) kGlobals.menu3DVisible = kJson.JsonToBoolean(value);
		if ((value = GetSetting("controls/help")) != null) kGlobals.helpVisible = kJson.JsonToBoolean(value);
		if ((value = GetSetting("controls/screenshot")) != null) kGlobals.screenshotVisible = kJson.JsonToBoolean(value);
		if ((value = GetSetting("settings/joystickAlign")) != null)
		{
			string align = kJson.JsonToString(value).ToLower();
			if (align == "left") SetJoystickAlign(JoystickHorizontalAlign.Left, SenderType.Anything);
			else if (align == "center") SetJoystickAlign(JoystickHorizontalAlign.Center, SenderType.Anything);
			else if (align == "right") SetJoystickAlign(JoystickHorizontalAlign.Right, SenderType.Anything);
		}
		externalsSet = true;
	}

	public virtual bool HasExternalsBeenSet()
	{
		return externalsSet;
	}

	/// <summary>Loads the language's data, makes it current and announces OnLanguageChanged {last, new, sender}.</summary>
	public virtual void SetLanguage(string id, SenderType sender)
	{
		if (kUtils.StringEmpty(id)) return;
		if (kData.languages.Length > 0 && kData.GetLanguage(id) == null)
		{
			Debug.LogWarning("kControl.SetLanguage: unknown language " + id);
			return;
		}
		if (languageLoading)
		{
			pendingLanguage = id;
			pendingLanguageSender = sender;
			return;
		}
		if (kUtils.StringsEqual(id, kGlobals.languageId) && kData.language != null && kUtils.StringsEqual(id, kData.language.id)) return;
		StartCoroutine(LoadLanguage(id, sender));
	}

	private IEnumerator LoadLanguage(string id, SenderType sender)
	{
		languageLoading = true;
		string last = kData.language != null ? kData.language.id : kGlobals.languageId;
		yield return StartCoroutine(k.data.LoadLanguage(id));
		kGlobals.languageId = id;
		languageLoading = false;
		if (k.events) k.events.SendEvent("OnLanguageChanged", new object[] { last, id, sender });
		if (pendingLanguage != null)
		{
			string next = pendingLanguage;
			pendingLanguage = null;
			SetLanguage(next, pendingLanguageSender);
		}
	}

	/// <summary>Opens the page of that id, or (open false) closes the current page.</summary>
	public virtual void SetPage(string id, bool open)
	{
		string last = kGlobals.pageId;
		string next = open ? id : string.Empty;
		if (kUtils.StringsEqual(last, next)) return;
		kGlobals.pageId = next;
		if (k.pageManager) k.pageManager.ShowPage(next);
		if (k.events) k.events.SendEvent("OnPageChanged", new object[] { last, next });
	}

	public virtual void SetVolume(float volume)
	{
		kGlobals.volume = Mathf.Clamp01(volume);
		if (k.events) k.events.SendEvent("OnVolumeChanged", new object[] { kGlobals.volume });
	}

	public virtual void SetTexts(bool texts)
	{
		kGlobals.texts = texts;
		if (k.events) k.events.SendEvent("OnTextsChanged", new object[] { texts });
	}

	/// <summary>Shows or hides the 3D-menu button; an unchanged value is announced again only when forced.</summary>
	public virtual void SetMenu3DVisible(bool visible, bool force)
	{
		if (kGlobals.menu3DVisible == visible && !force) return;
		kGlobals.menu3DVisible = visible;
		if (k.events) k.events.SendEvent("OnMenu3DVisibleChanged", new object[] { visible });
	}

	/// <summary>Shows or hides the related scenes (button and page); an unchanged value is announced again only when forced.</summary>
	public virtual void SetRelatedVisible(bool visible, bool force)
	{
		if (kGlobals.relatedVisible == visible && !force) return;
		kGlobals.relatedVisible = visible;
		if (!visible && kUtils.StringsEqual(kGlobals.pageId, "related")) SetPage("related", false);
		if (k.events) k.events.SendEvent("OnRelatedVisibleChanged", new object[] { visible });
	}

	/// <summary>An exercise is on screen while any lock holds it (a quiz showing its answers...).</summary>
	public virtual void SetExerciseVisible(bool visible, ExerciseLockType lockType)
	{
		bool wasVisible = IsExerciseVisible();
		if (visible && !exerciseLocks.Contains(lockType)) exerciseLocks.Add(lockType);
		if (!visible) exerciseLocks.Remove(lockType);
		if (wasVisible != IsExerciseVisible() && k.events) k.events.SendEvent("OnExerciseVisibleChanged", new object[] { IsExerciseVisible(), lockType });
	}

	public virtual bool IsExerciseVisible()
	{
		return exerciseLocks.Count > 0;
	}

	/// <summary>Quizzes may be played when exercises are enabled (the host's exerciseEnabled, settings/exercise).</summary>
	public virtual bool IsQuizAvailable()
	{
		return kGlobals.exercise;
	}

	/// <summary>
	/// The joystick's side. A request from anything but the joystick itself (SenderType.Value) is
	/// passed to the joystick, which aligns and reports the value back.
	/// </summary>
	public virtual void SetJoystickAlign(JoystickHorizontalAlign align, SenderType sender)
	{
		if (sender != SenderType.Value && k.virtualJoystick)
		{
			k.virtualJoystick.SetHorizontalAlign(align);
			return;
		}
		kGlobals.joystickAlign = align;
		if (k.events) k.events.SendEvent("OnJoystickAlignChanged", new object[] { align, sender });
	}
}
