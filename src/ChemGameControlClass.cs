/// <summary>Inspector switches of the chemistry game; ChemGame.Update acts on a set flag once and clears it.</summary>
[System.Serializable]
public class ChemGameControlClass
{
	public bool reset;
	public bool play;
	public bool stop;
	public bool end;
}
