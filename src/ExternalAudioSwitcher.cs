/*
 * Editor tool that moves a set of AudioSources between clips embedded in the scene and
 * ExternalAudio components that name files on disk. Inspector bools act as one-shot buttons: when
 * a flag is set, Update runs SwitchToExternal, SwitchToInternal or CheckData in that order and
 * clears the flag. ExecuteInEditMode lets this run outside play.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class ExternalAudioSwitcher : MonoBehaviour
{
	public bool checkData;

	/// <summary>
	/// Folder under Application.dataPath from which SwitchToInternal loads the files.
	/// </summary>
	public string languageId;

	public bool switchToExternal;

	public bool switchToInternal;

	public AudioSource[] sounds;

	public ExternalAudioSwitcher()
	{
		languageId = string.Empty;
		sounds = new AudioSource[0];
	}

	public virtual void Start()
	{
	}

	public virtual void CheckData()
	{
		int index = 0;
		ExternalAudio externalAudio = null;
		while (index < sounds.Length)
		{
			externalAudio = sounds[index].gameObject.GetComponent(typeof(ExternalAudio)) ? ((ExternalAudio)sounds[index].gameObject.GetComponent(typeof(ExternalAudio))) : null;
			// A source counts as filled when it has a clip or an ExternalAudio with a non-empty
			// fileName; otherwise only its name is logged.
			if (sounds[index].clip == null && (!externalAudio || externalAudio.fileName == string.Empty))
			{
				Debug.Log(RuntimeServices.op_Addition(sounds[index].name, ".clip == NULL"));
			}
			index++;
		}
	}

	public virtual AudioClip GetClipFromExternalPath(string path)
	{
		string file = System.IO.Path.Combine(Application.dataPath, languageId, path);
		// A missing file yields null. The clip is named after the file without its extension, so
		// "hello.wav" restores the name "hello" that GetExternalAudioFilename started from.
		return System.IO.File.Exists(file) ? ExternalAudio.CreateClip(System.IO.Path.GetFileNameWithoutExtension(path), System.IO.File.ReadAllBytes(file), false) : null;
	}

	public virtual string GetExternalAudioFilename(AudioSource audioSource)
	{
		return audioSource.clip.name + ".wav";
	}

	public virtual void SwitchToExternal()
	{
		int index = 0;
		ExternalAudio externalAudio = null;
		while (index < sounds.Length)
		{
			if (sounds[index].clip != null)
			{
				externalAudio = sounds[index].gameObject.GetComponent(typeof(ExternalAudio)) ? ((ExternalAudio)sounds[index].gameObject.GetComponent(typeof(ExternalAudio))) : null;
				if (!externalAudio)
				{
					externalAudio = ((ExternalAudio)sounds[index].gameObject.AddComponent(typeof(ExternalAudio)));
				}
				externalAudio.fileName = GetExternalAudioFilename(sounds[index]);
				externalAudio.multilanguage = true;
				externalAudio.loadOnAwake = false;
				externalAudio.playOnAwake = false;
				externalAudio.type = ExternalAudioType.Audio;
				externalAudio.sound3D = false;
				// The clip is dropped only after the file name is recorded; bringing it back needs
				// that .wav under the language folder.
				sounds[index].clip = null;
			}
			index++;
		}
	}

	public virtual void SwitchToInternal()
	{
		int index = 0;
		ExternalAudio externalAudio = null;
		while (index < sounds.Length)
		{
			externalAudio = sounds[index].gameObject.GetComponent(typeof(ExternalAudio)) ? ((ExternalAudio)sounds[index].gameObject.GetComponent(typeof(ExternalAudio))) : null;
			if (externalAudio && externalAudio.fileName != string.Empty)
			{
				sounds[index].clip = GetClipFromExternalPath(externalAudio.fileName);
				if (sounds[index].clip != null)
				{
					// DestroyImmediate is used because this runs in edit mode. The component is
					// removed only when loading succeeded, so a failed source keeps its file name
					// for another try.
					UnityEngine.Object.DestroyImmediate(externalAudio);
				}
				else
				{
					Debug.Log(RuntimeServices.op_Addition(sounds[index].name, ".clip == NULL!"));
				}
			}
			index++;
		}
	}

	public virtual void Update()
	{
		// If both switch flags are set in one frame, sources go external first and are then
		// reloaded from disk.
		if (switchToExternal)
		{
			SwitchToExternal();
			switchToExternal = false;
		}
		if (switchToInternal)
		{
			SwitchToInternal();
			switchToInternal = false;
		}
		if (checkData)
		{
			CheckData();
			checkData = false;
		}
	}

	public void Main()
	{
	}
}
