using UnityEngine;

/// <summary>One atom of the molecule: its type, its objects (atom, bond, label) and its state in the game.</summary>
[System.Serializable]
public class AtomContainerClass
{
	public int typeID;
	public GameObject atomObj;
	public GameObject rodObj;
	public GameObject textObj;
	public bool revealed;
	public bool correct = true;
	
	private MeshRenderer[] rodRenderers;
	
	public virtual void SetRodRenderers(MeshRenderer[] renderers)
	{
		rodRenderers = renderers;
	}
	
	/// <summary>The bond's renderers; null while none were set.</summary>
	public virtual MeshRenderer[] GetRodRenderers()
	{
		return rodRenderers;
	}
}
