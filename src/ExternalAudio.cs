using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the clip of this object's AudioSource from a WAV file outside the scene: fileName under the
/// data source's base URL, in the current language's folder when multilanguage is set. While the
/// narration bundle of a new language is awaited (SetWaitBundleLoad(true) before SetWasBundleLoad(true)),
/// loads are put off; RenderPlayer loads the narration once the bundle is in.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Audio/External Audio")]
public class ExternalAudio : MonoBehaviour
{
	public string fileName = string.Empty;
	public bool multilanguage = true;
	public bool loadOnAwake = true;
	public bool playOnAwake;
	public ExternalAudioType type = ExternalAudioType.Audio;
	public bool sound3D;

	private bool waitBundleLoad;
	private bool wasBundleLoad;

	public virtual void Awake()
	{
		if (loadOnAwake) Load(playOnAwake);
	}

	public virtual void SetWaitBundleLoad(bool _waitBundleLoad)
	{
		waitBundleLoad = _waitBundleLoad;
	}

	public virtual void SetWasBundleLoad(bool _wasBundleLoad)
	{
		wasBundleLoad = _wasBundleLoad;
	}

	/// <summary>
	/// The file's path below the data root, e.g. "hu/narration.wav".
	/// </summary>
	public virtual string GetFilePath()
	{
		return multilanguage && !string.IsNullOrEmpty(kGlobals.languageId) ? kGlobals.languageId + "/" + fileName : fileName;
	}

	public virtual string GetFileUrl()
	{
		return k.dataSource != null && !string.IsNullOrEmpty(k.dataSource.GetBaseUrl()) ? k.dataSource.GetFileUrl(GetFilePath()) : GetFilePath();
	}

	public virtual void Load(bool play)
	{
		if (string.IsNullOrEmpty(fileName) || (waitBundleLoad && !wasBundleLoad)) return;
		StartCoroutine(LoadClip(GetFileUrl(), play));
	}

	public virtual IEnumerator LoadClip(string url, bool play)
	{
		byte[] data = null;
		if (url.StartsWith("http://") || url.StartsWith("https://")) {
			System.Threading.Tasks.Task<byte[]> download = new System.Net.Http.HttpClient().GetByteArrayAsync(url);
			while (!download.IsCompleted) yield return null;
			if (download.Status == System.Threading.Tasks.TaskStatus.RanToCompletion) data = download.Result;
		} else {
			string path = url.StartsWith("file://") ? new System.Uri(url).LocalPath : url;
			if (System.IO.File.Exists(path)) data = System.IO.File.ReadAllBytes(path);
		}
		AudioClip clip = data != null ? CreateClip(System.IO.Path.GetFileNameWithoutExtension(fileName), data, sound3D) : null;
		if (clip == null) {
			Debug.LogWarning("ExternalAudio: " + url + " could not be loaded");
			yield break;
		}
		AudioSource audioSource = GetComponent<AudioSource>() ? GetComponent<AudioSource>() : (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		if (play) audioSource.Play();
	}

	/// <summary>
	/// A clip of the samples of a 16-bit PCM WAV file, or null when the data is no such file.
	/// </summary>
	public static AudioClip CreateClip(string clipName, byte[] data, bool sound3D)
	{
		if (data.Length < 12 || System.Text.Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(data, 8, 4) != "WAVE") return null;
		int channels = 0, frequency = 0, bits = 0, dataStart = -1, dataLength = 0;
		for (int chunk = 12; chunk + 8 <= data.Length; ) {
			string id = System.Text.Encoding.ASCII.GetString(data, chunk, 4);
			int size = System.BitConverter.ToInt32(data, chunk + 4);
			if (id == "fmt " && chunk + 24 <= data.Length) {
				channels = System.BitConverter.ToInt16(data, chunk + 10);
				frequency = System.BitConverter.ToInt32(data, chunk + 12);
				bits = System.BitConverter.ToInt16(data, chunk + 22);
			} else if (id == "data") {
				dataStart = chunk + 8;
				dataLength = Mathf.Min(size, data.Length - dataStart);
			}
			chunk += 8 + size + (size & 1);
		}
		if (channels <= 0 || frequency <= 0 || bits != 16 || dataStart < 0) return null;
		float[] samples = new float[dataLength / 2];
		for (int i = 0; i < samples.Length; i++) samples[i] = System.BitConverter.ToInt16(data, dataStart + i * 2) / 32768f;
		int position = 0;
		return AudioClip.Create(clipName, samples.Length / channels, channels, frequency, sound3D, false,
			delegate(float[] buffer) {
				for (int i = 0; i < buffer.Length; i++) buffer[i] = position < samples.Length ? samples[position++] : 0;
			},
			delegate(int newPosition) { position = newPosition * channels; });
	}
}
