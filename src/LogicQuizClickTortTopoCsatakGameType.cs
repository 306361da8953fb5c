/// <summary>Info mode shows the info of a clicked area; game mode asks for the area to click.</summary>
[System.Serializable]
public enum LogicQuizClickTortTopoCsatakGameType
{
	Info,
	Game
}
