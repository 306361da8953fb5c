/// <summary>
/// The kind of a counter panel handler, either Counter or Max.
/// </summary>
[System.Serializable]
public enum HanoiRobotArmCounterPanelHandlerType
{
	Counter,
	Max
}
