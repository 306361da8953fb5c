/*
 * Draws a line from the GameObject this component sits on (the peak end) to the object in @base,
 * with optional cone, disc, sphere or ring symbols at either end loaded from Resources prefabs.
 * Start copies the public settings into last-seen fields, builds the LineRenderer and both symbols
 * with their renderers off, then deactivates everything until SetActive(true). Each LateUpdate
 * pins peak to this GameObject and recomputes endpoints, widths and symbol scales from camera
 * distance, field-of-view ratio and screen height. It then compares tintColor, renderQueue and
 * visible against their last-seen copies and re-applies only what changed.
 */
using System;

using UnityEngine;

using RenderSharp;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/Line")]
public class kLine : kAsset {

	/// <summary>
	/// The far end of the line; its object, offset, lineWidth, color, symbol and symbolScale are
	/// all read each frame.
	/// </summary>
	public LineEndStruct @base;
	/// <summary>
	/// peak.@object is overwritten with this GameObject by ForcePeakObject on every Start and
	/// LateUpdate, so any other value assigned to it does not last.
	/// </summary>
	public LineEndStruct peak;
	/// <summary>
	/// Multiplies the symbol colors, and its alpha multiplies line and symbol alpha; LateUpdate
	/// re-applies alpha when this differs from lastTintColor.
	/// </summary>
	public Color tintColor;
	public int renderQueue;
	public bool visible;
	/// <summary>
	/// When true, kLineGlobalSettings.Awake skips every override for this line except visible.
	/// </summary>
	public bool ignoreGlobalSettings;
	
	private LineRenderer lineRenderer;
	
	/// <summary>
	/// Each symbol is parented to its own pivot; the pivot carries position, facing and scale while
	/// the symbol keeps only a local z offset.
	/// </summary>
	private GameObject peakSymbolObject;
	private GameObject peakSymbolObjectPivot;
	private GameObject baseSymbolObject;
	private GameObject baseSymbolObjectPivot;
	
	/// <summary>
	/// Last-applied copies of tintColor, renderQueue and visible, used by LateUpdate to detect
	/// changes made through the public fields.
	/// </summary>
	private Color lastTintColor;
	private int lastRenderQueue;
	private bool lastVisible;
	
	/// <summary>
	/// Set only by StoreVisible and read back by GetStoredVisible.
	/// </summary>
	private bool originalVisible;
	/// <summary>
	/// Recomputed by DoDrawLine as 1, 0 or a faded value; it is only exposed through
	/// GetStuckOverRunAlpha and not applied to any material here.
	/// </summary>
	private float stuckOverRunAlpha;
	
	/// <summary>
	/// When false, DoDrawLine sets symbolOffsetScale to 0, so symbols and line ends sit exactly on
	/// the offset end positions.
	/// </summary>
	private bool useSymbolOffset;
	private float symbolOffsetScale;
	private Vector3 peakSymbolOffset;
	private Vector3 baseSymbolOffset;
	
	/// <summary>
	/// Fraction of the ring thickness by which CalculateRingLineWidth pulls the ring edge point
	/// inward.
	/// </summary>
	private float lineWidthRatio;
	/// <summary>
	/// World-space widths written by DoDrawLine; CalculateRingLineWidth reads peakLineWidth
	/// afterwards, so DoDrawLine must run first.
	/// </summary>
	private float peakLineWidth;
	private float baseLineWidth;
	
