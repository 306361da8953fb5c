using UnityEngine;

/// <summary>
/// A text placed in the scene (a text mesh's object): its text, colour (the renderer's material) and
/// visibility (the renderer, also off while the texts are off, kGlobals.texts). Its collider makes it
/// hit-testable (kTextManager.GetText3DByCollider).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text3D")]
public class kText3D : kAsset
{
	public string text = "";
	public Color textColor = Color.white;
	public bool visible = true;

	public virtual void Awake()
	{
		kTextManager manager = k.textManager ? k.textManager : (kTextManager)FindObjectOfType(typeof(kTextManager));
		if (manager) manager.AddText3D(this);
	}

	public virtual void OnDestroy()
	{
		if (k.textManager) k.textManager.RemoveText3D(this);
	}

	public virtual void SetText(string _text)
	{
		text = _text ?? "";
	}

	public virtual Collider GetCollider()
	{
		Collider collider = GetComponent<Collider>();
		return collider ? collider : GetComponentInChildren<Collider>();
	}

	public virtual void LateUpdate()
	{
		Renderer textRenderer = GetComponent<Renderer>();
		if (!textRenderer) return;
		textRenderer.enabled = visible && kGlobals.texts;
		if (textRenderer.material && textRenderer.material.color != textColor) textRenderer.material.color = textColor;
	}
}
