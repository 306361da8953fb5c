using UnityEngine;
using System;

[Serializable, RequireComponent(typeof(CameraDepthMaskManager))]
public class AnaglyphFocusManager: MonoBehaviour{
	[NonSerialized]
	public static string version = "1.0.3";		/*Do not forget to update the version number before saving!*/
	
	public bool debugScan = true;			//Draw lines
	public bool debugInsideOutScan = true;	//Draw lines
	
	//Values for interaxial
	public float interaxialScaleMinimum = 30;
	public float interaxialScaleMaximum = 120;
	public Vector2 depthImagePosition = new Vector2(-1,-1);
	private Texture2D depthImageView;		//size of the camera field of view
	
	
	private kCameraManager cameraManager;
	private CameraDepthMaskManager cameraDepthMaskManager;
	private CameraDepthMaskData currentCameraData;
	private Vector3 lastCameraPosition;
	private Vector3 lastCameraTargetPosition;
	private float closestColliderDistance;
	private float desiredminimumInteraxialScale;
	public Vector3 desiredFocalPointPosition;
	private float focusingSpeed = 1;
	private float viewAngleOffset = 0;
	private int centerTargetSegmentCount = 24;
	private float vectorMinimumDistance = 0.001f;
	private int lastPointX = 0;
	private int lastPointY = 0;
	private float desiredInteraxialScale = float.NaN;
	
	public virtual void  Awake (){
		cameraManager = (kCameraManager)FindObjectOfType(typeof(kCameraManager));
		cameraDepthMaskManager = (CameraDepthMaskManager)gameObject.GetComponent(typeof(CameraDepthMaskManager));
	}
	public virtual void  Start (){
		CreateFocalPointTransforms();
	}
	/// <summary>
	/// Camera data is reloaded when the active camera changes. With an inside-out scan, both passes
	/// run each frame, but only the matching pass moves the focal point.
	/// </summary>
	public virtual void  Update (){
		//Stop if no data is avaiable
		kCameraControl newCamera = cameraManager.GetCurrentCamera();
		
		//Get updated data when camera changes
		if (currentCameraData == null)
		{
			GetCurrentCameraData(newCamera);
		}
		else if (newCamera != currentCameraData.camera)
		{
			GetCurrentCameraData(newCamera);
		}
		
		if (currentCameraData != null)
		{
			//Update focusing
			if(currentCameraData.insideOutScan)
			{
				UpdateAnaglyphFocus(true);
				UpdateAnaglyphFocus(false);
			}
			else UpdateAnaglyphFocus();
			
			//Update depth image view (3d anaglyph only adjusts itself if a depth image is found at a certain position)
			UpdateDepthImageView();
		}
	}
	
	/// <summary>
	/// Gives every camera that has a target a focal point object under the temporary root, then
	/// snaps each camera's focus and interaxial once without interpolation.
	/// </summary>
	public virtual void  CreateFocalPointTransforms (){
		//Create transforms if non exists
		int i = 0;
		for(; i < cameraDepthMaskManager.cameraData.Length; i++)
		{
			//focalPointTransform stuff
			if( cameraDepthMaskManager.cameraData[i].camera
			&& cameraDepthMaskManager.cameraData[i].camera.target
			&& !cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform)
			{
				GameObject newObject = new GameObject(cameraDepthMaskManager.cameraData[i].camera.name + "_focalpoint");
				newObject.transform.parent = k.temporary.GetObject().transform;
				newObject.transform.position = cameraDepthMaskManager.cameraData[i].camera.target.position;
				cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform = newObject.transform;
			}
		}
		
		//Update every camera once
		i = 0;
		for(; i < cameraDepthMaskManager.cameraData.Length; i++)
		{
			//Get the data
			currentCameraData = cameraDepthMaskManager.cameraData[i];
			//Update them
			UpdateAnaglyphFocus(cameraDepthMaskManager.cameraData[i].insideOutScan, false);
			UpdateDepthImageView(false);
			k.anaglyph.SetFocalPointDistance(cameraDepthMaskManager.cameraData[i].camera);
			cameraDepthMaskManager.cameraData[i].camera.UpdateCameraOriginals();
		}
		
	}
	
	
	/// <summary>
	/// Only cameras with a target are accepted. If none matches, currentCameraData keeps its
	/// previous value.
	/// </summary>
	public virtual void  GetCurrentCameraData (  kCameraControl camera  ){
		int i = 0;
		for(; i < cameraDepthMaskManager.cameraData.Length; i++)
		{
			if (cameraDepthMaskManager.cameraData[i].camera == camera && cameraDepthMaskManager.cameraData[i].camera.target)
			{
				currentCameraData = cameraDepthMaskManager.cameraData[i];
				lastCameraPosition = currentCameraData.camera.transform.position;
				lastCameraTargetPosition = currentCameraData.camera.target.position;
			}
		}
		
	}
	
	
	/// <summary>
	/// Returns zero when the points coincide, because LookRotation needs a non-zero direction.
	/// </summary>
	public virtual	Vector3 GetAngle(Vector3 from, Vector3 to) {
		Vector3 angle = Vector3.zero;
		//direction from one object to another
		if(from != to)
		{
			angle = Quaternion.LookRotation(to - from).eulerAngles;
		}
		return angle;
	}
	
