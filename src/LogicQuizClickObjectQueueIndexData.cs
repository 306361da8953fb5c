/// <summary>One step of an ordered click answer: the indexes of the click objects accepted at that step.</summary>
[System.Serializable]
public class LogicQuizClickObjectQueueIndexData
{
	public int[] list = new int[0];
}
