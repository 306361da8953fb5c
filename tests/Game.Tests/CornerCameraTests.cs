using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The corner picture-in-picture view, clicks and labels in it, and the anaglyph auto-focus.</summary>
public class CornerCameraTests : SceneTest
{
	class PickListener : MonoBehaviour
	{
		public int picked;
		public void OnPicked(object[] p) { picked++; }
	}

	static kCameraFixed Cam(string name, Vector3 position)
	{
		var go = Scene.Inactive(name);
		go.transform.position = position;
		go.AddComponent<Camera>();
		var control = go.AddComponent<kCameraFixed>();
		control.fadingMethod = FadingMethod.None;
		go.SetActive(true);
		return control;
	}

	/// <summary>A scene with a host camera "main", another camera "other", the service, and a corner view of the camera "pip" on main.</summary>
	static CornerCameraHandler CornerScene(out Camera pip)
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var main = Cam("main", new Vector3(0, 0, -10));
		main.gameObject.AddComponent<GUILayer>();
		Cam("other", new Vector3(10, 0, 0));
		Scene.Service();
		pip = new GameObject("pip").AddComponent<Camera>();
		pip.transform.position = new Vector3(0, 20, 0);
		pip.transform.LookAt(Vector3.zero);
		var go = Scene.Inactive("corner");
		var handler = go.AddComponent<CornerCameraHandler>();
		handler.horizontalAlign = HorizontalAlign.Right;
		handler.verticalAlign = VerticalAlign.Top;
		handler.cameras = new[] { new CornerCameraClass { name = "map", renderCamera = pip, hostCameras = new kCameraControl[] { main } } };
		go.SetActive(true);
		return handler;
	}

	[Fact]
	public void CornerViewFadesInOnItsHostCameraAndFollowsMessagesCameraChangesAndTheScreen()
	{
		var handler = CornerScene(out Camera pip);
		var view = handler.cameras[0];
		Engine.Frame(2);
		Assert.True(view.renderGUITexture.enabled);
		Assert.InRange(view.renderGUITexture.color.a, 0.01f, 0.49f);
		Engine.Frame(10);
		Assert.Equal(0.5f, view.renderGUITexture.color.a);

		// Sized from the screen height at the default window ratio, at the top right of the usable screen.
		float width = 600f * 1024f / 768f * 0.2f;
		var expected = new Rect(kScreen.rect.right - 20 - 2 - width, 600 - 10 - 2 - 120 - kScreen.rect.top, width, 120);
		Assert.Equal(expected, view.renderGUITexture.pixelInset);
		Assert.True(pip.enabled);
		Assert.Same(view.renderTexture, pip.targetTexture);
		Assert.Same(view.renderTexture, view.renderGUITexture.texture);
		Assert.Equal(new[] { (int)width, 120 }, new[] { view.renderTexture.width, view.renderTexture.height });
		// The pointer over the view is not free for the scene, but free for clicks that let GUI elements through.
		Engine.MouseMove(expected.center.x, 600 - expected.center.y);
		Engine.Frame();
		Assert.False(k.input.IsMouseFree());
		Assert.True(k.input.IsMouseFree(new[] { FreeExclude.GUIElement }));

		handler.gameObject.SendMessage("SetVisible", new object[] { false });
		Engine.Frame(10);
		Assert.False(view.renderGUITexture.enabled);
		Assert.False(pip.enabled);
		handler.gameObject.SendMessage("SetVisible", new object[] { true });
		Engine.Frame(10);
		Assert.True(view.renderGUITexture.enabled);
		handler.gameObject.SendMessage("SetEnabled", new object[] { false, 0 });
		Engine.Frame(10);
		Assert.False(view.renderGUITexture.enabled);
		handler.gameObject.SendMessage("SetEnabled", new object[] { true, 0 });
		Engine.Frame(10);
		Assert.True(view.renderGUITexture.enabled);

		// Not on the other camera.
		k.cameraManager.Switch("other");
		Engine.Frame(10);
		Assert.False(view.renderGUITexture.enabled);
		Assert.False(pip.enabled);
		k.cameraManager.Switch("main");
		Engine.Frame(10);
		Assert.Equal(0.5f, view.renderGUITexture.color.a);

		Engine.ScreenSize = new Vector2(1000, 800);
		Engine.Frame(2);
		Assert.Equal(160f, view.renderGUITexture.pixelInset.height);
		Assert.Equal(160, view.renderTexture.height);
		Assert.Same(view.renderTexture, pip.targetTexture);

		// A fixed-size view follows the skin size on the fixed screen.
		handler.fixSize = true;
		kGlobals.skinSize = 1.5f;
		handler.gameObject.SendMessage("OnSkinChanged");
		Engine.Frame();
		Assert.Equal(768f * 0.3f, view.renderGUITexture.pixelInset.height, 3);
	}

	[Fact]
	public void ClickInTheCornerViewSendsTheMessageOfTheObjectHitThroughItsCamera()
	{
		var handler = CornerScene(out Camera pip);
		var listener = new GameObject("listener").AddComponent<PickListener>();
		var box = Scene.Inactive("box");
		box.transform.position = new Vector3(3, 0, 2);
		box.AddComponent<BoxCollider>();
		box.AddComponent<ColliderClickHandler>().onClickEvents = new[] { new ColliderClickHandlerMessageData { @object = listener.gameObject, functionName = "OnPicked" } };
		box.SetActive(true);
		var go = Scene.Inactive("cornerClicks");
		var clicks = go.AddComponent<CornerCameraColliderClickHandler>();
		clicks.cornerCameraHandler = handler;
		clicks.renderCamera = pip;
		go.SetActive(true);
		Engine.Frame(12);

		// Where the box shows in the corner view, in GUI coordinates.
		Rect inset = handler.cameras[0].renderGUITexture.pixelInset;
		Vector3 v = pip.WorldToViewportPoint(box.transform.position);
		Vector2 point = new Vector2(inset.x + v.x * inset.width, Screen.height - (inset.y + v.y * inset.height));
		Engine.Click(point.x, point.y);
		Engine.Frame(2);
		Assert.Equal(1, listener.picked);

		// Beside the box in the view: nothing.
		Engine.Click(point.x + 30, point.y);
		Engine.Frame(2);
		Assert.Equal(1, listener.picked);
	}

	[Fact]
	public void ProjectorPinsLabelsToTheAnchorsSeenInTheCornerView()
	{
		var handler = CornerScene(out Camera pip);
		var anchor = new GameObject("tower").transform;
		anchor.position = new Vector3(2, 0, 1);
		var labelObject = Scene.Inactive("towerLabel");
		var label = labelObject.AddComponent<kText2D>();
		label.text = "Tower";
		labelObject.SetActive(true);
		var go = Scene.Inactive("projector");
		var projector = go.AddComponent<CornerCameraHandlerProjector>();
		projector.renderCamera = pip;
		projector.cornerCameraHandler = handler;
		projector.data = new[] { new CornerCameraHandlerProjectorData { anchor = anchor, text2ds = new[] { label } } };
		go.SetActive(true);
		Engine.Frame(3);

		// The anchor as the corner camera sees it, placed in the corner view on the screen.
		Rect inset = handler.cameras[0].renderGUITexture.pixelInset;
		Vector3 seen = pip.WorldToScreenPoint(anchor.position);
		Rect rect = label.GetScreenRect();
		Assert.Equal(seen.x + inset.x, rect.xMin, 2);
		Assert.Equal(Screen.height - (seen.y + inset.y), rect.yMax, 2);
	}

	static Texture2D Depth(float alpha)
	{
		var texture = new Texture2D(36, 18);
		texture.SetPixels(Enumerable.Repeat(new Color(0, 0, 0, alpha), 36 * 18).ToArray(), 0);
		texture.Apply();
		return texture;
	}

	[Fact]
	public void AnaglyphFocusMovesToTheDepthAheadAndSetsTheInteraxialScale()
	{
		var main = Cam("main", new Vector3(0, 0, -10));
		main.target = new GameObject("target").transform;
		Scene.Service();
		k.anaglyph.activated = true;
		var go = Scene.Inactive("anaglyphFocus");
		var data = new CameraDepthMaskData { camera = main, depthImage = Depth(0.8f), maximumPixelDepth = 10f };
		// The baked depths under the view: the nearest 0.2, the farthest 0.7 of the maximum.
		data.bakedAlphas = Enumerable.Range(0, 36).Select(i => 0.2f + 0.5f * i / 35f).ToArray();
		go.AddComponent<CameraDepthMaskManager>().cameraData = new[] { data };
		go.AddComponent<AnaglyphFocusManager>();
		go.SetActive(true);
		Engine.Frame();

		// The depth toward the camera is 0.8 of 10 from the far end: the focus is 2 in front of the target.
		Transform focus = main.anaglyphSettings.focalPointTransform;
		Assert.True(Vector3.Distance(new Vector3(0, 0, -2), focus.position) < 1e-4f);
		Assert.Equal(8f, main.anaglyphSettings.focalPointDistance, 3);
		Assert.Equal(30f + 0.5f * 90f, k.anaglyph.minimumInteraxialScale, 3);
		Assert.True(Vector3.Angle(k.anaglyph.leftEye.transform.forward, focus.position - k.anaglyph.leftEye.transform.position) < 0.01f);

		// Nearer depth: the focus eases toward it.
		data.depthImage = Depth(0.5f);
		Engine.Frame(15);
		Assert.InRange(focus.position.z, -4.9f, -2.1f);
		Engine.Frame(150);
		Assert.Equal(-5f, focus.position.z, 1);
		Assert.Equal(5f, main.anaglyphSettings.focalPointDistance, 1);
	}
}
