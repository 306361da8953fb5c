/// <summary>The game type of a click quiz.</summary>
[System.Serializable]
public enum GameType
{
	None
}
