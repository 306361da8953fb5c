/// <summary>
/// The base of kSystemInfo, which calls StoreOldAxes each frame once the scene has started: it keeps
/// nothing, as nothing reads the input of the frame before.
/// </summary>
[System.Serializable]
public class kModifiedInput : kAsset
{
	public virtual void StoreOldAxes()
	{
	}
}
