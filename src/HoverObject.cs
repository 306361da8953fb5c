/*
 * Moves an object smoothly toward an offset position while it is hovered and back to its start
 * otherwise. In the editor it adds a ColliderClickHandler that sends DoHover with this object to
 * the HoverObjectManager. The manager calls DoHover(bool), which only sets desiredPosition, and
 * Update eases the world position toward that target each frame.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class HoverObject : MonoBehaviour
{
	public float speed = 1f;
	public Distances distances = new Distances();
	
	private Vector3 originalPosition;
	private Vector3 desiredPosition;
	private ColliderClickHandler colliderClickHandler;
	private Vector3 tempPos;
	public float distanceThreshold = 0.001f;
	
	public virtual void  Awake()
	{
		colliderClickHandler = (ColliderClickHandler)gameObject.GetComponent(typeof(ColliderClickHandler));
		
		if (Application.isPlaying) {
			// The start position is taken once in play mode, and all offsets are relative to it in
			// world space.
			originalPosition = transform.position;
			desiredPosition = transform.position;
		} else {
			if (colliderClickHandler == null) {
				colliderClickHandler = (ColliderClickHandler)gameObject.AddComponent(typeof(ColliderClickHandler));
				
				ColliderClickHandlerMessageData hoverMessage = new ColliderClickHandlerMessageData();
				hoverMessage.@object = ((HoverObjectManager)FindObjectOfType(typeof(HoverObjectManager))).gameObject;
				hoverMessage.functionName = "DoHover";
				hoverMessage.gameObjectParameters = ((GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), hoverMessage.gameObjectParameters, new GameObject[]{gameObject}));
				colliderClickHandler.onClickEvents = ((ColliderClickHandlerMessageData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(ColliderClickHandlerMessageData), colliderClickHandler.onClickEvents, new ColliderClickHandlerMessageData[]{hoverMessage}));
			}
		}
	}
	
	public virtual void  Update()
	{
		if (Application.isPlaying) {
			if (desiredPosition != transform.position) {
				// Each frame covers deltaTime times speed of the remaining distance, e.g. 0.02 at
				// speed 1 and 50 fps. Once within distanceThreshold, the position snaps to the
				// target.
				if (Vector3.Distance(desiredPosition, transform.position) <= distanceThreshold) {
					transform.position = desiredPosition;
				} else {
					tempPos = transform.position;
					tempPos.x = Mathf.Lerp(transform.position.x, desiredPosition.x, Time.deltaTime * speed);
					tempPos.y = Mathf.Lerp(transform.position.y, desiredPosition.y, Time.deltaTime * speed);
					tempPos.z = Mathf.Lerp(transform.position.z, desiredPosition.z, Time.deltaTime * speed);
					transform.position = tempPos;
				}
			}
		}
	}
	public virtual void  DoHover(object[] @params)
	{
		bool state = System.Convert.ToBoolean(@params[0]);
		
		DoHover(state);
	}
	
	public virtual void  DoHover(bool state)
	{
		if (state) {
			// Axes with a zero distance keep their previous target, which after a reset is the
			// start value. The default distances lift the object by 0.5 on y.
			if (distances.x != 0) {
				desiredPosition.x = originalPosition.x + distances.x;
			}
			
			if (distances.y != 0) {
				desiredPosition.y = originalPosition.y + distances.y;
			}
			
			if (distances.z != 0) {
				desiredPosition.z = originalPosition.z + distances.z;
			}
		} else {
			desiredPosition = originalPosition;
		}
	}
}

[Serializable]
public class Distances
{
	public float x = 0;
	public float y = 0.5f;
	public float z = 0;
}
