/// <summary>
/// The settings and clock of the whack-a-critter game (LogicUrgevar): game length and elapsed time in
/// seconds, the clip times that end the up, idle and down phases of a critter, how the difficulty is
/// chosen (by the catch ratio, or by thirds of the game time) and blended, and the three levels.
/// </summary>
[System.Serializable]
public class CritterGameSettingsClass
{
	public float gameTime;
	public float gameLength = 60;
	/// <summary>Applies colliderSize to the critters' collider parents every frame.</summary>
	public bool updateSettings;
	public float colliderSize = 1;
	public float animationUpEndTime = 0.5f;
	public float animationIdleEndTime = 1.5f;
	public float animationDownEndTime = 2f;
	public bool setDifficultyByTime;
	public int currentDifficulty;
	public float difficultyChangeLerpSpeed = 1;
	public float difficultySettingsLerpSpeed = 1;
	public CritterDifficultyClass[] difficulty = new CritterDifficultyClass[]
	{
		new CritterDifficultyClass(1.5f, 3f, 3, 5, 1f, 1),
		new CritterDifficultyClass(1f, 2f, 2, 4, 1.25f, 2),
		new CritterDifficultyClass(0.5f, 1.5f, 1, 3, 1.5f, 3)
	};
}
