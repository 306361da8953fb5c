using UnityEngine;

/// <summary>
/// The phone's connection as the system reports it. Mobile data counts for loading only when the user
/// allowed it (playOnMobileData).
/// </summary>
[System.Serializable]
public class GalvoDexAppInternet
{
	public bool playOnMobileData;

	public bool online
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	public virtual bool IsWifi()
	{
		return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public virtual bool IsMobileAndPlay()
	{
		return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && playOnMobileData;
	}
}
