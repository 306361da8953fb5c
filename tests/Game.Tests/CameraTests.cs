/*
 * These tests check camera switching by fade, cross-fade and flight, and several camera helpers:
 * animated cameras, ortho blends, pan speed, hover objects, click handling, image effects, screen
 * fades, facing and sticky objects, morphing and service start-up. Each test builds its cameras
 * with Cam, which sets a controller's fields while its object is still inactive, then steps the
 * engine with Engine.Frame and checks state between batches of frames. CameraListener keeps the
 * change messages in the order they arrive, so a test can assert the whole sequence of one switch.
 * Some tests set shared state such as kGlobals.vr or Engine.ScreenSize before they switch cameras.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The camera system: switching with fades and flights, the camera helpers, clicks on objects.</summary>
public class CameraTests : SceneTest
{
	/// <summary>
	/// Receives the three camera-change messages as object arrays and keeps each one as a string in
	/// arrival order; p[0] and p[1] are the old and new controllers, and p[2] is the change method.
	/// </summary>
	class CameraListener : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		public void OnBeforeCameraChange(object[] p) { heard.Add("before " + Name(p[0]) + ">" + Name(p[1]) + " " + p[2]); }
		public void OnCameraFadedOut(object[] p) { heard.Add("fadedout " + Name(p[0]) + ">" + Name(p[1])); }
		public void OnCameraChanged(object[] p) { heard.Add("changed " + Name(p[0]) + ">" + Name(p[1]) + " " + p[2]); }
		/// <summary>
		/// Anything that is not a Component, null included, is written as "-", so a missing side of
		/// a change still gives a readable entry.
		/// </summary>
		static string Name(object o) { return o is Component c ? c.name : "-"; }
	}

	/// <summary>
	/// Counts StartEventSpecific calls, so a test can assert that an event started exactly once.
	/// </summary>
	class EventRecorder : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] p) { started++; }
	}

	/// <summary>
	/// Asks the click handler for each button twice per frame, so the tests can show that a click
	/// is handed out once per component and not once per ask.
	/// </summary>
	class ClickAsker : MonoBehaviour
	{
		public MainClickHandlerZsofiIroasztala handler;
		public int left, right, middle;
		public void Update()
		{
			for (int i = 0; i < 2; i++)
			{
				if (handler.LeftClick(this)) left++;
				if (handler.RightClick(this)) right++;
				if (handler.MiddleClick(this)) middle++;
			}
		}
	}

	/// <summary>A scene camera with its controller, built inactive and activated after its fields are set.</summary>
	static T Cam<T>(string name, Vector3 position, System.Action<T> setup = null) where T : kCameraControl
	{
		var go = Scene.Inactive(name);
		go.transform.position = position;
		go.AddComponent<Camera>();
		var control = go.AddComponent<T>();
		// The setup runs before SetActive(true), so values such as fadingColor or target are in
		// place before Unity calls the controller's Awake and OnEnable.
		setup?.Invoke(control);
		go.SetActive(true);
		return control;
	}

	/// <summary>Clicks where the object's centre shows through the camera (GUI coordinates).</summary>
	static void ClickOn(Camera cam, Vector3 world)
	{
		// WorldToScreenPoint measures y from the bottom, while Engine.Click takes GUI coordinates
		// with y from the top, hence Screen.height - p.y; the two frames give the click time to
		// reach the colliders.
		Vector3 p = cam.WorldToScreenPoint(world);
		Engine.Click(p.x, Screen.height - p.y);
		Engine.Frame(2);
	}

	[Fact]
	public void SwitchFadesThroughTheColourAndBackOntoTheNewCamera()
	{
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		var b = Cam<kCameraFixed>("b", new Vector3(10, 0, 0), c => { c.fadingColor = Color.red; c.fadingSpeed = 2f; });
		var listener = new GameObject("listener").AddComponent<CameraListener>();
		Scene.Service();
		Assert.Same(a, k.cameraManager.GetCurrentCamera());
		Assert.False(b.GetComponent<Camera>().enabled);

		k.cameraManager.Switch("b");
		// Five frames in, the fade-out is partway: the red overlay is semi-opaque, camera a still
		// renders and the current name has not changed yet.
		Engine.Frame(5);
		var fader = Object.FindObjectOfType<CameraFader>();
		var overlay = fader.GetComponent<GUITexture>();
		Assert.True(overlay.enabled);
		Assert.Equal(Color.red.r, overlay.color.r);
		Assert.InRange(overlay.color.a, 0.1f, 0.9f);
		Assert.True(a.GetComponent<Camera>().enabled);
		Assert.Equal("a", k.cameraManager.GetCurrentCameraName());

		// Twelve frames later the change has happened under the overlay: b renders, a is off, and
		// the transition stays set until the fade-in ends.
		Engine.Frame(12);
		Assert.Equal("b", k.cameraManager.GetCurrentCameraName());
		Assert.True(b.GetComponent<Camera>().enabled);
		Assert.False(a.GetComponent<Camera>().enabled);
		Assert.InRange(overlay.color.a, 0.1f, 0.99f);
		Assert.NotNull(k.cameraManager.GetCurrentTransition());

		// Once the fade-in has finished, the overlay is disabled, the transition is cleared, and
		// the listener has heard before, faded-out and changed in that order.
		Engine.Frame(20);
		Assert.False(overlay.enabled);
		Assert.Null(k.cameraManager.GetCurrentTransition());
		Assert.Equal(new[] { "before a>b Fade", "fadedout a>b", "changed a>b Fade" }, listener.heard);

		// The cross-fade: the new camera renders at once under a live copy of the old view that fades away.
		a.fadingMethod = FadingMethod.CameraView;
		// Clearing the log makes the last assertion cover only the switch from b back to a.
		listener.heard.Clear();
		k.cameraManager.Switch("a");
		// In CameraView mode the current camera changes within two frames, without waiting for a
		// fade-out.
		Engine.Frame(2);
		Assert.Equal("a", k.cameraManager.GetCurrentCameraName());
		// The temporary copy stands where b was and renders into the overlay's texture, so the old
		// view keeps moving while it fades.
		var copy = fader.GetTemporaryCamera();
		Assert.Equal(b.transform.position, copy.transform.position);
		Assert.Same(copy.GetComponent<Camera>().targetTexture, overlay.texture);
		Assert.InRange(overlay.color.a, 0.5f, 0.999f);
		Engine.Frame(30);
		Assert.False(overlay.enabled);
		// Unity's bool conversion of an Object is false once it is destroyed, so this checks that
		// the copy is removed when the fade ends.
		Assert.False(copy);
		Assert.Equal(new[] { "before b>a Fade", "fadedout b>a", "changed b>a Fade" }, listener.heard);
	}

	[Fact]
	public void AnimatedCameraLooksAtItsTargetAndInVrTurnsFromItsStartYaw()
	{
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		var target = new GameObject("target").transform;
		var animated = Cam<kCameraAnimated>("animated", new Vector3(-10, 0, 0), c => { c.target = target; c.fadingMethod = FadingMethod.None; });
		Scene.Service();
		Engine.Frame();
		// VR is switched on before the switch, so the field of view read afterwards is the VR
		// value for animated cameras.
		kGlobals.vr = true;
		k.cameraManager.Switch("animated");
		Assert.Equal(kConstants.CAMERA_VR_FOV_ANIMATED, animated.GetComponent<Camera>().fieldOfView);

		// The animation moves the camera; it keeps looking at its target.
		kGlobals.vr = false;
		// The target is at the origin, so looking at it means forward points along -position.
		animated.transform.position = new Vector3(0, 10, -10);
		Engine.Frame();
		Assert.True(Vector3.Angle(animated.transform.forward, -animated.transform.position) < 0.1f);

		// In VR the head turns the view from the yaw the camera started with.
		kGlobals.vr = true;
		animated.looksAtTargetInPlayMode = false;
		// The expected 120 degrees is this 30-degree head yaw added to the 90 degrees of facing
		// +x, which is the direction from (-10,0,0) to the target.
		k.cameraSensorInterface.GetSensorTransform().rotation = Quaternion.Euler(0, 30, 0);
		Engine.Frame();
		Assert.Equal(120f, animated.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void AmbientLightFollowsTheCameraFadedTo()
	{
		Cam<kCameraFixed>("camera_saturn", new Vector3(0, 0, -10));
		Cam<kCameraFixed>("camera_leszallas", new Vector3(10, 0, 0));
		var switcher = new GameObject("light").AddComponent<AmbientLightSwitcherHoldraszallas>();
		Scene.Service();
		Assert.Equal(switcher.colorTakeOff, RenderSettings.ambientLight);
		k.cameraManager.Switch("camera_leszallas");
		// After 25 frames the ambient colour is still the first one, and 10 frames later it has
		// the second, so the light follows the camera only once the change has taken place.
		Engine.Frame(25);
		Assert.Equal(switcher.colorTakeOff, RenderSettings.ambientLight);
		Engine.Frame(10);
		Assert.Equal(switcher.colorMoon, RenderSettings.ambientLight);
	}

	[Fact]
	public void TargetCameraAnimationPhaseReparentsAndScrubsThatPhase()
	{
		// Each phase has its own holder with an Animation and with camera and target children, so
		// reparenting under a phase also puts the view under that phase's animation.
		var data = new TargetCameraAnimationData[2];
		for (int i = 0; i < 2; i++)
		{
			var holder = new GameObject("phase" + i);
			var anim = holder.AddComponent<Animation>();
			anim.playAutomatically = false;
			// Each clip is 4 s long and does not play by itself, so only the component under test
			// starts it.
			anim.clip = new AnimationClip { name = "fly" + i, length = 4f };
			data[i] = new TargetCameraAnimationData { camera = new GameObject("c_" + i).transform, cameraTarget = new GameObject("t_" + i).transform, anim = anim };
			data[i].camera.parent = holder.transform;
			data[i].cameraTarget.parent = holder.transform;
		}
		var cam = Scene.Camera("animationCamera", Vector3.zero, Vector3.forward);
		var go = Scene.Inactive("animator");
		var user = go.AddComponent<UseTargetCameraAnimation>();
		user.animationCamera = cam;
		user.animationCameraTarget = new GameObject("target").transform;
		user.targetAnimationData = data;
		go.SetActive(true);
		Engine.Frame();
		Assert.Same(data[0].camera, cam.transform.parent);

		// With two entries, phase 0.8 selects the second one, and time 1.5 is where its clip
		// should be scrubbed to.
		user.phase = 0.8f;
		user.time = 1.5f;
		data[1].camera.position = new Vector3(3, 0, 0);
		Engine.Frame();
		Assert.Same(data[1].camera, cam.transform.parent);
		Assert.Same(data[1].cameraTarget, user.animationCameraTarget.parent);
		// The animation camera takes the world position of the phase camera it now hangs under.
		Assert.Equal(new Vector3(3, 0, 0), cam.transform.position);
		Assert.True(data[1].anim.isPlaying);
		// The clip was started at 1.5 s and has advanced by one frame of Engine.FrameTime.
		Assert.Equal(1.5f + Engine.FrameTime, data[1].anim["fly1"].time, 3);
	}

	[Fact]
	public void OrthoSwitchBlendsToOrthographicAndBackThenStartsItsEvents()
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var target = new GameObject("target").transform;
		var control = Cam<kCameraFixed>("a", new Vector3(0, 0, -10), c => c.target = target);
		var cam = control.GetComponent<Camera>();
		Scene.Service();
		var go = Scene.Inactive("ortho");
		var on = go.AddComponent<EventRecorder>();
		var off = go.AddComponent<EventRecorder>();
		var orthoSwitch = go.AddComponent<OrthoSwitch>();
		orthoSwitch.eventOn = on;
		orthoSwitch.eventOff = off;
		go.SetActive(true);
		Engine.Frame();

		// A message with true switches the view to orthographic, and the empty array later
		// switches it back.
		go.SendMessage("SetOrthographic", new object[] { true });
		Engine.Frame(15);
		// Element [3,3] of a projection matrix is 0 for perspective and 1 for orthographic, so a
		// value in between shows a blend in progress.
		float w = cam.projectionMatrix[3, 3];
		Assert.InRange(w, 0.05f, 0.95f);
		Assert.Equal(0, on.started);
		Engine.Frame(16);
		Assert.True(cam.orthographic);
		// The orthographic size matches the half-height of the 60-degree perspective view at the
		// target 10 units away: tan(30°) × 10 ≈ 5.774.
		Assert.Equal(Mathf.Tan(30f * Mathf.Deg2Rad) * 10f, cam.orthographicSize, 3);
		Assert.Equal(1f, cam.projectionMatrix[3, 3]);
		// eventOn starts only once the blend has finished, not when it is asked for.
		Assert.Equal(1, on.started);

		go.SendMessage("SetOrthographic", new object[0]);
		Engine.Frame(33);
		Assert.False(cam.orthographic);
		Assert.Equal(0f, cam.projectionMatrix[3, 3]);
		// Back in perspective, each event has started exactly once.
		Assert.Equal(new[] { 1, 1 }, new[] { on.started, off.started });
	}

	[Fact]
	public void PanSpeedFollowsPixelsPerUnitAtTheZoom()
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var target = new GameObject("target").transform;
		var orbit = Cam<kCameraOrbit>("orbit", new Vector3(0, 0, -10), c => c.target = target);
		var go = Scene.Inactive("pan");
		go.AddComponent<PanSpeedManager>().cameras = new[] { orbit };
		// A pan held while the manager starts moves the target by nothing until the first measurement.
		Engine.MouseDown(400, 300, 1);
		Engine.Frame();
		// The manager is activated while button 1 is already held down.
		go.SetActive(true);
		Engine.Frame(2);
		Assert.Equal(Vector3.zero, target.position);
		Engine.MouseUp(400, 300, 1);
		// 600 pixels show 2 tan(30) 10 units at the target: 51 whole pixels per unit.
		Assert.Equal(50f / 51f, orbit.panSpeed, 4);

		// One scroll step brings the orbit distance from 10 down to 8.2.
		Engine.Scroll(1f);
		Engine.Frame(3);
		Assert.Equal(8.2f, Vector3.Distance(orbit.transform.position, target.position), 3);
		// The same rule with half the height: 300 / (tan30 × 8.2) ≈ 63.4, floored to 63, gives a
		// speed of 50/63.
		Assert.Equal(50f / Mathf.Floor(300f / (Mathf.Tan(30f * Mathf.Deg2Rad) * 8.2f)), orbit.panSpeed, 4);
	}

	[Fact]
	public void ClickedHoverObjectRisesOthersDropAndACameraChangeResetsThem()
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		Cam<kCameraFixed>("b", new Vector3(0, 0, 10), c => c.fadingMethod = FadingMethod.None);
		Scene.Service();
		var managerObject = Scene.Inactive("hover");
		var manager = managerObject.AddComponent<HoverObjectManager>();
		var boxes = new HoverObject[2];
		for (int i = 0; i < 2; i++)
		{
			var box = Scene.Inactive("box" + i);
			// The two boxes stand at x = -2 and x = 2, in front of camera a.
			box.transform.position = new Vector3(i * 4 - 2, 0, 0);
			box.AddComponent<BoxCollider>();
			boxes[i] = box.AddComponent<HoverObject>();
			boxes[i].speed = 10f;
			// A click on a box's collider sends DoHover to the manager with that box as its
			// parameter.
			box.AddComponent<ColliderClickHandler>().onClickEvents = new[] { new ColliderClickHandlerMessageData { @object = managerObject, functionName = "DoHover", gameObjectParameters = new[] { box } } };
			box.SetActive(true);
		}
		manager.hoverObjects = boxes;
		managerObject.SetActive(true);
		var cam = a.GetComponent<Camera>();

		ClickOn(cam, new Vector3(-2, 0, 0));
		// At speed 10, 60 frames are enough for the clicked box to reach its full rise of 0.5.
		Engine.Frame(60);
		Assert.Equal(new Vector3(-2, 0.5f, 0), boxes[0].transform.position);
		Assert.Equal(new Vector3(2, 0, 0), boxes[1].transform.position);

		ClickOn(cam, new Vector3(2, 0, 0));
		Engine.Frame(60);
		Assert.Equal(new Vector3(-2, 0, 0), boxes[0].transform.position);
		Assert.Equal(new Vector3(2, 0.5f, 0), boxes[1].transform.position);

		// Camera b switches without a fade, so within the 60 frames the camera change drops the
		// raised box back to y = 0.
		k.cameraManager.Switch("b");
		Engine.Frame(60);
		Assert.Equal(new Vector3(2, 0, 0), boxes[1].transform.position);
	}

	[Fact]
	public void MainClickHandlerHandsEachClickOnceToEachAskingComponent()
	{
		var handler = new GameObject("clicks").AddComponent<MainClickHandlerZsofiIroasztala>();
		var askers = new[] { new GameObject("desk").AddComponent<ClickAsker>(), new GameObject("drawer").AddComponent<ClickAsker>() };
		foreach (var asker in askers) asker.handler = handler;
		// Left, right and middle clicks in turn, each given four frames before the next one.
		Engine.Click(100, 100);
		Engine.Frame(4);
		Engine.Click(100, 100, 1);
		Engine.Frame(4);
		Engine.Click(100, 100, 2);
		Engine.Frame(4);
		// Over four frames of asking twice, each asker still counts each button exactly once.
		Assert.All(askers, a => Assert.Equal(new[] { 1, 1, 1 }, new[] { a.left, a.right, a.middle }));

		// A press moved further than the threshold is a drag: no click.
		Engine.MouseDown(100, 100);
		Engine.Frame();
		// A 100-pixel move while the button is held is beyond the drag threshold.
		Engine.MouseMove(200, 100);
		Engine.Frame();
		Assert.True(handler.commonClickHandler.leftButton.drag);
		Engine.MouseUp(200, 100);
		Engine.Frame(3);
		// The release after the drag adds no left click.
		Assert.All(askers, a => Assert.Equal(1, a.left));
	}

	[Fact]
	public void ImageEffectsFollowTheLeonardoSettings()
	{
		var go = Scene.Inactive("camera");
		var cam = go.AddComponent<Camera>();
		var tiltShift = go.AddComponent<TiltShift>();
		var vignetting = go.AddComponent<Vignetting>();
		var handler = go.AddComponent<ImageEffectHandlerLeonardo>();
		handler.interpolationSpeed = 15f;
		handler.tiltShiftSettings.smoothness = 5f;
		handler.tiltShiftSettings.focalPoint = new GameObject("face");
		handler.tiltShiftSettings.focalPoint.transform.position = new Vector3(0, 0, 7);
		handler.vignettingSettings.intensity = 2f;
		go.SetActive(true);
		// After 40 frames the effects have reached the handler's settings.
		Engine.Frame(40);
		Assert.Equal(5f, tiltShift.smoothness, 3);
		Assert.Equal(2f, vignetting.intensity, 3);
		// The focal point is passed on as a distance: 7 for an object 7 units in front of the
		// camera at the origin.
		Assert.Equal(7f, tiltShift.focalPoint, 4);

		// A camera switched off leaves the effects to ease in again from full blur and no vignette.
		cam.enabled = false;
		Engine.Frame();
		Assert.Equal(new[] { 100f, 0f }, new[] { tiltShift.smoothness, vignetting.intensity });
		cam.enabled = true;
		Engine.Frame();
		// One frame after re-enabling, the smoothness is halfway from 100 to 5, which is 52.5: a
		// blend factor of 0.5, which fits a speed of 15 over a 1/30 s frame.
		Assert.Equal(100f + (5f - 100f) * 0.5f, tiltShift.smoothness, 3);
	}

	[Fact]
	public void FadeScreenDimsAtMostHalfAndFadesBackIn()
	{
		Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		Scene.Service();
		var go = Scene.Inactive("fade");
		var overlay = go.AddComponent<GUITexture>();
		var fade = go.AddComponent<FadeScreen>();
		fade.method = ScreenFadingMethod.Scriptable;
		go.SetActive(true);
		Engine.Frame();
		Assert.False(overlay.enabled);

		// Midway through, the alpha is between 0.1 and 0.4; after 35 frames in all it stops at
		// 0.5.
		fade.FadeOut();
		Engine.Frame(15);
		Assert.InRange(overlay.color.a, 0.1f, 0.4f);
		Assert.True(overlay.enabled);
		Engine.Frame(20);
		Assert.Equal(0.5f, overlay.color.a);
		// Fading in ends at alpha 0, and then the overlay is disabled.
		fade.FadeIn();
		Engine.Frame(35);
		Assert.Equal(0f, overlay.color.a);
		Assert.False(overlay.enabled);

		// Animated: a colour set from outside shows at once, its alpha kept to the half.
		fade.method = ScreenFadingMethod.Animated;
		// The 0.8 alpha set here shows as 0.5, while the colour's RGB is kept.
		fade.color = new Color(1, 0, 0, 0.8f);
		Engine.Frame();
		Assert.Equal(new Color(1, 0, 0, 0.5f), overlay.color);
		Assert.True(overlay.enabled);
	}

	[Fact]
	public void FacingObjectsTurnToTheCurrentCameraAndStickyObjectsKeepTheirScreenPoint()
	{
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10), c => c.fadingMethod = FadingMethod.None);
		var b = Cam<kCameraFixed>("b", new Vector3(10, 5, 0), c => c.fadingMethod = FadingMethod.None);
		Scene.Service();
		var sprite = new GameObject("sprite_tree");
		sprite.transform.position = new Vector3(1, 0, 0);
		sprite.AddComponent<MeshRenderer>();
		var other = new GameObject("rock");
		other.AddComponent<MeshRenderer>();
		var go = Scene.Inactive("facing");
		// Only renderers whose objects carry the "sprite_" prefix turn to the camera; the rock
		// keeps its identity rotation.
		go.AddComponent<FacingGlobal>().prefixes = new[] { "sprite_" };
		go.SetActive(true);
		Engine.Frame();
		Assert.True(Vector3.Angle(sprite.transform.forward, a.transform.position - sprite.transform.position) < 0.1f);
		k.cameraManager.Switch("b");
		Engine.Frame();
		Assert.True(Vector3.Angle(sprite.transform.forward, b.transform.position - sprite.transform.position) < 0.1f);
		Assert.Equal(Quaternion.identity, other.transform.rotation);

		// A sticky object sits at its screen point of the camera while that camera renders.
		var logo = new GameObject("logo").transform;
		var stick = b.gameObject.AddComponent<StickToScreen>();
		stick.stickyObject = logo.gameObject;
		// x and y are a viewport point, here the centre; z is the distance in front of the near
		// clip plane, as the position assertion shows.
		stick.screenPosition = new Vector3(0.5f, 0.5f, 2f);
		stick.screenScale = Vector3.one * 0.1f;
		Engine.Frame();
		var camera = b.GetComponent<Camera>();
		Assert.True(Vector3.Distance(b.transform.position + b.transform.forward * (2f + camera.nearClipPlane), logo.position) < 0.001f);
		Assert.True(Vector3.Distance(Vector3.one * 0.1f, logo.localScale) < 1e-5f);
		// Once b no longer renders, the logo returns to the origin with unit scale.
		k.cameraManager.Switch("a");
		Engine.Frame();
		Assert.Equal(Vector3.zero, logo.position);
		Assert.Equal(Vector3.one, logo.localScale);
	}

	[Fact]
	public void MorphAnimationBlendsTheMeshesByPhase()
	{
		var from = new Mesh { vertices = new[] { Vector3.zero, Vector3.up } };
		var to = new Mesh { vertices = new[] { Vector3.one * 2, Vector3.up * 3 } };
		var go = Scene.Inactive("blob");
		var filter = go.AddComponent<MeshFilter>();
		var morph = go.AddComponent<MorphAnimation>();
		morph.meshes = new[] { from, to };
		go.SetActive(true);
		// Phase 0.5 blends each vertex midway: (0 + 2) / 2 = 1 and (1 + 3) / 2 = 2.
		morph.phase = 0.5f;
		Engine.Frame();
		Assert.Equal(new[] { Vector3.one, Vector3.up * 2 }, filter.mesh.vertices);
		// The source mesh is left unchanged; the blend is written into the filter's own mesh.
		Assert.Equal(new[] { Vector3.zero, Vector3.up }, from.vertices);
		// A phase of 7 is clamped to 1, which gives the last mesh exactly.
		morph.phase = 7f;
		Engine.Frame();
		Assert.Equal(1f, morph.phase);
		Assert.Equal(to.vertices, filter.mesh.vertices);
	}

	[Fact]
	public void ExternalInitRequestStartsTheServiceWithTheEditorsDbinit()
	{
		var go = Scene.Inactive("Service");
		// Adds the type of every public static field of k that is a Component, except kService and
		// kGlobals, which are added separately.
		foreach (var type in typeof(k).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Select(f => f.FieldType).Distinct())
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(kService) && type != typeof(kGlobals)) go.AddComponent(type);
		var files = go.AddComponent<InternalData>().internalFiles;
		// The internal dbinit has the id "internal" and the editor's passed dbinit has "edited",
		// so the scene id shows which of the two was used.
		files.dbinit = new TextAsset("{\"id\":\"internal\"}");
		files.service = new TextAsset(Scene.LanguageList);
		files.languageData = new[] { new TextAsset("<data/>") { name = "en" } };
		files.languageTexts = new[] { new TextAsset("{}") { name = "en" } };
		go.GetComponent<DbInitData>().editor.passedDbinit = new TextAsset("{\"id\":\"edited\"}");
		go.AddComponent<InternalService>();
		var service = go.AddComponent<kService>();
		go.SetActive(true);
		// Start-up is triggered by this message rather than by activation alone.
		go.SendMessage("OnRequestForExternalInit");
		Engine.Frame(20);
		Assert.True(kGlobals.sceneStarted);
		Assert.Equal("edited", k.data.GetSceneId());
		Assert.Equal("../../../service_ng", service.servicePath);
	}

	[Fact]
	public void FadeScreenCaptureShowsTheScreenAtFrameEndOrTheGreyTexture()
	{
		Engine.ScreenSize = new Vector2(80, 60);
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		var cam = a.GetComponent<Camera>();
		cam.clearFlags = CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.blue;
		Scene.Service();
		var go = Scene.Inactive("fade");
		var overlay = go.AddComponent<GUITexture>();
		var capture = go.AddComponent<FadeScreenCapture>();
		capture.fadeScreen = go.AddComponent<FadeScreen>();
		capture.greyTexture = new Texture2D(4, 4) { name = "grey" };
		go.SetActive(true);

		// Right after the coroutine starts the overlay has no texture yet, because the screen is
		// captured at the end of the frame.
		capture.StartCoroutine(capture.GetCameraView());
		Assert.Null(overlay.texture);
		Engine.Frame();
		var shot = (Texture2D)overlay.texture;
		Assert.Equal(new[] { 80, 60 }, new[] { shot.width, shot.height });
		// The capture has the full 80×60 screen size, and its centre shows the camera's blue clear
		// colour.
		Assert.Equal(Color.blue, shot.GetPixel(40, 30));

		// GetGrey sets the grey texture at once, without waiting for a frame.
		capture.GetGrey();
		Assert.Same(capture.greyTexture, overlay.texture);
	}

	[Fact]
	public void SwitchRulesQueuedSwitchesFlightsAndSwitchOnlyCameras()
	{
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10));
		var b = Cam<kCameraFixed>("b", new Vector3(10, 0, 0), c => { c.changeMethod = CameraChangeMethod.Fly; c.flyingSpeed = 2f; });
		var c3 = Cam<kCameraAnimated>("c", new Vector3(0, 10, 0), c => { c.target = new GameObject("t").transform; c.changeMethod = CameraChangeMethod.Fly; c.fadingSpeed = 3f; });
		var listener = new GameObject("listener").AddComponent<CameraListener>();
		Scene.Service();
		// A flight starts from the old view; a switch asked for meanwhile follows it.
		k.cameraManager.Switch("b");
		Assert.Equal(a.transform.position, b.transform.position);
		// This switch is asked for during the flight and runs only after the flight ends.
		k.cameraManager.Switch("c");
		Engine.Frame(8);
		Assert.InRange(b.transform.position.x, 1f, 9f);
		Engine.Frame(8);
		// After 16 frames in all, at flying speed 2, b has reached its own position again.
		Assert.Equal(new Vector3(10, 0, 0), b.transform.position);
		// An animated camera is switch-only: it is faded to.
		Engine.Frame(25);
		Assert.Equal("c", k.cameraManager.GetCurrentCameraName());
		// The change to c is logged as Fade even though c asks for Fly.
		Assert.Equal(new[] { "before a>b Fly", "fadedout a>b", "changed a>b Fly", "before b>c Fade", "fadedout b>c", "changed b>c Fade" }, listener.heard);
	}

	[Fact]
	public void CrossFadeAskedForWhileOneRunsShowsALiveCopyOfItsOldView()
	{
		var a = Cam<kCameraFixed>("a", new Vector3(0, 0, -10), c => { c.fadingMethod = FadingMethod.CameraView; c.fadingSpeed = 3f; });
		Cam<kCameraFixed>("b", new Vector3(10, 0, 0), c => { c.fadingMethod = FadingMethod.CameraView; c.fadingSpeed = 3f; });
		Scene.Service();
		k.cameraManager.Switch("b");
		// One frame into the cross-fade from a to b, the switch back to a is asked for.
		Engine.Frame();
		k.cameraManager.Switch("a");
		Engine.Frame(12);
		var fader = Object.FindObjectOfType<CameraFader>();
		var copy = fader.GetTemporaryCamera();
		Assert.True(fader.IsFading());
		Assert.True(copy && copy.GetComponent<Camera>().enabled);
		// The copy now shows b's view at (10,0,0), which is the old view of the second fade.
		Assert.Equal(new Vector3(10, 0, 0), copy.transform.position);
		Assert.Same(copy.GetComponent<Camera>().targetTexture, fader.GetComponent<GUITexture>().texture);
		Engine.Frame(10);
		// When the fade is done, exactly one controller camera renders to the screen, and the
		// temporary object holds no controller.
		Assert.Single(Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.targetTexture == null && c.GetComponent<kCameraControl>()));
		Assert.Empty(k.temporary.GetObject().GetComponentsInChildren<kCameraControl>());
	}
}