	private Vector3 tempPos;
	private Color tempColor;
	/// <summary>
	/// lastRenderQueue starts equal to renderQueue (3005), so no render-queue change is detected
	/// until the field is edited.
	/// </summary>
	public kLine() {
		@base = new LineEndStruct();
		peak = new LineEndStruct();
		tintColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		renderQueue = 3005;
		visible = true;
		lastTintColor = default(Color);
		lastRenderQueue = 3005;
		stuckOverRunAlpha = 1f;
		peakSymbolOffset = Vector3.zero;
		baseSymbolOffset = Vector3.zero;
		lineWidthRatio = 0.8f;
	}

	
	/// <summary>
	/// The last-seen fields are copied first so the first LateUpdate does not re-apply them.
	/// ForcePeakObject has to run before CreateLineRenderer, which reads peak.@object's position.
	/// SetVisible re-enables the renderers that the Create methods left off, and the final
	/// SetActive(false) keeps the whole line hidden until SetActive(true) is called.
	/// </summary>
	public virtual void Start () {
		lastTintColor = tintColor;
		lastRenderQueue = renderQueue;
		lastVisible = visible;
		
		ForcePeakObject();
		CreateLineRenderer();
		CreatePeakSymbolObject();
		CreateBaseSymbolObject();
		SetRenderQueue(renderQueue);
		SetVisible(visible);
		SetActive(false);
	}

	
	/// <summary>
	/// For a ring peak, converts the world line width into the ring shader's thickness in pivot
	/// units. It then moves the RingPeakEdgePoint child to the inner side of that thickness.
	/// Example: pivot lossyScale.x 2 and peakLineWidth 0.1 give thickness 0.05 and edge x = (2*0.5
	/// - 2*0.05*0.8)/2 = 0.46. DoDrawLine measures the ring radius from this point before this
	/// method runs in LateUpdate, so a new radius takes effect on the next frame.
	/// </summary>
	void CalculateRingLineWidth () {
		if (peak.symbol == LineEndSymbol.Ring && peakSymbolObject != null) {
			float ringThickness = peakLineWidth / peakSymbolObjectPivot.transform.lossyScale.x ;
			peakSymbolObject.GetComponent<Renderer>().material.SetFloat("_RingThickness", ringThickness);
			RingPeakEdgePoint edgePoint = peakSymbolObject.gameObject.GetComponentInChildren(typeof(RingPeakEdgePoint) )as RingPeakEdgePoint;
			if (edgePoint) {
				tempPos = edgePoint.gameObject.transform.localPosition;
				tempPos.x = (peakSymbolObjectPivot.transform.lossyScale.x * 0.5f - peakSymbolObjectPivot.transform.lossyScale.x * peakSymbolObject.GetComponent<Renderer>().material.GetFloat("_RingThickness") * lineWidthRatio) / peakSymbolObjectPivot.transform.lossyScale.x;
				edgePoint.gameObject.transform.localPosition = tempPos;
			}
		}
	}

	
	/// <summary>
	/// Geometry comes first: DoDrawLine sets peakLineWidth, which CalculateRingLineWidth then
	/// reads. Property changes are applied after the geometry is updated.
	/// </summary>
	public virtual void LateUpdate () {
		ForcePeakObject();
		DoDrawLine();
		CalculateRingLineWidth();
		
		if (lastRenderQueue != renderQueue)
			SetRenderQueue(renderQueue);
			
		// The alpha source is the base object's text color alpha (1 when there is no text
		// component). It is combined with the new tint inside SetLineAlpha and SetSymbolsAlpha.
		if (lastTintColor != tintColor) {
			float baseAlpha = GetBaseObjectsAlpha();
			
			SetLineAlpha(baseAlpha);
			SetSymbolsAlpha(baseAlpha);
			
			lastTintColor = tintColor;
		}
		
		if (lastVisible != visible)
			SetVisible(visible);
			
		// A fully transparent line material switches the LineRenderer off. Once alpha rises above
		// zero, the renderer comes back only if visible is set.
		if (lineRenderer .material.color.a  == 0 && lineRenderer.enabled ) {
			lineRenderer.enabled = false;
			return;
		} else if (lineRenderer .material.color.a  > 0.0f &&  !lineRenderer.enabled ) {
			lineRenderer.enabled = visible;
			return;
		}
	}

	
	/// <summary>
	/// Takes effect on the next LateUpdate, which sees tintColor differ from lastTintColor and
	/// recomputes line and symbol alpha.
	/// </summary>
	public virtual void SetAlpha (float alpha) {
		tintColor.a = alpha;
	}

	
	/// <summary>
	/// The Renderer found here is the LineRenderer on this GameObject. Its alpha becomes alpha *
	/// tintColor.a; for example, 0.5 * 0.8 gives 0.4.
	/// </summary>
	public virtual void SetLineAlpha (float alpha) {
		if (GetComponent<Renderer>()) tempColor = GetComponent<Renderer>().material.color;
		tempColor.a = alpha * tintColor.a;
		GetComponent<Renderer>().material.color = tempColor;
	
	}

	
	public virtual void SetSymbolsAlpha (float alpha) {
		if (peakSymbolObject) {
			if (peak.symbol == LineEndSymbol.Ring) {
				tempColor = peakSymbolObject.GetComponent<Renderer>().material.color;
				tempColor.a = alpha * @base.color.a * tintColor.a;
				peakSymbolObject.GetComponent<Renderer>().material.color = tempColor;
			} else {
				tempColor = peakSymbolObject.GetComponent<Renderer>().material.color;
				tempColor.a = alpha * peak.color.a * tintColor.a;
				peakSymbolObject.GetComponent<Renderer>().material.color = tempColor;
			}
		}
		
		// The base symbol is updated only while a base object is assigned.
		if (baseSymbolObject && @base.@object) {
			tempColor = baseSymbolObject.GetComponent<Renderer>().material.color;
			tempColor.a = alpha * @base.color.a * tintColor.a;
			baseSymbolObject.GetComponent<Renderer>().material.color = tempColor;
		}
	}
	
