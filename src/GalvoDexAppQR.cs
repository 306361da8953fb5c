using UnityEngine;
using System.Collections;

/// <summary>
/// The QR reader of the app. A scanned code is a link to the app's content; it is opened for the
/// logged-in user (with the login token) once the app has finished loading. waitingUrl keeps a code
/// that has to wait (e.g. for a book code or a login); callbackAfterLogin brings the user back after
/// the login.
/// </summary>
[System.Serializable]
public class GalvoDexAppQR : MonoBehaviour
{
	public string waitingUrl = "";
	public bool callbackAfterLogin;

	public virtual IEnumerator ScanQR(string url)
	{
		while (app.manager.IsLoading())
			yield return null;
		ParameterObject[] parameters = new ParameterObject[] { new ParameterObject("login_token", app.manager.galvodexLoginInfo.loginToken) };
		Application.OpenURL(GalvoDexAppUtils.EscapeURL(url, parameters));
	}
}
