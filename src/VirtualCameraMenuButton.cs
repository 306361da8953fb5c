/*
 * Drives one button of a menu panel that can be drawn either as 3D meshes or as flat UI images.
 * Once SetVirtualCameraMenuPanel assigns a panel, UpdateButton places a depth-corrected child
 * transform, shows the objects that match the panel's layout mode and useUI flag, and turns the
 * background and dial to face the panel. Visibility, fill and focus values come in through
 * setters; the stored visibility gates focusing and scales the crosshair alpha handed back. In
 * play mode, a dial mesh sent while the dial renderer is enabled is held back and swapped in by
 * UpdateNewDialMesh once zero visibility has disabled the renderer. Materials and meshes are
 * written as per-renderer copies in play mode and as shared assets in edit mode, since the
 * component also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Virtual camera menu button.
/// </summary>

[System.Serializable()]
[ExecuteInEditMode]
public class VirtualCameraMenuButton : MonoBehaviour {

	/// <summary>
	/// Child transform that UpdateDepth places; GetPosition and the gizmos read it in place of the
	/// button's own transform.
	/// </summary>
	public Transform morphedTransform;

	/// <summary>
	/// When false, fill changes are ignored, GetFocusing reports false, and a visible button's mesh
	/// alpha is held at 0.5.
	/// </summary>
	public bool activeButton = true;

	public string id;

	public Color color = Color.white;

	public RectTransform absoluteRectTransform; // Ortho

 	public Transform backgroundParent; // Perspective

	public RectTransform backgroundRectTransform; // UI
	public RectTransform backgroundSelectionRectTransform; // UI

	public Image backgroundImage; // UI
	public Image backgroundSelectionImage; // UI

	public RectTransform leftRectTransform; // UI
	public RectTransform rightRectTransform; // UI

	public MeshRenderer buttonBaseMesh;
	public Material buttonMaterialDefault;
	public Material buttonMaterialHighlight;

	public MeshRenderer buttonSelectionMesh;

	public MeshRenderer dialMesh;

	private VirtualCameraMenuPanel virtualCameraMenuPanel;

	protected bool focusing = false;
	/// <summary>
	/// Last value given to SetUIVisibility; zero blocks SetFocusing and makes
	/// GetDesiredCrosshairAlpha return zero.
	/// </summary>
	protected float visibility = 0.0f;
	protected float focusStartTime = 0.0f;
	protected float desiredCrosshairAlpha = 0.0f;


	protected Image absoluteImage;
	protected Image leftImage;
	protected Image rightImage;

	protected Collider buttonBaseCollider;

	protected bool dialMeshActive = false;

	protected MeshFilter dialMeshFilter;
	protected MeshCollider dialMeshCollider;

	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	private Vector3 initialButtonDirection;

	private float iuElementAngle;
	private float iuElementDistance;
	private float cameraMenuPanelDistance;
	private float iuElementDepth;
	private Vector3 iuElementDirection;

	private int buttonIndex = -1;

	private float buttonDistance;

	private float dialOuterScale = 0.0f;

	private int previousButtonIndex = 0;
	private int nextButtonIndex = 0;

	private float previousButtonAngle = 0.0f;
	private float nextButtonAngle = 0.0f;

	private Quaternion dialRotation;
	private Quaternion dialRotationStart;
	private Quaternion dialRotationEnd;
	private float dialInterpolation = 0.0f;

	private Quaternion interpolatedDialRotation;
	private Quaternion lastInterpolatedDialRotation;

	private int iterationCounter = 0;
	private int iterationCounterMax = 0;

	private bool buttonFocused = false;
	private bool buttonAtRange = false;

	private float angleDifference;

	/// <summary>
	/// Dial mesh waiting to be applied: SetButtonDial sets it while the dial renderer is enabled in
	/// play mode, and UpdateNewDialMesh applies it and clears it.
	/// </summary>
	private Mesh newDialMesh;

	private Vector2 tempVec2;
	private Color tempColor;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake () {

		// Created when none is assigned; in both cases it becomes a child with unit local scale,
		// so it moves with the button and inherits its scale unchanged.
		if (morphedTransform == null) {
			morphedTransform = new GameObject(gameObject.name + "_morphedTransform").transform;
		}

		morphedTransform.parent = transform;
		morphedTransform.localScale = Vector3.one;	

		// Looked up once here; it stays null when there is no base mesh or no collider on it.
		if (buttonBaseMesh != null) {
			buttonBaseCollider = buttonBaseMesh.gameObject.GetComponent<Collider>();
		}
	}

	/// <summary>
	/// Resets the material.
	/// </summary>
	public virtual void ResetMaterial () {
		SetMaterial(buttonMaterialDefault);
	}

	/// <summary>
	/// Highlight this instance.
	/// </summary>
	public virtual void Highlight () {
		SetMaterial(buttonMaterialHighlight);
	}

	/// <summary>
	/// Sets the material.
	/// </summary>
	public virtual void SetMaterial (Material _material) {
		// A null material leaves the current one in place. In play mode, material gives this
		// renderer its own copy, so other renderers that use the same asset keep their look; in
		// edit mode, sharedMaterial is written so that no instances are created in the scene.
		if (_material != null) {
			if (Application.isPlaying) {
				buttonBaseMesh.material = _material;
			} else {
				buttonBaseMesh.sharedMaterial = _material;
			}
		}
	}

	/// <summary>
	/// Updates the button layout mode.
	/// </summary>
	public virtual void UpdateButtonLayoutMode () {
	
		// This stays true, so the checks below that compare it with activeSelf mean "if currently
		// shown".
		bool active = true;

		if (virtualCameraMenuPanel != null) {

			// In 3D layout, the absolute rect and the background parent are shown only when useUI
			// is set, and the base, selection and dial meshes only when it is not; SetActive runs
			// only when the state must change.
			if (virtualCameraMenuPanel.buttonLayoutMode == VirtualCameraMenuPanelButtonLayoutMode.Layout3D) {

				if (absoluteRectTransform.gameObject.activeSelf == !virtualCameraMenuPanel.useUI) {
					absoluteRectTransform.gameObject.SetActive(virtualCameraMenuPanel.useUI);
				}

				if (backgroundParent != null) {
					if (backgroundParent.gameObject.activeSelf == !virtualCameraMenuPanel.useUI) {
						backgroundParent.gameObject.SetActive(virtualCameraMenuPanel.useUI);
					}
				}

				if (dialMesh != null) {
					// The dial also stays hidden while the button's own object is inactive.
					dialMeshActive = !virtualCameraMenuPanel.useUI && gameObject.activeSelf ? true : false;
					if (dialMesh.gameObject.activeSelf != dialMeshActive) {
						dialMesh.gameObject.SetActive(dialMeshActive);
					}
				}

				if (buttonBaseMesh != null) {
					if (buttonBaseMesh != null) {
						if (buttonBaseMesh.gameObject.activeSelf == virtualCameraMenuPanel.useUI) {
							buttonBaseMesh.gameObject.SetActive(!virtualCameraMenuPanel.useUI);
						}
					}
				}

				if (buttonSelectionMesh != null) {
					if (buttonSelectionMesh != null) {
						if (buttonSelectionMesh.gameObject.activeSelf == virtualCameraMenuPanel.useUI) {
							buttonSelectionMesh.gameObject.SetActive(!virtualCameraMenuPanel.useUI);
						}
					}
				}

				// The left and right rects belong only to the 2D layout, so they are hidden here.
				if (leftRectTransform != null) {
					if (leftRectTransform.gameObject.activeSelf == active) {
						leftRectTransform.gameObject.SetActive(false);
					}
				}

				if (rightRectTransform != null) {
					if (rightRectTransform.gameObject.activeSelf == active) {
						rightRectTransform.gameObject.SetActive(false);
					}
				}
			}

			// 2D layout hides the absolute rect and every 3D object, then shows both side rects.
			if (virtualCameraMenuPanel.buttonLayoutMode == VirtualCameraMenuPanelButtonLayoutMode.Layout2D) {

				if (absoluteRectTransform.gameObject.activeSelf == active) {
					absoluteRectTransform.gameObject.SetActive(false);
				}

				if (backgroundParent != null) {
					if (backgroundParent.gameObject.activeSelf == active) {
						backgroundParent.gameObject.SetActive(false);
					}
				}

				if (dialMesh != null) {
					if (dialMesh.gameObject.activeSelf == active) {
						dialMesh.gameObject.SetActive(false);
					}
				}

				if (buttonBaseMesh != null) {
					if (buttonBaseMesh != null) {
						if (buttonBaseMesh.gameObject.activeSelf == active) {
							buttonBaseMesh.gameObject.SetActive(false);
						}
					}
				}

				if (buttonSelectionMesh != null) {
					if (buttonSelectionMesh != null) {
						if (buttonSelectionMesh.gameObject.activeSelf == active) {
							buttonSelectionMesh.gameObject.SetActive(false);
						}
					}
				}

				if (!leftRectTransform.gameObject.activeSelf) {
					leftRectTransform.gameObject.SetActive(true);
				}

				if (!rightRectTransform.gameObject.activeSelf) {
					rightRectTransform.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Updates the button.
	/// </summary>
	public virtual void UpdateButton () {

		// Depth runs first so that the morphed child is placed before the rest. Layout, depth,
		// dial and background are refreshed only for an active button, but a pending dial mesh is
		// still applied while it is inactive.
		if (gameObject.activeSelf) {

			UpdateDepth();

			UpdateButtonLayoutMode();

			DrawDial();

			UpdateBackground();
		}

		UpdateNewDialMesh();
	}

	/// <summary>
	/// Sets the button dial.
	/// </summary>
	public virtual void SetButtonDial(Mesh mesh) {
	
		if (dialMesh != null) {

			// The filter is cached on first use.
			if (dialMeshFilter == null) {
				dialMeshFilter = (MeshFilter)dialMesh.gameObject.GetComponent(typeof(MeshFilter));
			}

			if (dialMeshFilter != null) {
				// While the dial renderer is enabled in play mode, the mesh is held instead of
				// swapped in place, and a later call replaces the held one; in edit mode,
				// sharedMesh takes effect at once.
				if (Application.isPlaying) {
					if (dialMesh.enabled) {
						newDialMesh = mesh;						
					} else {
						dialMeshFilter.mesh = mesh;
					}
				} else {
					dialMeshFilter.sharedMesh = mesh;
				}
			}
		}
	}

	/// <summary>
	/// Updates the background.
	/// </summary>
	public virtual void UpdateBackground () {

		if (virtualCameraMenuPanel != null) {
		
			if (backgroundParent != null) {
				// LookRotation needs a nonzero direction, so the rotation is left as it is when
				// button and panel share a position. The background points at the panel with the
				// panel's back as up, then turns 90 degrees about its X axis.
				if (virtualCameraMenuPanel.transform.position != transform.position) {
					backgroundParent.rotation = Quaternion.LookRotation((virtualCameraMenuPanel.transform.position - transform.position) , virtualCameraMenuPanel.transform.forward  * -1.0f) * Quaternion.Euler(90.0f, 0.0f, 0.0f);
				}
			}

			if (dialMesh != null) {

				// The dial is pushed along its forward by dialZOffset times the panel's localScale
				// magnitude; at scale (1,1,1) the magnitude is about 1.732, so an offset of 0.1
				// becomes about 0.173.
				dialMesh.transform.position = dialMesh.transform.parent.position + dialMesh.transform.forward * virtualCameraMenuPanel.dialZOffset * virtualCameraMenuPanel.transform.localScale.magnitude;

				if (virtualCameraMenuPanel.transform.position != transform.position) {
					dialMesh.transform.rotation = Quaternion.LookRotation((virtualCameraMenuPanel.transform.position - transform.position), virtualCameraMenuPanel.transform.forward * -1.0f);
				}
			}
		}
	}

	/// <summary>
	/// Updates the new dial mesh.
	/// </summary>
	public virtual void UpdateNewDialMesh () {
	
		// The held mesh is applied only once the dial renderer is disabled, which
		// SetMeshVisibility does at visibility zero or below; until then it is kept.
		if (newDialMesh != null) {
			if (!dialMesh.enabled) {
				if (Application.isPlaying) {
					dialMeshFilter.mesh = newDialMesh;
				} else {
					dialMeshFilter.sharedMesh = newDialMesh;
				}
				newDialMesh = null;
			}
		}
	}

	/// <summary>
	/// Draws the dial.
	/// </summary>
	public virtual void DrawDial () {
	}

	/// <summary>
	/// Gets the position.
	/// </summary>
	public virtual Vector3 GetPosition () {
		
		// Returns the depth-corrected position when the morphed child exists.
		return morphedTransform != null ? morphedTransform.position : transform.position;
	}

	/// <summary>
	/// Updates the depth.
	/// </summary>
	public virtual void UpdateDepth () {

		// This needs the panel, its camera control and the morphed child; without them, the child
		// keeps its last pose.
		if (virtualCameraMenuPanel != null && virtualCameraMenuPanel.cameraControl != null && morphedTransform != null) {
	
			iuElementAngle = Vector3.Angle(virtualCameraMenuPanel.cameraControl.transform.forward, transform.position - (virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset));

			if (virtualCameraMenuPanel.cameraOrbit != null) {

				// Distances are measured from the camera control's target when the panel has an
				// orbit camera, and from the camera control itself otherwise, each shifted by the
				// menu's positionOffset.
				iuElementDistance = Vector3.Distance(transform.position, virtualCameraMenuPanel.cameraControl.target.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
				cameraMenuPanelDistance = Vector3.Distance(virtualCameraMenuPanel.transform.position, virtualCameraMenuPanel.cameraControl.target.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);

			} else {
			
				iuElementDistance = Vector3.Distance(transform.position, virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
				cameraMenuPanelDistance = Vector3.Distance(virtualCameraMenuPanel.transform.position, virtualCameraMenuPanel.cameraControl.transform.position + virtualCameraMenuPanel.GetVirtualCameraMenu().positionOffset);
			}

			iuElementDirection = virtualCameraMenuPanel.cameraControl.transform.forward * -1.0f;
			// Depth is how much farther the button is from that reference point than the panel
			// centre. Example: button at 5.2 and panel at 5.0 give 0.2, so the child moves 0.2
			// units toward the camera, opposite its forward; a nearer button gives a negative
			// depth and moves away.
			iuElementDepth = (iuElementDistance - cameraMenuPanelDistance);

			if (virtualCameraMenuPanel.morphTransform) {

				morphedTransform.position = transform.position + (iuElementDirection) * iuElementDepth;
				morphedTransform.rotation = Quaternion.LookRotation(iuElementDirection * -1.0f);

			} else {
			
				// Without morphing, the child sits exactly on the button.
				morphedTransform.localPosition = Vector3.zero;
				morphedTransform.localRotation = Quaternion.identity;
			}
		}
	}

	/// <summary>
	/// Sets the virtual camera menu panel.
	/// </summary>
	public virtual void SetVirtualCameraMenuPanel (VirtualCameraMenuPanel _virtualCameraMenuPanel) {
	
		virtualCameraMenuPanel = _virtualCameraMenuPanel;

		// Assigning a panel also resets buttonIndex to -1.
		buttonIndex = -1;
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	public virtual void OnEnable () {
		// The button is placed again every time it is enabled.
		SetInitialButtonDirection();
	}

	/// <summary>
	/// Sets the initial button direction.
	/// </summary>
	public virtual void SetInitialButtonDirection () {
		
		if (virtualCameraMenuPanel != null) {
			
			// Keeps the button's direction from the panel centre, but in play mode sets its
			// distance to dialButtonDistance times the panel's localScale magnitude. Example: a
			// distance of 2 at scale (1,1,1) puts it about 3.46 units away. A button at the centre
			// stays put, because a zero direction can't be normalized.
			initialButtonDirection = transform.position - virtualCameraMenuPanel.transform.position;

			if (Application.isPlaying && initialButtonDirection != Vector3.zero) {
				transform.position = virtualCameraMenuPanel.transform.position + initialButtonDirection.normalized * virtualCameraMenuPanel.dialButtonDistance * virtualCameraMenuPanel.transform.localScale.magnitude;

			}
		}
	}

	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
	public virtual void OnDrawGizmos () {

		Gizmos.color = color;

		// Corners of a unit square in the transform's right/up plane, scaled by lossyScale and
		// drawn as an outline; the morphed child gets the same outline plus a line joining the
		// two.
		p0 = transform.position - transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
		p1 = transform.position + transform.right * 0.5f * transform.lossyScale.x + transform.up * 0.5f * transform.lossyScale.y;
		p2 = transform.position + transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;
		p3 = transform.position - transform.right * 0.5f * transform.lossyScale.x - transform.up * 0.5f * transform.lossyScale.y;

		Gizmos.DrawLine(p0, p1);
		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p2, p3);
		Gizmos.DrawLine(p3, p0);

		if (morphedTransform != null) {

			Gizmos.DrawLine(transform.position, morphedTransform.position);

			p0 = morphedTransform.position - morphedTransform.right * 0.5f * morphedTransform.lossyScale.x + morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
			p1 = morphedTransform.position + morphedTransform.right * 0.5f * morphedTransform.lossyScale.x + morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
			p2 = morphedTransform.position + morphedTransform.right * 0.5f * morphedTransform.lossyScale.x - morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
			p3 = morphedTransform.position - morphedTransform.right * 0.5f * morphedTransform.lossyScale.x - morphedTransform.up * 0.5f * morphedTransform.lossyScale.y;
			
			Gizmos.DrawLine(p0, p1);
			Gizmos.DrawLine(p1, p2);
			Gizmos.DrawLine(p2, p3);
			Gizmos.DrawLine(p3, p0);
		}
	}

	/// <summary>
	/// Sets the desired crosshair alpha.
	/// </summary>
	public virtual void SetDesiredCrosshairAlpha (float _desiredCrosshairAlpha) {
		desiredCrosshairAlpha = _desiredCrosshairAlpha;
	}

	/// <summary>
	/// Gets the desired crosshair alpha.
	/// </summary>
	public virtual float GetDesiredCrosshairAlpha () {
		// Example: a crosshair alpha of 0.5 at visibility 0.6 gives 0.3.
		return desiredCrosshairAlpha * visibility;
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	public virtual void SetSize (float _size) {
	
		// Both rects become squares of side _size.
		if (leftRectTransform != null) {
			tempVec2 = leftRectTransform.sizeDelta;
			tempVec2.x = _size;
			tempVec2.y = _size;
			leftRectTransform.sizeDelta = tempVec2;
		}

		if (rightRectTransform != null) {
			tempVec2 = rightRectTransform.sizeDelta;
			tempVec2.x = _size;
			tempVec2.y = _size;
			rightRectTransform.sizeDelta = tempVec2;
		}
	}

	/// <summary>
	/// Determines whether this instance is active.
	/// </summary>
	public virtual bool IsActive () {
		
		// activeSelf ignores the state of parent objects.
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Sets whether this instance is active.
	/// </summary>
	public virtual void SetActive (bool _active) {
		
		// The dial object is switched together with the button, so dialMesh must be assigned.
		gameObject.SetActive(_active);
		dialMesh.gameObject.SetActive(_active);
	}

	/// <summary>
	/// Sets whether this instance has button focus.
	/// </summary>
	public virtual void SetButtonFocused (bool _buttonFocused) {
		buttonFocused = _buttonFocused;
	}

	/// <summary>
	/// Gets the button focused.
	/// </summary>
	public virtual bool GetButtonFocused () {
		return buttonFocused;
	}

	/// <summary>
	/// Sets whether this instance has button at range.
	/// </summary>
	public virtual void SetButtonAtRange (bool _buttonAtRange) {
		buttonAtRange = _buttonAtRange;
	}

	/// <summary>
	/// Gets whether this instance has button at range.
	/// </summary>
	public virtual bool GetButtonAtRange () {
		return buttonAtRange;
	}

	/// <summary>
	/// Sets the angle difference.
	/// </summary>
	public virtual void SetAngleDifference (float _angleDifference) {
		angleDifference = _angleDifference;
	}

	/// <summary>
	/// Gets the angle difference.
	/// </summary>
	public virtual float GetAngleDifference () {
		return angleDifference;
	}

	/// <summary>
	/// Sets the anchored position.
	/// </summary>
	public virtual void SetAnchoredPosition (Vector3 anchoredPosition) {
		
		// The Vector3 argument becomes a Vector2 anchoredPosition, so z is dropped; both rects
		// start from the same point before they are pushed apart.
		if (leftRectTransform != null) {
			leftRectTransform.anchoredPosition = anchoredPosition;
			tempVec2 = leftRectTransform.anchoredPosition;
			// The left rect shifts left and the right rect shifts right by a quarter of the screen
			// width. Example: width 1920 gives shifts of -480 and +480.
			tempVec2.x = tempVec2.x - Screen.width * 0.25f;
			leftRectTransform.anchoredPosition = tempVec2;
		}

		if (rightRectTransform != null) {
			rightRectTransform.anchoredPosition = anchoredPosition;
			tempVec2 = rightRectTransform.anchoredPosition;
			tempVec2.x = tempVec2.x + Screen.width * 0.25f;
			rightRectTransform.anchoredPosition = tempVec2;
		}
	}

	/// <summary>
	/// Sets the fillamount.
	/// </summary>
	public virtual void SetFillAmount (float fillAmount) {
	
		// An inactive button keeps its current fill.
		if (activeButton) {
			SetUIFillAmount(fillAmount);
			SetMeshFillAmount(fillAmount);
		}
	}

	/// <summary>
	/// Sets the mesh fillamount.
	/// </summary>
	public virtual void SetMeshFillAmount (float fillAmount) {

		// Only in play mode, so that the editor creates no material copies. Half of the texture is
		// shown, and the window slides up with fill: 0 gives offset 0, 0.5 gives 0.25, and 1 gives
		// 0.5; Lerp clamps the fill to 0..1.
		if (Application.isPlaying && dialMesh != null && dialMesh.material != null) {
			dialMesh.material.mainTextureScale = new Vector2(1.0f, 0.5f);
			dialMesh.material.mainTextureOffset = new Vector2(0.0f, Mathf.Lerp(0.0f, 0.5f, fillAmount));
		}
	}

	/// <summary>
	/// Sets the UI part of the menu's fillamount.
	/// </summary>
	public virtual void SetUIFillAmount (float fillAmount) {
	
		// The images are resolved lazily before use.
		UpdateReferences();

		if (backgroundSelectionImage != null) {
			// The selection background fills the other way: a fill of 0.3 gives the selection 0.7
			// and both side images 0.3.
			backgroundSelectionImage.fillAmount = 1.0f - fillAmount;
		}

		if (leftImage != null) {
			leftImage.fillAmount = fillAmount;
		}

		if (rightImage != null) {
			rightImage.fillAmount = fillAmount;
		}
	}

	/// <summary>
	/// Sets the visibility.
	/// </summary>
	public virtual void SetVisibility (float _visibility) {

		// For the button whose id is "Texts", a visible call picks the highlight material when
		// kGlobals.texts is true, and the default one otherwise.
		if (_visibility > 0.0f && kUtils.StringsEqual(id, "Texts")) {

			if (kGlobals.texts) {
				Highlight();
			} else {
				ResetMaterial();
			}
		}

		SetUIVisibility(_visibility);
		SetMeshVisibility(_visibility);
	}

	/// <summary>
	/// Sets the mesh visibility.
	/// </summary>
	public virtual void SetMeshVisibility (float _visibility) {
	
		if (Application.isPlaying) {
			if (buttonBaseMesh != null && buttonBaseMesh.material != null) {
				tempColor = buttonBaseMesh.material.color;
				// Visible inactive buttons are drawn at 0.5 alpha, so 0.2 and 0.9 both become 0.5;
				// zero or below passes through, so they still hide fully.
				tempColor.a = !activeButton && _visibility > 0.0f ? 0.5f : _visibility;
				buttonBaseMesh.material.color = tempColor;
			}

			if (buttonSelectionMesh != null && buttonSelectionMesh.material != null) {
				tempColor = buttonSelectionMesh.material.color;
				tempColor.a = !activeButton && _visibility > 0.0f ? 0.5f : _visibility;
				buttonSelectionMesh.material.color = tempColor;
			}

			if (dialMesh != null && dialMesh.material != null) {
				tempColor = dialMesh.material.color;
				tempColor.a = !activeButton && _visibility > 0.0f ? 0.5f : _visibility;
				dialMesh.material.color = tempColor;

				// The renderer is disabled at zero or below and enabled again above zero;
				// disabling it is what lets UpdateNewDialMesh apply a held dial mesh.
				if (dialMesh.enabled && _visibility <= 0.0f) {
					dialMesh.enabled = false;
				} else if (!dialMesh.enabled && _visibility > 0) {
					dialMesh.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Sets the UI part of the menu's visibility.
	/// </summary>
	public virtual void SetUIVisibility (float _visibility) {

		// Stored first, because focusing and GetDesiredCrosshairAlpha read it.
		visibility = _visibility;

		UpdateReferences();

		if (absoluteImage != null) {
			tempColor = absoluteImage.color;
			// Alpha is visibility times desiredCrosshairAlpha times 2: a crosshair of 0.5 at full
			// visibility gives 1.0, and 0.8 with 0.25 gives 0.4.
			tempColor.a = visibility * desiredCrosshairAlpha * 2.0f;
			absoluteImage.color = tempColor;
		}

		if (backgroundImage != null) {
			tempColor = backgroundImage.color;
			tempColor.a = visibility * desiredCrosshairAlpha * 2.0f;
			backgroundImage.color = tempColor;
		}

		if (backgroundSelectionImage != null) {
			tempColor = backgroundSelectionImage.color;
			tempColor.a = visibility * desiredCrosshairAlpha * 2.0f;
			backgroundSelectionImage.color = tempColor;
		}

		if (leftImage != null) {
			tempColor = leftImage.color;
			tempColor.a = visibility * desiredCrosshairAlpha * 2.0f;
			leftImage.color = tempColor;
		}

		if (rightImage != null) {
			tempColor = rightImage.color;
			tempColor.a = visibility * desiredCrosshairAlpha * 2.0f;
			rightImage.color = tempColor;
		}
	}

	/// <summary>
	/// Updates the references.
	/// </summary>
	public virtual void UpdateReferences () {

		// Each Image is fetched once and cached; a lookup that finds nothing is tried again on the
		// next call.
		if (absoluteImage == null && absoluteRectTransform != null) {
			absoluteImage = (Image)absoluteRectTransform.gameObject.GetComponent(typeof(Image));
		}

		if (backgroundImage == null && backgroundRectTransform != null) {
			backgroundImage = (Image)backgroundRectTransform.gameObject.GetComponent(typeof(Image));
		}

		if (backgroundSelectionImage == null && backgroundSelectionRectTransform != null) {
			backgroundSelectionImage = (Image)backgroundSelectionRectTransform.gameObject.GetComponent(typeof(Image));
		}

		if (leftImage == null && leftRectTransform != null) {
			leftImage = (Image)leftRectTransform.gameObject.GetComponent(typeof(Image));
		}

		if (rightImage == null && rightRectTransform != null) {
			rightImage = (Image)rightRectTransform.gameObject.GetComponent(typeof(Image));
		}
	}

	/// <summary>
	/// Sets whether the button is focusing.
	/// </summary>
	public virtual void SetFocusing (bool _focusing) {
		// Focus is kept only while the button is visible; a request made at zero visibility clears
		// it.
		focusing = _focusing == true && visibility != 0 ? true : false;
	}

	/// <summary>
	/// Determines whether the button is focusing.
	/// </summary>
	public virtual bool GetFocusing () {
		// The stored focus counts only for an active button.
		return focusing && activeButton ? true : false;
	}

	/// <summary>
	/// Sets the focus start time.
	/// </summary>
	public virtual void SetFocusStartTime (float _focusStartTime) {
		focusStartTime = _focusStartTime;
	}

	/// <summary>
	/// Gets the focus start time.
	/// </summary>
	public virtual float GetFocusStartTime () {
		return focusStartTime;
	}

	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main () {
		
	}
}
