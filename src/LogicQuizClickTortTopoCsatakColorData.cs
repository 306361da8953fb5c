using UnityEngine;

/// <summary>A colour group of a map quiz: the material given to its renderers (named after them in the editor).</summary>
[System.Serializable]
public class LogicQuizClickTortTopoCsatakColorData
{
	public string name = string.Empty;
	public Material material;
	public Renderer[] renderers = new Renderer[0];
}
