/*
 * These tests build a non-player character with spine, neck, head and eye transforms, attention
 * settings tied to a first-person camera on a walking player body, a three-point path and an
 * initially disabled dialogue. They then move the player and step frames to check attention
 * levels, where the eyes look, the walk up to the character and when the dialogue opens or closes.
 * The other two tests build a gaze menu whose buttons have 3D meshes and 2D eye images, turn the
 * head with Look, and check that a dwell fills a dial and then toggles texts or switches cameras.
 * Each test ends with NoExceptions, which checks the engine log.
 */
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The talking character and the gaze camera menu.</summary>
public class CharacterTests : SceneTest
{
	static Transform Child(string name, Transform parent, Vector3 position)
	{
		// The parent is set before the position, so the given value is a world position.
		var t = new GameObject(name).transform;
		t.parent = parent;
		t.position = position;
		return t;
	}

	/// <summary>
	/// Fails the test if any exception or error was logged during it.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Exception || l.type == LogType.Error); }

	/// <summary>A character at the origin facing +z with its path and dialogue, and the walking player at a place.</summary>
	static NonPlayerCharacterController Character(Vector3 player, out Camera camera)
	{
		var ground = new GameObject("ground");
		// The box's centre is at -0.05 and its height is 0.1, so the walking surface lies at y =
		// 0.
		ground.transform.position = new Vector3(0, -0.05f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 0.1f, 100);
		var body = Scene.Inactive("player");
		body.transform.position = player;
		body.AddComponent<CharacterController>();
		// The eyes sit 0.7 above the body and start aimed at (0,1.7,0), the character's head
		// height.
		camera = Scene.Camera("eyes", player + Vector3.up * 0.7f, new Vector3(0, 1.7f, 0));
		camera.transform.parent = body.transform;
		camera.gameObject.AddComponent<kCameraFirstPerson>();
		body.SetActive(true);

		var root = Scene.Inactive("guide");
		var npc = root.AddComponent<NonPlayerCharacterController>();
		var spine = Child("spine", root.transform, new Vector3(0, 1.4f, 0));
		npc.neck = Child("neck", spine, new Vector3(0, 1.6f, 0));
		npc.headBiped = Child("head", npc.neck, new Vector3(0, 1.7f, 0));
		npc.eyeCenter = Child("eyes", npc.neck, new Vector3(0, 1.7f, 0.1f));
		var a = npc.attentionSettings;
		a.characterCamera = camera;
		// Attention is possible only from 2 to 10 m away; 20 and 60 degrees are the angle limits.
		a.minimumDistance = 2; a.maximumDistance = 10; a.minimumAngle = 20; a.maximumAngle = 60;
		// The span falls linearly from 1 at 0 to 0 at 1, the tangents of -1 matching the slope.
		a.attentionSpan = new AnimationCurve(new Keyframe(0, 1, -1, -1), new Keyframe(1, 0, -1, -1));
		var path = npc.pathSettings;
		path.updatePath = true;
		path.pathPointStart = Child("start", null, Vector3.zero);
		path.pathPointMiddle = Child("middle", null, Vector3.zero);
		path.pathPointEnd = Child("end", null, Vector3.zero);
		path.pathCurve = new GameObject("path").AddComponent<PathCurve>();
		// All three path points start at the origin; with updatePath set they are placed when the
		// walk starts.
		path.pathCurve.points = new[] { path.pathPointStart, path.pathPointMiddle, path.pathPointEnd };
		var ui = Scene.Inactive("dialogue");
		npc.interfaceSettings.windowData = ui.AddComponent<WindowData>();
		npc.interfaceSettings.soundPlayer = ui.AddComponent<kSoundPlayer>();
		// The window and the sound player start disabled, so the tests can see when the character
		// opens them.
		npc.interfaceSettings.windowData.enabled = npc.interfaceSettings.soundPlayer.enabled = false;
		ui.SetActive(true);
		root.SetActive(true);
		return npc;
	}

	[Fact]
	public void CharacterAttendsToTheCameraOrPointerAndWalksThePlayerUpToTalk()
	{
		// At z = 14 the player is beyond the 10 m maximum, so the character ignores it.
		var npc = Character(new Vector3(0, 1, 14), out Camera camera);
		Scene.Service();
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Ignore, npc.attentionSettings.attentionType);
		Assert.Null(npc.lookTarget.parent);

