using UnityEngine;

/// <summary>
/// Makes the collider of its object clickable: a left click whose ray through the current camera hits
/// this object first sends each of onClickEvents (DoSendMessage). Other views (the corner camera)
/// send them the same way for clicks made through their own camera.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/ColliderClickHandler")]
public class ColliderClickHandler : MonoBehaviour
{
	public ColliderClickHandlerMessageData[] onClickEvents = new ColliderClickHandlerMessageData[0];

	private CommonClickHandler commonClickHandler = new CommonClickHandler();

	public virtual void Update()
	{
		commonClickHandler.Update();
		if (commonClickHandler.leftButton.click && IsHitThroughCurrentCamera())
		{
			for (int i = 0; i < onClickEvents.Length; i++) DoSendMessage(onClickEvents[i]);
		}
		commonClickHandler.Reset();
	}

	public virtual bool IsHitThroughCurrentCamera()
	{
		kCameraControl current = k.cameraManager ? k.cameraManager.GetCurrentCamera() : null;
		Camera camera = current ? current.GetComponent<Camera>() : null;
		if (!camera) return false;
		RaycastHit hit;
		return Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, camera.cullingMask)
			&& hit.collider && hit.collider.gameObject == gameObject;
	}

	/// <summary>Sends data.functionName to data.@object with the object parameters, then the number parameters, as object[].</summary>
	public virtual void DoSendMessage(ColliderClickHandlerMessageData data)
	{
		if (data == null || !data.@object || string.IsNullOrEmpty(data.functionName)) return;
		System.Collections.Generic.List<object> parameters = new System.Collections.Generic.List<object>(data.gameObjectParameters ?? new GameObject[0]);
		if (data.intParameters != null) foreach (int value in data.intParameters) parameters.Add(value);
		data.@object.SendMessage(data.functionName, parameters.ToArray(), SendMessageOptions.DontRequireReceiver);
	}
}
