/// <summary>
/// The account state of the app's user: authenticating until the login has finished (the default of a
/// new login), then a plain (free) account.
/// </summary>
public enum SubscriptionType
{
	authenticating,
	free
}
