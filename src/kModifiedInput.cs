using UnityEngine;

/// <summary>
/// A component that reads the input of the frame against the input of the frame before: StoreOldAxes
/// keeps the pointer and axes as they were, StoreNewAxes as they are now.
/// </summary>
[System.Serializable]
public class kModifiedInput : kAsset
{
	[System.NonSerialized]
	public Vector3 oldMousePosition;
	[System.NonSerialized]
	public Vector3 newMousePosition;
	[System.NonSerialized]
	public Vector2 oldAxes;
	[System.NonSerialized]
	public Vector2 newAxes;

	public virtual void StoreOldAxes()
	{
		oldMousePosition = Input.mousePosition;
		oldAxes = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
	}

	public virtual void StoreNewAxes()
	{
		newMousePosition = Input.mousePosition;
		newAxes = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
	}
}
