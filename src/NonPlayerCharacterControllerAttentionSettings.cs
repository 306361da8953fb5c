/*
 * Computes an attention level from how near, and how far off the character's facing, the character
 * camera is. The distance and angle factors are multiplied and clamped into attention.
 * UpdateAttentionType maps that value to Full, Partial or Ignore and decides, on a timer or at
 * once, whether lookTarget is parented to the camera or moved to a random look object. The
 * character is held in shared state set by SetNonPlayerCharacterController, and CreateResources
 * creates the look objects that RandomizeTarget and RandomizeDynamicLookObject move. Both must run
 * before UpdateAttention is called each frame.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerAttentionSettings
{
	public NonPlayerCharacterControllerAttentionType attentionType = NonPlayerCharacterControllerAttentionType.Full;
	public NonPlayerCharacterControllerAttentionSwitchType attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;

	public bool lookAtVirtualMousePosition;

	public float minimumDistance;
	public float maximumDistance;

	public float minimumAngle;
	public float maximumAngle;

	public Camera characterCamera;

	/// <summary>
	/// Shared by the distance and angle factors: each is normalized to 0..1 inside its
	/// minimum/maximum band and then evaluated on this curve.
	/// </summary>
	public AnimationCurve attentionSpan = new AnimationCurve();
	public float attentionMinimum;
	public float attentionMaximum = 1.0f;
	[Range(0.0f, 1.0f)]
	public float attention;
	[Range(0.0f, 1.0f)]
	public float attentionSwitchProgress;
	#pragma warning disable 0414
	float targetDistance;
	float targetAngle;
	float distanceAttention;
	float angleAttention;
	float normalizedDistance;
	float normalizedAngle;
	#pragma warning restore 0414
	NonPlayerCharacterController nonPlayerCharacterController;
	float baseDistance;
	float minimumBaseDistance;
	
	/// <summary>
	/// Zero until the first Partial switch stamps it with Time.time, so the dynamic look object
	/// stays still until then.
	/// </summary>
	float dynamicLookObjectChangeTime;
	float dynamicLookObjectChangeInterval = 2.0f;
	/// <summary>
	/// Time of the next scheduled switch; it stays 0 until the first switch, so that first switch
	/// can only come from instantAttentionSwitch.
	/// </summary>
	float attentionSwitchTime;
	float previousAttentionSwitchTime;
	bool instantAttentionSwitch;
	float attentionInterval = 10.0f;
	NonPlayerCharacterControllerAttentionType previousAttentionType;
	NonPlayerCharacterControllerAttentionSwitchType previousAttentionSwitchType;
	bool focusOnCharacter;

	float lastAttention;

	Transform dynamicLookObject;
	Transform randomLookAtObjectParent;
	Transform[] randomLookAtObjects = new Transform[0];

	Vector3 characterCameraPosition;
	bool onCharacterMove;
	
	bool virtualMousePositionChanged;
	float eyeCenterDistance;
	float virtualMouseDistance;
	Vector3 virtualMousePosition;
	Vector2 mousePosition;
	#pragma warning disable 0414
	Vector3 tempPos;
	#pragma warning restore 0414
	Vector2 tempVec2;

	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController)
	{
		nonPlayerCharacterController = _nonPlayerCharacterController;
	}

	public virtual void RandomizeDynamicLookObject(bool minorChange)
	{
		// The offset range scales with the neck-to-camera distance, so a farther camera gives a
		// wider spread of look points.
		baseDistance = Mathf.Atan(nonPlayerCharacterController.eyeRotationMinimum.x * Mathf.Deg2Rad) * Vector3.Distance(nonPlayerCharacterController.neck.position, characterCamera.transform.position);
		if(minorChange)
		{
			// A minor change only jitters the current point by up to 20% of the range, for small
			// eye movements between the larger switches.
			baseDistance *= 0.2f;
			
			tempPos = dynamicLookObject.localPosition;
			tempPos.x += Random.Range(baseDistance * (-1.0f), baseDistance);
			tempPos.y += Random.Range(baseDistance * (-1.0f), baseDistance);
			dynamicLookObject.localPosition = tempPos;
		}
		else
		{
			// For a full re-pick, positive components are pushed out to at least a quarter of the
			// range and negative ones are left as they are. For example, with baseDistance 1, x =
			// 0.1 becomes 0.25 while x = -0.1 stays.
			minimumBaseDistance = baseDistance * 0.25f;
			
			dynamicLookObject.localPosition = new Vector3(Random.Range(baseDistance * (-1.0f), baseDistance), Random.Range(baseDistance * (-1.0f), baseDistance), 0);
			tempPos = dynamicLookObject.localPosition;
			if(dynamicLookObject.localPosition.x > 0)
			{
				if(dynamicLookObject.localPosition.x < minimumBaseDistance)
				{
					tempPos.x = minimumBaseDistance;
				}
			}
			if(dynamicLookObject.localPosition.y > 0)
			{
				if(dynamicLookObject.localPosition.y < minimumBaseDistance)
				{
					tempPos.y = minimumBaseDistance;
				}
			}
			dynamicLookObject.localPosition = tempPos;
		}
	}

	public virtual void RandomizeTarget(Transform lookTarget)
	{
		if((dynamicLookObject != null) && (attentionType == NonPlayerCharacterControllerAttentionType.Partial) && (nonPlayerCharacterController != null) && (nonPlayerCharacterController.neck != null))
		{
			// In the Partial case lookTarget rides on dynamicLookObject, which is parented to the
			// camera, so the random offsets set later are relative to the camera.
			lookTarget.parent = dynamicLookObject;
			lookTarget.localPosition = Vector3.zero;
			dynamicLookObject.parent = characterCamera.transform;
			
			RandomizeDynamicLookObject(false);

			Debug.Log("dynamic LookObject!");
		}
		else
		{
			// Otherwise one of the grid points made by CreateResources is chosen; with an empty
			// array lookTarget keeps its current parent.
			if(randomLookAtObjects.Length > 0)
			{
				lookTarget.parent = randomLookAtObjects[Random.Range(0, randomLookAtObjects.Length)];
				lookTarget.localPosition = Vector3.zero;
			}

			Debug.Log("random LookObject!");
		}
	}

	public virtual void CreateResources()
	{
		// Each resource is created only when missing, so calling this again only re-places
		// dynamicLookObject at the eye center.
		if(dynamicLookObject == null)
		{
			dynamicLookObject = new GameObject("dynamicLookObject").transform;
			dynamicLookObject.parent = nonPlayerCharacterController.transform;
		}
		dynamicLookObject.position = nonPlayerCharacterController.eyeCenter.position;
		dynamicLookObject.localEulerAngles = Vector3.zero;
		
		if(randomLookAtObjectParent == null)
		{
			randomLookAtObjectParent = new GameObject("_randomLookAtObjectParent").transform;
			randomLookAtObjectParent.parent = nonPlayerCharacterController.transform;
			// The grid parent sits maximumDistance ahead of the head along world forward. It is
			// 1.5 character heights wide and 0.3 tall, so the -1..1 local grid spans that
			// rectangle, and it is then moved under the neck's parent.
			randomLookAtObjectParent.position = nonPlayerCharacterController.headBiped.position + Vector3.forward * this.maximumDistance;
			randomLookAtObjectParent.localScale = new Vector3(nonPlayerCharacterController.characterHeight * 1.5f, nonPlayerCharacterController.characterHeight * 0.3f, 0);
			
			randomLookAtObjectParent.parent = nonPlayerCharacterController.neck.parent;
		}
		if(randomLookAtObjects.Length == 0)
		{
			Transform randomLookAtObject = null;
			
			// A 3 by 3 grid of nine look points, named by the array length at creation, so from _0
			// to _8.
			for(int x = -1; x <= 1; x++)
			{
				for(int y = -1; y <= 1; y++)
				{
					randomLookAtObject = new GameObject("randomLookAtObject_" + randomLookAtObjects.Length).transform;
					randomLookAtObject.parent = randomLookAtObjectParent;
					randomLookAtObject.localPosition = new Vector3(x, y, 0);
					
					// The array is replaced by the old contents plus the new object, so it grows
					// by one each pass.
					randomLookAtObjects = (Transform[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), randomLookAtObjects, new Transform[] { randomLookAtObject });
				}
			}
		}
	}

	public virtual void UpdateDynamicLookTarget()
	{
		// Runs at most once per dynamicLookObjectChangeInterval, two seconds by default, after the
		// first stamp set by a Partial switch.
		if((dynamicLookObject != null) && (dynamicLookObjectChangeTime < Time.time) && (dynamicLookObjectChangeTime > 0))
		{
			tempVec2.x = Input.mousePosition.x;
			tempVec2.y = Input.mousePosition.y;
				
			// Only a change in the real mouse position triggers a new virtual mouse sample; the
			// flag then holds that sample for later passes.
			if(mousePosition != tempVec2)
			{
				virtualMousePosition = nonPlayerCharacterController.GetVirtualMousePosition();
				mousePosition = Input.mousePosition;
				virtualMousePositionChanged = true;
			}
			if(virtualMousePositionChanged && lookAtVirtualMousePosition)
			{
				// The dynamic object follows the virtual mouse point unless both input checks
				// report free, in which case it falls back to a small random jitter.
				if(!k.input.IsMouseFree() || !k.input.IsTouchFree())
				{
					dynamicLookObject.position = virtualMousePosition;

					// The flag is cleared only once lookTarget actually hangs on
					// dynamicLookObject, so the mouse point is re-applied on later passes until
					// then.
					if(nonPlayerCharacterController.lookTarget.parent == dynamicLookObject)
					{
						virtualMousePositionChanged = false;
					}
				}
				else
				{
					this.RandomizeDynamicLookObject(true);
				}
			}
			else
			{
				this.RandomizeDynamicLookObject(true);
			}

			dynamicLookObjectChangeTime = Time.time + dynamicLookObjectChangeInterval;
		}
	}
	
	public virtual void UpdateAttention(Transform centerTransform, Quaternion centerRotation, Transform lookTarget)
	{
		UpdateDynamicLookTarget();
		
		if((nonPlayerCharacterController != null) && (nonPlayerCharacterController.neck != null) && (dynamicLookObject != null))
		{
			Debug.DrawLine(nonPlayerCharacterController.neck.position, dynamicLookObject.position, new Color(1, 1, 1, 0.5f));
			Debug.DrawLine(characterCamera.transform.position, dynamicLookObject.position, new Color(1, 1, 1, 0.5f));
			Debug.DrawLine(characterCamera.transform.position, nonPlayerCharacterController.neck.position, new Color(1, 1, 1, 0.5f));
		}

		if(characterCamera != null)
		{
			Debug.DrawLine(centerTransform.position, characterCamera.transform.position, Color.red);

			targetDistance = Vector3.Distance(centerTransform.position, characterCamera.transform.position);
			// The distance factor is 1 inside minimumDistance and 0 beyond maximumDistance. In
			// between it is taken from the curve; with a minimum of 2 and a maximum of 10, a
			// distance of 6 evaluates the curve at 0.5.
			if(targetDistance < minimumDistance)
			{
				distanceAttention = 1.0f;
			}
			else
			{
				if(targetDistance > maximumDistance)
				{
					distanceAttention = 0;
				}
				else
				{
					normalizedDistance = (targetDistance - minimumDistance) / (maximumDistance - minimumDistance);
					
					distanceAttention = attentionSpan.Evaluate(normalizedDistance);
				}
			}

			// The angle is measured between the character's forward direction, turned by
			// centerRotation, and the direction from the center to the camera.
			targetAngle = Vector3.Angle(centerRotation * nonPlayerCharacterController.transform.forward, characterCamera.transform.position - centerTransform.position);
			if(targetAngle < minimumAngle)
			{
				angleAttention = 1.0f;
			}
			else
			{
				if(targetAngle > maximumAngle)
				{
					angleAttention = 0;
				}
				else
				{
					normalizedAngle = (targetAngle - minimumAngle) / (maximumAngle - minimumAngle);
					
					angleAttention = attentionSpan.Evaluate(normalizedAngle);
				}
			}

			// The factors multiply, so either one at 0 removes all attention before the clamp to
			// attentionMinimum and attentionMaximum. For example, 0.8 * 0.5 = 0.4 falls in the
			// Partial band.
			attention = Mathf.Clamp(distanceAttention * angleAttention, attentionMinimum, attentionMaximum);
			
			UpdateAttentionType(lookTarget);
		}
	}

	public virtual void UpdateAttentionType(Transform lookTarget)
	{
		// Edit mode only computes attention; the type changes and target re-parenting happen only
		// in play mode.
		if(Application.isPlaying)
		{
			previousAttentionType = attentionType;
			previousAttentionSwitchType = attentionSwitchType;
			instantAttentionSwitch = false;
			
			// Bands: 0.95 and above is Full, from 0.05 up to 0.95 is Partial, and below 0.05 is
			// Ignore. Entering Full from any other type, or Partial from Ignore, switches at once.
			if(attention >= 0.95f)
			{
				attentionType = NonPlayerCharacterControllerAttentionType.Full;
				attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;
				
				if(previousAttentionType != NonPlayerCharacterControllerAttentionType.Full)
				{
					instantAttentionSwitch = true;
					
					Debug.Log("[=> Full] - instantAttentionSwitch = true;" + string.Empty);
				}
			}
			if((attention >= 0.05f) && (attention < 0.95f))
			{
				attentionType = NonPlayerCharacterControllerAttentionType.Partial;
				if(previousAttentionType == NonPlayerCharacterControllerAttentionType.Ignore)
				{
					instantAttentionSwitch = true;
					
					Debug.Log("[Ignore => Partial] - instantAttentionSwitch = true;" + string.Empty);
				}
			}
			if(attention < 0.05f)
			{
				attentionType = NonPlayerCharacterControllerAttentionType.Ignore;
				attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;
			}
			
			if(characterCamera != null)
			{
				// Any camera movement counts as the character moving, except while the path
				// settings drive the camera by auto interpolation.
				if(characterCameraPosition != characterCamera.transform.position)
				{
					if(!nonPlayerCharacterController.pathSettings.autoInterpolation)
					{
						onCharacterMove = true;
						
						nonPlayerCharacterController.OnCharacterMove();
					}
				}
				characterCameraPosition = characterCamera.transform.position;
			}

			if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
			{
				// A rise of more than 0.2 above the attention at the last switch, or a camera
				// move, forces an immediate switch with the type Off, which the code below turns
				// into focusing on the camera.
				if((attention > (lastAttention + 0.2f)) || onCharacterMove)
				{
					attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;
					instantAttentionSwitch = true;

					onCharacterMove = false;
				}
			}
			
			attentionSwitchProgress = (Time.time - previousAttentionSwitchTime) / (attentionSwitchTime - previousAttentionSwitchTime);
			// A switch happens when the scheduled time has passed or an instant switch was
			// requested.
			if(((attentionSwitchTime > 0) && (attentionSwitchTime < Time.time)) || instantAttentionSwitch)
			{
				lastAttention = attention;
				
				if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
				{
					dynamicLookObjectChangeTime = Time.time;

					// The wait before the next Partial switch depends on the switch type before
					// this frame. After Off it is attentionInterval * attention, otherwise
					// attentionInterval * (1 - attention); with attention 0.4 and an interval of
					// 10 that is 4 or 6 seconds.
					if(previousAttentionSwitchType == NonPlayerCharacterControllerAttentionSwitchType.Off)
					{
						attentionSwitchTime = Time.time + attentionInterval * attention;
					}
					else
					{
						attentionSwitchTime = Time.time + attentionInterval * (1.0f - attention);
					}
				}
				else
				{
					// Full and Ignore switch again after a random 2.5 to 7.5 seconds with the
					// default interval.
					attentionSwitchTime = Time.time + attentionInterval * Random.Range(0.25f, 0.75f);
				}

				if(attentionType == NonPlayerCharacterControllerAttentionType.Full)
				{
					focusOnCharacter = true;
				}
				else
				{
					if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
					{
						// In Partial the focus alternates: Off leads to looking at the camera and
						// sets the type to Focused, and Focused leads to a random target and sets
						// the type to Off.
						if(attentionSwitchType == NonPlayerCharacterControllerAttentionSwitchType.Off)
						{
							focusOnCharacter = true;
						}
						else
						{
							focusOnCharacter = false;
						}
					}
					else
					{
						focusOnCharacter = false;
					}
				}
				
				if(focusOnCharacter)
				{
					// Parenting to the camera with a zero local offset keeps lookTarget on the
					// camera as it moves.
					lookTarget.transform.parent = characterCamera.transform;
					lookTarget.transform.localPosition = Vector3.zero;
					
					if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
					{
						attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;
					}
				}
				else
				{
					this.RandomizeTarget(lookTarget);
					
					if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
					{
						attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;
					}
				}

				previousAttentionSwitchTime = Time.time;
			}
		}
	}
}
