using UnityEngine;

/// <summary>
/// The evaluation window of the chemistry colouring game (ChemGame finds it by this type): the
/// evaluate window showing the revealed atoms as right and the rest as wrong; its restart button
/// sends OnEvaluateRestartClicked, which restarts the game.
/// </summary>
[System.Serializable]
public class ChemGameEvaluate : WindowEvaluate
{
}
