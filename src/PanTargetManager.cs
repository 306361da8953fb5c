/*
 * Scales a camera's pan target so its size follows the camera zoom, and lays out invisible
 * screen-space box colliders that push stuck 2D text labels out of blocked screen regions.
 * PanTargetManager finds the orbit camera whose panTarget is its own transform, measures the
 * target with a hidden helper cube, and each frame turns view heights from field of view and
 * distance, or from orthographic size, into a pan height picked by zoom.
 * Text2DStickAreaManagerRectData grows each blocking rect out to the nearest screen edges, storing
 * it in one of eight region slots, and casts rays from each stuck text's first line toward the
 * text. Text2DStickAreaManagerColliderData creates any missing colliders and sizes them from those
 * region rects and the screen size, and the rays only hit colliders on the collider parent's
 * layer.
 */
using System.Collections;using System.Collections.Generic;using Boo.Lang.Runtime;using UnityEngine;using Debug=UnityEngine.Debug;using UnityScript.Lang;using UI=UnityEngine.UI;using LitJson;
/// <summary>
/// Runs in edit mode too, but only play mode creates helpers and rescales the target; edit mode
/// refreshes the measured height and view heights.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class PanTargetManager : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Total height shared by pan target and view: with reach 20, a maximum view height of 15 and a
	/// minimum of 5, pan height ranges from 5 to 15.
	/// </summary>
	public float maximumPanReach;
	/// <summary>
	/// Divisor for the target scale; in play mode the helper cube's world height, in edit mode
	/// lossyScale.y * panRadius * 2.
	/// </summary>
	private float panTargetheight;
	private float minimumPanHeight;
	private float maximumPanHeight;
	private float currentPanHeight;
	private float minimumViewHeight;
	private float maximumViewHeight;
	private float viewHeight;
	/// <summary>
	/// Orbit whose panTarget is this transform; stays null when no camera matches, which turns off
	/// play-mode scaling.
	/// </summary>
	private kCameraOrbit cameraOrbit;
	private float zoom;
	private float targetDistance;
	private Renderer tempCube;
	private Transform tempCameraTransform;
	private float tempCubeHeight;
	private float reachDistance;
	private Transform tempTarget;
	private float neededPanHeight;
	private float neededTargetScale;
	/// <summary>
	/// Scale captured in Awake before any change, so Update multiplies this base instead of
	/// compounding the current scale.
	/// </summary>
	private Vector3 originalScale;
	/// <summary>
	/// -1 marks "not yet captured"; Update stores the first zoom it reads.
	/// </summary>
	private float originalZoom;
	/// <summary>
	/// Same -1 sentinel, filled from viewHeight on the first play-mode Update.
	/// </summary>
	private float originalViewHeight;
	
	public PanTargetManager () {
		this.originalZoom = -1.0f;
		this.originalViewHeight = -1.0f;
	}
	
	/// <summary>
	/// Finds the matching orbit, then in play mode builds the hidden measuring cube and a
	/// tempTarget placed at the orbit target.
	/// </summary>
	public virtual void Awake () {
		if (k.cameraManager == null) k.cameraManager = ((kCameraManager) GameObject.FindObjectOfType(typeof(kCameraManager)));
		{
			int i = 0;
			while (i < k.cameraManager.cameras.Length) {
				this.cameraOrbit = ((kCameraOrbit) k.cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraOrbit)));
				if (this.cameraOrbit != null) {
					// A match stops the loop; otherwise the field is cleared so a camera with a
					// different panTarget is not kept.
					if (this.transform == this.cameraOrbit.panTarget) {
						break;
					}
					this.cameraOrbit = null;
				}
				++i;
			}
		}
		if (Application.isPlaying && this.cameraOrbit != null) {
			this.originalScale = this.transform.localScale;
			if (this.tempCube == null) {
				this.tempCube = ((Renderer) GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent(typeof(Renderer)));
				this.tempCube.name = "tempCube";
			}
			this.tempCube.transform.SetParent(this.transform);
			this.tempCube.transform.localPosition = Vector3.zero;
			this.tempCube.transform.localEulerAngles = Vector3.zero;
			// A cube of side panRadius * 2 under the target has the target's world diameter at its
			// current scale.
			this.tempCube.transform.localScale = (Vector3.one * this.cameraOrbit.panRadius) * 2.0f;
			if (this.cameraOrbit != null) {
				if (this.tempCameraTransform == null) this.tempCameraTransform = new GameObject("tempCameraTransform").transform;
				this.tempCameraTransform.SetParent(this.cameraOrbit.transform);
				this.tempCameraTransform.localPosition = Vector3.zero;
				this.tempCameraTransform.localEulerAngles = Vector3.zero;
			}
			// SetParent keeps world pose here, so the helper still has the camera's rotation when
			// the cube is parented to it.
			this.tempCameraTransform.SetParent(this.transform.parent);
			this.tempCameraTransform.position = this.tempCube.transform.position;
			this.tempCube.transform.SetParent(this.tempCameraTransform);
			// Zeroing the helper's local angles rotates the cube with it before the cube is moved
			// out to the target's parent.
			this.tempCameraTransform.localEulerAngles = Vector3.zero;
			// Outside the target, the cube no longer follows the target's later rescaling, so the
			// measured height in Update stays fixed and the scale does not feed back on itself.
			this.tempCube.transform.SetParent(this.transform.parent);
			// World axis-aligned bounds height, which depends on the cube's final rotation.
			this.tempCubeHeight = this.tempCube.bounds.size.y;
			if (this.tempTarget == null) {
				this.tempTarget = (new GameObject("tempTarget")).transform;
				this.tempTarget.transform.position = this.cameraOrbit.target.position;
				// The name passed is this object's name with "_tempTarget" appended.
				kService.temporary.Attach(this.tempTarget, RuntimeServices.op_Addition(this.gameObject.name, "_tempTarget"));
			}
			// Renderer and collider are turned off so the cube is only used for measuring and does
			// not show or block rays.
			this.tempCube.enabled = false;
			if (this.tempCube.gameObject.GetComponent<Collider>() != null) this.tempCube.gameObject.GetComponent<Collider>().enabled = false;
		}
	}
	
	/// <summary>
	/// Position zoom keeps the field of view fixed at the camera's current value; the other methods
	/// use the configured FoV range.
	/// </summary>
	public virtual float GetMaxFoV (kCameraOrbit _cameraOrbit) {
		return (_cameraOrbit.zoomMethod != ZoomMethod.Position) ? _cameraOrbit.zoomFieldOfViewMaximum : _cameraOrbit.GetComponent<Camera>().fieldOfView;
	}
	
	public virtual float GetMinFoV (kCameraOrbit _cameraOrbit) {
		return (_cameraOrbit.zoomMethod != ZoomMethod.Position) ? _cameraOrbit.zoomFieldOfViewMinimum : _cameraOrbit.GetComponent<Camera>().fieldOfView;
	}
	
	/// <summary>
	/// Position zoom uses the configured distance limits; otherwise both distance limits are the
	/// current camera-to-target distance.
	/// </summary>
	public virtual float GetMaxDistance (kCameraOrbit _cameraOrbit) {
		return (_cameraOrbit.zoomMethod != ZoomMethod.Position) ? Vector3.Distance(_cameraOrbit.transform.position, _cameraOrbit.target.position) : _cameraOrbit.zoomPositionMaximum;
	}
	
	public virtual float GetMinDistance (kCameraOrbit _cameraOrbit) {
		return (_cameraOrbit.zoomMethod != ZoomMethod.Position) ? Vector3.Distance(_cameraOrbit.transform.position, _cameraOrbit.target.position) : _cameraOrbit.zoomPositionMinimum;
	}
	
	public virtual void Update () {
		if (Application.isPlaying) {
			if (this.cameraOrbit != null) {
				this.zoom = this.cameraOrbit.GetZoom();
				if (this.originalZoom == -1.0f) this.originalZoom = this.zoom;
				if (this.tempCube != null) this.tempCubeHeight = this.tempCube.bounds.size.y;
				this.panTargetheight = this.tempCubeHeight;
				if (this.originalViewHeight == -1.0f) this.originalViewHeight = this.viewHeight;
				// Mathf.Lerp clamps t, so zoom 0 gives maximumPanHeight and zoom 1 gives
				// minimumPanHeight; with 2 and 10 and zoom 0.25, the result is lerp(2, 10, 0.75) =
				// 8.
				this.neededPanHeight = Mathf.Lerp(this.minimumPanHeight, this.maximumPanHeight, 1.0f - this.zoom);
				// With a needed height of 8 and a cube height of 4, the target is scaled to twice
				// its original scale.
				this.neededTargetScale = this.neededPanHeight / this.panTargetheight;
				// Skips only the +infinity that comes from dividing a positive height by a zero
				// cube height.
				if (this.neededTargetScale != float.PositiveInfinity) this.transform.localScale = this.originalScale * this.neededTargetScale;
			}
		}
		else {
			this.panTargetheight = ((this.cameraOrbit.panTarget.lossyScale.y * this.cameraOrbit.panRadius) * 2.0f);
		}
		if (this.cameraOrbit != null) {
			// Perspective view height at a distance is 2 * tan(fov / 2) * distance; fov 60 at
			// distance 10 gives about 11.55.
			if (this.cameraOrbit.target != null) if (this.cameraOrbit.zoomMethod != ZoomMethod.Orthographic) {
				this.targetDistance = Vector3.Distance(this.cameraOrbit.transform.position, this.cameraOrbit.target.position);
				this.minimumViewHeight = (2.0f * Mathf.Tan(((this.GetMinFoV(this.cameraOrbit) * 0.5f) * Mathf.PI) / 180.0f)) * this.GetMinDistance(this.cameraOrbit);
				this.maximumViewHeight = (2.0f * Mathf.Tan(((this.GetMaxFoV(this.cameraOrbit) * 0.5f) * Mathf.PI) / 180.0f)) * this.GetMaxDistance(this.cameraOrbit);
				this.viewHeight = (2.0f * Mathf.Tan(((this.cameraOrbit.GetComponent<Camera>().fieldOfView * 0.5f) * Mathf.PI) / 180.0f)) * this.targetDistance;
			}
			else {
				// orthographicSize is half the view height, hence the doubling.
				this.minimumViewHeight = this.cameraOrbit.zoomOrthographicMinimum * 2.0f;
				this.maximumViewHeight = this.cameraOrbit.zoomOrthographicMaximum * 2.0f;
				this.viewHeight = this.cameraOrbit.GetComponent<Camera>().orthographicSize * 2.0f;
			}
			// Only the minimum is clamped at zero; the maximum can go negative if the minimum view
			// height exceeds the reach.
			this.minimumPanHeight = Mathf.Max(((float) 0), this.maximumPanReach - this.maximumViewHeight);
			this.maximumPanHeight = this.maximumPanReach - this.minimumViewHeight;
		}
	}
	
	public virtual void Main () {
	}
}
/// <summary>
/// Twelve colliders: four screen-edge strips plus one for each of the eight region rects in
/// rectData.
/// </summary>
[System.Serializable]
public class Text2DStickAreaManagerColliderData {
	public Collider leftCollider;
	public Collider rightCollider;
	public Collider topCollider;
	public Collider bottomCollider;
	public Collider leftTopCornerCollider;
	public Collider rightTopCornerCollider;
	public Collider leftBottomCornerCollider;
	public Collider rightBottomCornerCollider;
	public Collider leftCenterCollider;
	public Collider rightCenterCollider;
	public Collider topCenterCollider;
	public Collider bottomCenterCollider;
	private Text2DStickAreaManager text2DStickAreaManager;
	/// <summary>
	/// Recomputed in Update as gapSize * 2, so the constructor value 2 is replaced by 40 on the
	/// first Update.
	/// </summary>
	private float colliderSize;
	/// <summary>
	/// Screen-pixel gap; it sets collider depth and the half-gap shift of region colliders.
	/// </summary>
	private int gapSize;
	private Vector3 tempPos;
	private Vector3 tempScl;
	
