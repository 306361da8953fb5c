using UnityEngine;

/// <summary>
/// The base of every manager of the service. The service calls Initialize once the assets that this
/// one waits for are ready; the asset calls EndInitialization when its own start is done.
/// </summary>
[System.Serializable]
public class kAsset : MonoBehaviour
{
	[System.NonSerialized]
	private bool initializationEnded;

	public virtual void Initialize()
	{
		initializationEnded = false;
	}

	public void EndInitialization()
	{
		initializationEnded = true;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public bool IsInitialized()
	{
		return initializationEnded;
	}
}
