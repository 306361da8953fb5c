using UnityEngine;
using UnityEngine.UI;

/// <summary>The app's toast: a short message that fades in, stays for some seconds and fades out.</summary>
[System.Serializable]
public class GalvoDexAppUtilities : MonoBehaviour
{
	/// <summary>The toast panel: a CanvasGroup with a GalvoDexAndroidFade.</summary>
	public GameObject toast;
	public Text toastText;

	/// <summary>Shows the language item id for the given seconds.</summary>
	public virtual void PopToast(string id, int seconds)
	{
		toastText.text = app.language.GetLanguageItem(id, toastText);
		toast.SetActive(true);
		toast.GetComponent<GalvoDexAndroidFade>().FadeWithWait(seconds);
	}
}
