/// <summary>
/// One step of the service's start: target is initialized once every asset of waitQueue has ended
/// its initialization; the assets of startQueue are initialized together with it.
/// </summary>
[System.Serializable]
public class InitializationProcess
{
	public kAsset target;
	public kAsset[] waitQueue;
	public kAsset[] startQueue;

	public InitializationProcess(kAsset target, kAsset[] waitQueue, kAsset[] startQueue)
	{
		this.target = target;
		this.waitQueue = waitQueue;
		this.startQueue = startQueue;
	}
}
