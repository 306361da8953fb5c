/// <summary>
/// In while a game runs, which blocks every start panel button except stop; in Out, choosing a disk
/// count resets the rods.
/// </summary>
[System.Serializable]
public enum HanoiRobotArmHandlerState
{
	Out,
	In
}
