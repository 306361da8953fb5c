/*
 * Moves the player's CharacterController, found on the parent of the character camera, along a
 * curve toward the character. UpdatePath places three path points from the player's foot position
 * to spots ahead of the character within the attention angle and distance limits.
 * StartInterpolation rebuilds the path and sets a speed from the camera's walk speed; Update
 * advances pathInterpolation each frame and InterpolatePath moves the controller by the change in
 * curve position. The run ends on a side collision or at the end of the curve, after which the
 * interface is shown half a second later.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerPathSettings
{
	public bool updatePath;
	public bool startInterpolation;
	public bool autoInterpolation;
	public bool interpolatePath;
	[Range(0.0f, 1.0f)]
	public float pathInterpolation;
	public float interpolationSpeed = 0.5f;
	public PathCurve pathCurve;
	public Transform pathPointStart;
	public Transform pathPointMiddle;
	public Transform pathPointEnd;

	Vector3 interpolatedCharacterPosition;
	#pragma warning disable 0414
	Vector3 lastInterpolatedCharacterPosition;
	#pragma warning restore 0414
	Transform tempPathAimTransform;
	bool inverseInterpolation;
	
	NonPlayerCharacterController nonPlayerCharacterController;
	CharacterController characterController;
	RaycastHit characterControllerFootHit;
	Vector3 characterControllerFootPosition;
	
	Vector3 tempPathAimTransformLocalEulerAngles;
	#pragma warning disable 0414
	CollisionFlags collisionFlags;
	#pragma warning restore 0414
	float lastPathInterpolation;
	bool collisionHappened;
	
	Vector2 desiredRotation;
	
	kCameraFirstPerson cameraFirstPerson;
	#pragma warning disable 0414
	Vector3 tempPos;
	#pragma warning restore 0414
	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController)
	{
		nonPlayerCharacterController = _nonPlayerCharacterController;
	}

	/// <summary>
	/// Builds the path before progress is reset, so the speed below uses the new curve length.
	/// </summary>
	public virtual void StartInterpolation()
	{
		UpdatePath();

		autoInterpolation = true;
		updatePath = false;
		interpolatePath = true;
		collisionHappened = false;
		pathInterpolation = 0;
		lastInterpolatedCharacterPosition = Vector3.zero;
		
		cameraFirstPerson = (kCameraFirstPerson)nonPlayerCharacterController.attentionSettings.characterCamera.gameObject.GetComponent(typeof(kCameraFirstPerson));
		if(cameraFirstPerson != null)
		{
			desiredRotation = cameraFirstPerson.GetDesiredRotation();
			
			// Converts walk speed to curve progress per second. For example, walkSpeed 2 on a
			// curve 8 long gives 0.25 per second, so four seconds for the whole path.
			interpolationSpeed = cameraFirstPerson.walkSpeed / pathCurve.GetCurveLength();
		}
	}

	public virtual Vector3 GetFromDesiredRotation()
	{
		// The stored Vector2 is widened to a Vector3 with z set to 0.
		return desiredRotation;
	}

	public virtual void Update()
	{
		// startInterpolation is a one-shot trigger that is cleared after it starts the run.
		if(startInterpolation)
		{
			StartInterpolation();

			startInterpolation = false;
		}

		if(autoInterpolation)
		{
			pathInterpolation += Time.deltaTime * interpolationSpeed;

			// Stopping resets the flags, so a later UpdatePath call rebuilds the path from the new
			// position.
			if(collisionHappened || (pathInterpolation > 1.0f))
			{
				autoInterpolation = false;
				interpolatePath = false;
				updatePath = true;
				collisionHappened = false;
				
				nonPlayerCharacterController.interfaceSettings.Show(0.5f);
			}

			nonPlayerCharacterController.ApplyCameraFirstPersonRotation();
		}
	}

	public virtual void InterpolatePath()
	{
		if((pathPointStart != null) && (pathPointMiddle != null) && (pathPointEnd != null) && (nonPlayerCharacterController != null) && (nonPlayerCharacterController.attentionSettings.characterCamera != null))
		{
			// When the curve's end lies closer to pathPointStart than its beginning, progress is
			// run backwards so the move always starts at the player.
			if(Vector3.Distance(pathCurve.GetPosition(0), pathPointStart.position) > Vector3.Distance(pathCurve.GetPosition(1), pathPointStart.position))
			{
				inverseInterpolation = true;
			}
			else
			{
				inverseInterpolation = false;
			}
			
			interpolatedCharacterPosition = pathCurve.GetPosition(!inverseInterpolation ? pathInterpolation : 1.0f - pathInterpolation);
			// Vector3.zero marks the first step after a start, so the first move has zero length.
			if(lastInterpolatedCharacterPosition == Vector3.zero)
			{
				lastInterpolatedCharacterPosition = interpolatedCharacterPosition;
			}
			
			if(Application.isPlaying)
			{
				if(characterController != null)
				{
					// A side contact from the last Move while progress is still rising stops the
					// run instead of pushing further into the obstacle.
					if(((collisionFlags & CollisionFlags.Sides) != 0) && (pathInterpolation > lastPathInterpolation))
					{
						collisionHappened = true;
					}
					else
					{
						collisionFlags = characterController.Move(interpolatedCharacterPosition - lastInterpolatedCharacterPosition);
					}
				}
			}
			
			lastInterpolatedCharacterPosition = interpolatedCharacterPosition;
			
			Debug.DrawLine(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position, interpolatedCharacterPosition, Color.red);
		}

		// Kept even when the points are missing, so the collision test compares against the
		// previous frame.
		lastPathInterpolation = pathInterpolation;
	}

	public virtual void UpdatePath()
	{
		if(pathCurve != null)
		{
			pathCurve.UpdateCurveData();
		}

		if((pathPointStart != null) && (pathPointMiddle != null) && (pathPointEnd != null) && (nonPlayerCharacterController != null) && (nonPlayerCharacterController.attentionSettings.characterCamera != null))
		{
			if(characterController == null)
			{
				// The CharacterController is looked up once on the camera's parent and then kept.
				characterController = (CharacterController)nonPlayerCharacterController.attentionSettings.characterCamera.transform.parent.gameObject.GetComponent(typeof(CharacterController));
			}
			
			if(characterController != null)
			{
				// Casts down from the camera, raised by the controller's center height, to find
				// the ground; with no hit the previous foot position stays.
				if(Physics.Raycast(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position + (Vector3.up * characterController.center.y), -Vector3.up, out characterControllerFootHit))
				{
					characterControllerFootPosition = characterControllerFootHit.point;
				}
			}
			
			Debug.DrawLine(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position, characterControllerFootPosition, Color.white);
			pathPointStart.position = characterControllerFootPosition;
			
			if(tempPathAimTransform == null)
			{
				// An aim helper left over from before is reused only when it is a child of this
				// character, so another character's helper of the same name is not taken.
				GameObject foundGameObject = GameObject.Find("tempPathAimTransform");
				
				if((foundGameObject != null) && (foundGameObject.transform.parent == nonPlayerCharacterController.transform))
				{
					tempPathAimTransform = foundGameObject.transform;
				}
				
				if(tempPathAimTransform == null)
				{
					tempPathAimTransform = new GameObject("tempPathAimTransform").transform;
					tempPathAimTransform.parent = nonPlayerCharacterController.transform;
					tempPathAimTransform.localPosition = Vector3.zero;
				}
			}
			
			tempPathAimTransform.rotation = Quaternion.LookRotation(pathPointStart.position - nonPlayerCharacterController.transform.position);
			tempPathAimTransformLocalEulerAngles = tempPathAimTransform.localEulerAngles;
			
			// Wraps the angles into -180..180 so the yaw can be compared with the limits; for
			// example, 350 becomes -10.
			while(tempPathAimTransformLocalEulerAngles.x > 180)
			{
				tempPathAimTransformLocalEulerAngles.x -= 360;
			}
			while(tempPathAimTransformLocalEulerAngles.x < -180)
			{
				tempPathAimTransformLocalEulerAngles.x += 360;
			}
			
			while(tempPathAimTransformLocalEulerAngles.y > 180)
			{
				tempPathAimTransformLocalEulerAngles.y -= 360;
			}
			while(tempPathAimTransformLocalEulerAngles.y < -180)
			{
				tempPathAimTransformLocalEulerAngles.y += 360;
			}

			tempPos = tempPathAimTransform.localEulerAngles;
			
			// The yaw toward the player is clamped to the attention maximumAngle; with a maximum
			// of 60, a yaw of -80 becomes -60.
			if(Mathf.Abs(tempPathAimTransformLocalEulerAngles.y) > nonPlayerCharacterController.attentionSettings.maximumAngle)
			{
				if(tempPathAimTransformLocalEulerAngles.y > 0)
				{
					tempPos.y = nonPlayerCharacterController.attentionSettings.maximumAngle;
				}
				if(tempPathAimTransformLocalEulerAngles.y < 0)
				{
					tempPos.y = nonPlayerCharacterController.attentionSettings.maximumAngle * (-1.0f);
				}

				tempPathAimTransform.localEulerAngles = tempPos;
			}
			
			pathPointMiddle.position = nonPlayerCharacterController.transform.position + tempPathAimTransform.rotation * Vector3.forward * nonPlayerCharacterController.attentionSettings.maximumDistance * 0.75f;
			// When the player is closer to the end point than the middle point is, the middle
			// point is moved halfway between start and end so the curve doesn't overshoot.
			if(Vector3.Distance(pathPointStart.position, pathPointEnd.position) < Vector3.Distance(pathPointEnd.position, pathPointMiddle.position))
			{
				pathPointMiddle.position = Vector3.Lerp(pathPointStart.position, pathPointEnd.position, 0.5f);
			}
			
			tempPos = tempPathAimTransform.localEulerAngles;
			
			// A tighter limit of 66% of maximumAngle is used for the end point, 39.6 degrees for a
			// maximum of 60. It is still tested against the unclamped yaw.
			if(Mathf.Abs(tempPathAimTransformLocalEulerAngles.y) > nonPlayerCharacterController.attentionSettings.maximumAngle * 0.66f)
			{
				if(tempPathAimTransformLocalEulerAngles.y > 0)
				{
					tempPos.y = nonPlayerCharacterController.attentionSettings.maximumAngle * 0.66f;
				}
				if(tempPathAimTransformLocalEulerAngles.y < 0)
				{
					tempPos.y = nonPlayerCharacterController.attentionSettings.maximumAngle * 0.66f * (-1.0f);
				}
				
				tempPathAimTransform.localEulerAngles = tempPos;
			}
			
			// The end point sits minimumDistance ahead of the character in that direction, where
			// the distance factor for attention is at its highest.
			pathPointEnd.position = nonPlayerCharacterController.transform.position + tempPathAimTransform.rotation * Vector3.forward * nonPlayerCharacterController.attentionSettings.minimumDistance;
		}
	}
}
