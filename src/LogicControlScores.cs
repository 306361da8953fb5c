/// <summary>
/// The scores of a LogicControl queue: right and wrong answers (float, so a logic may give part
/// points), the 0-based index of the current step and the number of steps in the queue.
/// </summary>
[System.Serializable]
public class LogicControlScores
{
	public float scoreRight;
	public float scoreWrong;
	public int current;
	public int maxQuestion;

	public virtual void Reset()
	{
		scoreRight = 0;
		scoreWrong = 0;
		current = 0;
		maxQuestion = 0;
	}
}
