/// <summary>The edit-mode settings block of LogicUrgevar; the game reads nothing from it.</summary>
[System.Serializable]
public class CritterEditorClass
{
}
