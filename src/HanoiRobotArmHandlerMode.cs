/// <summary>
/// StartGame gets Manual or Auto from the start panel's buttons; StandBy is the third mode.
/// </summary>
[System.Serializable]
public enum HanoiRobotArmHandlerMode
{
	StandBy,
	Manual,
	Auto
}