	/// <summary>
	/// Treats the depth image as an equirectangular map: yaw spans 0..360 across the width and
	/// pitch spans -90..90 down the height. For example, yaw 90 on a 1024-wide image gives x=256.
	/// </summary>
	public virtual Color GetDepthPixelAtAngle (Vector3 angle, bool insideOutScan) {
		Texture2D texture = !insideOutScan ? currentCameraData.depthImage : currentCameraData.insideOutDepthImage;
		if(texture)
		{
			//Calculate the desired picture width and height
			int pointX = Mathf.FloorToInt(angle.y * texture.width / 360);
			int pointY = Mathf.FloorToInt( ( angle.x + 90 ) * texture.height / 180);
			// The row is flipped because texture rows count from the bottom.
			Color pixel = texture.GetPixel(pointX, texture.height - pointY);
			return pixel;
		}
		else return Color.clear;
	}
	
	//Max is max distance
	public virtual float GetClosestColliderDistance(Vector3 targetPosition, Vector3 cameraPosition, float maxTargetDistance, bool insideOutScan){
		Vector3 angle = this.GetAngle(targetPosition, cameraPosition);
		
		//Get alpha value and transform it into distance
		return this.GetDepthPixelAtAngle(angle, insideOutScan).a * maxTargetDistance;
	}
	
	public virtual void  UpdateAnaglyphFocus (){
		this.UpdateAnaglyphFocus(false);
	}
	
	public virtual void  UpdateAnaglyphFocus (bool insideOutScan){
		this.UpdateAnaglyphFocus(insideOutScan, true);
	}

