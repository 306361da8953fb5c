/// <summary>One goal of the tangram: its nine-digit combination in name.</summary>
[System.Serializable]
public class LogicTangramCombinationData
{
	public string name = "";
}
