/*
 * Checks screen labels of 3D objects and the lines tied to them. StartScene fixes an 800 by 600
 * screen and a camera at (0, 0, -10), so world points map to pixels the tests can recompute with
 * WorldToScreenPoint. Label sets the text before activation, so each label starts already holding
 * it. The tests move objects, advance frames and compare label rects and LineRenderer widths, ends
 * and alpha with values worked out from the camera. The stuck cases push an object far off the
 * screen, so its label clamps to the screen edge or to a blocking rect.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Screen labels of 3D objects (kText2D), their callout lines (kLine) and stick areas.</summary>
public class LabelTests : SceneTest
{
	/// <summary>The scene camera at (0, 0, -10) looking along +z, and the service.</summary>
	static Camera StartScene()
	{
		// The screen size is set first so every projection afterwards uses 800 by 600.
		Engine.ScreenSize = new Vector2(800, 600);
		var go = Scene.Inactive("camera");
		go.transform.position = new Vector3(0, 0, -10);
		var cam = go.AddComponent<Camera>();
		go.AddComponent<kCameraFixed>();
		go.SetActive(true);
		Scene.Service();
		return cam;
	}

	static kText2D Label(string name, Vector3 position, string text)
	{
		var go = Scene.Inactive(name);
		go.transform.position = position;
		var label = go.AddComponent<kText2D>();
		label.text = text;
		go.SetActive(true);
		return label;
	}

	[Fact]
	public void LabelFollowsItsObjectHidesAndSticksToTheScreenEdge()
	{
		var cam = StartScene();
		var label = Label("castle", Vector3.zero, "Castle");
		Engine.Frame();
		Assert.True(label.label.enabled);
		Assert.Equal("Castle", label.label.text);
		// The origin projects to the centre of the 800 by 600 screen.
		Assert.Equal(new Vector2(400, 300), label.GetScreenRect().center);

		label.transform.position = new Vector3(2, 1, 0);
		Engine.Frame();
		Vector3 p = cam.WorldToScreenPoint(label.transform.position);
		// WorldToScreenPoint counts y from the bottom while label rects count it from the top,
		// hence 600 - p.y.
		Assert.True(Vector2.Distance(new Vector2(p.x, 600 - p.y), label.GetScreenRect().center) < 0.01f);
		Assert.False(label.IsStuck());

		label.visible = false;
		Engine.Frame();
		Assert.False(label.label.enabled);
		label.visible = true;

		// At x 100 the object is far off to the right. The label sticks to the usable area's right
		// edge but keeps the height of (2, 1, 0), since both points share y 1 and the same depth.
		label.transform.position = new Vector3(100, 1, 0);
		Engine.Frame();
		Assert.True(label.IsStuck());
		Assert.True(label.label.enabled);
		Rect area = label.GetUsableArea(FixedAlignTo.VirtualScreen);
		Assert.Equal(area.xMax, label.GetScreenRect().xMax, 2);
		Assert.Equal(600 - p.y, label.GetScreenRect().center.y, 2);
	}

	/// <summary>The line's on-screen width at its peak, in pixels.</summary>
	static float PeakPixels(Camera cam, LineRenderer renderer, Vector3 peak)
	{
		// World width times pixels per world unit at that distance: the screen height over the
		// visible height 2·tan(fov/2)·d. With the default 60° and d 10 that is 600 / 11.55, about
		// 52 px per unit.
		return renderer.startWidth * Screen.height / (2f * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * Vector3.Distance(cam.transform.position, peak));
	}

	[Fact]
	public void CalloutLineKeepsItsScreenWidthFacesItsRingAndFadesWhenTheLabelSticks()
	{
		var cam = StartScene();
		var label = Label("label", new Vector3(3, 2, 0), "Valve");
		// The line starts (and switches itself off) before its label is shown.
		label.gameObject.SetActive(false);
		var go = Scene.Inactive("valve");
		var line = go.AddComponent<kLine>();
		line.@base.@object = label.gameObject;
		line.peak.symbol = LineEndSymbol.Ring;
		line.peak.lineWidth = 0.05f;
		go.SetActive(true);
		Engine.Frame();
		label.gameObject.SetActive(true);
		Engine.Frame(2);
		Assert.Equal(new[] { line }, label.lines);
		var renderer = go.GetComponent<LineRenderer>();
		Assert.True(renderer.enabled);
		// The line's second point lies on the label.
		Assert.Equal(label.transform.position, renderer.GetPosition(1));
		float pixels = PeakPixels(cam, renderer, go.transform.position);
		var ring = GameObject.Find(kConstants.LINE_OBJECT_RING + " (valve)").transform;
		Assert.True(Vector3.Angle(ring.forward, cam.transform.position - ring.position) < 0.1f);

		// Both objects move 10 units further away. The unchanged pixel width checked next shows
		// the line's world width grows with distance.
		go.transform.position = new Vector3(0, 0, 10);
		label.transform.position = new Vector3(3, 2, 10);
		Engine.Frame();
		Assert.Equal(pixels, PeakPixels(cam, renderer, go.transform.position), 3);
		Assert.True(Vector3.Angle(ring.forward, cam.transform.position - ring.position) < 0.1f);

		// The label runs off the screen: the stuck place nears the object, and the line fades.
		label.transform.position = new Vector3(150, 0, 10);
		Engine.Frame(3);
		Assert.True(label.IsStuck());
		Assert.Equal(label.GetStuckPosition(), renderer.GetPosition(1));
		Assert.InRange(renderer.material.color.a, 0.05f, 0.95f);
		Assert.Equal(line.GetStuckOverRunAlpha(), renderer.material.color.a, 3);
	}

	[Fact]
	public void CalloutLineWithAConeDrawsTheConeAtItsPeak()
	{
		StartScene();
		var label = Label("label", new Vector3(3, 2, 0), "Valve");
		var go = Scene.Inactive("valve");
		var line = go.AddComponent<kLine>();
		line.@base.@object = label.gameObject;
		line.peak.symbol = LineEndSymbol.Cone;
		go.SetActive(true);
		Engine.Frame(2);
		Assert.True(go.GetComponent<LineRenderer>().enabled);
		var cone = GameObject.Find(kConstants.LINE_OBJECT_CONE + " (valve)");
		Assert.True(cone.GetComponent<Renderer>().enabled);
		Assert.Equal(go.transform.position, cone.transform.position);
	}

	[Fact]
	public void LineGlobalSettingsOverrideTheLinesUnderThem()
	{
		StartScene();
		var label = Label("label", new Vector3(3, 2, 0), "Valve");
		var group = Scene.Inactive("lines");
		var settings = group.AddComponent<kLineGlobalSettings>();
		// Only the width is overridden here. The line that ignores the settings keeps a width of
		// 0.02.
		settings.baseLineWidth.overrideProperty = true;
		settings.baseLineWidth.lineWidth = 0.1f;
		settings.visible.visible = false;
		var lines = new kLine[2];
		for (int i = 0; i < 2; i++)
		{
			var go = new GameObject("line" + i);
			go.transform.parent = group.transform;
			lines[i] = go.AddComponent<kLine>();
			lines[i].@base.@object = label.gameObject;
		}
		lines[1].ignoreGlobalSettings = true;
		group.SetActive(true);
		Engine.Frame(2);
		Assert.Equal(new[] { 0.1f, 0.02f }, lines.Select(l => l.@base.lineWidth));
		Assert.All(lines, l => Assert.False(l.GetComponent<LineRenderer>().enabled));
		float distance = Vector3.Distance(new Vector3(0, 0, -10), label.transform.position);
		// The camera is √113 ≈ 10.63 from the label, so the expected width is 10.63 × 0.1 × 0.1 ×
		// 240 / 600 ≈ 0.0425.
		Assert.Equal(distance * 0.1f * 0.1f * 240f / 600f, lines[0].GetComponent<LineRenderer>().endWidth, 4);
	}

	[Fact]
	public void PanTargetScalesWithTheZoomOfItsOrbitCamera()
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var area = new GameObject("panArea").transform;
		var go = Scene.Inactive("orbit");
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
		var orbit = go.AddComponent<kCameraOrbit>();
		orbit.target = new GameObject("target").transform;
		orbit.panTarget = area;
		go.SetActive(true);
		Scene.Service();
		area.gameObject.SetActive(false);
		// The manager is added while its object is inactive, so its reach is set before it starts.
		var manager = area.gameObject.AddComponent<PanTargetManager>();
		manager.maximumPanReach = 30f;
		area.gameObject.SetActive(true);
		Engine.Frame(2);
		// Pan height: the reach less the view height, between the widest and the closest zoom.
		float Expected(float distance)
		{
			// h(d) is the visible height at distance d for a 60° field of view. At distance 10, t
			// = 1 − 8/18 ≈ 0.556. The lerp between 30 − 23.09 and 30 − 2.31 gives about 18.45, and
			// halved that is about 9.23.
			float h(float d) => 2f * Mathf.Tan(30f * Mathf.Deg2Rad) * d;
			return Mathf.Lerp(30f - h(20f), 30f - h(2f), 1f - Mathf.InverseLerp(2f, 20f, distance)) / 2f;
		}
		Assert.Equal(Expected(10f), area.localScale.y, 3);

		Engine.MouseMove(400, 300);
		Engine.Frame();
		Engine.Scroll(2f);
		Engine.Frame(3);
		Assert.Equal(Expected(6.4f), area.localScale.y, 3);

		// The target pans no further than the pan radius at that scale.
		Engine.MouseDown(400, 300, 1);
		Engine.Frame();
		Engine.MouseMove(-5000, 300);
		Engine.Frame();
		Engine.MouseUp(-5000, 300, 1);
		Engine.Frame();
		Assert.Equal(Expected(6.4f), orbit.target.position.magnitude, 3);
	}

	[Fact]
	public void StickAreaStopsAStuckLabelAtABlockingRect()
	{
		var cam = StartScene();
		var label = Label("label", new Vector3(200, 0, 0), "Pump");
		var go = Scene.Inactive("pump");
		go.AddComponent<kLine>().@base.@object = label.gameObject;
		go.SetActive(true);
		var areaObject = Scene.Inactive("stickArea");
		var area = areaObject.AddComponent<Text2DStickAreaManager>();
		// The blocking rect covers x 700 to 800 and y 250 to 350, at the right edge of the screen
		// at mid-height. The stuck label stops 10 px to its left.
		area.rectData.blockingRects = new[] { new Rect(700, 250, 100, 100) };
		areaObject.SetActive(true);
		Engine.Frame(4);
		Assert.True(label.IsStuck());
		Rect rect = label.GetScreenRect();
		Assert.Equal(700f - 10f, rect.xMax, 1);
		Assert.InRange(rect.center.y, 300f - rect.height, 300f + rect.height);

		// Back on the screen, the label is no longer stuck and shows at its object.
		label.transform.position = new Vector3(1, 0, 0);
		Engine.Frame(2);
		Assert.False(label.IsStuck());
		Vector3 p = cam.WorldToScreenPoint(label.transform.position);
		Assert.Equal(p.x, label.GetScreenRect().center.x, 1);
	}

	[Fact]
	public void WindowLabelShowsTheTextOfItsLabelInsideTheView()
	{
		var label = Label("pump", Vector3.zero, "Pump");
		var data = new WindowText2DLabelData { text = label, position = new Vector2(0.5f, 0.5f) };
		var style = new GUIStyle { fontSize = 20 };
		// Position (0.5, 0.5) in a 200 by 100 view centres the text at (100, 50). The background
		// adds 10 to each side length.
		data.UpdateRect(style, 200, 100, 0.5f);
		Vector2 size = style.CalcSize(new GUIContent("Pump"));
		Assert.Equal(new Rect(100 - size.x / 2, 50 - size.y / 2, size.x, size.y), data.rect);
		Assert.Equal(new Vector2(size.x + 10, size.y + 10), data.backgroundRect.size);

		// A new text of the label, near the corner: the background stays in the view, the text on it.
		label.SetText("Pump housing");
		// Position (1, 1) pushes the text into the corner. The background is kept inside the view,
		// ending at (200, 100), and the text stays centred on it.
		data.position = Vector2.one;
		data.UpdateRect(style, 200, 100, 0.5f);
		Assert.Equal(style.CalcSize(new GUIContent("Pump housing")).x, data.rect.width);
		Assert.Equal(new Vector2(200, 100), data.backgroundRect.max);
		Assert.Equal(data.backgroundRect.center, data.rect.center);
	}
}