	/// <summary>
	/// interpolateFocus false snaps the focal point. This is used during setup so that cameras do
	/// not start out of focus.
	/// </summary>
	public virtual void  UpdateAnaglyphFocus (bool insideOutScan, bool interpolateFocus){
		if (currentCameraData != null && currentCameraData.camera)
		{
			//Determine camera placement
			Vector3 targetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;
			Vector3 cameraPosition;
			float distance;
			if(insideOutScan)
			{
				// The inside-out scan samples from a point pushed past the target up to the depth
				// limit, not from the camera itself.
				cameraPosition = currentCameraData.camera.transform.position + (currentCameraData.camera.target.position - currentCameraData.camera.transform.position).normalized * GetCameraDistanceFromDepthLimit(insideOutScan);
				distance = currentCameraData.maximumInsideOutPixelDepth;
			}
			else
			{
				cameraPosition = currentCameraData.camera.transform.position;
				distance = currentCameraData.maximumPixelDepth;
			}
			// In free view the roles are swapped, so the scan looks from the target toward the
			// camera.
			if (currentCameraData.cameraFreeview)
			{
				targetPosition = currentCameraData.camera.transform.position;
				cameraPosition = currentCameraData.camera.target.position;
			}
			
			//Get closest collider distance
			closestColliderDistance = GetClosestColliderDistance(targetPosition, cameraPosition, distance, insideOutScan);
			
			//Just to make things a bit readable
			Vector3 direction = (cameraPosition - targetPosition).normalized;
			// colliderPosition is the far end of the ray at maximum depth; the focus point is
			// pulled back from it by the sampled distance.
			Vector3 colliderPosition = targetPosition + direction * distance;
			
			// Move focal point to depth of the deepest object in the distance of the world
			if( currentCameraData.camera.anaglyphSettings.focalPointTransform	)
			{
				//Always get the real center of the image every time for svelte code. If we get a focus from multiple depth image pixels it means that we will adjust twice which creates a visually unappealing result
				desiredFocalPointPosition = GetCenterFocalPointPosition(colliderPosition - direction * closestColliderDistance, insideOutScan);
				
				//Boolean testing
				bool validityCheck = true;
				//no closest distance	:	fail
				if( float.IsNaN(closestColliderDistance)) validityCheck = false;
				
				if(validityCheck)
				{
					
					//Update focal points of others
					int i = 0;
					for(; i < cameraDepthMaskManager.cameraData.Length; i++)
					{
						// Cameras that are not active are reset to focus on their original
						// targets.
						if(cameraDepthMaskManager.cameraData[i] != currentCameraData && cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform)
						{
							cameraDepthMaskManager.cameraData[i].camera.anaglyphSettings.focalPointTransform.position = cameraDepthMaskManager.cameraData[i].camera.GetOriginals().targetTransform.position;
						}
					}
					
					//Make sure we only focus once per frame per outside/inside scan
					if( (insideOutScan && currentCameraData.insideOutScan ) || (!insideOutScan && !currentCameraData.insideOutScan))
					{
						//Adjust focus
						if(currentCameraData.camera.anaglyphSettings.focalPointTransform.position != currentCameraData.camera.target.position && interpolateFocus)	//comparing float values directly is everything but safe :D
						{
							//Lerp
							currentCameraData.camera.anaglyphSettings.focalPointTransform.position = Vector3.Lerp(currentCameraData.camera.anaglyphSettings.focalPointTransform.position, desiredFocalPointPosition, Time.deltaTime*focusingSpeed);
						}
						else
						{
							//Focus immedietly
							currentCameraData.camera.anaglyphSettings.focalPointTransform.position = desiredFocalPointPosition;
						}
					}
					
					//DEBUG
					//What we focused: yellow inside outscan rest red
					Color debugColor = new Color();
					if(insideOutScan) debugColor = new Color(1, 1, 0.5f);
					else debugColor = new Color(1, 0.5f, 0.5f);
					if (insideOutScan && debugInsideOutScan || !insideOutScan && debugScan)
					{
						//Closest Collider line and where we're aiming
						Debug.DrawLine(colliderPosition, desiredFocalPointPosition, debugColor);
						k.cameraManager.DrawDebugCross(colliderPosition, desiredFocalPointPosition, debugColor);
					}
						
					
				}
			}
			// Use minimum interaxial based on depth of the deepest object (default orbit camera zoom), only used when there's no anaglyphSettings.focalPointTransform
			else if(!(currentCameraData.camera.anaglyphSettings.focalPointTransform) && closestColliderDistance > 0){
				
				// old solution without nasty magical numbers
				desiredminimumInteraxialScale = (distance / closestColliderDistance) * k.anaglyph.minimumInteraxialScale;
				
				if(currentCameraData.camera.anaglyphSettings.minimumInteraxialScale > 0)
				{
					currentCameraData.camera.anaglyphSettings.minimumInteraxialScale = Mathf.Lerp(currentCameraData.camera.anaglyphSettings.minimumInteraxialScale, desiredminimumInteraxialScale, Time.deltaTime);
				}
				else
				{
					currentCameraData.camera.anaglyphSettings.minimumInteraxialScale = desiredminimumInteraxialScale;
				}
			}
		}
	}
	
	/// <summary>
	/// Solves a triangle with the law of sines to find how far past the target the ray travels
	/// before reaching the depth limit. Asin yields NaN when sinC exceeds 1.
	/// </summary>
	public virtual float GetCameraDistanceFromDepthLimit (bool insideOutScan){
		//S = sqrt ( a^2 + b^2 − 2ab cos(C))
		//Ac    / sinA
		//Cc    / sinC
		//Bc    / sinB;
		//Determine measurements
		float colliderDistance = !insideOutScan ? currentCameraData.maximumPixelDepth : currentCameraData.maximumInsideOutPixelDepth;
		float A, C;
		float sinA, sinB, sinC, a , b;
		float cameraTargetDistance = Vector3.Distance(currentCameraData.camera.transform.position, currentCameraData.camera.target.position);	
		
		//Determine positions for the triangle
		Vector3 cameraPosition = currentCameraData.camera.transform.position;											// 3. pont
		Vector3 cameraTargetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;//RED	// 1. pont
		Vector3 targetPosition = currentCameraData.camera.target.position;	//GREEN								// 2. pont
		
		//Check angles in point D/2
		A = GetAngle(targetPosition, cameraTargetPosition, cameraPosition);
		C = GetAngle(cameraPosition, cameraTargetPosition, targetPosition);
		float angleCCD = 180 - C;
		
		//Get distance between the camera's target points
		float cTargetDistance = Vector3.Distance(cameraTargetPosition, targetPosition);
		
		// sinC = (target offset / depth) * sin(180 - C), following the law of sines.
		sinC = cTargetDistance / colliderDistance * Mathf.Sin( AngleToRadian(angleCCD) );
		float angleDCTargetrightc = RadianToAngle( Mathf.Asin(sinC) ) ;
		float angleBCDtargetleftc = 180 - angleDCTargetrightc - angleCCD;
		
		//Length of AC
		float cA = Mathf.Sin( AngleToRadian( angleBCDtargetleftc )  ) * colliderDistance / Mathf.Sin( AngleToRadian( angleCCD ) );
		
		//Distance is
		float desiredDistance = cameraTargetDistance + cA;
		
		return desiredDistance;
	}
	
