using UnityEngine;

/// <summary>An atom type: the atoms of that type, its colour, the name their objects contain, and its menu icon.</summary>
[System.Serializable]
public class AtomTypeContainerClass
{
	public string name = "";
	public Color color = Color.white;
	public AtomContainerClass[] atoms = new AtomContainerClass[0];
	public IconHandler iconHandler;
	
	// Editor switch: rebuilds the atoms of this type from the scene once.
	public bool update;
}
