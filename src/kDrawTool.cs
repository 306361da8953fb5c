/*
 * Update builds strokes from a held left mouse button while drawing mode is on, and OnGUI paints
 * them and the buttons while the tool is visible. Both share the strokes list and currentStroke,
 * which is the stroke still being extended. Releasing the button, or pressing over the draw
 * button, ends that stroke, so the next press starts a new one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drawing on the screen over the scene: while the tool is shown its button switches the drawing mode;
/// in drawing mode a held mouse button draws strokes with the brush colour and line width chosen by
/// index. The button moves above a visible player bar; Close hides the tool and wipes the drawing.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Tools/Draw Tool")]
public class kDrawTool : kAsset
{
	[System.Serializable]
	public class Stroke
	{
		public Color color;
		public float width;
		public List<Vector2> points = new List<Vector2>();
	}

	public Color[] brushColors = new Color[] { Color.red, new Color(0.2f, 0.6f, 1f), Color.black, Color.white };
	public float[] lineWidths = new float[] { 2f, 4f, 8f };
	/// <summary>
	/// Negative x or y count back from the right or bottom screen edge, so x -110 on a 1920 wide
	/// screen gives 1810.
	/// </summary>
	public Rect buttonRect = new Rect(-110, -50, 100, 40);
	public float playerBarHeight = 50f;
	public string drawText = "Draw";
	public string clearText = "Clear";

	[System.NonSerialized] public bool visible = false;
	[System.NonSerialized] public bool drawing = false;
	[System.NonSerialized] public bool hasVisiblePlayer = false;
	[System.NonSerialized] public Color brushColor = Color.red;
	[System.NonSerialized] public float brushSize = 4f;
	[System.NonSerialized] public List<Stroke> strokes = new List<Stroke>();

	private Stroke currentStroke;
	private Texture2D dot;

	public virtual void SetBrushColorByColorIndex(int index)
	{
		// An index out of range is ignored and the colour is kept; new strokes take this colour at
		// their start.
		if (index >= 0 && index < brushColors.Length) brushColor = brushColors[index];
	}

	public virtual void SetBrushSizeByLineWidthIndex(int index)
	{
		if (index >= 0 && index < lineWidths.Length) brushSize = lineWidths[index];
	}

	/// <summary>Shows or hides the tool, and switches its drawing mode.</summary>
	public virtual void DoSettingDrawMode(bool _visible, bool _drawing)
	{
		visible = _visible;
		// Drawing mode cannot be on while the tool is hidden; dropping currentStroke makes the
		// next press begin a new stroke.
		drawing = _visible && _drawing;
		currentStroke = null;
	}

	public virtual void SetHasVisiblePlayer(bool _hasVisiblePlayer)
	{
		hasVisiblePlayer = _hasVisiblePlayer;
	}

	public virtual void Clear()
	{
		strokes.Clear();
		currentStroke = null;
	}

	public virtual void Close()
	{
		DoSettingDrawMode(false, false);
		Clear();
	}

	public virtual Rect GetButtonRect()
	{
		Rect rect = buttonRect;
		rect.x = rect.x < 0 ? Screen.width + rect.x : rect.x;
		rect.y = rect.y < 0 ? Screen.height + rect.y : rect.y;
		// With a bar, y -50 on a 1080 high screen gives 1030, then 980.
		if (hasVisiblePlayer) rect.y -= playerBarHeight;
		return rect;
	}

	public virtual void Update()
	{
		if (!drawing) return;
		// Input.mousePosition has y up, so it is flipped to GUI coordinates to match the button
		// rect and OnGUI.
		Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (Input.GetMouseButton(0) && !GetButtonRect().Contains(point))
		{
			if (currentStroke == null)
			{
				currentStroke = new Stroke();
				currentStroke.color = brushColor;
				currentStroke.width = brushSize;
				strokes.Add(currentStroke);
			}
			// A point equal to the last one is skipped, so a still pointer adds nothing.
			if (currentStroke.points.Count == 0 || currentStroke.points[currentStroke.points.Count - 1] != point) currentStroke.points.Add(point);
		}
		else currentStroke = null;
	}

	public virtual void OnGUI()
	{
		if (!visible) return;
		if (!dot)
		{
			// Made once; GUI.color tints this white pixel to each stroke colour.
			dot = new Texture2D(1, 1);
			dot.SetPixel(0, 0, Color.white);
			dot.Apply();
			dot.name = "drawToolDot";
		}
		Color original = GUI.color;
		foreach (Stroke stroke in strokes)
		{
			GUI.color = stroke.color;
			// Each point becomes a separate square, stroke width wide and centred on it.
			foreach (Vector2 p in stroke.points) GUI.DrawTexture(new Rect(p.x - stroke.width * 0.5f, p.y - stroke.width * 0.5f, stroke.width, stroke.width), dot);
		}
		// Restored so the buttons draw untinted.
		GUI.color = original;
		Rect button = GetButtonRect();
		if (GUI.Button(button, drawText)) DoSettingDrawMode(true, !drawing);
		// Only in drawing mode, the clear button sits 10 pixels above the draw button.
		if (drawing && GUI.Button(new Rect(button.x, button.y - button.height - 10, button.width, button.height), clearText)) Clear();
	}
}
