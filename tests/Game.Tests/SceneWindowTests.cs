using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The scene windows: image gallery, title banner, picture menu, heart window, race window, colour-logic window.</summary>
public class SceneWindowTests : SceneTest
{
	/// <summary>A scene event that counts its starts.</summary>
	class CountedEvent : TemplateEvent
	{
		public int started;
		public override void StartEventSpecific(object[] @params) { started++; }
	}

	static CountedEvent Event(string name) { return new GameObject(name).AddComponent<CountedEvent>(); }

	static DrawnItem Texture(string name) { return Engine.Drawn.SingleOrDefault(d => d.texture == name); }

	const string GalleryXml = "<data><gallery>"
		+ "<group cim=\"Towers\"><image nolang_file=\"north.png\" cim=\"North tower\" button=\"North\"/><image nolang_file=\"south.png\" cim=\"South tower\" button=\"South\"/></group>"
		+ "<group><image nolang_file=\"gate.png\" cim=\"Gate\" button=\"Gate\"/></group>"
		+ "</gallery></data>";

	static T Gallery<T>(HorizontalAlign align) where T : WindowImages
	{
		var go = Scene.Inactive(typeof(T).Name);
		go.AddComponent<ImageLoader>().images = new Texture[] { new Texture2D(200, 100) { name = "north" }, new Texture2D(100, 100) { name = "south" }, new Texture2D(150, 100) { name = "gate" } };
		var gallery = go.AddComponent<T>();
		gallery.horizontalAlign = align;
		go.SetActive(true);
		return gallery;
	}

	[Fact]
	public void ImageGalleryStepsAndLabelsCrossFadeImagesFollowsIndexMessagesStartsEventsAndHidesInVR()
	{
		var stepped = Gallery<WindowImages>(HorizontalAlign.Left);
		var labeled = Gallery<WindowImagesLabeled>(HorizontalAlign.Right);
		var gateEvent = Event("gate event");
		var handler = stepped.gameObject.AddComponent<WindowImagesEventHandler>();
		handler.groups = new[] { new WindowImageEventHandlerGroupStruct { imageGroupIndex = 1, eventData = new[] { new WindowImageEventHandlerEventStruct { imageIndex = 0, events = new TemplateEvent[] { gateEvent } } } } };
		Scene.Service(xml: GalleryXml);
		Engine.Frame(5);
		Assert.Equal(2, Engine.Drawn.Count(d => d.texture == "north"));
		Assert.Equal(2, Engine.Drawn.Count(d => d.text == "North tower"));
		Assert.Equal(new[] { "North", "South" }, Engine.Drawn.Where(d => d.kind == "Button" && (d.text == "North" || d.text == "South")).OrderBy(d => d.rect.x).Select(d => d.text));
		float wide = stepped.windowRect.width;

		// The step button of the left window: the old image fades out as the new one fades in.
		var forward = Engine.Drawn.Single(d => d.text == "»");
		Engine.Click(forward.rect.center.x, forward.rect.center.y);
		Engine.Frame(20);
		var fadingOut = Engine.Drawn.First(d => d.texture == "north" && d.rect.x < 512);
		var fadingIn = Engine.Drawn.Single(d => d.texture == "south" && d.rect.x < 512);
		Assert.True(fadingOut.color.a > 0f && fadingIn.color.a > 0f && fadingOut.color.a + fadingIn.color.a < 1.01f);
		Engine.Frame(30);
		Assert.Equal(1, stepped.imageIndex);
		Assert.Contains(Engine.Drawn, d => d.text == "South tower" && d.rect.x < 512);
		Assert.True(stepped.windowRect.width < wide);

		// The label button of the right window.
		var south = Engine.Drawn.Single(d => d.text == "South");
		Engine.Click(south.rect.center.x, south.rect.center.y);
		Engine.Frame(50);
		Assert.Equal(1, labeled.imageIndex);
		Assert.Null(Engine.Drawn.FirstOrDefault(d => d.texture == "north"));

		// Index messages; the handler starts the event of the image once it is shown.
		stepped.gameObject.SendMessage("SetIndex", new object[] { 1, 0 });
		labeled.gameObject.SendMessage("SetImageGroupIndex", new object[] { 1 });
		Engine.Frame(2);
		Assert.Equal(2, Engine.Drawn.Count(d => d.texture == "gate"));
		Assert.Equal(1, gateEvent.started);
		stepped.gameObject.SendMessage("SetImageGroupIndex", new object[] { 0 });
		stepped.gameObject.SendMessage("SetImageIndex", new object[] { 1 });
		Engine.Frame(2);
		Assert.NotNull(Engine.Drawn.FirstOrDefault(d => d.texture == "south" && d.rect.x < 512));
		Assert.Equal(1, gateEvent.started);

		kGlobals.vr = true;
		Engine.Frame(2);
		Assert.DoesNotContain(Engine.Drawn, d => (d.texture == "south" || d.texture == "gate") && d.color.a > 0f);
	}

	/// <summary>A scene camera with its controller; the camera manager takes the scene's cameras in this order.</summary>
	static kCameraFixed Cam(string name)
	{
		var go = Scene.Inactive(name);
		go.AddComponent<Camera>();
		var control = go.AddComponent<kCameraFixed>();
		go.SetActive(true);
		return control;
	}

	static bool Seen(DrawnItem item) { return item != null && item.color.a > 0.99f; }

	[Fact]
	public void TitleBannerFadesInWithItsFittedLabelsOnItsCameraWhileTextsAreOn()
	{
		new GameObject("globals").AddComponent<kGlobals>();
		Cam("overview");
		var battle = Cam("battle");
		var go = Scene.Inactive("banner");
		var banner = go.AddComponent<BattleTitle>();
		banner.cameras = new kCameraControl[] { battle };
		banner.titleTexture = new Texture2D(970, 200) { name = "banner" };
		banner.titleLeft = new Title { XMLChildren2 = 0 };
		banner.titleCenter = new Title { XMLChildren2 = 1 };
		banner.titleRight = new Title { XMLChildren2 = 2 };
		go.SetActive(true);
		Scene.Service(xml: "<data><banner><t text=\"Normans\"/><t text=\"Battle of Hastings\"/><t text=\"Saxons\"/></banner></data>");
		Engine.Frame(30);
		Assert.False(Seen(Texture("banner")));

		k.cameraManager.Switch("battle");
		Engine.Frame(100);
		var frame = Texture("banner");
		Assert.True(Seen(frame));
		var labels = new[] { "Normans", "Battle of Hastings", "Saxons" }.Select(t => Engine.Drawn.Single(d => d.text == t)).ToList();
		Assert.True(labels.All(l => Seen(l) && frame.rect.Contains(l.rect.center)));
		Assert.True(labels[0].rect.x < labels[1].rect.x && labels[1].rect.x < labels[2].rect.x);
		float scale = frame.rect.width / 970f;
		Assert.True(labels[0].rect.width <= 160 * scale && labels[1].rect.width <= 410 * scale);
		Assert.True(labels[1].rect.height <= 34 * scale && labels[1].rect.height > 30 * scale && labels[0].rect.height == labels[2].rect.height);

		kGlobals.texts = false;
		Engine.Frame(20);
		Assert.False(Seen(Texture("banner")));
		kGlobals.texts = true;
		Engine.Frame(20);
		Assert.True(Seen(Texture("banner")));

		k.cameraManager.Switch("overview");
		Engine.Frame(20);
		Assert.False(Seen(Texture("banner")));
	}
}
