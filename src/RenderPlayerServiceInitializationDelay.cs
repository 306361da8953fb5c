/// <summary>
/// A stand-in manager that the render player puts before dbinit in the service's start: the service waits
/// for it until the loader calls RenderPlayer.EndServiceInitDelay, which ends its initialization.
/// </summary>
[System.Serializable]
public class RenderPlayerServiceInitializationDelay : kAsset
{
}