		// Close and in front: full attention, the eyes on the camera at once.
		camera.transform.parent.position = new Vector3(0, 1, 1.5f);
		Engine.Frame();
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Full, npc.attentionSettings.attentionType);
		Assert.Same(camera.transform, npc.lookTarget.parent);

		// Farther: partial attention; stepping back refocuses at once, then after 10 x (1 - 0.5) s the eyes
		// wander, here to the pointer, which is over the tool bar.
		camera.transform.parent.position = new Vector3(0, 1, 6);
		// The pointer is placed over the tool bar before the eyes start to wander.
		Engine.MouseMove(500, 20);
		Engine.Frame();
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Partial, npc.attentionSettings.attentionType);
		// At 6 m, (6 - 2) / (10 - 2) = 0.5 on the span curve gives attention 0.5, which sets the
		// wait to 10 × (1 - 0.5) = 5 s.
		Assert.Equal(0.5f, npc.attentionSettings.attention, 2);
		Assert.Same(camera.transform, npc.lookTarget.parent);
		npc.attentionSettings.lookAtVirtualMousePosition = true;
		// 145 frames is just under 5 s at 30 frames per second, so the eyes stay on the camera; 10
		// more frames pass the switch.
		Engine.Frame(145);
		Assert.Same(camera.transform, npc.lookTarget.parent);
		Engine.Frame(10);
		Assert.Same(camera.transform, npc.lookTarget.parent.parent);
		Ray pointer = camera.ScreenPointToRay(Input.mousePosition);
		// A near-zero cross product means the look target lies on the pointer's ray.
		Assert.True(Vector3.Cross(pointer.direction, npc.lookTarget.position - pointer.origin).magnitude < 0.01f);

		// Out of range: ignored; at the next switch the eyes go to a point of the look-around grid.
		camera.transform.parent.position = new Vector3(0, 1, 14);
		Engine.Frame(160);
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Ignore, npc.attentionSettings.attentionType);
		Assert.StartsWith("randomLookAtObject_", npc.lookTarget.parent.name);

		// The walk: from the player's feet to 2 m in front of the character at walking speed, the camera
		// turning to the eyes; half a second later the dialogue and the sound player open, on the side
		// away from the head as it was seen at the start (on the right).
		camera.transform.parent.position = new Vector3(4, 1, 8);
		// The walk starts with the player off to the side at (4,1,8).
		npc.pathSettings.startInterpolation = true;
		Engine.Frame();
		// The expected walk time is the path length divided by the first-person walk speed.
		float seconds = npc.pathSettings.pathCurve.GetCurveLength() / camera.GetComponent<kCameraFirstPerson>().walkSpeed;
		// The path starts at the player's feet: the body's height of 1 dropped to the ground.
		Assert.True(Vector3.Distance(new Vector3(4, 0, 8), npc.pathSettings.pathPointStart.position) < 0.001f);
		Assert.Equal(2f, npc.pathSettings.pathPointEnd.position.magnitude, 3);
		// Three frames short of the walk's length at 30 frames per second, the walk is still
		// running and the dialogue is still closed.
		Engine.Frame(Mathf.FloorToInt(seconds * 30) - 3);
		Assert.True(npc.pathSettings.autoInterpolation);
		Assert.False(npc.interfaceSettings.windowData.enabled);
		Engine.Frame(6);
		Assert.False(npc.pathSettings.autoInterpolation);
		// The body stands 1 above the end point, and the camera faces the character's eyes.
		Assert.True(Vector3.Distance(npc.pathSettings.pathPointEnd.position + Vector3.up, camera.transform.parent.position) < 0.1f);
		Assert.True(Vector3.Angle(camera.transform.forward, npc.eyeCenter.position - camera.transform.position) < 1);
		// 18 more frames cover the half-second delay before the dialogue and sound player open.
		Engine.Frame(18);
		Assert.True(npc.interfaceSettings.windowData.enabled);
		Assert.True(npc.interfaceSettings.soundPlayer.enabled);
		Assert.Equal(HorizontalAlign.Left, npc.interfaceSettings.windowData.horizontalAlign);
		NoExceptions();
	}

	[Fact]
	public void CharacterIgnoresThoseBehindItAndItsDialogueClosesWhenThePlayerWalksAway()
	{
		// At z = -1.5 the player is behind the character, which faces +z, so it is ignored.
		var npc = Character(new Vector3(0, 1, -1.5f), out Camera camera);
		Scene.Service();
		Engine.Frame();
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Ignore, npc.attentionSettings.attentionType);

		// The dialogue is opened directly, without the walk.
		npc.interfaceSettings.show = true;
		Engine.Frame();
		Assert.True(npc.interfaceSettings.windowData.enabled && npc.interfaceSettings.IsShown());
		// At 8 m, within the 10 m maximum, the dialogue stays open.
		camera.transform.parent.position = new Vector3(0, 1, 8);
		Engine.Frame(30);
		Assert.True(npc.interfaceSettings.windowData.enabled);
		// At 12 m, past the maximum, the dialogue closes and both the window and the sound player
		// are disabled.
		camera.transform.parent.position = new Vector3(0, 1, 12);
		Engine.Frame(30);
		Assert.False(npc.interfaceSettings.IsShown());
		Assert.False(npc.interfaceSettings.windowData.enabled || npc.interfaceSettings.soundPlayer.enabled);
		NoExceptions();
	}

	static T Part<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		// Image parts get a RectTransform before the Image itself; the buttons read their
		// rectTransform.
		if (typeof(T) == typeof(UnityEngine.UI.Image)) go.AddComponent<RectTransform>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Builds a button with both layouts: a base and a dial mesh for 3D, and a cross plus left and
	/// right eye images for 2D; it starts with the normal material.
	/// </summary>
	static VirtualCameraMenuButton Button(string id, Transform panel, Vector3 at, Material normal, Material lit)
	{
		var go = new GameObject(id);
		go.transform.parent = panel;
		go.transform.localPosition = at;
		var button = go.AddComponent<VirtualCameraMenuButton>();
		button.id = id;
		button.absoluteRectTransform = Part<UnityEngine.UI.Image>("cross", go.transform).rectTransform;
		button.leftRectTransform = Part<UnityEngine.UI.Image>("left eye", go.transform).rectTransform;
		button.rightRectTransform = Part<UnityEngine.UI.Image>("right eye", go.transform).rectTransform;
		button.buttonBaseMesh = Part<MeshRenderer>("base", go.transform);
		button.buttonBaseMesh.material = normal;
		button.buttonMaterialDefault = normal;
		button.buttonMaterialHighlight = lit;
		button.dialMesh = Part<MeshRenderer>("dial", go.transform);
		button.dialMesh.material = new Material(Shader.Find("Transparent/Diffuse"));
		return button;
	}

	/// <summary>
	/// Only the sensor's yaw is set; the gaze follows it.
	/// </summary>
	static void Look(float yaw) { k.cameraSensorInterface.GetSensorTransform().rotation = Quaternion.Euler(0, yaw, 0); }

	[Fact]
	public void GazeDwellTriggersMenuButtonsAndTheMenuFollowsTheHead()
	{
		Scene.Camera("Hall", Vector3.zero, Vector3.forward).gameObject.AddComponent<kCameraFixed>();
		var tower = Scene.Camera("Tower", new Vector3(10, 0, 0), new Vector3(10, 0, 1)).gameObject.AddComponent<kCameraFixed>();
		// Switch makes the change to Tower immediate, so the test can catch it on the frame it
		// happens.
		tower.changeMethod = CameraChangeMethod.Switch;
		var root = Scene.Inactive("menu");
		var menu = root.AddComponent<VirtualCameraMenu>();
		var panel = Part<VirtualCameraMenuPanel>("panel", root.transform);
		// The panel is 2 m in front of the menu, which is the distance the gaze angles below are
		// worked from.
		panel.transform.localPosition = new Vector3(0, 0, 2);
		panel.dialButtonDistance = 0.4f;
		var normal = new Material(Shader.Find("Diffuse")) { name = "normal" };
		var lit = new Material(Shader.Find("Diffuse")) { name = "lit" };
		var texts = Button("Texts", panel.transform, Vector3.left, normal, lit);
		var towerButton = Button("Tower", panel.transform, Vector3.right, normal, lit);
		var target = Part<UnityEngine.UI.Image>("centre", panel.transform);
		// The centre image's alpha is 0.25.
		target.color = new Color(1, 1, 1, 0.25f);
		var hud = Part<Transform>("hud", null);
		var arrow = Part<VirtualCameraMenuArrowLookAt>("arrow", hud);
		arrow.arrowImage = arrow.gameObject.AddComponent<UnityEngine.UI.Image>();
		arrow.targetImage = target;
		arrow.virtualCameraMenu = menu;
		root.SetActive(true);
		Scene.Service();
		kGlobals.vr = true;
		Engine.Frame(2);

		// 3D: the meshes show, pushed out to the dial distance (0.4 x the panel's scale); texts are on, so
		// the Texts button is lit.
		float side = 0.4f * Mathf.Sqrt(3);
		Assert.Equal(side, towerButton.transform.position.x, 3);
		Assert.True(towerButton.buttonBaseMesh.gameObject.activeSelf && !towerButton.absoluteRectTransform.gameObject.activeSelf && !towerButton.leftRectTransform.gameObject.activeSelf);
		Assert.Same(lit, texts.buttonBaseMesh.sharedMaterial);
		Assert.Same(normal, towerButton.buttonBaseMesh.sharedMaterial);

		// Gazing at the Texts button fills its dial over 2 s, then switches the texts off.
		float yaw = Mathf.Atan2(side, 2) * Mathf.Rad2Deg;
		// The Texts button sits to the left, so the head turns by -atan2(side, 2), about -19
		// degrees.
		Look(-yaw);
		Engine.Frame(31);
		// After about 1 s of the 2 s dwell, the dial offset is near 0.25; a full dwell fills it to
		// 0.5.
		Assert.Equal(0.25f, texts.dialMesh.material.mainTextureOffset.y, 0.02f);
		Assert.True(kGlobals.texts);
		// At 63 frames the 2 s dwell is complete.
		Engine.Frame(32);
		Assert.False(kGlobals.texts);
		Engine.Frame();
		Assert.Same(normal, texts.buttonBaseMesh.sharedMaterial);

		// Then at the Tower button: the Texts dial empties, and after 2 s the camera switches.
		Look(yaw);
		// As soon as the gaze leaves the Texts button, its dial empties.
		Engine.Frame(2);
		Assert.Equal(0f, texts.dialMesh.material.mainTextureOffset.y);
		Assert.Equal("Hall", k.cameraManager.GetCurrentCameraName());
		// 64 frames later the dwell on the Tower button has passed 2 s and the camera has
		// switched.
		Engine.Frame(62);
		Assert.Equal("Tower", k.cameraManager.GetCurrentCameraName());
		Engine.Frame();
		// The menu moves to the new camera's position.
		Assert.Equal(new Vector3(10, 0, 0), root.transform.position);

		// Turning the head far right, the menu follows to within 30 degrees; the arrow stays hidden.
		Look(90);
		// With the head at 90 degrees, the menu turns to 60, which keeps it within 30 degrees of
		// the head.
		Engine.Frame(90);
		Assert.Equal(60f, root.transform.eulerAngles.y, 1f);
		Assert.Equal(0f, arrow.arrowImage.color.a);

		// Not following, the menu stays when the head turns back, and the arrow points to it.
		hud.parent = tower.transform;
		// The HUD now hangs 1 m in front of the tower camera.
		hud.localPosition = Vector3.forward;
		menu.followY = false;
		Look(-60);
		Engine.Frame(30);
		Assert.Equal(60f, root.transform.eulerAngles.y, 1f);
		// Once the menu is out of view, the arrow shows and points at the centre image.
		Assert.Equal(0.75f, arrow.arrowImage.color.a, 3);
		Assert.True(Vector3.Angle(arrow.transform.forward, target.transform.position - arrow.transform.position) < 0.1f);

		// 2D: the flat images on the two eye halves, each row centred on its own half.
		panel.buttonLayoutMode = VirtualCameraMenuPanelButtonLayoutMode.Layout2D;
		Engine.Frame();
		Assert.True(towerButton.leftRectTransform.gameObject.activeSelf && towerButton.rightRectTransform.gameObject.activeSelf);
		Assert.False(towerButton.buttonBaseMesh.gameObject.activeSelf || towerButton.dialMesh.gameObject.activeSelf);
		// Each row is centred on its own eye half, a quarter of the screen width from the middle,
		// with the buttons 60 pixels to either side.
		Assert.Equal(new Vector2(-60 - Screen.width / 4f, 0), texts.leftRectTransform.anchoredPosition);
		Assert.Equal(new Vector2(60 + Screen.width / 4f, 0), towerButton.rightRectTransform.anchoredPosition);
		NoExceptions();
	}

	[Fact]
	public void LookingAwayBeforeTheDwellEndsOrAtAnInactiveButtonTriggersNothing()
	{
		Scene.Camera("Hall", Vector3.zero, Vector3.forward).gameObject.AddComponent<kCameraFixed>();
		Scene.Camera("Tower", Vector3.one, Vector3.forward).gameObject.AddComponent<kCameraFixed>();
		var root = Scene.Inactive("menu");
		root.AddComponent<VirtualCameraMenu>();
		var panel = Part<VirtualCameraMenuPanel>("panel", root.transform);
		panel.transform.localPosition = new Vector3(0, 0, 2);
		var material = new Material(Shader.Find("Diffuse"));
		var tower = Button("Tower", panel.transform, Vector3.zero, material, material);
		root.SetActive(true);
		Scene.Service();
		kGlobals.vr = true;

		// With the head at yaw 0, the gaze starts on the Tower button at the panel's centre; after
		// 45 frames, which is 1.5 s, the dial is three quarters full.
		Engine.Frame(45);
		Assert.Equal(0.375f, tower.dialMesh.material.mainTextureOffset.y, 0.02f);
		// Two frames of looking away reset the dwell, so the next 45 frames fall short of the 2 s
		// needed again.
		Look(30);
		Engine.Frame(2);
		Look(0);
		Engine.Frame(45);
		Assert.Equal("Hall", k.cameraManager.GetCurrentCameraName());

		// An inactive button triggers nothing even after 3 s of gaze, and its base is drawn at
		// half alpha.
		tower.activeButton = false;
		Engine.Frame(90);
		Assert.Equal("Hall", k.cameraManager.GetCurrentCameraName());
		Assert.Equal(0.5f, tower.buttonBaseMesh.material.color.a);
		NoExceptions();
	}
}
