/// <summary>
/// Turns single-finger touches into click events each frame and answers whether the mouse or a
/// touch is clear of interface parts. LateUpdate keeps a pending tap. A touch-down starts it,
/// holding still past longClickDelay fires a long click, and a second nearby touch-down within
/// doubleClickDelay fires a double click; otherwise the tap expires. IsMouseFree and IsTouchFree
/// run a chain of hit tests against the GUI managers, 2D and 3D text, the joystick, both bars and
/// the menu button, skipping any check named in the exclude array. LateUpdate calls IsTouchFree, so
/// SetGUIDragging and AddCustomGUIElement also decide which second taps count.
/// </summary>
[System.Serializable, UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/Input")] public class kInput : kAsset {
	private float doubleClickDelay;
	private float doubleClickDistance;
	private float longClickDelay;
	private float longClickDistance;
	private float rightClickDelay;
	private float rightClickDistance;
	private bool isGUIDragging;
	private bool isTouched;
	private bool isMoving;
	private bool hasMoved;
	private UnityEngine.Vector2 lastPosition;
	private bool longClicked;
	private float longClickTime;
	private bool leftClicked;
	private bool doubleClicked;
	private float doubleClickTime;
	private bool rightClicked;
	private float rightClickTime;
	private UnityEngine.Vector2 touchBeganPosition;
	private UnityEngine.Vector2 touchEndedPosition;
	private kGUIBase[] customGUIElements;
	public kInput() {
		doubleClickDelay = 0.35f;
		doubleClickDistance = 20f;
		longClickDelay = 1;
		longClickDistance = 5f;
		rightClickDelay = 0.3f;
		rightClickDistance = 1;
		lastPosition = UnityEngine.Vector2.zero;
		touchBeganPosition = UnityEngine.Vector2.zero;
		touchEndedPosition = UnityEngine.Vector2.zero;
		customGUIElements = new kGUIBase[]{};
	}
	public virtual void Awake() {
		// Replaces the constructor's fixed 20 pixels with one eighth of the shorter screen side,
		// so the double-tap radius scales with the display; on 1920 by 1080 it becomes 135 pixels.
		doubleClickDistance = UnityEngine.Mathf.Min(UnityEngine.Screen.width, UnityEngine.Screen.height) * 0.125f;
	}
	public virtual void LateUpdate() {
		float dist = 0;
		// Only a lone touch is tracked. With none or several, isTouched and hasMoved reset, but
		// the pending tap flags and timers are kept and can still expire in the block below.
		if(UnityEngine.Input.touchCount == 1) {
			UnityEngine.Touch touch = UnityEngine.Input.GetTouch(0);
			isTouched = true;
			if(touch.phase == UnityEngine.TouchPhase.Began) {
				// DoClickedAnywhere fires on every touch-down. A tap still pending makes this the
				// second tap, but only when it lands clear of GUI, text and the other parts and
				// the scene has started; its position goes into touchEndedPosition for the
				// distance test below.
				kService.events.DoClickedAnywhere(new ClickPosition(touch.position), ClickedButton.Touch);
				if(leftClicked && IsTouchFree(new FreeExclude[]{FreeExclude.GUIElement, FreeExclude.Joystick, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton})) {
					leftClicked = false;
					longClicked = false;
					doubleClicked = true;
					touchEndedPosition = touch.position;
				}
				else {
					// Starts a new pending tap. The long click is armed only away from the
					// joystick, and both positions match, so the distance test below reads 0 until
					// a second tap arrives.
					leftClicked = true;
					if(!kService.virtualJoystick.IsTouchOverJoystick()) {
						longClicked = true;
					}
					doubleClicked = false;
					longClickTime = UnityEngine.Time.time;
					doubleClickTime = UnityEngine.Time.time;
					touchBeganPosition = touch.position;
					touchEndedPosition = touch.position;
				}
			}
			// hasMoved limits DoPointerMoved to once per touch; it clears only when the touch
			// count leaves 1.
			if(isTouched && !hasMoved && touch.phase == UnityEngine.TouchPhase.Moved) {
				kService.events.DoPointerMoved();
				hasMoved = true;
			}
			// Moving 5 or more pixels from the touch-down cancels the long click. Holding closer
			// for more than longClickDelay fires DoLongClicked at the touch-down position and
			// clears every flag, so no double click follows; down at 10.00 s and still in range at
			// 11.02 s fires. This runs only while one touch is down, so lifting early never fires.
			if(longClicked) {
				dist = UnityEngine.Vector2.Distance(touch.position, touchBeganPosition);
				if(dist >= longClickDistance) {
					longClicked = false;
				}
				else if(dist < longClickDistance && !(UnityEngine.Time.time - longClickTime <= longClickDelay)) {
					leftClicked = false;
					rightClicked = false;
					longClicked = false;
					doubleClicked = false;
					// Zeroes Unity's input axes and button states for this frame, so other input
					// reads do not also act on the press.
					UnityEngine.Input.ResetInputAxes();
					kService.events.DoLongClicked(new ClickPosition(touchBeganPosition));
				}
			}
			else {
				longClicked = false;
			}
		}
		else {
			isTouched = false;
			hasMoved = false;
		}
		// Runs every frame, even with no touch, so a pending tap can expire after the finger
		// lifts. The distance is between the first and second touch-downs; at doubleClickDistance
		// or beyond, both taps are dropped.
		if(leftClicked || doubleClicked) {
			dist = UnityEngine.Vector2.Distance(touchBeganPosition, touchEndedPosition);
			if(dist >= doubleClickDistance) {
				leftClicked = false;
				doubleClicked = false;
			}
			else if(doubleClicked && dist < doubleClickDistance && !(UnityEngine.Time.time - doubleClickTime > doubleClickDelay)) {
				leftClicked = false;
				rightClicked = false;
				longClicked = false;
				doubleClicked = false;
				UnityEngine.Input.ResetInputAxes();
				kService.events.DoDoubleClicked(new ClickPosition(touchBeganPosition));
			}
			else if(dist < doubleClickDistance && !(UnityEngine.Time.time - doubleClickTime <= doubleClickDelay)) {
				leftClicked = false;
				doubleClicked = false;
			}
		}
	}
	/// <summary>
	/// Returns false at the first check that hits, in the order screen, GUI, 2D text, 3D text,
	/// joystick, GUI element, contrast bar, zoom bar, menu button. A check whose value is in
	/// exclude is skipped, and a null exclude runs them all. With nothing hit the result is
	/// kGlobals.sceneStarted.
	/// </summary>
	public virtual bool IsMouseFree(FreeExclude[] exclude) {
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.Screen) < 0) {
			if(!IsMouseOnScreen()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.GUI) < 0) {
			if(IsMouseOverGUI()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.Text2D) < 0) {
			if(IsMouseOverText2D()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.Text3D) < 0) {
			if(IsMouseOverText3D()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.Joystick) < 0) {
			if(kService.virtualJoystick.IsMouseOverJoystick()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.GUIElement) < 0) {
			if(IsMouseOverGUIElement()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.ContrastBar) < 0) {
			if(kService.contrast.IsMouseOverBar()) {
				return false;
			}
		}
		if(exclude == null || System.Array.IndexOf(exclude, FreeExclude.ZoomBar) < 0) {
			if(kService.zoom.IsMouseOverBar()) {
				return false;
			}
		}
		if((exclude == null || System.Array.IndexOf(exclude, FreeExclude.MenuButton) < 0) && kService.menuButton.IsMouseOverButton()) {
			return false;
		}
		return kGlobals.sceneStarted;
	}
	/// <summary>
	/// Linear membership test; array must not be null.
	/// </summary>
	public virtual bool IsFreeExcludeInArray(FreeExclude freeExclude, FreeExclude[] array) {
		for(int i = 0; i < array.Length; i++) {
			if(freeExclude == array[i]) {
				return true;
			}
		}
		return false;
	}
	public virtual bool IsMouseFree() {
		return IsMouseFree(null);
	}
	/// <summary>
	/// Same chain as IsMouseFree for the touch, without the screen check. exclude must not be null,
	/// since Array.IndexOf throws on a null array; the parameterless overload passes an empty one.
	/// </summary>
	public virtual bool IsTouchFree(FreeExclude[] exclude) {
		if(!(System.Array.IndexOf(exclude, FreeExclude.GUI) < 0 && IsTouchOverGUI())) {
			if(!(System.Array.IndexOf(exclude, FreeExclude.Text2D) < 0 && IsTouchOverText2D())) {
				if(!(System.Array.IndexOf(exclude, FreeExclude.Text3D) < 0 && IsTouchOverText3D())) {
					if(!(System.Array.IndexOf(exclude, FreeExclude.Joystick) < 0 && kService.virtualJoystick.IsTouchOverJoystick())) {
						if(!(System.Array.IndexOf(exclude, FreeExclude.GUIElement) < 0 && IsTouchOverGUIElement())) {
							if(!(System.Array.IndexOf(exclude, FreeExclude.ContrastBar) < 0 && kService.contrast.IsTouchOverBar())) {
								if(!(System.Array.IndexOf(exclude, FreeExclude.ZoomBar) < 0 && kService.zoom.IsTouchOverBar())) {
									if(!(System.Array.IndexOf(exclude, FreeExclude.MenuButton) < 0 && kService.menuButton.IsTouchOverButton())) {
										return kGlobals.sceneStarted;
									}
									return false;
								}
								return false;
							}
							return false;
						}
						return false;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		return false;
	}
	public virtual bool IsTouchFree() {
		return IsTouchFree(new FreeExclude[]{});
	}
	public virtual bool IsMouseOnScreen() {
		// Returns true unconditionally, so the Screen check in IsMouseFree never fails.
		return true;
	}
	/// <summary>
	/// Hit-tests the current camera's GUILayer at the mouse position; false without a camera or
	/// GUILayer.
	/// </summary>
	public virtual bool IsMouseOverGUIElement() {
		bool overUI = false;
		kCameraControl camera = kService.cameraManager.GetCurrentCamera();
		if((bool)camera) {
			UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
			if((bool)layer) {
				overUI = layer.HitTest(UnityEngine.Input.mousePosition) != null;
			}
		}
		return overUI;
	}
	/// <summary>
	/// Uses the most recent touch, index touchCount minus 1, and returns false when nothing is
	/// touching.
	/// </summary>
	public virtual bool IsTouchOverGUIElement() {
		bool overUI = false;
		if(UnityEngine.Input.touchCount > 0) {
			kCameraControl camera = kService.cameraManager.GetCurrentCamera();
			if((bool)camera) {
				UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
				if((bool)layer) {
					overUI = layer.HitTest((UnityEngine.Vector3)UnityEngine.Input.GetTouch(UnityEngine.Input.touchCount - 1).position) != null;
				}
			}
		}
		return overUI;
	}
	/// <summary>
	/// A hit counts only when the GUIElement maps to a kText2D that is visible and whose GameObject
	/// is active in the hierarchy.
	/// </summary>
	public virtual bool IsMouseOverText2D() {
		bool mouseOverText = false;
		kCameraControl camera = kService.cameraManager.GetCurrentCamera();
		if((bool)camera) {
			UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
			if((bool)layer) {
				UnityEngine.GUIElement element = layer.HitTest(UnityEngine.Input.mousePosition);
				if((bool)element) {
					kText2D txt = kService.textManager.GetText2DByGUIElement(element);
					mouseOverText = txt != null && txt.visible && ((UnityEngine.Component)(object)txt).gameObject.activeInHierarchy;
				}
			}
		}
		return mouseOverText;
	}
	public virtual bool IsTouchOverText2D() {
		bool touchOverText = false;
		if(UnityEngine.Input.touchCount > 0) {
			kCameraControl camera = kService.cameraManager.GetCurrentCamera();
			if((bool)camera) {
				UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
				if((bool)layer) {
					UnityEngine.GUIElement element = layer.HitTest((UnityEngine.Vector3)UnityEngine.Input.GetTouch(UnityEngine.Input.touchCount - 1).position);
					if((bool)element) {
						kText2D txt = kService.textManager.GetText2DByGUIElement(element);
						touchOverText = txt != null && txt.visible && ((UnityEngine.Component)(object)txt).gameObject.activeInHierarchy;
					}
				}
			}
		}
		return touchOverText;
	}
	/// <summary>
	/// Returns the kText2D under the mouse without the visibility and active checks of
	/// IsMouseOverText2D, or null when nothing maps.
	/// </summary>
	public virtual kText2D GetText2DUnderMouse() {
		kText2D txt = null;
		kCameraControl camera = k.cameraManager.GetCurrentCamera();
		if((bool)camera) {
			UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
			if((bool)layer) {
				UnityEngine.GUIElement element = layer.HitTest(UnityEngine.Input.mousePosition);
				if((bool)element) {
					txt = k.textManager.GetText2DByGUIElement(element);
				}
			}
		}
		return txt;
	}
	public virtual kText2D GetText2DUnderTouch() {
		kText2D txt = null;
		if(UnityEngine.Input.touchCount > 0) {
			kCameraControl camera = k.cameraManager.GetCurrentCamera();
			if((bool)camera) {
				UnityEngine.GUILayer layer = (UnityEngine.GUILayer)camera.GetComponent(typeof(UnityEngine.GUILayer));
				if((bool)layer) {
					UnityEngine.GUIElement element = layer.HitTest((UnityEngine.Vector3)UnityEngine.Input.GetTouch(UnityEngine.Input.touchCount - 1).position);
					if((bool)element) {
						txt = k.textManager.GetText2DByGUIElement(element);
					}
				}
			}
		}
		return txt;
	}
	public virtual bool IsMouseOverText3D() {
		bool mouseOverText = false;
		kCameraControl camera = kService.cameraManager.GetCurrentCamera();
		if((bool)camera) {
			// The ray has unlimited length and is masked by the camera's culling mask, so only
			// layers the camera renders are hit. Only the nearest collider is looked up, so text
			// behind another collider does not count.
			UnityEngine.Ray ray = ((UnityEngine.Component)camera).GetComponent<UnityEngine.Camera>().ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
			if(UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, ((UnityEngine.Component)camera).GetComponent<UnityEngine.Camera>().cullingMask)) {
				kText3D txt = kService.textManager.GetText3DByCollider(hit.collider);
				mouseOverText = txt != null && txt.visible && ((UnityEngine.Component)(object)txt).gameObject.activeInHierarchy;
			}
		}
		return mouseOverText;
	}
	public virtual bool IsTouchOverText3D() {
		bool touchOverText = false;
		if(UnityEngine.Input.touchCount > 0) {
			kCameraControl camera = kService.cameraManager.GetCurrentCamera();
			if((bool)camera) {
				UnityEngine.Ray ray = ((UnityEngine.Component)camera).GetComponent<UnityEngine.Camera>().ScreenPointToRay((UnityEngine.Vector3)UnityEngine.Input.GetTouch(UnityEngine.Input.touchCount - 1).position);
				UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
				if(UnityEngine.Physics.Raycast(ray, out hit, float.PositiveInfinity, ((UnityEngine.Component)camera).GetComponent<UnityEngine.Camera>().cullingMask)) {
					kText3D txt = kService.textManager.GetText3DByCollider(hit.collider);
					touchOverText = txt != null && txt.visible && ((UnityEngine.Component)(object)txt).gameObject.activeInHierarchy;
				}
			}
		}
		return touchOverText;
	}
	/// <summary>
	/// True when any GUI, window or page manager reports the pointer, or when a registered custom
	/// element reports it. It is also true whenever a drag set through SetGUIDragging is in
	/// progress, wherever the pointer is. Null entries are skipped.
	/// </summary>
	public virtual bool IsMouseOverGUI() {
		bool result = k.guiManager.IsMouseOverAnyGUI() || (k.windowManager.IsMouseOverAnyWindow() || (k.pageManager.IsMouseOverAnyPage() || isGUIDragging));
		for(int i = 0; i < customGUIElements.Length; i++) {
			if(!(customGUIElements[i] == null) && customGUIElements[i].IsMouseOver()) {
				result = true;
				break;
			}
		}
		return result;
	}
	public virtual bool IsTouchOverGUI() {
		bool result = k.guiManager.IsTouchOverAnyGUI() || (k.windowManager.IsTouchOverAnyWindow() || (k.pageManager.IsTouchOverAnyPage() || isGUIDragging));
		for(int i = 0; i < customGUIElements.Length; i++) {
			if(!(customGUIElements[i] == null) && customGUIElements[i].IsTouchOver()) {
				result = true;
				break;
			}
		}
		return result;
	}
	public virtual void SetGUIDragging(bool dragging) {
		isGUIDragging = dragging;
	}
	/// <summary>
	/// Appends by building a longer array; null is ignored and duplicates are not checked.
	/// </summary>
	public virtual void AddCustomGUIElement(kGUIBase _customGUIElement) {
		if(_customGUIElement != null) {
			customGUIElements = (kGUIBase[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kGUIBase), customGUIElements, new kGUIBase[]{_customGUIElement});
		}
	}
	public virtual void Main() {
	}
}
