/// <summary>The difficulty level of a click quiz.</summary>
[System.Serializable]
public enum GameDifficulty
{
	Easy
}
