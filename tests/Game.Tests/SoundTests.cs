/*
 * Drives the sound and particle components by building animations, clips and sources in code,
 * advancing frames and reading isPlaying, pitch, time and emitted counts. Sound makes clips whose
 * length in seconds equals the number given, and Wav writes a minimal PCM file for the tests that
 * load audio from disk. Keyed sounds are checked against AudioManager.soundEnabled and
 * kGlobals.volume, while particles keep emitting with sound off. Most tests end with NoExceptions,
 * which fails on any logged error or exception.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Particles and sound on animation, timeline audio and the external audio switcher.</summary>
public class SoundTests : SceneTest
{
	static AudioSource Sound(string name, float seconds)
	{
		var source = new GameObject(name).AddComponent<AudioSource>();
		// The clip has seconds × 1000 samples at 1000 Hz, mono, so its length in seconds is the
		// given number. For example, Sound("voice", 4) is 4000 samples, which is 4 s.
		source.clip = AudioClip.Create(name, Mathf.RoundToInt(seconds * 1000), 1, 1000, false, false, null, null);
		return source;
	}

	static void NoExceptions() { Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Exception || l.type == LogType.Error); }

	static Animation Clip(GameObject go, string name, float length, params AnimationEvent[] events)
	{
		var clip = new AnimationClip { name = name, length = length };
		foreach (var e in events) clip.AddEvent(e);
		var anim = go.AddComponent<Animation>();
		anim.clip = clip;
		return anim;
	}

	[Fact]
	public void AnimationEventsStartParticlesAndSoundsOnlyWhileSoundIsOn()
	{
		var audio = new GameObject("audio").AddComponent<AudioManager>();
		var fx = Scene.Inactive("fire");
		var anim = Clip(fx, "burst", 3, new AnimationEvent { time = 0.5f, functionName = "DoParticles", floatParameter = 0 },
			new AnimationEvent { time = 1f, functionName = "DoSounds", floatParameter = 0 });
		var player = fx.AddComponent<ParticleAndSoundPlayer>();
		var sparks = new GameObject("sparks").AddComponent<ParticleEmitter>();
		var crackle = Sound("crackle", 5);
		player.Particles = new[] { sparks };
		player.Sounds = new[] { crackle.gameObject };
		fx.SetActive(true);

		// Nothing is emitted before the 0.5 s particle key, and one burst after it. The sound
		// waits for its own 1 s key.
		Engine.Frame(12);
		Assert.Equal(0, sparks.emitted);
		Engine.Frame(6);
		Assert.Equal(1, sparks.emitted);
		Assert.False(crackle.isPlaying);
		Engine.Frame(15);
		Assert.True(crackle.isPlaying);

		// Scrubbing back before the key passes it again.
		anim["burst"].time = 0.2f;
		// Passing the key again emits again, which raises the count to 2.
		Engine.Frame(15);
		Assert.Equal(2, sparks.emitted);

		// With the sound switched off the keyed sound stays silent; the particles do not care.
		crackle.Stop();
		// With soundEnabled false the sound key stays silent, yet the particle key still fires,
		// which makes 3.
		audio.soundEnabled = false;
		anim["burst"].time = 0.2f;
		Engine.Frame(30);
		Assert.Equal(3, sparks.emitted);
		Assert.False(crackle.isPlaying);
		// Zero volume also keeps the sound key silent, and 0.5 lets it play. Each pass starts at
		// 0.9 s, just before the 1 s key.
		kGlobals.volume = 0;
		audio.soundEnabled = true;
		anim.Play();
		anim["burst"].time = 0.9f;
		Engine.Frame(10);
		Assert.False(crackle.isPlaying);
		kGlobals.volume = 0.5f;
		anim["burst"].time = 0.9f;
		Engine.Frame(10);
		Assert.True(crackle.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void KeyedTogglesFireOnEveryChangeAndSoundTogglesWaitForTheSound()
	{
		var audio = new GameObject("audio").AddComponent<AudioManager>();
		// Sound starts off, so the playSound toggle below is held.
		audio.soundEnabled = false;
		var fx = Scene.Inactive("smoke");
		var animator = fx.AddComponent<ParticleAndSoundAnimator>();
		var control = fx.AddComponent<ParticleAndSoundAnimatorControl>();
		var smoke = new GameObject("smoke").AddComponent<ParticleSystem>();
		// Emission starts off, so turning it on is visible.
		smoke.enableEmission = false;
		var hiss = Sound("hiss", 5);
		var door = new GameObject("door");
		var doorAnim = Clip(door, "open", 2);
		doorAnim.playAutomatically = false;
		animator.particleSystems = new[] { smoke };
		animator.sounds = new[] { hiss.gameObject };
		animator.animations = new[] { doorAnim };
		fx.SetActive(true);
		Engine.Frame();

		// The clip keys the toggles: each change runs its action once, in either direction.
		control.emitParticleSystem = true;
		// An index of 0.7 still selects the first system, smoke, which is the only one listed.
		control.emitParticleSystemIndex = 0.7f;
		control.playAnimation = true;
		control.playSound = true;
		Engine.Frame();
		Assert.True(smoke.enableEmission);
		Assert.True(doorAnim.isPlaying);
		// playSound changed while sound was off, so nothing plays yet.
		Assert.False(hiss.isPlaying);
		control.stopParticleSystem = true;
		Engine.Frame();
		Assert.False(smoke.enableEmission);
		// Setting emitParticleSystem back to false is also a change, and it turns emission on
		// again.
		control.emitParticleSystem = false;
		Engine.Frame();
		Assert.True(smoke.enableEmission);

		// A sound toggle changed while the sound was off fires once it is switched on.
		audio.soundEnabled = true;
		// Enabling sound plays the held toggle within two frames.
		Engine.Frame(2);
		Assert.True(hiss.isPlaying);
		control.stopSound = true;
		Engine.Frame();
		Assert.False(hiss.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void TimelineSourcesPlayInTheirWindowsStretchedToThem()
	{
		var go = Scene.Inactive("timeline");
		var anim = Clip(go, "story", 10);
		var timeline = go.AddComponent<AudioTimeManager>();
		timeline.length = 10;
		timeline.referenceAnimation = anim;
		var voice = Sound("voice", 4);
		var bell = Sound("bell", 3);
		// voice fits a 4 s clip into the 2 to 4 s window, so its pitch is 2 and its time is (t −
		// 2) × 2; t = 3 puts it 2 s into the clip. bell has no end, so its 3 s clip sets endTime
		// to 5 + 3 = 8 at pitch 1.
		timeline.data = new[] { new AudioTimeManagerData { audio = voice, startTime = 2, endTime = 4 }, new AudioTimeManagerData { audio = bell, startTime = 5 } };
		go.SetActive(true);
		// The scene's clock source plays on awake.
		go.GetComponent<AudioSource>().Play();

		Engine.Frame(30);
		Assert.False(voice.isPlaying || bell.isPlaying);
		Engine.Frame(45);
		Assert.True(voice.isPlaying);
		Assert.Equal(2f, voice.pitch);
		Assert.Equal((anim["story"].time - 2) * 2, voice.time, 3);
		Engine.Frame(90);
		Assert.True(bell.isPlaying);
		Assert.Equal(1f, bell.pitch);
		Assert.Equal(8f, timeline.data[1].endTime);
		Assert.Equal(anim["story"].time - 5, bell.time, 3);

		// When the clock stops, so do the sources.
		go.GetComponent<AudioSource>().Stop();
		Engine.Frame();
		// Stopping the clock source stops the playing bell.
		Assert.False(bell.isPlaying);
		NoExceptions();
	}

	static byte[] Wav(int samples)
	{
		var stream = new MemoryStream();
		var w = new BinaryWriter(stream);
		w.Write("RIFF".ToCharArray()); w.Write(36 + samples * 2); w.Write("WAVE".ToCharArray());
		w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
		w.Write("data".ToCharArray()); w.Write(samples * 2); w.Write(new byte[samples * 2]);
		return stream.ToArray();
	}

	[Fact]
	public void SwitcherMovesClipsToExternalAudioAndBack()
	{
		Engine.EditMode = true;
		var narration = Sound("narration", 2);
		var music = Sound("music", 1);
		var silent = new GameObject("silent").AddComponent<AudioSource>();
		var switcher = new GameObject("switcher").AddComponent<ExternalAudioSwitcher>();
		switcher.languageId = "en";
		switcher.sounds = new[] { narration, music, silent };
		switcher.switchToExternal = true;
		Engine.Frame();

		var external = narration.GetComponent<ExternalAudio>();
		Assert.Null(narration.clip);
		Assert.Equal("narration.wav", external.fileName);
		// Each moved source gets an ExternalAudio named after its clip plus .wav, marked
		// multilanguage, not loaded or played on awake, and not 3D. A source with no clip gets
		// none.
		Assert.True(external.multilanguage && !external.loadOnAwake && !external.playOnAwake && !external.sound3D);
		Assert.Null(silent.GetComponent<ExternalAudio>());
		switcher.checkData = true;
		Engine.Frame();
		Assert.DoesNotContain(Engine.Log, l => l.message.Contains("narration"));
		// checkData logs only sources that lack clip data, so silent is listed and narration is
		// not.
		Assert.Contains(Engine.Log, l => l.message == "silent.clip == NULL");

		// Back: the clip is read from the language's folder; a missing file keeps the ExternalAudio.
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "en"));
		// Only narration gets a file, placed under dataPath/en for languageId en. Its 16000
		// samples at 8000 Hz give the 2 s asserted below.
		File.WriteAllBytes(Path.Combine(Application.dataPath, "en", "narration.wav"), Wav(16000));
		switcher.switchToInternal = true;
		Engine.Frame();
		Assert.Equal(2f, narration.clip.length);
		Assert.Equal("narration", narration.clip.name);
		Assert.Null(narration.GetComponent<ExternalAudio>());
		// music has no file, so it keeps its ExternalAudio, has no clip and is logged.
		Assert.Null(music.clip);
		Assert.Equal("music.wav", music.GetComponent<ExternalAudio>().fileName);
		Assert.Contains(Engine.Log, l => l.message == "music.clip == NULL!");
		NoExceptions();
	}

	[Fact]
	public void TimelinePlaysOnlyWhileThePlayerShowsItsAnimation()
	{
		var go = Scene.Inactive("timeline");
		var anim = Clip(go, "story", 10);
		var timeline = go.AddComponent<AudioTimeManager>();
		timeline.length = 10;
		timeline.referenceAnimation = anim;
		var voice = Sound("voice", 4);
		// A length of 8 with no start gives a 0 to 8 s window, so the 4 s clip plays at pitch 0.5
		// and endTime becomes 8.
		timeline.data = new[] { new AudioTimeManagerData { audio = voice, length = 8 } };
		var bar = Scene.Inactive("bar");
		var player = bar.AddComponent<kAnimationPlayer>();
		player.animations = new[] { new GameObject("other").AddComponent<Animation>(), anim };
		go.SetActive(true);
		bar.SetActive(true);
		go.GetComponent<AudioSource>().Play();
		timeline.player = player;
		timeline.animationIndex = 1;

		Engine.Frame(10);
		// The timeline follows player index 1, which is anim, so the voice is silent while the
		// player shows index 0.
		Assert.False(voice.isPlaying);
		player.animationIndex = 1;
		Engine.Frame(10);
		Assert.True(voice.isPlaying);
		Assert.Equal(0.5f, voice.pitch);
		Assert.Equal(8f, timeline.data[0].endTime);
	}

	[Fact]
	public void ExternalAudioLoadsItsLanguagesFileOnceTheBundleIsIn()
	{
		Scene.Service();
		string folder = Path.Combine(Application.persistentDataPath, "narrations");
		Directory.CreateDirectory(Path.Combine(folder, "en"));
		File.WriteAllBytes(Path.Combine(folder, "en", "welcome.wav"), Wav(4000));
		// The base URL points at the folder whose en subfolder holds welcome.wav.
		k.dataSource.SetBaseUrl("file://" + folder);
		var go = Scene.Inactive("guide");
		var external = go.AddComponent<ExternalAudio>();
		external.fileName = "welcome.wav";
		external.loadOnAwake = false;
		go.SetActive(true);

		external.SetWaitBundleLoad(true);
		external.Load(true);
		Engine.Frame();
		// While Load is waiting on the bundle, it adds no AudioSource.
		Assert.Null(go.GetComponent<AudioSource>());
		external.SetWasBundleLoad(true);
		external.Load(true);
		Engine.Frame();
		var source = go.GetComponent<AudioSource>();
		// Once the bundle is marked loaded, Load(true) adds a source and plays 4000 samples at
		// 8000 Hz, which is 0.5 s.
		Assert.Equal(0.5f, source.clip.length);
		Assert.True(source.isPlaying);

		external.fileName = "missing.wav";
		external.Load(false);
		Engine.Frame();
		// A missing file logs a warning with its language path and leaves the welcome clip in
		// place.
		Assert.Contains(Engine.Log, l => l.type == LogType.Warning && l.message.Contains("en/missing.wav"));
		Assert.Equal("welcome", source.clip.name);
	}
}
