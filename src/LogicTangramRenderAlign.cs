/// <summary>
/// How a tangram's rendering is aligned: Normal or slanted.
/// </summary>
[System.Serializable]
public enum LogicTangramRenderAlign
{
	Normal,
	Slanted
}
