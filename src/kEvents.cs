using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message hub: each Do... sends its message to the active objects of the scene that implement it
/// and to the registered receivers, each object once, with the object[] layout that the handlers read.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Events")]
public class kEvents : kAsset
{
	private class Receiver
	{
		public GameObject target;
		public MessageSendingMethod method;
		public bool sendOnce;
	}

	private List<Receiver> receivers = new List<Receiver>();

	/// <summary>Registers an object for every message; with sendOnce it is dropped after its first one.</summary>
	public virtual void AddToReceivers(GameObject target, MessageSendingMethod method, bool sendOnce)
	{
		Receiver receiver = new Receiver();
		receiver.target = target;
		receiver.method = method;
		receiver.sendOnce = sendOnce;
		receivers.Add(receiver);
	}

	public virtual void SendEvent(string message, object[] @params)
	{
		HashSet<GameObject> reached = new HashSet<GameObject>();
		foreach (Receiver receiver in receivers.ToArray())
		{
			if (!receiver.target) { receivers.Remove(receiver); continue; }
			if (receiver.method == MessageSendingMethod.Broadcast)
				foreach (Transform child in receiver.target.GetComponentsInChildren<Transform>()) reached.Add(child.gameObject);
			else reached.Add(receiver.target);
			if (receiver.sendOnce) receivers.Remove(receiver);
		}
		foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject))) reached.Add(go);
		foreach (GameObject go in reached)
			if (go) go.SendMessage(message, @params, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void DoReady()
	{
		SendEvent("OnReady", new object[0]);
	}

	public virtual void DoCustomEvent(string eventName, object[] @params)
	{
		SendEvent(eventName, @params);
	}

	public virtual void DoScreenResize(VirtualScreenRect rect, int width, int height, bool ratioChanged)
	{
		SendEvent("OnScreenResize", new object[] { rect, width, height, ratioChanged });
	}

	public virtual void DoScreenOrientationChanged(ScreenOrientation from, ScreenOrientation to)
	{
		SendEvent("OnScreenOrientationChanged", new object[] { from, to });
	}

	public virtual void DoScreenshot(Texture2D screenshot)
	{
		SendEvent("OnScreenshot", new object[] { screenshot });
	}

	public virtual void DoClickedAnywhere(ClickPosition position, ClickedButton button)
	{
		SendEvent("OnClickedAnywhere", new object[] { position, button });
	}

	public virtual void DoPointerMoved()
	{
		SendEvent("OnPointerMoved", new object[0]);
	}

	public virtual void DoLongClicked(ClickPosition position)
	{
		SendEvent("OnLongClicked", new object[] { position });
	}

	public virtual void DoDoubleClicked(ClickPosition position)
	{
		SendEvent("OnDoubleClicked", new object[] { position });
	}

	public virtual void DoSkinChanged()
	{
		SendEvent("OnSkinChanged", new object[0]);
	}

	public virtual void DoWindowHide(kCustomWindow window)
	{
		SendEvent("OnWindowHide", new object[] { window });
	}

	public virtual void DoWindowDialogClosed(string windowId)
	{
		SendEvent("OnWindowDialogClosed", new object[] { windowId });
	}

	/// <summary>A message for the page that embeds the player, handed to the player's external communication.</summary>
	public virtual void DoSendJsonMsgToTelriLia(string json)
	{
		SendEvent("OnSendJsonMsgToTelriLia", new object[] { json });
	}

	/// <summary>The joystick drives the camera it is attached to: only that object gets the move and turn.</summary>
	public virtual void DoJoystickMoveTurn(GameObject cameraObject, float move, float turn)
	{
		if (cameraObject) cameraObject.SendMessage("OnJoystickMoveTurn", new object[] { move, turn }, SendMessageOptions.DontRequireReceiver);
	}
}