	//Gets the angle between values from 0,180
	public virtual float GetAngle(Vector3 pointA, Vector3 pointB, Vector3 origo) {
		return Vector3.Angle(pointA - origo, pointB - origo);
	}
	
	//Convert angle to radians
	public virtual float AngleToRadian(float angle) {
		return angle * ( 0.017453292f /* Mathf.PI/180 */);
	}
	
	//Convert radians to angle
	public virtual float RadianToAngle(float rad) {
		return rad * 57.29578f;
	}
	
	//Checks if vector3 difference is small enough
	public virtual bool Vector3Approximately (Vector3 vector1, Vector3 vector2){
		return !(Vector3.Distance(vector1, vector2) > vectorMinimumDistance);
	}
	
	/// <summary>
	/// Scans positions along the camera-to-depth-limit line and picks a focus point that stays
	/// inside the view cone. If the target has not moved from the original, or there is no depth
	/// image, or free view is on, the given point is returned unchanged.
	/// </summary>
	public virtual Vector3 GetCenterFocalPointPosition (Vector3 focalPointPosition, bool insideOutScan){
		kCameraOrbit cameraOrbit = (kCameraOrbit)currentCameraData.camera.gameObject.GetComponent(typeof(kCameraOrbit));
		Vector3 cameraPosition = currentCameraData.camera.GetOriginals().cameraTransform.position;
		Vector3 targetPosition = currentCameraData.camera.GetOriginals().targetTransform.position;
		float distance = Vector3.Distance( cameraPosition, targetPosition );
		if(cameraOrbit && cameraOrbit.zoomMethod == ZoomMethod.Position) distance = cameraOrbit.zoomPositionMaximum;
		float orbitCameraDistance =  Vector3.Distance(currentCameraData.camera.target.position, targetPosition);
		
		int i;
		int j;
		Color pixel = new Color();
		
		
		Vector3 centerFocusPosition;
		
		//Center focus magic FOR LOOP FOR CIRCLE optimize this its nasty as hell!
		if(currentCameraData!=null && currentCameraData.depthImage && currentCameraData.camera.target && !Vector3Approximately(currentCameraData.camera.target.position, targetPosition) && !currentCameraData.cameraFreeview)
		{
			//Get circle target distance. If no target position is specified use the camera's original target position
			float circleTargetDistance = Vector3.Distance(currentCameraData.camera.transform.position, targetPosition);
			
			//XZ focus point
			float closestFocusDistance = Mathf.Infinity;
			float centerFocusDistance = Mathf.Infinity;
			//XZ focus point
			Vector3 smallestFocusPosition = Vector3.zero;
			Vector3 centerFocusPositions = focalPointPosition;
			
			//Get size of arch ( we need that to focus on arch instead of pixels thus it's more efficient )
			float depthPictureSize = Mathf.Max(currentCameraData.depthImage.height, currentCameraData.depthImage.width);
			float verticalArchAngle = Vector3.Angle(currentCameraData.camera.target.position - targetPosition, currentCameraData.camera.transform.position - targetPosition);
			// There is one segment per depth pixel across the arc. For example, a 30° arc on a
			// 1024 image gives 85 segments. A small arc can yield zero segments, in which case the
			// fallback is the given point.
			centerTargetSegmentCount = Mathf.FloorToInt(verticalArchAngle * depthPictureSize / 360);
			
			//Get the closest point by SCANNING AROUND 3440 DEGREE CIRCLE EVERYWHERE WE CAN MOVE THE FOCUS
			for(i = 0; i < centerTargetSegmentCount; i++)
			{
				//Horizontal
				int nom = i + 0;
				int den = centerTargetSegmentCount;
				// This is the fraction along the line from 0 up to (but not including) 1.
				float angleYP = ((float)nom / (float)den);
				
				//Circle position around the highest point
				Vector3 plusXZCirclePosition = currentCameraData.camera.target.position;
				
				//Get distance to go inside outside ( basically the camera radius )
				plusXZCirclePosition = currentCameraData.camera.transform.position + (currentCameraData.camera.target.position - currentCameraData.camera.transform.position).normalized * GetCameraDistanceFromDepthLimit(insideOutScan);
				
				//Get the depth of the closest pixel
				float pixelDepth; if(insideOutScan)pixelDepth = currentCameraData.maximumInsideOutPixelDepth; else pixelDepth = currentCameraData.maximumPixelDepth;
				
				//Position on target-camera line
				Vector3 cameraTargetCirclePosition = Vector3.Lerp(currentCameraData.camera.transform.position, plusXZCirclePosition, angleYP);
				
				//Focalpoint position according to the found X,Z cirlce point
				cameraTargetCirclePosition = targetPosition + (cameraTargetCirclePosition - targetPosition).normalized * pixelDepth;
				
				//Closest pixel
				closestColliderDistance = GetClosestColliderDistance( targetPosition, cameraTargetCirclePosition, pixelDepth, insideOutScan);
				
				//After pixel
				float colliderDistanceRatio = closestColliderDistance / Vector3.Distance(cameraTargetCirclePosition, targetPosition);
				
				//Centered XZ point
				Vector3 centerFocusedPoint = Vector3.Lerp(cameraTargetCirclePosition, targetPosition, colliderDistanceRatio);
				
				//Angle between point, deep inside/outside and everything else
				float pointAngle = GetAngle(plusXZCirclePosition, targetPosition, currentCameraData.camera.transform.position);
				float distanceCheck = GetAngle(centerFocusedPoint, targetPosition, currentCameraData.camera.transform.position);
				
				//bool to check whether we're inside the circle
				bool angleCheck;
				//IN/OUT SCAN
				if(insideOutScan) angleCheck = !(distanceCheck > pointAngle + viewAngleOffset);
				else angleCheck = !(distanceCheck < pointAngle - viewAngleOffset);
				
				//Debug the inside-out and touching like only a small area has the same depth
				//Walk around radii
				if(insideOutScan) {
					if(debugInsideOutScan)
					{
						
						//Walk around radii ( not reference in circle position )
						Debug.DrawLine(targetPosition, cameraTargetCirclePosition, new Color(0, 1, 0, 0.2f) );
						
						//Angle from target to camera
						Debug.DrawLine(cameraTargetCirclePosition, centerFocusedPoint, Color.yellow);
						
						//Mark with cyan
						if(angleCheck) Debug.DrawLine(cameraTargetCirclePosition, centerFocusedPoint, Color.cyan);
					}
				}
				else if(debugScan) {
					//Walk around radii ( not reference in circle position )
					Debug.DrawLine(targetPosition, cameraTargetCirclePosition, new Color(0, 1, 0, 0.2f) );
					
					//Angle from target to camera
					Debug.DrawLine(targetPosition, centerFocusedPoint, Color.red);
					
					//Mark with cyan
					if(angleCheck) Debug.DrawLine(targetPosition, centerFocusedPoint, Color.cyan);
				}
				
				//Get the closest point to the target in the highest point circle line ( YYYY YAH THAT'S WHERE THIS COMES FROM THIRD )
				pixel = Color.green; //DEBUG
				
				Vector3 segmentPosition = new Vector3();
				Vector3 farAwayObjectPoint = new Vector3();
				
				if(angleCheck)
				{
					//Check if the angle between reference and result is too little
					bool closerCheckCenter = false;
					if(Mathf.Abs( distanceCheck - pointAngle ) <= viewAngleOffset) segmentPosition = centerFocusedPoint;
					else {
						//Project half circle to go perpendicular or base angle on the farthest pixel
						farAwayObjectPoint = currentCameraData.camera.transform.position;
						// Projects the candidate point onto the camera line; if that produces NaN,
						// the unprojected point is used instead.
						segmentPosition = GetIntersectionPoint( farAwayObjectPoint, targetPosition, centerFocusedPoint, plusXZCirclePosition, insideOutScan);
						
						//Check if the XZ base of the focus point is too far from the circle's XZ position ( way outside )
						if(Vector3.Distance(segmentPosition, targetPosition) > pixelDepth) closerCheckCenter = true;
						
						//Check if the scan is finite by sideways finite check : bool closerCheckCenter
						
						//Make sure we're finite
						if(float.IsNaN( segmentPosition.x ) || float.IsNaN( segmentPosition.y ) || float.IsNaN( segmentPosition.z ))
						{
							//Asign infinity point to circle point
							segmentPosition = centerFocusedPoint;
						}
					}
					
					//Get distance between circle point and center
					float segmentDistance = Vector3.Distance(farAwayObjectPoint, segmentPosition);
					
					//Check distance between projected and center
					if(segmentDistance < closestFocusDistance && !closerCheckCenter)
					{
						//Asign smaller distance
						closestFocusDistance = segmentDistance;
						//Save position as the closest point
						smallestFocusPosition = segmentPosition;
					}
				}
				else
				{
					//NO projection method
					farAwayObjectPoint = currentCameraData.camera.transform.position;
					//Get the angle between segment and original angle(ignoring previous calculations of the camera's orbit position)
					float degreeDistance = GetAngle(plusXZCirclePosition, targetPosition, farAwayObjectPoint);
					
					//Get the opposite side of the triangle ( look for yawn or something ) in order to find out how closest the center pixel needs to be
					float oppositeDistance = Mathf.Sin( AngleToRadian(degreeDistance) ) * Vector3.Distance( centerFocusedPoint, farAwayObjectPoint );
					
					//Asign centered focus position
					if(oppositeDistance < centerFocusDistance)
					{
						centerFocusDistance = oppositeDistance;
						centerFocusPositions = centerFocusedPoint;
					}
				}
				
			}
			
			//DEBUG Delete unwanted green
			if (insideOutScan && debugInsideOutScan || !insideOutScan && debugScan)Debug.DrawLine( targetPosition, centerFocusPositions, pixel);
			//Multiple scan results create the target : XZ circle point : fall back to default
			if(closestFocusDistance != Mathf.Infinity) centerFocusPosition = smallestFocusPosition; else centerFocusPosition = centerFocusPositions;
		}
		else
		{
			centerFocusPosition = focalPointPosition;
		}
		
		return centerFocusPosition;
	}
	
