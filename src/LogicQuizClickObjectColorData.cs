using UnityEngine;

/// <summary>The original colours of a renderer's materials, kept so a flashing object can be restored.</summary>
[System.Serializable]
public class LogicQuizClickObjectColorData
{
	public Color[] materialColor = new Color[0];

	public LogicQuizClickObjectColorData()
	{
	}

	public LogicQuizClickObjectColorData(Renderer renderer)
	{
		if (!renderer) return;
		Material[] materials = renderer.materials;
		materialColor = new Color[materials.Length];
		for (int i = 0; i < materials.Length; i++) materialColor[i] = materials[i].color;
	}

	/// <summary>Puts the saved colours back, when the renderer still has as many materials.</summary>
	public virtual void Restore(Renderer renderer)
	{
		if (!renderer) return;
		Material[] materials = renderer.materials;
		if (materials.Length != materialColor.Length) return;
		for (int i = 0; i < materials.Length; i++) materials[i].color = materialColor[i];
	}
}
