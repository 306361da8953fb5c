using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches the scene's sounds on and off. Objects registered with AddSetSoundEnabledCallback get
/// SetSoundsEnabled(object[]{bool}) at once and again in the frame the sound is switched. The sound is on
/// while soundEnabled is set and the global volume is above zero.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Audio/Audio Manager")]
public class AudioManager : MonoBehaviour
{
	public bool soundEnabled = true;

	private List<GameObject> callbackObjects = new List<GameObject>();
	private bool lastSoundOn;
	private bool notified;

	public virtual bool IsSoundOn()
	{
		return soundEnabled && kGlobals.volume > 0;
	}

	public virtual void AddSetSoundEnabledCallback(GameObject callbackObject)
	{
		if (callbackObject == null) return;
		if (!callbackObjects.Contains(callbackObject)) callbackObjects.Add(callbackObject);
		callbackObject.SendMessage("SetSoundsEnabled", new object[] { IsSoundOn() }, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Update()
	{
		UpdateSoundState();
	}

	/// <summary>
	/// Tells every registered object that still exists when the sound has been switched.
	/// </summary>
	public virtual void UpdateSoundState()
	{
		bool soundOn = IsSoundOn();
		if (notified && soundOn == lastSoundOn) return;
		lastSoundOn = soundOn;
		notified = true;
		callbackObjects.RemoveAll(callbackObject => !callbackObject);
		foreach (GameObject callbackObject in callbackObjects.ToArray()) {
			callbackObject.SendMessage("SetSoundsEnabled", new object[] { soundOn }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