	/// <summary>
	/// Follows the same ring rule as SetSymbolsAlpha: a ring peak takes the base color. Each result
	/// is multiplied by tintColor.
	/// </summary>
	public virtual void SetSymbolsColor (Color _peakColor, Color _baseColor) {
		if (peakSymbolObject) {
			if (peak.symbol == LineEndSymbol.Ring) {
				peakSymbolObject.GetComponent<Renderer>().material.color = _baseColor * tintColor;
			} else {
				peakSymbolObject.GetComponent<Renderer>().material.color = _peakColor * tintColor;
			}
		}
		
		if (baseSymbolObject && @base.@object) {

			baseSymbolObject.GetComponent<Renderer>().material.color = _baseColor * tintColor;
		}
	}
	
	/// <summary>
	/// Before activating, LateUpdate runs once so positions and widths are current when the line
	/// appears. The symbol objects are toggled separately because they hang under their own pivots.
	/// </summary>
	public virtual void SetActive (bool _active) {
		if (_active) LateUpdate();
		
		gameObject.SetActive(_active);
		if (peakSymbolObject) peakSymbolObject.SetActive(_active);
		if (baseSymbolObject) baseSymbolObject.SetActive(_active);
	}

	
	/// <summary>
	/// Switches renderers only, not GameObjects. Updating lastVisible stops LateUpdate from
	/// applying the same value again.
	/// </summary>
	public virtual void SetVisible (bool _visible) {
		if (lineRenderer)
			lineRenderer.enabled = _visible;
			
		if (peakSymbolObject)
			peakSymbolObject.GetComponent<Renderer>().enabled = _visible;
			
		if (baseSymbolObject)
			baseSymbolObject.GetComponent<Renderer>().enabled = _visible;
		
		lastVisible = _visible;
		visible = _visible;
	}

	
	public virtual bool GetStoredVisible () {
		return originalVisible;
	}

	
	public virtual void StoreVisible () {
		originalVisible = visible;
	}

	
	public virtual float GetStuckOverRunAlpha () {
		return stuckOverRunAlpha;
	}

	
	/// <summary>
	/// Reuses an existing LineRenderer or adds one. It gets a new material from the line shader,
	/// two vertices (peak at index 0, base at index 1), and, for a ring peak, the base color at
	/// both ends. The renderer is left disabled; Start's SetVisible turns it on.
	/// </summary>
	void CreateLineRenderer () {
		lineRenderer = gameObject.GetComponent(typeof(LineRenderer))as LineRenderer;
		if (!lineRenderer) lineRenderer = gameObject.AddComponent(typeof(LineRenderer))as LineRenderer;
		
		if (lineRenderer) {
			lineRenderer.castShadows = false;
			lineRenderer.receiveShadows = false;
			lineRenderer.useWorldSpace = true;		
			lineRenderer.material = new Material(Shader.Find(kConstants.SHADER_LINE));
			lineRenderer.material.color = tintColor;
			lineRenderer.material.renderQueue = renderQueue;
			
			if (@base.@object) {			
				lineRenderer.SetVertexCount(2);
				lineRenderer.SetPosition(0, peak.@object.transform.position);
				lineRenderer.SetPosition(1, @base.@object.transform.position);
				lineRenderer.SetWidth(@base.lineWidth, peak.lineWidth);
				
				if (peak.symbol == LineEndSymbol.Ring) {
					lineRenderer.SetColors(@base.color, @base.color);
				} else {
					lineRenderer.SetColors(peak.color, @base.color);
				}
			}

			lineRenderer.enabled = false;
		}
	}

	
	void CreatePeakSymbolObject () {
		peakSymbolObject = InstantiateSymbol(peak.symbol);
		if (peakSymbolObject && peak.@object) {
			peakSymbolObjectPivot = new GameObject("peakSymbolObjectPivot");
			peakSymbolObjectPivot.transform.position = peakSymbolObject.transform.position;
			peakSymbolObject.transform.parent = peakSymbolObjectPivot.transform;
			k.temporary.Attach(peakSymbolObjectPivot, gameObject.name);
			
			peakSymbolObject.layer = gameObject.layer;
			peakSymbolObject.transform.parent.position = peak.@object.transform.position;
			
			if (@base.@object && peak.symbol != LineEndSymbol.Ring) {
				peakSymbolObject.transform.parent.LookAt(@base.@object.transform.position);
				peakSymbolObject.transform.rotation = Quaternion.identity;
			}
			
			peakSymbolObject.transform.parent.localScale = peak.symbolScale;
			peakSymbolObject.transform.localScale = Vector3.one;
			
			if (peak.symbol != LineEndSymbol.Ring) {
				peakSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));
			}
			