	public Text2DStickAreaManagerColliderData () {
		this.colliderSize = 2;
		this.gapSize = 20;
	}
	
	/// <summary>
	/// Must be called before Update, which reads rectData and colliderParent from this manager.
	/// </summary>
	public virtual void SetText2DStickAreaManager (Text2DStickAreaManager _text2DStickAreaManager) {
		this.text2DStickAreaManager = _text2DStickAreaManager;
	}
	
	public virtual void Update () {
		// Creates any missing colliders first so the sizing below has objects to work on.
		this.UpdateReferences();
		this.colliderSize = this.gapSize * 2.0f;
		// Vertical strip at x = 0, centred vertically; half of its 40-pixel width lies inside the
		// screen.
		if (this.leftCollider != null) {
			this.tempScl = this.leftCollider.transform.localScale;
			this.tempScl.x = this.colliderSize;
			this.tempScl.y = Screen.height;
			this.tempScl.z = this.colliderSize;
			this.leftCollider.transform.localScale = this.tempScl;
			this.tempPos = this.leftCollider.transform.localPosition;
			this.tempPos.x = 0;
			this.tempPos.y = Screen.height * 0.5f;
			this.tempPos.z = 0;
			this.leftCollider.transform.localPosition = this.tempPos;
		}
		if (this.rightCollider != null) {
			this.tempScl = this.rightCollider.transform.localScale;
			this.tempScl.x = this.colliderSize;
			this.tempScl.y = Screen.height;
			this.tempScl.z = this.colliderSize;
			this.rightCollider.transform.localScale = this.tempScl;
			this.tempPos = this.rightCollider.transform.localPosition;
			this.tempPos.x = Screen.width;
			this.tempPos.y = Screen.height * 0.5f;
			this.tempPos.z = 0;
			this.rightCollider.transform.localPosition = this.tempPos;
		}
		// Screen y runs downward here, so a strip centred at y = 0 with height 2 * rect.top covers
		// the screen from 0 to kScreen.rect.top.
		if (this.topCollider != null) {
			this.tempScl = this.topCollider.transform.localScale;
			this.tempScl.x = Screen.width;
			this.tempScl.y = kScreen.rect.top * 2.0f;
			this.tempScl.z = 1;
			this.topCollider.transform.localScale = this.tempScl;
			this.tempPos = this.topCollider.transform.localPosition;
			this.tempPos.x = Screen.width * 0.5f;
			this.tempPos.y = 0;
			this.tempPos.z = 0;
			this.topCollider.transform.localPosition = this.tempPos;
		}
		if (this.bottomCollider != null) {
			this.tempScl = this.bottomCollider.transform.localScale;
			this.tempScl.x = Screen.width;
			// Centred at y = Screen.height, so the inner half covers the screen from
			// kScreen.rect.bottom down to the bottom edge.
			this.tempScl.y = (Screen.height - kScreen.rect.bottom) * 2.0f;
			this.tempScl.z = 1;
			this.bottomCollider.transform.localScale = this.tempScl;
			this.tempPos = this.bottomCollider.transform.localPosition;
			this.tempPos.x = Screen.width * 0.5f;
			this.tempPos.y = Screen.height;
			this.tempPos.z = 0;
			this.bottomCollider.transform.localPosition = this.tempPos;
		}
		// Directions shift each region collider half a gap toward the screen interior, since y
		// grows downward: +1 moves right or down, -1 moves left or up.
		this.SetCollider(this.leftTopCornerCollider, this.text2DStickAreaManager.rectData.leftTopRect, 1, 1);
		this.SetCollider(this.rightTopCornerCollider, this.text2DStickAreaManager.rectData.rightTopRect, -1, 1);
		this.SetCollider(this.leftBottomCornerCollider, this.text2DStickAreaManager.rectData.leftBottomRect, 1, -1);
		this.SetCollider(this.rightBottomCornerCollider, this.text2DStickAreaManager.rectData.rightBottomRect, -1, -1);
		this.SetCollider(this.leftCenterCollider, this.text2DStickAreaManager.rectData.leftRect, 1, 0);
		this.SetCollider(this.rightCenterCollider, this.text2DStickAreaManager.rectData.rightRect, -1, 0);
		this.SetCollider(this.topCenterCollider, this.text2DStickAreaManager.rectData.topRect, 0, 1);
		this.SetCollider(this.bottomCenterCollider, this.text2DStickAreaManager.rectData.bottomRect, 0, -1);
	}
	
