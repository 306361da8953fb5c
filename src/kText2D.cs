using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on-screen label of a 3D point (its object's position), drawn by a GUIText through the current
/// camera, centred on the point. A label whose point leaves the usable screen (kScreen.rect) or goes
/// behind the camera sticks to the screen edge (stuck, GetStuckPosition); with external stuck handling
/// (a stick-area manager) the place where it stopped comes from SetStuckPosition. With fixed
/// positioning it is aligned to the screen by fixedHorzAlign/fixedVertAlign plus fixedOffset pixels
/// instead. Its callout lines (kLine
/// objects whose base is this label) are shown with it and fade as the stuck label nears their object.
/// Hidden while not visible, or while the texts are off (kGlobals.texts).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D")]
public class kText2D : kAsset
{
	public string text = "";
	public Color textColor = Color.white;
	public bool visible = true;
	public int fontSize = 16;
	public Font font;
	public kLine[] lines = new kLine[0];
	/// <summary>Share of the line's on-screen length within which a stuck label's lines fade out.</summary>
	public float stuckFadeout = 0.2f;

	public bool fixedPositioning;
	public FixedAlignTo fixedAlignTo = FixedAlignTo.VirtualScreen;
	public HorizontalAlign fixedHorzAlign = HorizontalAlign.Left;
	public VerticalAlign fixedVertAlign = VerticalAlign.Top;
	/// <summary>Pixels from the aligned screen edges (x from the side, y from the top or bottom).</summary>
	public Vector2 fixedOffset = Vector2.zero;

	/// <summary>The label's point is off the usable screen (or behind the camera).</summary>
	[System.NonSerialized] public bool stuck;
	/// <summary>The GUIText that draws the label, on its own object.</summary>
	[System.NonSerialized] public GUIText label;

	private bool externalStuckHandling;
	/// <summary>Stuck place in screen pixels (origin bottom-left), z the depth from the camera.</summary>
	private Vector3 stuckPosition;
	private bool externalStuck;
	private Vector3 externalStuckPosition;
	private Dictionary<kLine, float> lineAlphas = new Dictionary<kLine, float>();

	public virtual void Awake()
	{
		GameObject labelObject = new GameObject("Text2D (" + name + ")");
		labelObject.layer = gameObject.layer;
		labelObject.transform.localScale = Vector3.zero;
		label = (GUIText)labelObject.AddComponent(typeof(GUIText));
		label.anchor = TextAnchor.MiddleCenter;
		label.enabled = false;
		UpdateLabelStyle();
		kTextManager manager = k.textManager ? k.textManager : (kTextManager)FindObjectOfType(typeof(kTextManager));
		if (manager) manager.AddText2D(this);
	}

	public virtual void Start()
	{
		if (k.temporary && label) k.temporary.Attach(label.gameObject, "Text2D");
		GatherLines();
	}

	public virtual void OnDisable()
	{
		if (label) label.enabled = false;
		SetLinesActive(false);
	}

	public virtual void OnDestroy()
	{
		if (label) Destroy(label.gameObject);
		if (k.textManager) k.textManager.RemoveText2D(this);
	}

	public virtual void SetText(string _text)
	{
		text = _text ?? "";
		UpdateLabelStyle();
	}

	public virtual string GetText()
	{
		return text;
	}

	/// <summary>The label's rect in screen pixels, origin top-left.</summary>
	public virtual Rect GetScreenRect()
	{
		if (!label) return new Rect(0, 0, 0, 0);
		UpdateLabelStyle();
		Rect rect = label.GetScreenRect();
		return new Rect(rect.x, Screen.height - rect.yMax, rect.width, rect.height);
	}

	/// <summary>Aligns the label to the screen instead of its object.</summary>
	public virtual void OverrideFixedPositioning(HorizontalAlign horzAlign, VerticalAlign vertAlign)
	{
		fixedPositioning = true;
		fixedHorzAlign = horzAlign;
		fixedVertAlign = vertAlign;
	}

	public virtual bool IsStuck()
	{
		return stuck;
	}

	/// <summary>Where the stuck label is, in the world: its screen place at its object's depth.</summary>
	public virtual Vector3 GetStuckPosition()
	{
		Camera camera = GetCurrentCamera();
		return camera ? camera.ScreenToWorldPoint(GetStuckScreenPosition()) : transform.position;
	}

	/// <summary>The stuck place on the screen: the external one while the stick area has placed the label, else at the edge.</summary>
	private Vector3 GetStuckScreenPosition()
	{
		return externalStuckHandling && externalStuck ? externalStuckPosition : stuckPosition;
	}

	/// <summary>The external stuck place: screen pixels (origin bottom-left), z the distance from the camera.</summary>
	public virtual void SetStuckPosition(Vector3 position, bool _stuck)
	{
		externalStuckPosition = position;
		externalStuck = _stuck;
	}

	/// <summary>With external handling on, SetStuckPosition places a stuck label (where it was stopped).</summary>
	public virtual void SetExternalStuckHandling(bool external)
	{
		externalStuckHandling = external;
	}

	public virtual void LateUpdate()
	{
		if (!label) return;
		if (lines.Length == 0) GatherLines();
		UpdateLabelStyle();
		Camera camera = GetCurrentCamera();
		if (!visible || !kGlobals.texts || !camera)
		{
			label.enabled = false;
			stuck = false;
			SetLinesActive(false);
			return;
		}
		if (fixedPositioning) PlaceFixed();
		else PlaceOnObject(camera);
		SetLinesActive(label.enabled);
		UpdateLinesAlpha();
	}

	private Camera GetCurrentCamera()
	{
		kCameraControl current = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
		return current ? current.GetComponent<Camera>() : null;
	}

	private void UpdateLabelStyle()
	{
		if (!label) return;
		label.text = text;
		label.color = textColor;
		label.font = font;
		label.fontSize = Mathf.Max(1, Mathf.RoundToInt(fontSize * kGlobals.skinSize * kGlobals.fontSize / 100f));
	}

	/// <summary>The area labels may use, in screen pixels with origin bottom-left.</summary>
	public virtual Rect GetUsableArea(FixedAlignTo alignTo)
	{
		VirtualScreenRect area = kScreen.rect;
		if (alignTo == FixedAlignTo.PhysicalScreen || area == null || area.right - area.left <= 0 || area.bottom - area.top <= 0)
			return new Rect(0, 0, Screen.width, Screen.height);
		return new Rect(area.left, Screen.height - area.bottom, area.right - area.left, area.bottom - area.top);
	}

	private void PlaceOnObject(Camera camera)
	{
		Vector3 screen = camera.WorldToScreenPoint(transform.position);
		bool behind = screen.z <= 0;
		Vector2 point = screen;
		if (behind)
		{
			// Seen from behind the projection is mirrored; the label goes to the edge on the object's side.
			Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector2 direction = centre - point;
			if (direction == Vector2.zero) direction = Vector2.down;
			point = centre + direction.normalized * (Screen.width + Screen.height);
		}
		Rect area = GetUsableArea(FixedAlignTo.VirtualScreen);
		Rect rect = label.GetScreenRect();
		Vector2 clamped = new Vector2(
			Mathf.Clamp(point.x, area.xMin + rect.width * 0.5f, area.xMax - rect.width * 0.5f),
			Mathf.Clamp(point.y, area.yMin + rect.height * 0.5f, area.yMax - rect.height * 0.5f));
		stuck = behind || clamped != point;
		stuckPosition = new Vector3(clamped.x, clamped.y, Mathf.Max(camera.nearClipPlane, Mathf.Abs(screen.z)));
		Vector2 position = screen;
		if (IsStuck()) position = GetStuckScreenPosition();
		label.anchor = TextAnchor.MiddleCenter;
		label.pixelOffset = Vector2.zero;
		label.transform.position = new Vector3(position.x / Screen.width, position.y / Screen.height, 0f);
		label.enabled = IsStuck() || !behind;
	}

	private void PlaceFixed()
	{
		stuck = false;
		Rect area = GetUsableArea(fixedAlignTo);
		label.anchor = TextAnchor.LowerLeft;
		label.pixelOffset = Vector2.zero;
		label.transform.position = Vector3.zero;
		Rect rect = label.GetScreenRect();
		float x, y;
		if (fixedHorzAlign == HorizontalAlign.Left) x = area.xMin + fixedOffset.x;
		else if (fixedHorzAlign == HorizontalAlign.Right) x = area.xMax - rect.width - fixedOffset.x;
		else x = area.center.x - rect.width * 0.5f + fixedOffset.x;
		if (fixedVertAlign == VerticalAlign.Bottom) y = area.yMin + fixedOffset.y;
		else if (fixedVertAlign == VerticalAlign.Top) y = area.yMax - rect.height - fixedOffset.y;
		else y = area.center.y - rect.height * 0.5f + fixedOffset.y;
		label.transform.position = new Vector3(x / Screen.width, y / Screen.height, 0f);
		label.enabled = true;
	}

	/// <summary>Without lines given, takes the callout lines whose base is this label.</summary>
	public virtual void GatherLines()
	{
		if (lines.Length > 0) return;
		List<kLine> found = new List<kLine>();
		// Inactive lines too: a line switches itself off in its Start, which may run before this one.
		foreach (kLine line in (kLine[])Resources.FindObjectsOfTypeAll(typeof(kLine)))
			if (line && line.@base != null && line.@base.@object == gameObject) found.Add(line);
		lines = found.ToArray();
	}

	private void SetLinesActive(bool active)
	{
		foreach (kLine line in lines)
			if (line && line.gameObject.activeSelf != active) line.SetActive(active);
	}

	/// <summary>A stuck label's lines fade by how far they overrun (kLine's stuck overrun alpha).</summary>
	private void UpdateLinesAlpha()
	{
		foreach (kLine line in lines)
		{
			if (!line) continue;
			if (!lineAlphas.ContainsKey(line)) lineAlphas[line] = line.tintColor.a;
			float alpha = lineAlphas[line] * (IsStuck() ? line.GetStuckOverRunAlpha() : 1f);
			if (line.tintColor.a != alpha) line.SetAlpha(alpha);
		}
	}
}