			if (peak.symbol == LineEndSymbol.Ring) {
				peakSymbolObject.GetComponent<Renderer>().material.color = @base.color * tintColor;
				peakSymbolObject.GetComponent<Renderer>().material.SetColor("_DotColor", peak.color * tintColor);
			} else peakSymbolObject.GetComponent<Renderer>().material.color = peak.color * tintColor;
			peakSymbolObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
			peakSymbolObject.GetComponent<Renderer>().enabled = false;
		}
	}

	
	void CreateBaseSymbolObject () {
		baseSymbolObject = InstantiateSymbol(@base.symbol);
		if (baseSymbolObject && @base.@object) {
			baseSymbolObjectPivot = new GameObject("baseSymbolObjectPivot");
			baseSymbolObjectPivot.transform.position = baseSymbolObject.transform.position;
			baseSymbolObject.transform.parent = baseSymbolObjectPivot.transform;
			k.temporary.Attach(baseSymbolObjectPivot, gameObject.name);
			
			baseSymbolObject.layer = gameObject.layer;
			baseSymbolObject.transform.parent.position = @base.@object.transform.position;
			
			if (peak.@object && @base.symbol != LineEndSymbol.Ring) {
				baseSymbolObject.transform.parent.LookAt(peak.@object.transform.position);
				baseSymbolObject.transform.rotation = Quaternion.identity;
			}
			
			baseSymbolObject.transform.parent.localScale = @base.symbolScale;
			
			if (@base.symbol != LineEndSymbol.Ring)
				baseSymbolObject.GetComponent<Renderer>().material = new Material(Shader.Find(kConstants.SHADER_LINE));

			baseSymbolObject.GetComponent<Renderer>().material.color = @base.color * tintColor;
			baseSymbolObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
			baseSymbolObject.GetComponent<Renderer>().enabled = false;
		}
	}

	
	/// <summary>
	/// Loads and instantiates the prefab for the symbol and names it after the symbol and this
	/// GameObject. LineEndSymbol.None returns null silently; any other symbol that yields no object
	/// logs an error and returns null.
	/// </summary>
	GameObject InstantiateSymbol (LineEndSymbol symbol) {
		GameObject symbolObject = null;
		
		switch (symbol) {
			case LineEndSymbol.Cone:
				symbolObject = Instantiate(Resources.Load(kConstants.LINE_PREFAB_CONE, typeof(GameObject))) as GameObject;
				if (symbolObject) symbolObject.name = kConstants.LINE_OBJECT_CONE + " (" + gameObject.name + ")";
				break;

			case LineEndSymbol.Disc:
				symbolObject = Instantiate(Resources.Load(kConstants.LINE_PREFAB_DISC, typeof(GameObject))) as GameObject;
				if (symbolObject) symbolObject.name = kConstants.LINE_OBJECT_DISC + " (" + gameObject.name + ")";
				break;

			case LineEndSymbol.Sphere:
				symbolObject = Instantiate(Resources.Load(kConstants.LINE_PREFAB_SPHERE, typeof(GameObject))) as GameObject;
				if (symbolObject) symbolObject.name = kConstants.LINE_OBJECT_SPHERE + " (" + gameObject.name + ")";
				break;

			case LineEndSymbol.Ring:
				symbolObject = Instantiate(Resources.Load(kConstants.LINE_PREFAB_RING, typeof(GameObject))) as GameObject;
				if (symbolObject) symbolObject.name = kConstants.LINE_OBJECT_RING + " (" + gameObject.name + ")";
				break;
		}
		
		if (symbol != LineEndSymbol.None && !symbolObject)
			RenderSharp.Debug.LogError(kLogMessages.ERR_LINESYMBOL_CREATE_FAILED, this);
			
		return symbolObject;
	}

	
	void ForcePeakObject () {
		peak.@object = gameObject;
	}

	
	/// <summary>
	/// Runs only while both ends exist. Because peak is always this GameObject, in practice that
	/// means while a base object is assigned.
	/// </summary>
	void DoDrawLine () {
		if (peak.@object && @base.@object) {
			kCameraControl currentCamControl = k.cameraManager.GetCurrentCamera();
			CameraOriginalsStruct originals = currentCamControl.GetOriginals();
			
			// Widths and symbol sizes scale by the current field of view over the camera's stored
			// original; for example, 30/60 halves them.
			float currentCamFLScale = currentCamControl.GetComponent<Camera>().fieldOfView / originals.fieldOfView;
			
			Vector3 basePos = @base.@object.transform.position;
			bool stuck = false;
			bool overrun = false;
			if (@base.@object.GetComponent(typeof(kText2D) )as kText2D) {
				kText2D text2D = (@base.@object.GetComponent(typeof(kText2D) )as kText2D);
				// When the base is a stuck kText2D, the line ends at its stuck position instead of
				// its transform position.
				if (text2D.IsStuck()) {
					basePos = text2D.GetStuckPosition();
					stuck = true;
				}
			}
			
			float peakDistance = Vector3.Distance(currentCamControl.transform.position, peak.@object.transform.position);
			float baseDistance = Vector3.Distance(currentCamControl.transform.position, basePos);
			
			// Three offset points are built: origPeakPos is the peak pushed relative to the drawn
			// base, origBasePos is the unstuck base, and revBasePos is the drawn (possibly stuck)
			// base.
			Vector3 origPeakPos = OffsetVector(peak.@object.transform.position, basePos, peak.offset);
			Vector3 origBasePos = OffsetVector(@base.@object.transform.position, peak.@object.transform.position, @base.offset);
			Vector3 revBasePos = OffsetVector(basePos, peak.@object.transform.position, @base.offset);
			
			Vector2 origPeakPosViewport = new Vector2();
			float stuckFadeoutX = 0;
			// With a kText2D base, the viewport reference point is the average position of the
			// text's lines, and that text supplies the fade threshold. Otherwise the reference is
			// the offset peak.
			if (@base.@object.GetComponent(typeof(kText2D) )as kText2D) {
				origPeakPosViewport = (Vector2)currentCamControl.GetComponent<Camera>().WorldToViewportPoint(kUtils.AveragePosition((@base.@object.GetComponent(typeof(kText2D) )as kText2D).lines));
				stuckFadeoutX = (@base.@object.GetComponent(typeof(kText2D) )as kText2D).stuckFadeout;
			}
			else origPeakPosViewport = (Vector2)currentCamControl.GetComponent<Camera>().WorldToViewportPoint(origPeakPos);
			
			Vector2 origBasePosViewport = (Vector2)currentCamControl.GetComponent<Camera>().WorldToViewportPoint(origBasePos);
			Vector2 revBasePosViewport = (Vector2)currentCamControl.GetComponent<Camera>().WorldToViewportPoint(revBasePos);
			
			float distBaseOrig = Vector2.Distance(origPeakPosViewport, origBasePosViewport);
			float distPositiveOrig = Vector2.Distance(origPeakPosViewport, revBasePosViewport);
			float normalized = kUtils.NormalizeMinMax(distPositiveOrig, 0, distBaseOrig);
			Vector3 ringTempVector = new Vector3();
			// Overrun means the drawn base has moved farther from the unstuck base than the
			// reference point is from it. In that case stuckOverRunAlpha drops to 0; otherwise it
			// fades below the stuckFadeout threshold.
			overrun = Vector2.Distance(origBasePosViewport, revBasePosViewport) > distBaseOrig;
			
			stuckOverRunAlpha = 1;
			if (overrun) stuckOverRunAlpha = 0;
			else if (normalized < stuckFadeoutX) stuckOverRunAlpha = kUtils.NormalizeMinMax(normalized, 0, stuckFadeoutX);
			
			// The push-out scale is chosen from peak.symbol only but is used for both ends. Sphere
			// and None keep whatever value the field already held.
			if (useSymbolOffset) {
				switch (peak.symbol) {
					case LineEndSymbol.Cone:
						symbolOffsetScale = 0.1f;
						break;

					case LineEndSymbol.Disc:
						symbolOffsetScale = 0.013f;
						break;

					case LineEndSymbol.Ring:
						symbolOffsetScale = 0.53f;
						break;
				}
			} else {
				symbolOffsetScale = 0;
			}
			
			// Normalizes sizes to a 240-pixel-high screen; for example, 480 px gives 0.5.
			float screenHeightRatio = 240f / (Screen.height * 1f);
			
			if (lineRenderer) {
				Vector3 peakForward = new Vector3();
				
				// The offset runs along the symbol's forward axis, which faces the other end. Its
				// length is scaled by the pivot's z scale and twice symbolOffsetScale.
				if (peakSymbolObject != null) {
					peakForward = peakSymbolObject.transform.forward;
					if (peak.symbol == LineEndSymbol.Ring)
						peakForward = revBasePos - origPeakPos;
						
					peakSymbolOffset = peakForward * peakSymbolObject.transform.parent.localScale.z * symbolOffsetScale * 2;
				}
					
				// For a ring, the ring is turned to face the camera and the base is projected into
				// the ring's plane (local z = 0). The line then starts on the rim at the edge
				// point's distance from the center, toward the base. Without a peak symbol,
				// ringTempVector stays Vector3.zero.
				if (peak.symbol == LineEndSymbol.Ring) {
					float outterRadius = 0;
					if (peakSymbolObject) {
						peakSymbolObject.transform.LookAt(k.cameraManager.GetCurrentCamera().transform.position);
			
						RingPeakEdgePoint point = peakSymbolObject.gameObject.GetComponentInChildren(typeof(RingPeakEdgePoint) )as RingPeakEdgePoint;
						if (point) outterRadius = Vector3.Distance(peak.@object.transform.position, point.gameObject.transform.position);
						Vector3 baseDir = peakSymbolObject.transform.InverseTransformPoint(revBasePos);
						baseDir.z = 0;	
						
						ringTempVector = peakSymbolObject.transform.position + (peakSymbolObject.transform.TransformPoint(baseDir) - peakSymbolObject.transform.position).normalized * outterRadius;
					}
					lineRenderer.SetPosition(0, ringTempVector);
				} else {
					lineRenderer.SetPosition(0, origPeakPos + peakSymbolOffset);
				}
						
				if (baseSymbolObject != null) {
					peakForward = baseSymbolObject.transform.forward;
					if (@base.symbol == LineEndSymbol.Ring)
						peakForward = origPeakPos - revBasePos;
						
					baseSymbolOffset = peakForward * baseSymbolObject.transform.parent.localScale.z * symbolOffsetScale * 2;
				}

				// The base end mirrors the peak: its offset runs along the base symbol's forward
				// axis, or, for a ring, along the direction toward the peak.
				lineRenderer.SetPosition(1, revBasePos + baseSymbolOffset);
				// Width = camera distance * lineWidth * 0.1 * FOV ratio * screen ratio * skinSize.
				// For example, 10 * 0.02 * 0.1 * 1 * 0.5 * 1 = 0.01 world units.
				peakLineWidth = peakDistance * peak.lineWidth * 0.1f * currentCamFLScale * screenHeightRatio * kGlobals.skinSize;
				baseLineWidth = baseDistance * @base.lineWidth * 0.1f * currentCamFLScale * screenHeightRatio * kGlobals.skinSize;
				
				if (@base.@object.GetComponent(typeof(kText2D) )as kText2D) {
					kText2D temp = (@base.@object.GetComponent(typeof(kText2D) )as kText2D);
	            	// A kText2D base whose text kUtils.StringEmpty reports as empty gets zero
	            	// width at both ends, which hides the line.
	            	if (kUtils.StringEmpty(temp.text)) {
	            		peakLineWidth = 0;
	            		baseLineWidth = 0;
	            	}
				}
			
				lineRenderer.SetWidth(peakLineWidth, baseLineWidth);
 			}
			
			// Each pivot sits on its offset end. A non-ring symbol is pushed along the pivot's
			// local z, and both are scaled with the same formula as the line width.
			if (peakSymbolObject) {
				peakSymbolObject.transform.parent.position = origPeakPos;
				
				if (peak.symbol != LineEndSymbol.Ring)
					peakSymbolObject.transform.localPosition = new Vector3(0, 0, symbolOffsetScale);
				peakSymbolObject.transform.parent.localScale = peak.symbolScale * peakDistance * 0.1f * currentCamFLScale * screenHeightRatio * kGlobals.skinSize;
				
				// The peak pivot faces basePos while the base pivot faces the peak object.
				// Resetting localRotation makes each symbol inherit its pivot's facing.
				if (peak.symbol != LineEndSymbol.Ring) {
					peakSymbolObject.transform.parent.LookAt(basePos);
					peakSymbolObject.transform.localRotation = Quaternion.identity;
				}
			}
			
			if (baseSymbolObject) {
				baseSymbolObject.transform.parent.position = revBasePos;
				
				if (@base.symbol != LineEndSymbol.Ring)
					baseSymbolObject.transform.localPosition = new Vector3(0, 0, symbolOffsetScale);
				baseSymbolObject.transform.parent.localScale = @base.symbolScale * baseDistance * 0.1f * currentCamFLScale * screenHeightRatio * kGlobals.skinSize;
				
				if (@base.symbol != LineEndSymbol.Ring) {
					baseSymbolObject.transform.parent.LookAt(peak.@object.transform.position);
					baseSymbolObject.transform.localRotation = Quaternion.identity;
				}
			}
		}
	}

	
	/// <summary>
	/// Prefers a kText2D's text color alpha, then a kText3D's, and falls back to 1.
	/// </summary>
	float GetBaseObjectsAlpha () {
		float alpha = 1f;
		
		if (@base.@object) {
			if (@base.@object.GetComponent(typeof(kText2D) )as kText2D) alpha = (@base.@object.GetComponent(typeof(kText2D) )as kText2D).textColor.a;
			else if (@base.@object.GetComponent(typeof(kText3D) )as kText3D) alpha = (@base.@object.GetComponent(typeof(kText3D) )as kText3D).textColor.a;
		}
		
		return alpha;
	}

	
	/// <summary>
	/// Writes the queue to every existing material and syncs both renderQueue and lastRenderQueue,
	/// so LateUpdate stops detecting a change.
	/// </summary>
	void SetRenderQueue (int queue) {
		if (lineRenderer) lineRenderer.material.renderQueue = queue;			
		if (peakSymbolObject) peakSymbolObject.GetComponent<Renderer>().material.renderQueue = queue;
		if (baseSymbolObject) baseSymbolObject.GetComponent<Renderer>().material.renderQueue = queue;
		renderQueue = queue;
		lastRenderQueue = queue;
	}
	
	/// <summary>
	/// Moves v1 along the line from v2 to v1 by offset. For example, v1 (0,0,0), v2 (10,0,0) and
	/// offset 1 give (-1,0,0), while a negative offset moves v1 toward v2. An offset of zero
	/// returns v1 unchanged.
	/// </summary>
	Vector3 OffsetVector(Vector3 v1, Vector3 v2, float offset) {
		return (offset != 0) ? v1 + (v2 - v1).normalized * -offset : v1;
	}


	public virtual void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Gizmo Line Object");
	}

	public virtual void OnDrawGizmosSelected () {
		if (@base != null && @base.@object)	 {
		Gizmos.color = new Color(0, 0, 0);
		Gizmos.DrawLine(transform.position, @base.@object.transform.position);
		}
	}

	public virtual void Main(){
	}
}
