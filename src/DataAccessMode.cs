/// <summary>Where the data source reads the scene's files: from the internal files of the scene or bundle, or from the server.</summary>
public enum DataAccessMode
{
	Internal,
	External
}
