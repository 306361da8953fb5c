/// <summary>
/// The kind of tangram, Quad or Double; inspector fields can hold it.
/// </summary>
[System.Serializable]
public enum LogicTangramType
{
	Quad,
	Double
}
