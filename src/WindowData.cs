/// <summary>
/// The data window of a scene part (a character's dialogue, an object's information): an XML
/// layout window whose content index, alignment and closability are set by messages.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Windows/Data Window")]
public class WindowData : WindowLayout
{
}
