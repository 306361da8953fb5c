using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The talking character and the gaze camera menu.</summary>
public class CharacterTests : SceneTest
{
	static Transform Child(string name, Transform parent, Vector3 position)
	{
		var t = new GameObject(name).transform;
		t.parent = parent;
		t.position = position;
		return t;
	}

	static void NoExceptions() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Exception || l.type == LogType.Error); }

	/// <summary>A character at the origin facing +z with its path and dialogue, and the walking player at a place.</summary>
	static NonPlayerCharacterController Character(Vector3 player, out Camera camera)
	{
		var ground = new GameObject("ground");
		ground.transform.position = new Vector3(0, -0.05f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(100, 0.1f, 100);
		var body = Scene.Inactive("player");
		body.transform.position = player;
		body.AddComponent<CharacterController>();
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
		a.minimumDistance = 2; a.maximumDistance = 10; a.minimumAngle = 20; a.maximumAngle = 60;
		a.attentionSpan = new AnimationCurve(new Keyframe(0, 1, -1, -1), new Keyframe(1, 0, -1, -1));
		var path = npc.pathSettings;
		path.updatePath = true;
		path.pathPointStart = Child("start", null, Vector3.zero);
		path.pathPointMiddle = Child("middle", null, Vector3.zero);
		path.pathPointEnd = Child("end", null, Vector3.zero);
		path.pathCurve = new GameObject("path").AddComponent<PathCurve>();
		path.pathCurve.points = new[] { path.pathPointStart, path.pathPointMiddle, path.pathPointEnd };
		var ui = Scene.Inactive("dialogue");
		npc.interfaceSettings.windowData = ui.AddComponent<WindowData>();
		npc.interfaceSettings.soundPlayer = ui.AddComponent<kSoundPlayer>();
		npc.interfaceSettings.windowData.enabled = npc.interfaceSettings.soundPlayer.enabled = false;
		ui.SetActive(true);
		root.SetActive(true);
		return npc;
	}

	[Fact]
	public void CharacterAttendsToTheCameraOrPointerAndWalksThePlayerUpToTalk()
	{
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
		Engine.MouseMove(500, 20);
		Engine.Frame();
		Assert.Equal(NonPlayerCharacterControllerAttentionType.Partial, npc.attentionSettings.attentionType);
		Assert.Equal(0.5f, npc.attentionSettings.attention, 2);
		Assert.Same(camera.transform, npc.lookTarget.parent);
		npc.attentionSettings.lookAtVirtualMousePosition = true;
		Engine.Frame(145);
		Assert.Same(camera.transform, npc.lookTarget.parent);
		Engine.Frame(10);
		Assert.Same(camera.transform, npc.lookTarget.parent.parent);
		Ray pointer = camera.ScreenPointToRay(Input.mousePosition);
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
		npc.pathSettings.startInterpolation = true;
		Engine.Frame();
		float seconds = npc.pathSettings.pathCurve.GetCurveLength() / camera.GetComponent<kCameraFirstPerson>().walkSpeed;
		Assert.True(Vector3.Distance(new Vector3(4, 0, 8), npc.pathSettings.pathPointStart.position) < 0.001f);
		Assert.Equal(2f, npc.pathSettings.pathPointEnd.position.magnitude, 3);
		Engine.Frame(Mathf.FloorToInt(seconds * 30) - 3);
		Assert.True(npc.pathSettings.autoInterpolation);
		Assert.False(npc.interfaceSettings.windowData.enabled);
		Engine.Frame(6);
		Assert.False(npc.pathSettings.autoInterpolation);
		Assert.True(Vector3.Distance(npc.pathSettings.pathPointEnd.position + Vector3.up, camera.transform.parent.position) < 0.1f);
		Assert.True(Vector3.Angle(camera.transform.forward, npc.eyeCenter.position - camera.transform.position) < 1);
		Engine.Frame(18);
		Assert.True(npc.interfaceSettings.windowData.enabled);
		Assert.True(npc.interfaceSettings.soundPlayer.enabled);
		Assert.Equal(HorizontalAlign.Left, npc.interfaceSettings.windowData.horizontalAlign);
		NoExceptions();
	}
}