	//Returns the intersection point
	public virtual Vector3 GetIntersectionPoint (Vector3 cameraPosition, Vector3 targetPosition, Vector3 closestColliderPoint, Vector3 outsideTargetPosition, bool insideOutScan){
		//USED INSIDE OUT SCAN AND WHERE THE IMAGE TOUCHES THE CIRCLE IMAGE ( HOLY SHIT )
		Color color = Color.red;
		
		//Get angles and distances defined in a triangle
		float angleBCB = GetAngle(closestColliderPoint, outsideTargetPosition, cameraPosition);
		float angleCCE = GetAngle(closestColliderPoint, cameraPosition, targetPosition);
		float angleECG = GetAngle(closestColliderPoint, targetPosition, cameraPosition);
		//calculate the opposite 180 degree between two triangle sides
		float angleBCD = 180 - angleECG - angleCCE;
		
		//Distance between colliderpoint and camera
		float boundaryDistance = Vector3.Distance(cameraPosition, closestColliderPoint);
		
		//Calculate the opposite distance CE which affects the angle between colliderpoint and camera
		float boundaryPointDistance = Mathf.Sin( AngleToRadian(angleBCB) ) * boundaryDistance;
		
		//Triangle outline distance from camera target to opposite point with BCD ~ less or more depending on scanning viewpoint
		float cDistance = boundaryPointDistance/Mathf.Tan( AngleToRadian(angleBCB) );
		
		//Calculate the desired Distance + 180 wich affects the angle between the targetpoint and boundary distance
		float AngleEDG;
		if(insideOutScan)
		{
			// The sign of the angle differs between the inside-out and outside pass.
			AngleEDG = angleBCD - 90 - angleBCB;
		}
		else AngleEDG = 90 - angleBCB - angleBCD;
		float uniformDistance = boundaryPointDistance * Mathf.Tan( AngleToRadian(AngleEDG) );
		
		//Determine difference between these points
		float distanceDiff = cDistance - uniformDistance;
		
		//Get new focal point position between the camera and target out of screen
		Vector3 boundaryPosition = cameraPosition + (outsideTargetPosition - cameraPosition).normalized * distanceDiff;
		Vector3 affectedPosition = cameraPosition + (outsideTargetPosition - cameraPosition).normalized * cDistance;
		
		//DEBUG Opposite side ~ closest collider point line
		if (insideOutScan && debugInsideOutScan || !insideOutScan && debugScan)Debug.DrawLine(boundaryPosition, closestColliderPoint, color);

		return boundaryPosition;
	}
	
	
	public virtual void  UpdateDepthImageView (){
		//Make sure to update all by default
		this.UpdateDepthImageView(true);
		
	}
	
