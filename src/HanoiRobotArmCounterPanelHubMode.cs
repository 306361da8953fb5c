/// <summary>
/// The start panel sets Progress when a game starts and StandBy when it is stopped.
/// </summary>
[System.Serializable]
public enum HanoiRobotArmCounterPanelHubMode
{
	Progress,
	StandBy
}
