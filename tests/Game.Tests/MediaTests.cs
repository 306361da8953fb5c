using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Photo versus reconstruction, the slideshow and the video player.</summary>
public class MediaTests : SceneTest
{
	static GUITexture Texture(string name, Transform parent, int width, int height)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localScale = Vector3.zero;
		var guiTexture = go.AddComponent<GUITexture>();
		guiTexture.texture = new Texture2D(width, height) { name = name };
		return guiTexture;
	}

	/// <summary>A scene with two historic photos, each with its thumbnail and its reconstruction camera, and the fade bar.</summary>
	static ReconPhotos Recon(GameObject root, int count = 2)
	{
		var photos = new PhotoData[count];
		for (int i = 0; i < count; i++)
		{
			var cam = new GameObject("recon" + i);
			cam.transform.parent = root.transform;
			photos[i] = new PhotoData { image = Texture("photo" + i, root.transform, 800, 400), thumbnail = Texture("thumb" + i, root.transform, 200, 100), camera = cam.AddComponent<Camera>() };
			cam.AddComponent<kCameraFixed>();
			photos[i].image.enabled = false;
			photos[i].thumbnail.gameObject.AddComponent<ReconPhotosClickHandler>();
		}
		var recon = root.AddComponent<ReconPhotos>();
		recon.photos = photos;
		var bar = Scene.Inactive("bar", root.transform);
		bar.AddComponent<ReconPhotosAlphaSlider>();
		bar.SetActive(true);
		return recon;
	}

	static void NoExceptions() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Exception); }

	static Rect Gui(Rect screen) { return new Rect(screen.x, Screen.height - screen.yMax, screen.width, screen.height); }

	[Fact]
	public void ThumbnailClickShowsThePhotoOnItsCameraAndTheBarFadesItOut()
	{
		Engine.ScreenSize = new Vector2(1000, 600);
		var root = Scene.Inactive("GUI_fenykepek");
		var recon = Recon(root);
		root.SetActive(true);
		Scene.Service();
		Assert.Equal(10f, recon.photos[1].camera.depth);
		recon.SendMessage("EnableReconPhotos");
		Engine.Frame(20);

		// Each photo covers the screen keeping its aspect, centred: 1000 x 500 would leave a gap, so 1200 x 600.
		Assert.Equal(new Rect(-100, 0, 1200, 600), recon.photos[1].image.pixelInset);
		Assert.Equal("recon0", k.cameraManager.GetCurrentCameraName());

		Rect thumb = Gui(recon.photos[1].thumbnail.GetScreenRect());
		Assert.True(thumb.x < 50 && thumb.y > Gui(recon.photos[0].thumbnail.GetScreenRect()).yMax);
		Engine.Click(thumb.center.x, thumb.center.y);
		Engine.Frame(2);
		Assert.True(recon.photos[1].image.enabled);
		Assert.False(recon.photos[0].image.enabled);
		Assert.Equal(0.5f, recon.photos[1].image.color.a);
		Engine.Frame(60);
		Assert.Equal("recon1", k.cameraManager.GetCurrentCameraName());

		// Play: over the 4 s fade the photo goes from half to no alpha, then the bar pauses.
		var bar = Object.FindObjectOfType<ReconPhotosAlphaSlider>();
		Rect button = Engine.Drawn.First(d => d.kind == "Button" && bar.windowRect.Contains(d.rect.center)).rect;
		Engine.Click(button.center.x, button.center.y);
		Engine.Frame(61);
		Assert.True(bar.IsPlaying());
		Assert.Equal(0.25f, recon.photos[1].image.color.a, 2);
		Engine.Click(button.center.x, button.center.y);
		Engine.Frame(30);
		Assert.True(bar.IsPaused());
		Assert.Equal(0.25f, recon.photos[1].image.color.a, 2);
		Engine.Click(button.center.x, button.center.y);
		Engine.Frame(90);
		Assert.True(bar.IsPaused());
		Assert.Equal(0f, recon.photos[1].image.color.a, 2);
		// Played again at its end, the fade starts over.
		Engine.Click(button.center.x, button.center.y);
		Engine.Frame(2);
		Assert.True(bar.IsPlaying());
		Assert.InRange(recon.photos[1].image.color.a, 0.48f, 0.5f);

		// A new screen size lays the photos and thumbnails out again.
		Engine.ScreenSize = new Vector2(600, 1000);
		recon.SendMessage("OnScreenOrientationChanged", new object[0]);
		Assert.Equal(new Rect(-700, 0, 2000, 1000), recon.photos[1].image.pixelInset);
		Assert.Equal(114, recon.photos[1].thumbnail.pixelInset.height);
		NoExceptions();
	}

	[Fact]
	public void ThumbnailsShrinkToFitTheFreeHeightAndHiddenOnesTakeNoClick()
	{
		Engine.ScreenSize = new Vector2(1000, 600);
		var root = Scene.Inactive("GUI_fenykepek");
		var recon = Recon(root, 8);
		root.SetActive(true);
		Scene.Service();
		Engine.Frame();

		// Eight thumbnails of 68 px and their gaps of 12 px overflow the free height: n thumbnails and n + 1 gaps fit.
		int free = Mathf.FloorToInt(600 - k.controlBar.GetRect().height - k.toolBar.GetRect().height);
		Assert.True(free < 8 * 80);
		Assert.Equal(Mathf.FloorToInt(free / 8f - 12 - 12 / 8f), recon.thumbnailHeight);
		Assert.Equal(recon.thumbnailHeight, recon.photos[7].thumbnail.pixelInset.height);

		// Before the photos are enabled their thumbnails are hidden and a click there selects nothing.
		Rect thumb = Gui(recon.photos[2].thumbnail.GetScreenRect());
		Engine.Click(thumb.center.x, thumb.center.y);
		Engine.Frame(2);
		Assert.Equal(0, recon.activeIndex);
		Assert.False(recon.photos[2].image.enabled);

		recon.EnableReconPhotos();
		Engine.Frame(10);
		recon.DisableReconPhotos();
		Engine.Frame(10);
		Assert.DoesNotContain(recon.photos, p => p.image.enabled || p.thumbnail.enabled);
		Assert.False(Object.FindObjectOfType<ReconPhotosAlphaSlider>().enabled);
		NoExceptions();
	}

	static SlideshowImageData Slide(string name, int width, int height, Transform captionParent)
	{
		var quad = new GameObject(name);
		var material = new Material(Shader.Find("Transparent/Diffuse")) { name = name, mainTexture = new Texture2D(width, height) };
		quad.AddComponent<MeshRenderer>().material = material;
		return new SlideshowImageData { renderer = quad.GetComponent<Renderer>(), material = material, depth = 10, text2D = new GameObject(name + " caption") { transform = { parent = captionParent } }.AddComponent<kText2D>() };
	}

	[Fact]
	public void SlidesFillTheViewPanZoomLeanAndCrossFadeWithTheirCaptions()
	{
		var root = Scene.Inactive("slideshow");
		var cam = Scene.Camera("slides", Vector3.zero, Vector3.forward);
		cam.fieldOfView = 60;
		var control = cam.gameObject.AddComponent<kCameraFixed>();
		var show = root.AddComponent<SlideshowManager>();
		show.slideshowCamera = control;
		show.imageData = new[] { Slide("castle", 1600, 800, root.transform), Slide("tower", 1000, 1000, root.transform) };
		show.movementData = new[] { new SlideshowMovementData { index = 0, anchorFrom = TextAnchor.UpperLeft, anchorTo = TextAnchor.LowerRight, magnitude = 0.1f, zoom = 0.2f } };
		show.slideDuration = 2;
		show.transitionDuration = 1;
		root.SetActive(true);
		Scene.Service();
		Engine.Frame(30 - Time.frameCount);

		// A quarter of the way through its 4 s on screen: the castle's height fills the view at depth 10
		// times its zoomed size (0.8 - 0.1 + 0.2 / 4), its width twice that; it has panned a quarter of the
		// way from the upper left to the lower right anchor and leans halfway towards the camera.
		Transform castle = show.imageData[0].renderer.transform;
		float height = 2 * Mathf.Tan(30 * Mathf.Deg2Rad) * 10;
		Assert.Equal(height * 0.75f, castle.localScale.y, 0.05f);
		Assert.Equal(castle.localScale.y * 2, castle.localScale.x, 3);
		float panX = kScreen.rect.width / (float)kScreen.rect.height * 2 * 0.1f;
		Assert.Equal(-panX / 2, castle.localPosition.x, 2);
		Assert.Equal(0.05f, castle.localPosition.y, 2);
		Assert.Equal(10f, castle.localPosition.z, 3);
		Vector3 leanPoint = Vector3.Lerp(Vector3.forward * 10, castle.position, 0.5f);
		Assert.True(Vector3.Angle(castle.forward, leanPoint) < 0.5f && Vector3.Angle(castle.forward, Vector3.forward) > 0.1f);
		Assert.False(show.imageData[1].renderer.gameObject.activeSelf);

		// At 2 s the castle cross-fades into the tower over 1 s; the tower's caption rises in the second half.
		Engine.Frame(42);
		Assert.Equal(0.4f, show.imageData[1].material.color.a, 0.05f);
		Assert.Equal(0.6f, show.imageData[0].material.color.a, 0.05f);
		Assert.Equal(0f, show.imageData[1].text2D.textColor.a);
		Assert.Equal((show.imageData[0].material.color.a - 0.5f) * 2, show.imageData[0].text2D.textColor.a, 0.001f);
		Engine.Frame(11);
		Assert.Equal(0f, show.imageData[0].text2D.textColor.a);
		Assert.Equal(0.55f, show.imageData[1].text2D.textColor.a, 0.1f);
		Engine.Frame(10);
		Assert.Equal(1, show.currentIndex);
		Assert.Equal(1f, show.imageData[1].text2D.textColor.a);
		Assert.False(show.imageData[0].renderer.gameObject.activeSelf);
		Assert.Equal(show.imageData[1].renderer.transform.localScale.y, show.imageData[1].renderer.transform.localScale.x, 3);
		NoExceptions();
	}

	[Fact]
	public void VideoWindowShowsTheMovieItsBarPlaysSeeksAndHidesAndADoubleClickMaximises()
	{
		Scene.Service();
		var video = Scene.Inactive("video");
		video.AddComponent<MeshRenderer>();
		var movie = video.AddComponent<MoviePlayer>();
		movie.movie.demux.videoStreamInfo.lengthSeconds = 70;
		video.SetActive(true);
		var go = Scene.Inactive("video window");
		go.AddComponent<VideoPlayerWindow>().videoGameObject = video;
		var bar = go.AddComponent<VideoPlayerBar>();
		go.SetActive(true);
		var window = go.GetComponent<VideoPlayerWindow>();
		Engine.MouseMove(0, 0);
		Engine.Frame(10);

		// The 16:9 frame buffer at half the screen width; the bar under it: play, time, length, slider.
		var picture = Engine.Drawn.Single(d => d.texture == "video framebuffer");
		Assert.Equal(new Vector2(512, 288), picture.rect.size);
		Assert.False(bar.enabled);
		Assert.Contains(Engine.Drawn, d => d.kind == "Label" && d.text == "1:10");
		Rect play = Engine.Drawn.First(d => d.kind == "Button" && picture.rect.Contains(d.rect.center)).rect;
		Engine.Click(play.center.x, play.center.y);
		Engine.Frame(47);
		Assert.True(movie.play);
		Assert.True(bar.IsPlaying());
		Assert.Contains(Engine.Drawn, d => d.kind == "Label" && d.text == "0:01");

		// The slider seeks: its far right is the movie's end.
		Rect slider = Engine.Drawn.Single(d => d.kind == "HorizontalSlider").rect;
		Engine.Click(slider.xMax - 1, slider.center.y);
		Engine.Frame(2);
		Assert.True(movie.videoTime > 69);

		// Away from the window the bar hides after its 2 s uptime; hovering brings it back.
		Engine.MouseMove(1000, 700);
		Engine.Frame(55);
		Assert.Contains(Engine.Drawn, d => d.kind == "HorizontalSlider");
		Engine.Frame(10);
		Assert.DoesNotContain(Engine.Drawn, d => d.kind == "HorizontalSlider");
		Engine.MouseMove(picture.rect.center.x, picture.rect.center.y);
		Engine.Frame();
		Assert.Contains(Engine.Drawn, d => d.kind == "HorizontalSlider");

		// A double click grows the window to the screen over about a second, without its bar meanwhile.
		Engine.Click(picture.rect.center.x, picture.rect.center.y);
		Engine.Click(picture.rect.center.x, picture.rect.center.y);
		Engine.Frame(8);
		Assert.DoesNotContain(Engine.Drawn, d => d.kind == "HorizontalSlider");
		Assert.InRange(window.windowRect.width, 600, 1000);
		Engine.Frame(40);
		Assert.Equal(kScreen.rect.width, window.windowRect.width);
		Assert.Contains(Engine.Drawn, d => d.kind == "HorizontalSlider");
		NoExceptions();
	}

	[Fact]
	public void WithoutLoopTheShowStopsOnItsLastSlideAndAFadeRunsToItsEnd()
	{
		var cam = Scene.Camera("slides", Vector3.zero, Vector3.forward).gameObject.AddComponent<kCameraFixed>();
		var root = Scene.Inactive("slideshow");
		var show = root.AddComponent<SlideshowManager>();
		show.slideshowCamera = cam;
		show.imageData = new[] { Slide("a", 100, 100, root.transform), Slide("b", 100, 100, root.transform) };
		show.slideDuration = 1;
		show.transitionDuration = 1;
		show.loop = false;
		root.SetActive(true);
		Engine.Frame(45);
		Assert.True(show.transitionData.active);
		show.ShowSlide(0);
		Assert.Equal(1, show.transitionData.indexTo);
		Engine.Frame(30);
		Assert.Equal(1, show.currentIndex);
		Engine.Frame(150);
		Assert.Equal(1, show.currentIndex);
		Assert.False(show.transitionData.active);
		Assert.Equal(1f, show.imageData[1].material.color.a);
		NoExceptions();
	}

	[Fact]
	public void AtTheMoviesEndTheBarShowsPausedPlayStartsOverAndClosingStops()
	{
		Scene.Service();
		var video = Scene.Inactive("video");
		video.AddComponent<MeshRenderer>();
		var movie = video.AddComponent<MoviePlayer>();
		movie.movie.demux.videoStreamInfo.lengthSeconds = 1;
		movie.play = true;
		video.SetActive(true);
		var go = Scene.Inactive("video window");
		go.AddComponent<VideoPlayerWindow>().videoGameObject = video;
		var bar = go.AddComponent<VideoPlayerBar>();
		go.SetActive(true);
		Engine.Frame(10);
		Assert.True(bar.IsPlaying());
		Engine.Frame(30);
		Assert.True(bar.IsPaused());
		Assert.Equal(1f, movie.videoTime);

		Engine.MouseMove(512, 384);
		Engine.Frame();
		Rect picture = Engine.Drawn.Single(d => d.texture == "video framebuffer").rect;
		Rect play = Engine.Drawn.First(d => d.kind == "Button" && picture.Contains(d.rect.center)).rect;
		Engine.Click(play.center.x, play.center.y);
		Engine.Frame(2);
		Assert.True(movie.play);
		Assert.InRange(movie.videoTime, 0f, 0.1f);
		go.GetComponent<VideoPlayerWindow>().enabled = false;
		Assert.False(movie.play);
		NoExceptions();
	}
}
