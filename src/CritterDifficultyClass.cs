/// <summary>
/// The critter settings of one difficulty level of LogicUrgevar: how long critters stay up (a time, or
/// idle cycles when the time is 0), the wait between spawns, the animation speeds, the collider size
/// and how many critters may be up at once. Each Min/Max pair is a random range.
/// </summary>
[System.Serializable]
public class CritterDifficultyClass
{
	public float stayTimeMin;
	public float stayTimeMax;
	public float waitTimeMin = 1;
	public float waitTimeMax = 3;
	public int stayCycleMin = 2;
	public int stayCycleMax = 4;
	public float moveSpeedUpMin = 1;
	public float moveSpeedUpMax = 1;
	public float moveSpeedIdleMin = 1;
	public float moveSpeedIdleMax = 1;
	public float moveSpeedDownMin = 1;
	public float moveSpeedDownMax = 1;
	public float colliderSize = 1;
	public int maximumCritterCount = 1;

	public CritterDifficultyClass()
	{
	}

	public CritterDifficultyClass(float _waitTimeMin, float _waitTimeMax, int _stayCycleMin, int _stayCycleMax, float moveSpeed, int _maximumCritterCount)
	{
		waitTimeMin = _waitTimeMin;
		waitTimeMax = _waitTimeMax;
		stayCycleMin = _stayCycleMin;
		stayCycleMax = _stayCycleMax;
		moveSpeedUpMin = moveSpeedUpMax = moveSpeed;
		moveSpeedIdleMin = moveSpeedIdleMax = moveSpeed;
		moveSpeedDownMin = moveSpeedDownMax = moveSpeed;
		maximumCritterCount = _maximumCritterCount;
	}
}
