/// <summary>The logged-in user of the app: the account state and the token that server requests carry.</summary>
[System.Serializable]
public class GalvoDexAppLoginInfo
{
	public SubscriptionType subscriptionType = SubscriptionType.authenticating;
	public string loginToken = "";
}