	/// <summary>
	/// Derives interaxial from the spread of depth values under the camera's field of view. A wider
	/// spread gives a larger separation between the minimum and maximum scales.
	/// </summary>
	public virtual void  UpdateDepthImageView (bool interpolateInteraxialScale){
		this.GetCurrentCameraData(k.cameraManager.GetCurrentCamera());
		if (currentCameraData != null && currentCameraData.depthImage)
		{
			int x;
			int y;
			// The field of view is converted to pixels. For example, with a 60° FOV on a 512×1024
			// image this gives (170.7, 170.7).
			Vector2 viewSize = new Vector2(( (float) currentCameraData.depthImage.height + 0) / 180 * currentCameraData.camera.GetComponent<Camera>().fieldOfView, ( (float) currentCameraData.depthImage.width + 0) / 360 * currentCameraData.camera.GetComponent<Camera>().fieldOfView );
			{
				Vector3 position = currentCameraData.camera.transform.position;
				Vector3 target = currentCameraData.camera.target.position;
				Texture2D texture = currentCameraData.depthImage;
				Vector3 angle = this.GetAngle(target, position);
				if( currentCameraData.insideOutScan )
				{
					// The inside-out image is sampled from the opposite direction, so pitch is
					// negated and yaw is rotated by 180.
					angle.x = angle.x * -1;
					angle.y = angle.y + 180;
					texture = currentCameraData.insideOutDepthImage;
				}
				
				int pointX = Mathf.FloorToInt( ( angle.y - currentCameraData.camera.GetComponent<Camera>().fieldOfView * 0.5f) * texture.width / 360 );
				int pointY = Mathf.FloorToInt( (-1 * angle.x - currentCameraData.camera.GetComponent<Camera>().fieldOfView * 0.5f - 90) * texture.height / 180);
				
				//Updates only if position changes
				if(pointX != lastPointX || pointY != lastPointY)
				{
					lastPointX = pointX;
					lastPointY = pointY;
					
					float pixelInteraxialScale = Mathf.Infinity;
					float pixelInteraxialScaleMax = 0;
					
					//Loop through area
					int arcIndex = 0;
					for(y = pointY; y < pointY + viewSize.y; y++)
					{
						for(x=pointX; x < pointX + viewSize.x; x++)
						{
							float alphaValue;
							Color pixel;
							//fetch pixel value or get cached value
							alphaValue = currentCameraData.GetAlpha(arcIndex, currentCameraData.insideOutScan);
							
							// A negative cached alpha means no cache, so the texture is read
							// directly.
							if(alphaValue < 0)
							{
								pixel = texture.GetPixel(x , y);
								alphaValue = pixel.a;
							}
							
							//compare with relational distances
							if(pixelInteraxialScale > alphaValue) pixelInteraxialScale = alphaValue;
							if(pixelInteraxialScaleMax < alphaValue) pixelInteraxialScaleMax = alphaValue;
							
							arcIndex++;
						}
						
					}
					
					//Assign new interaxial
					desiredInteraxialScale = (interaxialScaleMinimum + (pixelInteraxialScaleMax - pixelInteraxialScale) * (interaxialScaleMaximum - interaxialScaleMinimum) );
					if(!interpolateInteraxialScale) k.anaglyph.minimumInteraxialScale = desiredInteraxialScale;
				}
				if(interpolateInteraxialScale && !float.IsNaN(desiredInteraxialScale)) k.anaglyph.minimumInteraxialScale = Mathf.Lerp(k.anaglyph.minimumInteraxialScale, desiredInteraxialScale, Time.deltaTime);
			}
		}
	}
}
