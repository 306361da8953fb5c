using UnityEngine;

/// <summary>
/// The addresses of the app's servers and the state of the connection. baseUrl serves the content,
/// authBaseUrl the account requests (login, book codes); without an authBaseUrl the account requests
/// go to baseUrl as well.
/// </summary>
[System.Serializable]
public class GalvoDexAppServer : MonoBehaviour
{
	public string baseUrl = "";
	public string authBaseUrl = "";
	public GalvoDexAppInternet internet = new GalvoDexAppInternet();

	/// <summary>The account server's address without a closing slash.</summary>
	public virtual string CreateUrl()
	{
		return CreateUrl(false);
	}

	/// <summary>The content server's address (content true) or the account server's, without a closing slash.</summary>
	public virtual string CreateUrl(bool content)
	{
		string url = (content || string.IsNullOrEmpty(authBaseUrl)) ? baseUrl : authBaseUrl;
		return url.TrimEnd('/');
	}
}
