/// <summary>
/// The optimal solution for one disk count: the queue of moves from the from rod to the to rod.
/// Each step has exactly one move flag set.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerSolution
{
	public string name = "";
	public HanoiRobotArmHandlerMoveData[] stepQueue = new HanoiRobotArmHandlerMoveData[0];
}
