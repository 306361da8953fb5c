/*
 * Tests for several small scene components. Each test builds game objects, sets the component's
 * public fields while the object is still inactive and activates it. It then advances the engine
 * with Engine.Frame and checks transforms, texture offsets, particle time, GUI insets, opened URLs
 * and lightmap settings. The numbers show that a frame advances time by 1/30 s, so 30 frames make
 * one second. Screen size, platform, edit mode and LightmapSettings are engine-wide state that a
 * test sets before the frames that read it.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The small scene scripts: billboards, scrolling textures, particles, hints, banners, layouts, icons, lightmaps.</summary>
public class SceneHelpersTests : SceneTest
{
	[Fact]
	public void LookAtTheCameraKeepsFacingTheMovingCamera()
	{
		var cam = Scene.Camera("cam", new Vector3(0, 0, -10), Vector3.zero);
		// Fields are assigned before SetActive, so the component already has its target when it
		// starts running.
		var board = Scene.Inactive("board");
		var look = board.AddComponent<LookAtTheCamera>();
		look.targetCam = cam.gameObject;
		board.SetActive(true);
		Engine.Frame(60);
		// After 60 frames (two seconds) the board's forward axis must point at the camera to
		// within one degree.
		Assert.True(Vector3.Angle(board.transform.forward, cam.transform.position - board.transform.position) < 1f);
		cam.transform.position = new Vector3(10, 0, 0);
		Engine.Frame(60);
		// With the camera moved to x=10, the board's forward axis must turn to +X.
		Assert.True(Vector3.Angle(board.transform.forward, Vector3.right) < 1f);
	}

	[Fact]
	public void TexScrollMovesTheTextureOffsetEveryFrame()
	{
		var go = Scene.Inactive("water");
		var material = new Material(Shader.Find("Diffuse"));
		go.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
		var scroll = go.AddComponent<TexScroll>();
		scroll.diffuse = true;
		scroll.addmode = true;
		scroll.offset_U = 0.3f;
		scroll.offset_V = 0f;
		go.SetActive(true);
		// In add mode offset_U is a rate per second: 0.3 × 15 frames × 1/30 s gives 0.15.
		Engine.Frame(15);
		Assert.Equal(0.15f, material.GetTextureOffset("_MainTex").x, 3);
		Engine.Frame(15);
		Assert.Equal(0.3f, material.GetTextureOffset("_MainTex").x, 3);

		// On all materials the offset wraps into [0, 1).
		scroll.all_ID = true;
		scroll.offset_U = 1.5f;
		Engine.Frame(30);
		// One second at 1.5 per second takes the offset from 0.3 to 1.8, which wraps to 0.8.
		Assert.Equal(0.8f, material.GetTextureOffset("_MainTex").x, 3);

		// Out of add mode with no time span (start and end both 0) the offsets are taken per second.
		var riverMaterial = new Material(Shader.Find("Diffuse"));
		var river = Scene.Inactive("river");
		river.AddComponent<MeshRenderer>().sharedMaterials = new[] { riverMaterial };
		river.AddComponent<TexScroll>().diffuse = true;
		river.SetActive(true);
		Engine.Frame(30);
		// The river uses only default fields, and after one second its V offset is 0.1.
		Assert.Equal(0.1f, riverMaterial.GetTextureOffset("_MainTex").y, 3);
	}

	[Fact]
	public void ParticleSystemAnimatorFollowsTheClipAndWarmUpSimulatesAtStart()
	{
		var root = Scene.Inactive("fx");
		var anim = root.AddComponent<Animation>();
		var clip = new AnimationClip { name = "burst", length = 5f };
		anim.clip = clip;
		var child = new GameObject("sparks");
		child.transform.parent = root.transform;
		var particles = child.AddComponent<ParticleSystem>();
		particles.startDelay = 1f;
		particles.duration = 2f;
		var animator = root.AddComponent<ParticleSystemAnimator>();
		animator.anim = anim;
		root.SetActive(true);
		// The system's start delay is cleared on activation, so the animator handles the delay
		// from the clip time.
		Assert.Equal(0f, particles.startDelay);
		Engine.Frame(15);
		Assert.Equal(0f, particles.time);
		Engine.Frame(30);
		// At 45 frames the clip time is 1.5 s; minus the 1 s delay, the particle time is 0.5.
		Assert.Equal(0.5f, particles.time, 1);
		// Paused, the clip is scrubbed: the particles are simulated to the new clip time.
		anim["burst"].speed = 0f;
		Engine.Frame();
		anim["burst"].time = 2.2f;
		Engine.Frame();
		// Scrubbing the clip to 2.2 s simulates the particles to 2.2 − 1 = 1.2.
		Assert.Equal(1.2f, particles.time, 3);
		anim["burst"].speed = 1f;
		Engine.Frame(60);
		// Two more seconds put the clip at 4.2 s, which is past the delay plus the 2 s duration,
		// so the particle time reads 0.
		Assert.Equal(0f, particles.time);

		var smoke = Scene.Inactive("smoke");
		var emitter = smoke.AddComponent<ParticleEmitter>();
		var warmUp = smoke.AddComponent<ParticleWarmUp>();
		warmUp.iterations = 20;
		warmUp.freeze = true;
		smoke.SetActive(true);
		Engine.Frame();
		// Twenty warm-up iterations give 2 s of simulated time, and freeze leaves the emitter
		// disabled.
		Assert.Equal(2f, emitter.simulatedTime, 3);
		Assert.False(emitter.enabled);
	}

	[Fact]
	public void HintEventHandlerPausesAnimationsWhileAHintShows()
	{
		var go = Scene.Inactive("machine");
		var anim = go.AddComponent<Animation>();
		var clip = new AnimationClip { name = "run", length = 2f };
		anim.clip = clip;
		anim["run"].speed = 1.5f;
		var hints = go.AddComponent<HintEventHandler>();
		hints.animations = new[] { anim };
		go.SetActive(true);
		go.SendMessage("OnHintShow", new object[0]);
		Assert.Equal(0f, anim["run"].speed);
		go.SendMessage("OnHintHide", new object[0]);
		// Hiding the hint puts back the speed that was saved when it was shown.
		Assert.Equal(1.5f, anim["run"].speed);
		go.SendMessage("OnHintHide", new object[0]);
		// A second hide with no show between leaves the restored speed of 1.5 unchanged.
		Assert.Equal(1.5f, anim["run"].speed);
	}

	[Fact]
	public void GuiTexturePositionerFitsTheBannerAndOpensItsUrlWhenClicked()
	{
		Engine.ScreenSize = new Vector2(800, 600);
		var cam = Scene.Camera("cam", new Vector3(0, 0, -10), Vector3.zero);
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<GUILayer>();
		var target = Scene.Inactive("links");
		var handler = target.AddComponent<GuiTexturePositionerUrlHandler>();
		handler.urlToOpen = "https://example.org/app";
		handler.urlToOpenPlatforms = new[] { new GuiTexturePositionerUrlHandlerStruct { runTarget = RuntimePlatform.Android, urlToOpen = "market://details" } };
		target.SetActive(true);

		var banner = Scene.Inactive("banner");
		banner.transform.localScale = Vector3.zero;
		banner.AddComponent<GUITexture>();
		var positioner = banner.AddComponent<GuiTexturePositioner>();
		positioner.landscapeStructure.texture = new Texture2D(200, 100);
		positioner.landscapeStructure.maxSizeN = new Vector2(0.5f, 0.5f);
		positioner.portainStructure.texture = new Texture2D(100, 200);
		positioner.portainStructure.maxSizeN = new Vector2(0.5f, 0.5f);
		positioner.updateRealTime = true;
		positioner.callOnGuiTextureEventTarget = target;
		banner.SetActive(true);
		// On 800×600 the landscape 200×100 texture, capped at half the screen (400×300), grows to
		// 400×200, centred at (200, 200).
		Assert.Equal(new Rect(200, 200, 400, 200), banner.GetComponent<GUITexture>().pixelInset);

		Engine.ScreenSize = new Vector2(600, 800);
		Engine.Frame();
		// On 600×800 the portrait 100×200 texture, capped at 300×400, becomes 200×400, centred at
		// (200, 200).
		Assert.Equal(new Rect(200, 200, 200, 400), banner.GetComponent<GUITexture>().pixelInset);

		Engine.Click(300, 400);
		Engine.Frame(3);
		// The click at (300, 400) falls inside the banner. Because the platform is not Android,
		// the default URL opens and a quit is requested.
		Assert.Equal(new[] { "https://example.org/app" }, Engine.OpenedUrls);
		Assert.True(Engine.QuitRequested);
		Engine.Platform = RuntimePlatform.Android;
		// Once the platform is Android, the per-platform entry overrides the default URL.
		Assert.Equal("market://details", handler.GetUrlToOpen());
	}

	[Fact]
	public void HierarchyManagerClonesAndLaysOutACentredGrid()
	{
		var parent = new GameObject("tree");
		var template = new GameObject("monk");
		template.transform.parent = parent.transform;
		var go = Scene.Inactive("hierarchy");
		var manager = go.AddComponent<HierarchyManagerKozepkoriEgyhaz>();
		manager.hierarchy = new[] { new HierarchyDataKozepkoriEgyhaz { referenceObject = template, itemCount = 4, rowCount = 2 } };
		manager.@base = new Vector2[1];
		go.SetActive(true);
		Engine.Frame();
		var clones = manager.hierarchy[0].objects;
		// Clones are named after the template with their index added.
		Assert.Equal(new[] { "monk0", "monk1", "monk2", "monk3" }, clones.Select(c => c.name));
		Assert.False(template.activeSelf);
		Assert.All(clones, c => Assert.Same(parent.transform, c.transform.parent));
		Assert.Equal(new Vector3(-0.5f, -0.5f, 0f), clones[0].transform.localPosition);
		// Four items in two rows make a 2×2 grid with unit spacing, centred on the origin.
		Assert.Equal(new Vector3(0.5f, 0.5f, 0f), clones[3].transform.localPosition);

		var bend = new GameObject("bend");
		bend.transform.localPosition = new Vector3(0, 0, 2f);
		manager.bendTarget = bend;
		manager.bendBase = 1f;
		Engine.Frame();
		// Bending sets z to sin(clamp((x − bendBase + 0.001)·π/2, −π, π)) times the bend target's
		// z. For clone 0 (x = −0.5) that is about −0.707 × 2.
		Assert.Equal(Mathf.Sin(Mathf.Clamp((-0.5f - 1f + 0.001f) * Mathf.PI * 0.5f, -Mathf.PI, Mathf.PI)) * 2f, clones[0].transform.localPosition.z, 4);
	}

	[Fact]
	public void AuschwitzIconSpinsAndFadesOutAndBackIn()
	{
		var icon = GameObject.CreatePrimitive(PrimitiveType.Cube);
		icon.SetActive(false);
		var handler = icon.AddComponent<AuschwitzIconHandler>();
		handler.transparentMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		icon.SetActive(true);
		Engine.Frame(3);
		// Three frames (0.1 s) of spinning give a 10° yaw.
		Assert.Equal(10f, icon.transform.eulerAngles.y, 2);

		icon.SendMessage("SetVisible", new object[] { false });
		Engine.Frame(15);
		Assert.Same(handler.transparentMaterial, icon.GetComponent<Renderer>().material);
		// Half a second into the fade-out, the renderer uses the transparent material at alpha 0.5
		// and the collider is already off.
		Assert.Equal(0.5f, handler.transparentMaterial.color.a, 1);
		Assert.False(icon.GetComponent<Collider>().enabled);
		Engine.Frame(16);
		Assert.False(icon.GetComponent<Renderer>().enabled);
		// After the fade completes, the renderer is hidden and the base material is put back.
		Assert.Same(handler.baseMaterial, icon.GetComponent<Renderer>().material);

		icon.SendMessage("SetVisible", new object[] { true });
		Engine.Frame(31);
		Assert.True(icon.GetComponent<Renderer>().enabled);
		Assert.True(icon.GetComponent<Collider>().enabled);
		// After fading back in, the renderer and collider are enabled again and the fading state
		// returns to None.
		Assert.Equal(IconHandlerFadingState.None, handler.fadingState);
	}

	[Fact]
	public void LightmapSettingsAreStoredInTheEditorAndRestoredInPlay()
	{
		var near = new Texture2D(4, 4) { name = "near" };
		LightmapSettings.lightmaps = new[] { new LightmapData { lightmapNear = near } };
		LightmapSettings.lightmapsMode = LightmapsMode.Directional;
		Engine.EditMode = true;
		var go = new GameObject("lightmaps");
		var data = go.AddComponent<LightmapSettingsData>();
		Engine.Frame();
		// In edit mode one frame captures the current lightmaps and mode and marks the data as
		// initialized.
		Assert.True(data.initialized);

		Engine.EditMode = false;
		LightmapSettings.lightmaps = new LightmapData[0];
		LightmapSettings.lightmapsMode = LightmapsMode.Single;
		var copy = (GameObject)Object.Instantiate(go);
		Engine.Frame();
		Assert.Same(near, LightmapSettings.lightmaps[0].lightmapNear);
		// The clone made in play mode writes the lightmaps and mode captured in edit mode back
		// into LightmapSettings.
		Assert.Equal(LightmapsMode.Directional, LightmapSettings.lightmapsMode);
	}
}
