using UnityEngine;

/// <summary>
/// Runs the message dialog (kWindowDialog): fills in its title, message and up to three buttons
/// and shows it. A pressed button closes the dialog and its answer is handed on: the quit dialog's
/// yes quits the player, the related-scene dialog's yes opens that scene, and every answer goes out
/// as OnWindowDialogAnswer {windowId, button}. Texts come from the language's UI texts,
/// "dialogs/&lt;id&gt;/title|message" and "dialogs/buttons/yes|no|cancel".
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Window Dialog Manager")]
public class kWindowDialogManager : kAsset
{
	public const string DIALOG_QUIT = "quit";
	public const string DIALOG_RELATED = "related";

	public kWindowDialog dialog;

	private RelatedStruct pendingRelated;
	private string pendingStartButton = string.Empty;

	public virtual void Awake()
	{
		if (!dialog) dialog = GetComponentInChildren<kWindowDialog>();
	}

	/// <summary>The dialog window: the one given, one under the manager, or a new one on a child object.</summary>
	public virtual kWindowDialog GetDialog()
	{
		if (!dialog) dialog = GetComponentInChildren<kWindowDialog>();
		if (!dialog)
		{
			GameObject dialogObject = new GameObject("WindowDialog");
			dialogObject.transform.parent = transform;
			dialog = dialogObject.AddComponent<kWindowDialog>();
		}
		return dialog;
	}

	/// <summary>Shows the dialog; an empty button text leaves that button out.</summary>
	public virtual void ShowDialog(string windowId, string title, string message, string yes, string no, string cancel)
	{
		kWindowDialog window = GetDialog();
		window.windowId = windowId;
		window.UpdateText(title, message, yes, no, cancel);
		window.UpdateDialogSize();
		window.ShowDialog();
	}

	/// <summary>Shows a dialog of the UI texts "dialogs/&lt;windowId&gt;": yes and no buttons, cancel too when asked.</summary>
	public virtual void ShowDialog(string windowId, bool withCancel)
	{
		ShowDialog(windowId, GetText("dialogs/" + windowId + "/title"), GetText("dialogs/" + windowId + "/message"), GetText("dialogs/buttons/yes"), GetText("dialogs/buttons/no"), withCancel ? GetText("dialogs/buttons/cancel") : string.Empty);
	}

	public virtual void ShowQuitWindowDialog()
	{
		ShowDialog(DIALOG_QUIT, false);
	}

	/// <summary>Asks whether to open a related scene; yes opens it, with its start button.</summary>
	public virtual void ShowOpenRelatedDialog(RelatedStruct related, string startButton)
	{
		pendingRelated = related;
		pendingStartButton = startButton ?? string.Empty;
		string message = GetText("dialogs/" + DIALOG_RELATED + "/message");
		if (related != null && !kUtils.StringEmpty(related.title)) message += "\n" + related.title;
		ShowDialog(DIALOG_RELATED, GetText("dialogs/" + DIALOG_RELATED + "/title"), message, GetText("dialogs/buttons/yes"), GetText("dialogs/buttons/no"), string.Empty);
	}

	/// <summary>A dialog button was pressed (kConstants.WDIALOG_*): the dialog closes and the answer is handed on.</summary>
	public virtual void ProcessButtonPress(kWindowDialog sender, int button)
	{
		string windowId = sender ? sender.windowId : string.Empty;
		if (sender) sender.Hide(true, true);
		if (button == kConstants.WDIALOG_YESBUTTON)
		{
			if (windowId == DIALOG_QUIT)
			{
				if (k.events) k.events.SendEvent("OnExternalApplicationQuit", new object[] { ApplicationQuitEvent.QuitDialogWindowYes });
			}
			else if (windowId == DIALOG_RELATED && pendingRelated != null)
			{
				if (k.events) k.events.SendEvent("OnExecuteRelated", new object[] { pendingRelated, pendingStartButton });
			}
		}
		if (windowId == DIALOG_RELATED)
		{
			pendingRelated = null;
			pendingStartButton = string.Empty;
		}
		if (k.events) k.events.DoCustomEvent("OnWindowDialogAnswer", new object[] { windowId, button });
	}

	/// <summary>A UI text of the current language ("a/b/c"); "..." when missing (the dialog converts it for right-to-left).</summary>
	protected virtual string GetText(string key)
	{
		string text = kConstants.STRING_TRIPLE_DOTS;
		if (kData.language != null && kData.language.service != null && kJson.JsonContainsKey(kData.language.service, key))
			text = kJson.JsonToString(kJson.JsonGetData(kData.language.service, key));
		return text;
	}
}