	/// <summary>
	/// A non-empty rect enables the collider and fits it to the rect; an empty rect disables it.
	/// With rect (0, 0, 100, 50), direction (1, 1) and gap 20, the scale is 100 x 50 x 40 and the
	/// centre is (60, 35).
	/// </summary>
	public virtual void SetCollider (Collider collider, Rect rect, int directionX, int directionY) {
		if (collider != null) if (!(rect.width <= 0) && !(rect.height <= 0)) {
			collider.enabled = true;
			this.tempScl = collider.transform.localScale;
			this.tempScl.x = rect.width;
			this.tempScl.y = rect.height;
			this.tempScl.z = this.colliderSize;
			collider.transform.localScale = this.tempScl;
			this.tempPos = collider.transform.localPosition;
			this.tempPos.x = (rect.x + (rect.width * 0.5f)) + ((((float) this.gapSize) * 0.5f) * (((float) directionX)));
			this.tempPos.y = (rect.y + (rect.height * 0.5f)) + ((((float) this.gapSize) * 0.5f) * (((float) directionY)));
			this.tempPos.z = 0;
			collider.transform.localPosition = this.tempPos;
		}
		else {
			collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Creates only the colliders that are still null, all under the manager's colliderParent; does
	/// nothing until the manager is set.
	/// </summary>
	public virtual void UpdateReferences () {
		if (this.text2DStickAreaManager != null) {
			if (this.leftCollider == null) this.leftCollider = this.CreateCollider("leftCollider", this.text2DStickAreaManager.colliderParent);
			if (this.rightCollider == null) this.rightCollider = this.CreateCollider("rightCollider", this.text2DStickAreaManager.colliderParent);
			if (this.topCollider == null) this.topCollider = this.CreateCollider("topCollider", this.text2DStickAreaManager.colliderParent);
			if (this.bottomCollider == null) this.bottomCollider = this.CreateCollider("bottomCollider", this.text2DStickAreaManager.colliderParent);
			if (this.leftTopCornerCollider == null) this.leftTopCornerCollider = this.CreateCollider("leftTopCornerCollider", this.text2DStickAreaManager.colliderParent);
			if (this.rightTopCornerCollider == null) this.rightTopCornerCollider = this.CreateCollider("rightTopCornerCollider", this.text2DStickAreaManager.colliderParent);
			if (this.leftBottomCornerCollider == null) this.leftBottomCornerCollider = this.CreateCollider("leftBottomCornerCollider", this.text2DStickAreaManager.colliderParent);
			if (this.rightBottomCornerCollider == null) this.rightBottomCornerCollider = this.CreateCollider("rightBottomCornerCollider", this.text2DStickAreaManager.colliderParent);
			if (this.leftCenterCollider == null) this.leftCenterCollider = this.CreateCollider("leftCenterCollider", this.text2DStickAreaManager.colliderParent);
			if (this.rightCenterCollider == null) this.rightCenterCollider = this.CreateCollider("rightCenterCollider", this.text2DStickAreaManager.colliderParent);
			if (this.topCenterCollider == null) this.topCenterCollider = this.CreateCollider("topCenterCollider", this.text2DStickAreaManager.colliderParent);
			if (this.bottomCenterCollider == null) this.bottomCenterCollider = this.CreateCollider("bottomCenterCollider", this.text2DStickAreaManager.colliderParent);
		}
	}
	
	/// <summary>
	/// A cube primitive provides the BoxCollider, and its renderer is turned off so only the
	/// collider acts.
	/// </summary>
	public virtual Collider CreateCollider (string name, Transform parent) {
		Collider tempCollider = ((BoxCollider) GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent(typeof(BoxCollider)));
		tempCollider.gameObject.name = name;
		tempCollider.transform.SetParent(parent);
		((Renderer) tempCollider.gameObject.GetComponent(typeof(Renderer))).enabled = false;
		return tempCollider;
	}
}
[System.Serializable]
public class Text2DStickAreaManagerRectData {
	/// <summary>
	/// Screen rects with y measured downward; empty ones are skipped by UpdateRects.
	/// </summary>
	public Rect[] blockingRects;
	/// <summary>
	/// Rebuilt on each parameterless UpdateRaycast from the text manager's active, stuck texts.
	/// </summary>
	public kText2D[] text2Ds;
	public Rect leftTopRect;
	public Rect leftBottomRect;
	public Rect rightTopRect;
	public Rect rightBottomRect;
	public Rect leftRect;
	public Rect rightRect;
	public Rect topRect;
	public Rect bottomRect;
	private bool rectOnLeft;
	private bool rectOnRight;
	private bool rectOnTop;
	private bool rectOnBottom;
	private float offsetX;
	private float offsetY;
	private Transform colliderParent;
	private Transform lineTransform;
	private Transform textTransform;
	private Vector3 textScreenPosition;
	private Vector3 lineScreenPosition;
	private Vector3 raycastFromPosition;
	private Vector3 raycastToPosition;
	private Vector3 raycastDirection;
	/// <summary>
	/// Parallel arrays of segment endpoints; each ray adds two segments and UpdateDebugLines draws
	/// them.
	/// </summary>
	private Vector3[] debugFromPositions;
	private Vector3[] debugToPositions;
	private kCameraControl activeCamera;
	/// <summary>
	/// Half the text's screen rect, signed toward the ray direction, so the ray reaches the text's
	/// near edge.
	/// </summary>
	private Vector3 textRectOffset;
	
	public Text2DStickAreaManagerRectData () {
		this.blockingRects = new Rect[0];
		this.text2Ds = new kText2D[0];
		this.debugFromPositions = new Vector3[0];
		this.debugToPositions = new Vector3[0];
		this.textRectOffset = Vector3.zero;
	}
	
	public virtual void SetColliderParent (Transform _colliderParent) {
		this.colliderParent = _colliderParent;
	}
	
	public virtual void UpdateRaycast () {
		this.text2Ds = new kText2D[0];
		{
			int i = 0;
			while (i < k.textManager.text2Ds.Length) {
				// Copies into a new array for each match, building the list of active stuck texts.
				if (k.textManager.text2Ds[i].gameObject.activeSelf && k.textManager.text2Ds[i].stuck) this.text2Ds = ((kText2D[]) RuntimeServices.AddArrays(typeof(kText2D), this.text2Ds, new kText2D[] {k.textManager.text2Ds[i]}));
				++i;
			}
		}
		this.UpdateRaycast(this.text2Ds);
	}
	
	/// <summary>
	/// Clears the debug segments, then casts once for each text whose first line exists.
	/// </summary>
	public virtual void UpdateRaycast (kText2D[] _texts) {
		this.activeCamera = k.cameraManager.GetCurrentCamera();
		this.debugFromPositions = new Vector3[0];
		this.debugToPositions = new Vector3[0];
		{
			int i = 0;
			while (i < _texts.Length) {
				if (_texts[i].lines.Length > 0 && _texts[i].lines[0] != null) this.UpdateRaycast(_texts[i]);
				++i;
			}
		}
	}
	
	public virtual void UpdateDebugLines () {
		{
			int i = 0;
			// Stops at the shorter array, so the pairs always line up.
			while (i < this.debugFromPositions.Length && i < this.debugToPositions.Length) {
				Debug.DrawLine(this.debugFromPositions[i], this.debugToPositions[i], Color.white);
				++i;
			}
		}
	}
	
	/// <summary>
	/// Both screen points are flipped to y-down with z cleared, then set as local positions under
	/// colliderParent, so the rays run in the colliders' space; without a colliderParent the helper
	/// transforms are never created and no ray is cast.
	/// </summary>
	public virtual void UpdateRaycast (kText2D text) {
		Rect rect = text.GetScreenRect();
		this.textScreenPosition = ((Camera) this.activeCamera.GetComponent(typeof(Camera))).WorldToScreenPoint(text.transform.position);
		this.textScreenPosition.y = ((float) Screen.height) - this.textScreenPosition.y;
		this.textScreenPosition.z = 0;
		this.lineScreenPosition = ((Camera) this.activeCamera.GetComponent(typeof(Camera))).WorldToScreenPoint(text.lines[0].transform.position);
		this.lineScreenPosition.y = ((float) Screen.height) - this.lineScreenPosition.y;
		this.lineScreenPosition.z = 0;
		if (this.colliderParent != null) {
			if (this.lineTransform == null) {
				this.lineTransform = (new GameObject("lineTransform")).transform;
				this.lineTransform.SetParent(this.colliderParent);
			}
			if (this.textTransform == null) {
				this.textTransform = (new GameObject("textTransform")).transform;
				this.textTransform.SetParent(this.colliderParent);
			}
		}
		if (this.lineTransform != null && this.textTransform != null) {
			this.textTransform.localPosition = this.textScreenPosition;
			this.lineTransform.localPosition = this.lineScreenPosition;
			this.raycastToPosition = this.textTransform.position;
			this.raycastFromPosition = this.lineTransform.position;
			this.textRectOffset = Vector3.zero;
			this.raycastDirection = this.raycastToPosition - this.raycastFromPosition;
			// A text rect of 80 x 20 with a direction of (-5, 3) gives an offset of (-40, 10).
			if (!(this.raycastDirection.x >= 0)) this.textRectOffset.x = rect.width * (-0.5f); else this.textRectOffset.x = rect.width * 0.5f;
			if (!(this.raycastDirection.y >= 0)) this.textRectOffset.y = rect.height * (-0.5f); else this.textRectOffset.y = rect.height * 0.5f;
			this.UpdateRaycast(text, this.raycastFromPosition, this.raycastToPosition, this.textRectOffset);
		}
	}
	
	/// <summary>
	/// Returns true and sticks the text at the nearest hit, or false and releases it when the ray
	/// reaches the text edge unblocked.
	/// </summary>
	public virtual bool UpdateRaycast (kText2D text, Vector3 raycastFromPosition, Vector3 raycastToPosition, Vector3 offset) {
		this.activeCamera = k.cameraManager.GetCurrentCamera();
		RaycastHit[] hits = null;
		this.raycastDirection = (raycastToPosition + offset) - raycastFromPosition;
		// The ray length equals the direction's magnitude, so only colliders between the line and
		// the text edge count; & 31 keeps the layer shift in range.
		hits = Physics.RaycastAll(raycastFromPosition, this.raycastDirection, this.raycastDirection.magnitude, 1 << (this.colliderParent.gameObject.layer & 31));
		float maxDistance = ((float) 0);
		int maxDistanceHit = -1;
		float minDistance = float.PositiveInfinity;
		int minDistanceHit = -1;
		{
			int i = 0;
			while (i < hits.Length) {
				if ((bool)hits[i].collider) {
					if (!(hits[i].distance <= maxDistance)) {
						maxDistance = hits[i].distance;
						maxDistanceHit = i;
					}
					// Keeps the nearest valid hit; that is the one used below.
					if (!(hits[i].distance >= minDistance)) {
						minDistance = hits[i].distance;
						minDistanceHit = i;
					}
				}
				++i;
			}
		}
		if (minDistanceHit > -1) {
			this.debugFromPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {raycastFromPosition}));
			this.debugToPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {hits[minDistanceHit].point}));
			this.debugFromPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {hits[minDistanceHit].point}));
			this.debugToPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {hits[minDistanceHit].point + offset}));
			// Subtracting the offset moves back from the hit so the text's edge, not its centre,
			// meets the collider; the result is relative to colliderParent.
			Vector3 textStuckPosition = (hits[minDistanceHit].point - offset) - this.colliderParent.position;
			// The sign flips and the Screen.height flip turn that local offset back into the
			// screen coordinates passed to SetStuckPosition, and z carries the camera-to-text
			// distance.
			textStuckPosition.x = textStuckPosition.x * -1;
			textStuckPosition.y = textStuckPosition.y * -1;
			textStuckPosition.y = ((float) Screen.height) - textStuckPosition.y;
			textStuckPosition.z = Vector3.Distance(this.activeCamera.transform.position, text.transform.position);
			text.SetExternalStuckHandling(true);
			text.SetStuckPosition(textStuckPosition, true);
			return true;
		}
		else {
			this.debugFromPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {raycastFromPosition}));
			this.debugToPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {raycastToPosition}));
			this.debugFromPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugFromPositions, new Vector3[] {raycastToPosition}));
			this.debugToPositions = ((Vector3[]) RuntimeServices.AddArrays(typeof(Vector3), this.debugToPositions, new Vector3[] {raycastToPosition + offset}));
			text.SetExternalStuckHandling(true);
			// A zero position with false lets the text go back to its unstuck placement, while
			// external handling stays on.
			text.SetStuckPosition(Vector3.zero, false);
			return false;
		}
	}
	
	/// <summary>
	/// Classifies the rect's centre against 40% and 60% of each screen size and stretches it to the
	/// matching edges. On 1000 x 800 with rect (100, 500, 200, 100), the centre (200, 550) is left
	/// and bottom: offsetX is 100, offsetY is 200, giving leftBottomRect (0, 500, 300, 300).
	/// </summary>
	public virtual void ExpandRect (Rect _rect) {
		Rect rect = new Rect(_rect.x, _rect.y, _rect.width, _rect.height);
		if (!((rect.x + (rect.width * 0.5f)) >= (((float) Screen.width) * 0.4f))) {
			this.rectOnLeft = true;
			this.rectOnRight = false;
		}
		else if (!((rect.x + (rect.width * 0.5f)) <= (((float) Screen.width) * 0.6f))) {
			this.rectOnLeft = false;
			this.rectOnRight = true;
		}
		else {
			this.rectOnLeft = false;
			this.rectOnRight = false;
		}
		if (!((rect.y + (rect.height * 0.5f)) >= (((float) Screen.height) * 0.4f))) {
			this.rectOnTop = true;
			this.rectOnBottom = false;
		}
		else if (!((rect.y + (rect.height * 0.5f)) <= (((float) Screen.height) * 0.6f))) {
			this.rectOnTop = false;
			this.rectOnBottom = true;
		}
		else {
			this.rectOnTop = false;
			this.rectOnBottom = false;
		}
		if (this.rectOnLeft) {
			this.offsetX = rect.x;
			rect.x = ((float) 0);
			rect.width = rect.width + this.offsetX;
		}
		else if (this.rectOnRight) {
			this.offsetX = ((float) Screen.width) - (rect.x + rect.width);
			rect.width = rect.width + this.offsetX;
		}
		else {
			// A horizontally centred rect spans the full width, so a top or bottom rect becomes a
			// full-width strip.
			rect.x = ((float) 0);
			rect.width = ((float) Screen.width);
		}
		if (this.rectOnTop) {
			this.offsetY = rect.y;
			rect.y = ((float) 0);
			rect.height = rect.height + this.offsetY;
		}
		else if (this.rectOnBottom) {
			this.offsetY = ((float) Screen.height) - (rect.y + rect.height);
			rect.height = rect.height + this.offsetY;
		}
		else {
			rect.y = ((float) 0);
			rect.height = ((float) Screen.height);
		}
		// A rect centred in both axes is stored nowhere, and a later rect in the same slot
		// overwrites an earlier one.
		if (this.rectOnLeft) if (this.rectOnTop) this.leftTopRect = rect; else if (this.rectOnBottom) this.leftBottomRect = rect; else this.leftRect = rect; else if (this.rectOnRight) if (this.rectOnTop) this.rightTopRect = rect; else if (this.rectOnBottom) this.rightBottomRect = rect; else this.rightRect = rect; else if (this.rectOnTop) this.topRect = rect; else if (this.rectOnBottom) this.bottomRect = rect;
	}
	
	/// <summary>
	/// Resets every slot to an empty rect first, so SetCollider disables colliders for regions that
	/// no blocking rect fills this time.
	/// </summary>
	public virtual void UpdateRects () {
		this.leftTopRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.leftBottomRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.rightTopRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.rightBottomRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.leftRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.rightRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.topRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		this.bottomRect = new Rect(((float) 0), ((float) 0), ((float) 0), ((float) 0));
		{
			int i = 0;
			while (i < this.blockingRects.Length) {
				if (!(this.blockingRects[i].width <= 0) && !(this.blockingRects[i].height <= 0)) this.ExpandRect(this.blockingRects[i]);
				++i;
			}
		}
	}
}
