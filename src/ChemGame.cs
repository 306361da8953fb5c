/*
 * Runs a colour-matching game on a 3D molecule: the player picks an atom type from an on-screen
 * icon menu and clicks atoms or their rods to paint them with that type's colour. A click counts
 * as revealed only when the clicked atom's type colour equals the selected type's colour. Update
 * drives each frame in play mode: it runs the "_Fill" fades, the one-shot control flags, the blink
 * of the last clicked atom, menu layout through RefreshMenu, camera sync, and raycast input
 * through UpdateClickHandler. ResetGame fills nameTable and rodNameTable, which map object names
 * to atom containers so clicks can find their atom. When not playing, Update instead rebuilds each
 * flagged type's atom list from the scene hierarchy.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class ChemGame : MonoBehaviour
{
	/// <summary>
	/// World-unit offset from the raycast hit point toward the game camera at which the cursor
	/// object is placed.
	/// </summary>
	public float cursorDistance = 0.025f;
	
	[HideInInspector]
	public bool isPlaying;
	/// <summary>
	/// Flags that Update polls in play mode; each is cleared after its action runs, so setting one
	/// triggers a single reset, start, stop or end.
	/// </summary>
	public ChemGameControlClass controls;
	/// <summary>
	/// One entry per atom type. The array index is also each atom's typeID and the value stored in
	/// selectedTypeID.
	/// </summary>
	public AtomTypeContainerClass[] gameData;
	public ChemGameClickMenuClass menuHandler = new ChemGameClickMenuClass();
	public bool showTextInGame;
	public kCameraControl gameCamera;
	public GameObject atomsParent;
	public GameObject textsParent;
	public GameObject cursorObj;
	/// <summary>
	/// Evaluated in Update with elapsed seconds times the matching blink speed; a blink ends once
	/// that scaled time passes 0.999.
	/// </summary>
	public AnimationCurve blinkCurveRight;
	public AnimationCurve blinkCurveWrong;
	/// <summary>
	/// With 3, the wrong-answer blink covers the curve's 0..1 range in about 0.33 seconds; with 1,
	/// the right-answer blink takes about one second.
	/// </summary>
	public float blinkSpeedWrong = 3f;
	public float blinkSpeedRight = 1f;
	/// <summary>
	/// Keyed by atom object name and rebuilt by ResetGame with Hashtable.Add, which throws if two
	/// atoms share a name.
	/// </summary>
	public Hashtable nameTable = new Hashtable();
	/// <summary>
	/// Same lookup for rod objects, so a click on a rod resolves to the atom that owns it.
	/// </summary>
	public Hashtable rodNameTable = new Hashtable();
	/// <summary>
	/// When revealedCount equals atomCount during play, Update ends the game. With no atoms, both
	/// stay 0 and the game ends on the first frame after StartGame.
	/// </summary>
	public int atomCount;
	public int revealedCount;
	/// <summary>
	/// Index into the language data's children, used to read the three evaluation strings each
	/// frame.
	/// </summary>
	public int XMLChildNum;
	/// <summary>
	/// Gates the hover section of UpdateClickHandler, which covers cursor placement, colouring and
	/// the hover fill preview.
	/// </summary>
	public bool onMouseBlink = true;
	
	[HideInInspector]
	public int selectedTypeID;
	
	/// <summary>
	/// Screen rectangle of the menu, widened by windowRectBorder on each side. While the mouse is
	/// inside it, the camera is frozen and hovered atoms get no preview.
	/// </summary>
	private Rect windowRect = new Rect(0, 0, 0, 0);
	/// <summary>
	/// Atom whose blink is currently playing; Update sets it back to null once the blink finishes.
	/// </summary>
	private AtomContainerClass animatedAtom;
	private float blinkStart;
	private bool lastButtonDown;
	private Vector2 lastMousePosition = Vector2.zero;
	/// <summary>
	/// Score window found in Awake; every use checks for null first.
	/// </summary>
	private ChemGameEvaluate windowErtekeles;
	/// <summary>
	/// Shadow size in pixels, used to offset the evaluation label and to shift icons sideways.
	/// </summary>
	private int shadowSize = 6;
	private string sHibas;
	private string sHelyes;
	private string sVege;
	private Vector3 lastCameraPosition;
	/// <summary>
	/// Extra padding added around windowRect on every side.
	/// </summary>
	private int windowRectBorder;
	private CommonClickHandler commonClickHandler;
	private GameObject clickedObject;
	/// <summary>
	/// Filled in Awake from the cursor's child renderers. GetCursorAlpha reads the first renderer
	/// that has a material as the cursor's visibility.
	/// </summary>
	private Renderer[] cursorRenderers = new Renderer[0];
	private bool receiveClick;
	/// <summary>
	/// menuTop from the previous RefreshMenu call. A change makes icons jump to their new y instead
	/// of easing.
	/// </summary>
	private float lastVerticalOffset;
	/// <summary>
	/// Set by StartGame; OnGUI skips all skin work until then.
	/// </summary>
	private bool ready;
	/// <summary>
	/// Found in Awake by matching a child renderer's name to cursorObjBrushName; OnGUI puts the
	/// skin's brush texture on it.
	/// </summary>
	private Renderer cursorObjBrush;
	private string cursorObjBrushName = "cursorPlane";
	/// <summary>
	/// Found the same way through cursorObjColorName; OnGUI puts the brush colour texture on it.
	/// </summary>
	private Renderer cursorObjColor;
	private string cursorObjColorName = "cursorPlaneColor";
	/// <summary>
	/// Second camera under the game camera, located once by UpdateCameras.
	/// </summary>
	private Camera cursorCamera;
	private Texture2D textureEvaluateCorrect;
	private Texture2D textureEvaluateWrong;
	/// <summary>
	/// Scratch reference to whichever atom's rod renderers are being processed; it is overwritten
	/// on each use.
	/// </summary>
	private MeshRenderer[] tempRodRenderers;
	/// <summary>
	/// While either fade flag is set, clicks and hover fills are ignored. Update clears each flag
	/// once every atom's fill has converged.
	/// </summary>
	private bool fadeInAll;
	private bool fadeOutAll;
	private bool finish = true;
	/// <summary>
	/// Scratch structs. Unity's color, position and pixelInset properties return copies, so each
	/// edit is written back with an assignment.
	/// </summary>
	private Color tempColor;
	private Vector3 tempVec3;
	private Rect tempRect;
	
	/// <summary>
	/// In play mode, clears the original menu heights so OnGUI captures them again, stops the game
	/// (reset plus fade-in) and caches rod renderers. In both modes, builds the click handler and
	/// finds the cursor's renderers.
	/// </summary>
	public virtual void Awake()
	{
		int i;
		nameTable.Clear();
		if (Application.isPlaying)
		{
			menuHandler.originalHeaderHeight = 0;
			menuHandler.originalFooterHeight = 0;
			// StopGame runs before windowErtekeles is looked up, so on this first call the Hide
			// inside ResetGame finds no window.
			StopGame();
			windowErtekeles = (ChemGameEvaluate) UnityEngine.Object.FindObjectOfType(typeof(ChemGameEvaluate));
			selectedTypeID = 0;
			i = 0;
			while (i < gameData.Length)
			{
				int atomIndex = 0;
				while (atomIndex < gameData[i].atoms.Length)
				{
					if ((bool)gameData[i].atoms[atomIndex].rodObj)
					{
						// Rod renderers are cached once here; all later fill and colour changes on
						// rods go through GetRodRenderers.
						gameData[i].atoms[atomIndex].SetRodRenderers(gameData[i].atoms[atomIndex].rodObj.GetComponentsInChildren<MeshRenderer>());
						int rodRendererIndex = 0;
						MeshRenderer[] rodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
						for (int length = rodRenderers.Length; rodRendererIndex < length; rodRendererIndex++)
						{
							// Adding a collider lets Physics.RaycastAll hit the rod, and
							// UpdateClickHandler then resolves the hit through rodNameTable.
							rodRenderers[rodRendererIndex].gameObject.AddComponent(typeof(MeshCollider));
						}
					}
					atomIndex++;
				}
				i++;
			}
		}
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
		cursorRenderers = new Renderer[0];
		if ((bool)cursorObj)
		{
			int rendererIndex = 0;
			Component[] childRenderers = cursorObj.GetComponentsInChildren(typeof(Renderer));
			for (int length = childRenderers.Length; rendererIndex < length; rendererIndex++)
			{
				// Grows the array by one element per child renderer, keeping the children's order.
				cursorRenderers = (Renderer[]) RuntimeServices.AddArrays(typeof(Renderer), cursorRenderers, new Renderer[1]
				{
					(Renderer)childRenderers[rendererIndex]
				});
			}
			// If several children share a name, the last match wins.
			i = 0;
			while (i < cursorRenderers.Length)
			{
				if (cursorRenderers[i].name == cursorObjBrushName)
				{
					cursorObjBrush = cursorRenderers[i];
				}
				if (cursorRenderers[i].name == cursorObjColorName)
				{
					cursorObjColor = cursorRenderers[i];
				}
				i++;
			}
		}
	}
	
	/// <summary>
	/// Changes only the alpha channel of each cursor renderer that has a material and keeps its
	/// RGB. Update calls this on input transitions; ResetGame calls it with 0 to hide the cursor.
	/// </summary>
	public virtual void SetCursorAlpha(float alpha)
	{
		int rendererIndex = 0;
		while (rendererIndex < cursorRenderers.Length)
		{
			if ((bool)cursorRenderers[rendererIndex].material)
			{
				tempColor = cursorRenderers[rendererIndex].material.color;
				tempColor.a = alpha;
				cursorRenderers[rendererIndex].material.color = tempColor;
			}
			rendererIndex++;
		}
	}
	
	/// <summary>
	/// Scores only atoms that are both revealed and still marked correct. With 10 atoms, 7 revealed
	/// and 2 of those first clicked with a wrong type, correctCount is 5 and the window gets
	/// SetScores(5, 5, 0, 10).
	/// </summary>
	public virtual void DoEndGame()
	{
		// isPlaying must be false before ShowAnswer so that it takes the end-of-game branch.
		isPlaying = false;
		int correctCount = 0;
		for (int i = 0; i < gameData.Length; i++)
			for (int j = 0; j < gameData[i].atoms.Length; j++)
				if (gameData[i].atoms[j].correct && gameData[i].atoms[j].revealed)
					correctCount++;
		if ((bool)windowErtekeles)
		{
			windowErtekeles.SetScores(correctCount, atomCount - correctCount, 0, atomCount);
			windowErtekeles.Show();
		}
		ShowAnswer();
	}
	
	/// <summary>
	/// Hides the evaluation widget, rebuilds both name tables, resets every atom to unrevealed and
	/// correct with its type colour and hidden text, and recounts atomCount. It leaves the "_Fill"
	/// values to the fade flags.
	/// </summary>
	public virtual void ResetGame()
	{
		SetCursorAlpha(0f);
		((GUITexture)menuHandler.evaluate.GetComponent(typeof(GUITexture))).enabled = false;
		((GUIText)menuHandler.evaluate.GetComponent(typeof(GUIText))).enabled = false;
		nameTable.Clear();
		rodNameTable.Clear();
		atomCount = 0;
		for (int i = 0; i < gameData.Length; i++)
		{
			for (int j = 0; j < gameData[i].atoms.Length; j++)
			{
				nameTable.Add(gameData[i].atoms[j].atomObj.name, gameData[i].atoms[j]);
				if ((bool)gameData[i].atoms[j].rodObj)
				{
					rodNameTable.Add(gameData[i].atoms[j].rodObj.name, gameData[i].atoms[j]);
				}
				gameData[i].atoms[j].revealed = false;
				// correct starts true and only a wrong click clears it, so an atom that was first
				// clicked wrongly still scores 0 after a later right click.
				gameData[i].atoms[j].correct = true;
				gameData[i].atoms[j].atomObj.GetComponent<Renderer>().material.color = gameData[i].color;
				// revealed was just set false, so every atom's text renderer is hidden here.
				gameData[i].atoms[j].textObj.GetComponent<Renderer>().enabled = gameData[i].atoms[j].revealed;
				atomCount++;
			}
		}
		revealedCount = 0;
		selectedTypeID = 0;
		if ((bool)windowErtekeles)
		{
			windowErtekeles.Hide();
		}
	}
	
	/// <summary>
	/// fadeInAll makes Update restore type colours and ease every fill back to 1, showing the whole
	/// molecule again.
	/// </summary>
	public virtual void StopGame()
	{
		fadeInAll = true;
		isPlaying = false;
		ResetGame();
		menuHandler.visible = false;
		for (int i = 0; i < menuHandler.items.Length; i++)
		{
			((IconHandler)menuHandler.items[i].GetComponent(typeof(IconHandler))).visible = false;
		}
	}
	
	/// <summary>
	/// fadeOutAll makes Update ease every fill toward 0, blanking the atoms the player must paint.
	/// Clicks stay blocked until that fade finishes.
	/// </summary>
	public virtual void StartGame()
	{
		fadeOutAll = true;
		isPlaying = true;
		ResetGame();
		menuHandler.visible = true;
		for (int i = 0; i < menuHandler.items.Length; i++)
		{
			((IconHandler)menuHandler.items[i].GetComponent(typeof(IconHandler))).visible = true;
		}
		// Allows OnGUI to start applying skin styles to the menu.
		ready = true;
	}
	
	/// <summary>
	/// Shows the evaluation icon with right or wrong content during play and the end text
	/// otherwise. During play it reads animatedAtom.revealed, so animatedAtom must already be set,
	/// as UpdateClickHandler does before calling it.
	/// </summary>
	public virtual void ShowAnswer()
	{
		if ((bool)menuHandler.evaluate)
		{
			GUITexture evaluateTexture = (GUITexture)menuHandler.evaluate.GetComponent(typeof(GUITexture));
			GUIText evaluateText = (GUIText)menuHandler.evaluate.GetComponent(typeof(GUIText));
			tempVec3 = menuHandler.evaluate.transform.localPosition;
			tempVec3.z = 0.1f;
			menuHandler.evaluate.transform.localPosition = tempVec3;
			evaluateTexture.enabled = true;
			evaluateText.enabled = false;
			// Centres the label on the evaluate inset and shifts it left and up by half the
			// shadow. With shadowSize 6 and skinSize 1, the shift is 3 pixels.
			evaluateText.pixelOffset = new Vector2(menuHandler.evaluate.pixelInset.x + menuHandler.evaluate.pixelInset.width / 2f - (float)shadowSize * kGlobals.skinSize * 0.5f, menuHandler.evaluate.pixelInset.y + evaluateTexture.pixelInset.height / 2f + (float)shadowSize * kGlobals.skinSize * 0.5f);
			if (isPlaying)
			{
				tempColor = evaluateText.material.color;
				if (animatedAtom.revealed)
				{
					evaluateTexture.texture = textureEvaluateCorrect;
					evaluateText.text = sHelyes;
					tempColor.r = menuHandler.rightColor.r;
					tempColor.g = menuHandler.rightColor.g;
					tempColor.b = menuHandler.rightColor.b;
				}
				else
				{
					evaluateTexture.texture = textureEvaluateWrong;
					evaluateText.text = sHibas;
					tempColor.r = menuHandler.wrongColor.r;
					tempColor.g = menuHandler.wrongColor.g;
					tempColor.b = menuHandler.wrongColor.b;
				}
				evaluateText.material.color = tempColor;
			}
			else
			{
				// At game end the label uses white with the menu font's alpha.
				evaluateText.text = sVege;
				evaluateText.material.color = new Color(1f, 1f, 1f, menuHandler.fontColor.a);
			}


			// The blink runs only when the evaluate object carries a GUITextBlink.
			if ((bool)(GUITextBlink) menuHandler.evaluate.gameObject.GetComponent(typeof(GUITextBlink)))
			{
				((GUITextBlink) menuHandler.evaluate.gameObject.GetComponent(typeof(GUITextBlink))).Blink();
			}
		}
	}
	
	/// <summary>
	/// Each frame, casts a ray from the mouse, picks one hit, applies a click to that atom, then
	/// places and colours the cursor and eases unrevealed atoms' fills as a hover preview.
	/// </summary>
	public virtual void UpdateClickHandler()
	{
		int rodRendererIndex;
		int i;
		AtomContainerClass hitAtom = null;
		commonClickHandler.Update();
		// The button state is fed in after the handler's Update, and Reset runs at the end of this
		// method.
		commonClickHandler.leftButton.buttonDown = Input.GetButton("Fire1");
		Camera currentCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if ((bool)currentCamera)
		{
			Ray ray = currentCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			// RaycastAll also returns hits on the cursor's own colliders; the loop below separates
			// those from scene hits.
			RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
			bool hasHit = false;
			int cursorHitIndex = -1;
			int nearestHitIndex = -1;
			if (hits.Length > 0)
			{
				float nearestDistance = float.PositiveInfinity;
				i = 0;
				while (i < hits.Length)
				{
					hitInfo = hits[i];
					// Colliders whose parent is the cursor object count as cursor hits. Every
					// other hit competes on distance.
					if (hitInfo.collider.gameObject.transform.parent == cursorObj.transform)
					{
						cursorHitIndex = i;
					}
					else
					{
						// Distance is measured from the hit's renderer bounds centre rather than
						// the hit point, so each non-cursor collider needs a Renderer.
						float distance = Vector3.Distance(hitInfo.collider.gameObject.GetComponent<Renderer>().bounds.center, gameCamera.transform.position);
						if (nearestDistance > distance)
						{
							nearestDistance = distance;
							nearestHitIndex = i;
						}
					}
					i++;
				}
				// Prefers the nearest non-cursor hit, then the cursor hit. If neither index was
				// set, the last hit from the loop is kept.
				hitInfo = (nearestHitIndex != -1) ? hits[nearestHitIndex] : ((cursorHitIndex <= -1) ? hitInfo : hits[cursorHitIndex]);
				hasHit = true;
			}
			// Clicks are ignored while any global fade runs.
			if (hasHit && commonClickHandler.leftButton.click && !fadeOutAll && !fadeInAll)
			{
				clickedObject = hitInfo.collider.gameObject;
				// Looks the name up as an atom first and falls back to the rod table. Unknown
				// names give null and are ignored.
				hitAtom = (nameTable[hitInfo.collider.gameObject.name] as AtomContainerClass);
				if (RuntimeServices.EqualityOperator(hitAtom, null))
				{
					hitAtom = (rodNameTable[hitInfo.collider.gameObject.name] as AtomContainerClass);
				}
				// Already revealed atoms ignore further clicks. A wrongly painted atom can be
				// clicked again.
				if (hitAtom != null && !hitAtom.revealed)
				{
					tempRodRenderers = hitAtom.GetRodRenderers();
					if (tempRodRenderers != null)
					{
						rodRendererIndex = 0;
						while (rodRendererIndex < tempRodRenderers.Length)
						{
							// The clicked atom takes the selected colour whether or not it is
							// right.
							tempRodRenderers[rodRendererIndex].material.color = gameData[selectedTypeID].color;
							rodRendererIndex++;
						}
					}
					hitAtom.atomObj.GetComponent<Renderer>().material.color = gameData[selectedTypeID].color;
					// A match is judged by colour equality, not typeID, so two types with
					// identical colours would accept each other.
					if (gameData[hitAtom.typeID].color == gameData[selectedTypeID].color)
					{
						revealedCount++;
						hitAtom.revealed = true;
					}
					else
					{
						// A wrong click leaves the atom unrevealed but makes it score 0 in
						// DoEndGame from now on.
						hitAtom.correct = false;
					}
					// A revealed atom whose blink is cut short by this click is finished at once:
					// full fill and, if enabled, visible text.
					if (animatedAtom != null && (bool)animatedAtom.atomObj && (bool)animatedAtom.textObj && animatedAtom.revealed)
					{
						animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 1f);
						tempRodRenderers = animatedAtom.GetRodRenderers();
						if (tempRodRenderers != null)
						{
							rodRendererIndex = 0;
							while (rodRendererIndex < tempRodRenderers.Length)
							{
								tempRodRenderers[rodRendererIndex].material.SetFloat("_Fill", 1f);
								rodRendererIndex++;
							}
						}
						if (showTextInGame)
						{
							animatedAtom.textObj.GetComponent<Renderer>().enabled = true;
						}
					}
					animatedAtom = hitAtom;
					blinkStart = Time.time;
					// Fill 0.5 marks the start of the blink; Update overwrites it from the blink
					// curve on the next frame.
					animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 0.5f);
					tempRodRenderers = animatedAtom.GetRodRenderers();
					if (tempRodRenderers != null)
					{
						rodRendererIndex = 0;
						while (rodRendererIndex < tempRodRenderers.Length)
						{
							tempRodRenderers[rodRendererIndex].material.SetFloat("_Fill", 0.5f);
							rodRendererIndex++;
						}
					}
					ShowAnswer();
				}
			}
			bool hitIsAtom = default(bool);

			if (onMouseBlink && isPlaying)
			{
				if (hasHit)
				{
					int atomIndex = 0;
					// hitIsAtom records whether the name matched an atom body rather than a rod;
					// it only affects which way the cursor faces.
					hitAtom = (nameTable[hitInfo.collider.gameObject.name] as AtomContainerClass);
					if (RuntimeServices.EqualityOperator(hitAtom, null))
					{
						hitAtom = (rodNameTable[hitInfo.collider.gameObject.name] as AtomContainerClass);
						hitIsAtom = false;
					}
					else
					{
						hitIsAtom = true;
					}
					if ((bool)cursorObj)
					{
						int cursorRendererIndex = 0;
						Component[] childRenderers = cursorObj.GetComponentsInChildren(typeof(Renderer));
						for (int length = childRenderers.Length; cursorRendererIndex < length; cursorRendererIndex++)
						{
							// Only child renderers placed beyond z 0.5 take the selected type's
							// colour and emission.
							if (((Renderer)childRenderers[cursorRendererIndex]).transform.localPosition.z > 0.5f)
							{
								tempColor = ((Renderer)childRenderers[cursorRendererIndex]).material.color;
								tempColor.r = gameData[selectedTypeID].color.r;
								tempColor.g = gameData[selectedTypeID].color.g;
								tempColor.b = gameData[selectedTypeID].color.b;
								((Renderer)childRenderers[cursorRendererIndex]).material.color = tempColor;
								((Renderer)childRenderers[cursorRendererIndex]).material.SetColor("_Emission", gameData[selectedTypeID].color);
							}
							// When a scene object is hit, cursor alpha eases toward 1 at 10 ×
							// deltaTime, starting from the first child renderer's alpha.
							if (nearestHitIndex > -1)
							{
								tempColor = ((Renderer)childRenderers[cursorRendererIndex]).material.color;
								tempColor.a = Mathf.Lerp(((Renderer)cursorObj.GetComponentInChildren(typeof(Renderer))).material
									.color.a, 1f, Time.deltaTime * 10f);
								((Renderer)childRenderers[cursorRendererIndex]).material.color = tempColor;
							}
						}
						// Rotating (0,0,cursorDistance) to look from the hit point toward the
						// camera gives a point cursorDistance units closer to the camera. With the
						// camera straight above the hit, the target sits 0.025 units above it.
						Vector3 targetPosition = Quaternion.LookRotation(gameCamera.transform.position - hitInfo.point) * new Vector3(0f, 0f, cursorDistance) + hitInfo.point;
						// The cursor glides only while it is mostly opaque and on screen.
						// Otherwise it snaps, so it never sweeps across the view from a stale
						// position.
						if (!(((Renderer)cursorObj.GetComponentsInChildren(typeof(Renderer), true)[0]).material.color.a < 0.5f) && CursorObjOnScreen())
						{
							cursorObj.transform.position = Vector3.Lerp(cursorObj.transform.position, targetPosition, Time.deltaTime * 20f);
						}
						else
						{
							cursorObj.transform.position = targetPosition;
						}
						// A rod hit makes the cursor face away from the hit point; an atom hit
						// makes it face away from the atom's centre.
						cursorObj.transform.rotation = Quaternion.LookRotation(targetPosition - ((!hitIsAtom) ? hitInfo.point : hitInfo.collider.transform.position));
					}
					// Hover preview runs only when a scene object, not just the cursor, was hit.
					if (nearestHitIndex > -1)
					{
						if (hitAtom != null && !fadeOutAll && !fadeInAll)
						{
							// The blinking atom is skipped so the hover fill doesn't fight the
							// blink curve.
							if (hasHit && !RuntimeServices.EqualityOperator(hitAtom, animatedAtom))
							{
								// No preview while the pointer is over the menu rectangle.
								if (!hitAtom.revealed && !windowRect.Contains(Input.mousePosition))
								{
									tempRodRenderers = hitAtom.GetRodRenderers();
									if (tempRodRenderers != null)
									{
										rodRendererIndex = 0;
										while (rodRendererIndex < tempRodRenderers.Length)
										{
											tempRodRenderers[rodRendererIndex].material.color = gameData[selectedTypeID].color;
											rodRendererIndex++;
										}
									}
									hitAtom.atomObj.GetComponent<Renderer>().material.color = gameData[selectedTypeID].color;
									tempRodRenderers = hitAtom.GetRodRenderers();
									if (tempRodRenderers != null)
									{
										rodRendererIndex = 0;
										while (rodRendererIndex < tempRodRenderers.Length)
										{
											// Eases the hovered atom's rods toward fill 0.4 at 10
											// × deltaTime per frame.
											tempRodRenderers[rodRendererIndex].material.SetFloat("_Fill", Mathf.Lerp(tempRodRenderers[rodRendererIndex].material.GetFloat("_Fill"), 0.4f, Time.deltaTime * 10f));
											rodRendererIndex++;
										}
									}
									hitAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(hitAtom.atomObj.GetComponent<Renderer>().material
										.GetFloat("_Fill"), 0.4f, Time.deltaTime * 10f));
								}
								// Every other unrevealed atom eases back toward 0 at deltaTime per
								// frame, ten times slower than the hovered one rises.
								i = 0;
								while (i < gameData.Length)
								{
									atomIndex = 0;
									while (atomIndex < gameData[i].atoms.Length)
									{
										if (!gameData[i].atoms[atomIndex].revealed && !RuntimeServices.EqualityOperator(gameData[i].atoms[atomIndex], hitAtom))
										{
											tempRodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
											if (tempRodRenderers != null)
											{
												rodRendererIndex = 0;
												while (rodRendererIndex < tempRodRenderers.Length)
												{
													tempRodRenderers[rodRendererIndex].material.SetFloat("_Fill", Mathf.Lerp(tempRodRenderers[rodRendererIndex].material.GetFloat("_Fill"), 0f, Time.deltaTime));
													rodRendererIndex++;
												}
											}
											gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.GetFloat("_Fill"), 0f, Time.deltaTime));
										}
										atomIndex++;
									}
									i++;
								}
							}
						}
					}
					else if (!fadeOutAll && !fadeInAll)
					{
						i = 0;
						while (i < gameData.Length)
						{
							atomIndex = 0;
							while (atomIndex < gameData[i].atoms.Length)
							{
								if (!gameData[i].atoms[atomIndex].revealed)
								{
									tempRodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
									if (tempRodRenderers != null)
									{
										rodRendererIndex = 0;
										while (rodRendererIndex < tempRodRenderers.Length)
										{
											tempRodRenderers[rodRendererIndex].material.SetFloat("_Fill", Mathf.Lerp(tempRodRenderers[rodRendererIndex].material.GetFloat("_Fill"), 0f, Time.deltaTime));
											rodRendererIndex++;
										}
									}
									gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material
										.GetFloat("_Fill"), 0f, Time.deltaTime));
								}
								atomIndex++;
							}
							i++;
						}
					}
				}
			}
			lastCameraPosition = gameCamera.transform.position;
			// Clears the handler's per-frame state after this frame's click has been consumed.
			commonClickHandler.Reset();
		}
	}
	
	/// <summary>
	/// True when the cursor's viewport x and y both lie within 0..1, edges included. Returns false
	/// if the cursor, game camera or its Camera is missing.
	/// </summary>
	public virtual bool CursorObjOnScreen()
	{
		if ((bool)cursorObj && (bool)gameCamera && (bool)gameCamera.GetComponent<Camera>())
		{
			Vector3 viewportPoint = gameCamera.GetComponent<Camera>().WorldToViewportPoint(cursorObj.transform.position);
			if (!(viewportPoint.x < 0f) && !(viewportPoint.x > 1f) && !(viewportPoint.y < 0f) && !(viewportPoint.y > 1f))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// In play mode, lays out the menu in GUI pixel space: sizes the body to the items, stacks
	/// header, body and footer, eases icon size and position, and computes windowRect. In edit
	/// mode, it does a simpler layout with no easing.
	/// </summary>
	public virtual void RefreshMenu()
	{
		int itemIndex;
		GUIText itemText = null;
		GUITexture itemTexture = null;
		if (Application.isPlaying)
		{
			tempRect = menuHandler.body.pixelInset;
			// Each item takes iconSpace plus labelHeight, plus one verticalMargin overall. With 3
			// items, iconSpace 50, labelHeight 20, margin 10 and skinSize 1, the height is 220.
			tempRect.height = menuHandler.items.Length * menuHandler.iconSpace * kGlobals.skinSize + (float)menuHandler.items.Length * menuHandler.labelHeight * kGlobals.skinSize + menuHandler.verticalMargin * kGlobals.skinSize;
			menuHandler.body.pixelInset = tempRect;
			if (menuHandler.verticalAlignToCenter)
			{
				// Centres the menu vertically. On an 800-pixel screen with body 220, header 40 and
				// footer 40, the offset is floor(500 / 2) = 250.
				menuHandler.verticalOffset = Mathf.FloorToInt((UnityEngine.Screen.height - menuHandler.body.pixelInset.height - menuHandler.header.pixelInset.height - menuHandler.footer.pixelInset.height) / 2);
			}
			// menuTop is the menu top measured down from the top of the screen area, negative for a
			// visible menu; icon y values below use its negation.
			float menuTop = menuHandler.verticalOffset - UnityEngine.Screen.height + kScreen.rect.top;
			if ((bool)menuHandler.window)
			{
				// Once OnGUI has created the window texture, it draws the frame, so header and
				// footer are hidden and the body loses its texture.
				menuHandler.window.enabled = menuHandler.visible;
				menuHandler.header.enabled = false;
				menuHandler.footer.enabled = false;
				menuHandler.body.enabled = menuHandler.visible;
				menuHandler.body.texture = null;
			}
			else
			{
				menuHandler.header.enabled = menuHandler.visible;
				menuHandler.footer.enabled = menuHandler.visible;
				menuHandler.body.enabled = menuHandler.visible;
			}
			if ((bool)menuHandler.icon)
			{
				menuHandler.icon.enabled = menuHandler.visible;
			}
			if ((bool)menuHandler.evaluate)
			{
				menuHandler.evaluate.enabled = menuHandler.visible;
			}
			float maxTextWidth = 0f;
			itemIndex = 0;
			while (itemIndex < menuHandler.items.Length)
			{
				// The widest label sets the menu width further down.
				if (maxTextWidth < menuHandler.items[itemIndex].textRect.width)
				{
					maxTextWidth = menuHandler.items[itemIndex].textRect.width;
				}
				itemText = (GUIText)menuHandler.items[itemIndex].GetComponent(typeof(GUIText));
				itemTexture = (GUITexture)menuHandler.items[itemIndex].GetComponent(typeof(GUITexture));
				itemTexture.enabled = menuHandler.visible;
				tempVec3 = itemTexture.gameObject.transform.localPosition;
				tempVec3.z = 0.1f;
				itemTexture.gameObject.transform.localPosition = tempVec3;
				float scaledIconSize = menuHandler.iconSize * kGlobals.skinSize;
				// The selected type's icon is bold and scaled by scaleMultiplier; the easing below
				// animates the size change.
				if (selectedTypeID == ((IconHandler)menuHandler.items[itemIndex].GetComponent(typeof(IconHandler))).atomContainerTypeID)
				{
					itemText.fontStyle = FontStyle.Bold;
					scaledIconSize *= menuHandler.scaleMultiplier;
				}
				else
				{
					itemText.fontStyle = FontStyle.Normal;
				}
				itemText.text = ((IconHandler)menuHandler.items[itemIndex].GetComponent(typeof(IconHandler))).label;
				// Labels step down from the header by one item slot each, offset by half the
				// vertical margin.
				itemText.pixelOffset = new Vector2(menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width / 2f, menuHandler.header.pixelInset.y - menuHandler.verticalMargin * kGlobals.skinSize * 0.5f - (float)(itemIndex + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)itemIndex * menuHandler.labelHeight * kGlobals.skinSize);
				itemText.material.color = menuHandler.fontColor;
				itemText.fontSize = menuHandler.fontSize;
				itemText.enabled = menuHandler.visible;
				tempRect = itemTexture.pixelInset;
				// A changed menuTop, for example after a screen resize, makes icons jump to their
				// new y. Otherwise they ease toward it at 10 × deltaTime.
				if (lastVerticalOffset != menuTop)
				{
					// Icon y is below the header and item slots, centred within the icon space
					// after removing the icon size and margin.
					tempRect.y = menuTop * -1f - menuHandler.header.pixelInset.height - (float)(itemIndex + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)itemIndex * menuHandler.labelHeight * kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - scaledIconSize - menuHandler.verticalMargin * kGlobals.skinSize) / 2f;
				}
				else
				{
					tempRect.y = Mathf.Lerp(itemTexture.pixelInset.y, menuTop * -1f - menuHandler.header.pixelInset.height - (float)(itemIndex + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)itemIndex * menuHandler.labelHeight * kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - scaledIconSize - menuHandler.verticalMargin * kGlobals.skinSize) / 2f, Time.deltaTime * 10f);
				}
				itemTexture.pixelInset = tempRect;
				// Width and height always ease toward the target size, even when y snaps.
				tempRect.width = Mathf.Lerp(itemTexture.pixelInset.width, scaledIconSize, Time.deltaTime * 10f);
				tempRect.height = Mathf.Lerp(itemTexture.pixelInset.height, scaledIconSize, Time.deltaTime * 10f);
				itemTexture.pixelInset = tempRect;
				itemIndex++;
			}
			// The menu is at least 125 pixels wide times skinSize, or the widest label plus the
			// horizontal margin.
			float menuWidth = Mathf.Max(125f * kGlobals.skinSize, maxTextWidth + menuHandler.horizontalMargin * kGlobals.skinSize);
			tempRect = menuHandler.header.pixelInset;
			tempRect.width = menuWidth;
			menuHandler.header.pixelInset = tempRect;
			tempRect = menuHandler.footer.pixelInset;
			tempRect.width = menuWidth;
			menuHandler.footer.pixelInset = tempRect;
			tempRect = menuHandler.body.pixelInset;
			tempRect.width = menuWidth;
			menuHandler.body.pixelInset = tempRect;
			// Saved only after the item loop so the next call can compare against it.
			lastVerticalOffset = menuTop;
			tempRect = menuHandler.header.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			// Header, body and footer are stacked downward, starting from the negated menuTop.
			tempRect.y = menuTop * -1f - menuHandler.header.pixelInset.height;
			menuHandler.header.pixelInset = tempRect;
			tempRect = menuHandler.body.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			tempRect.y = menuTop * -1f - menuHandler.header.pixelInset.height - menuHandler.body.pixelInset.height;
			menuHandler.body.pixelInset = tempRect;
			tempRect = menuHandler.footer.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			tempRect.y = menuTop * -1f - menuHandler.header.pixelInset.height - menuHandler.body.pixelInset.height - menuHandler.footer.pixelInset.height;
			menuHandler.footer.pixelInset = tempRect;
			itemIndex = 0;
			while (itemIndex < menuHandler.items.Length)
			{
				itemTexture = (GUITexture)menuHandler.items[itemIndex].GetComponent(typeof(GUITexture));
				tempRect = itemTexture.pixelInset;
				// Centres each icon under the header and shifts it left by iconSize / 70 ×
				// shadowSize. With iconSize 70 and shadowSize 6, that is 6 pixels.
				tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize + menuHandler.header.pixelInset.width / 2f - itemTexture.pixelInset.width / 2f - menuHandler.iconSize / 70f * (float)shadowSize;
				itemTexture.pixelInset = tempRect;
				itemIndex++;
			}
			float menuHeight = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
			// Same menu area expressed from the screen height and verticalOffset, then padded
			// below by windowRectBorder for mouse tests.
			windowRect = new Rect((float)menuHandler.horizontalOffset * kGlobals.skinSize, (float)UnityEngine.Screen.height - menuHeight - menuHandler.verticalOffset, menuHandler.header.pixelInset.width, menuHeight);
			windowRect.x = windowRect.x - (float)windowRectBorder;
			windowRect.y = windowRect.y - (float)windowRectBorder;
			windowRect.width = windowRect.width + (float)windowRectBorder * 2f;
			windowRect.height = windowRect.height + (float)windowRectBorder * 2f;
		}
		else
		{
			// Edit-mode layout: visibility, labels placed at each icon's y, and icon size without
			// easing.
			menuHandler.header.enabled = menuHandler.visible;
			menuHandler.footer.enabled = menuHandler.visible;
			menuHandler.body.enabled = menuHandler.visible;
			itemIndex = 0;
			while (itemIndex < menuHandler.items.Length)
			{
				itemText = (GUIText)menuHandler.items[itemIndex].GetComponent(typeof(GUIText));
				itemTexture = (GUITexture)menuHandler.items[itemIndex].GetComponent(typeof(GUITexture));
				itemTexture.enabled = menuHandler.visible;
				tempVec3 = menuHandler.items[itemIndex].gameObject.transform.localPosition;
				tempVec3.z = 0.1f;
				menuHandler.items[itemIndex].gameObject.transform.localPosition = tempVec3;
				itemText.text = ((IconHandler)menuHandler.items[itemIndex].GetComponent(typeof(IconHandler))).label;
				itemText.pixelOffset = new Vector2(menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width / 2f, itemTexture.pixelInset.y);
				itemText.fontSize = menuHandler.fontSize;
				tempRect = itemTexture.pixelInset;
				tempRect.width = menuHandler.iconSize * kGlobals.skinSize;
				tempRect.height = menuHandler.iconSize * kGlobals.skinSize;
				itemTexture.pixelInset = tempRect;
				itemIndex++;
			}
		}
	}
	
	/// <summary>
	/// Returns the alpha of the first cursor renderer that has a material, or 0 when none exists.
	/// Update treats 0 as hidden.
	/// </summary>
	public virtual float GetCursorAlpha()
	{
		int rendererIndex = 0;
		while (rendererIndex < cursorRenderers.Length)
		{
			if ((bool)cursorRenderers[rendererIndex] && (bool)cursorRenderers[rendererIndex].material)
			{
				return cursorRenderers[rendererIndex].material.color.a;
			}
			rendererIndex++;
		}
		return 0f;
	}
	
	public virtual void OnReady()
	{
	}
	
	/// <summary>
	/// Once ready is set, pulls textures, sizes and colours from the current GUI skin each GUI
	/// call. It creates the header icon and window textures if they are missing and scales header
	/// and footer heights from their captured originals.
	/// </summary>
	public virtual void OnGUI()
	{
		if (Application.isPlaying)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			if (ready)
			{
				if (Application.isPlaying)
				{
					// Zero means not yet captured. Awake sets both to zero, so the first pass
					// after StartGame records the scene heights.
					if (menuHandler.originalFooterHeight == 0 && (bool)menuHandler.footer)
					{
						menuHandler.originalFooterHeight = menuHandler.footer.pixelInset.height;
					}
					if (menuHandler.originalHeaderHeight == 0 && (bool)menuHandler.header)
					{
						menuHandler.originalHeaderHeight = menuHandler.header.pixelInset.height;
					}
				}
				GUIStyle windowStyle = GUI.skin.FindStyle("Window With Header And Footer");
				GUIStyle iconStyle = GUI.skin.FindStyle("Chem Game Icon");
				GUIStyle correctStyle = GUI.skin.FindStyle("Quiz Game Score Icon Correct");
				GUIStyle wrongStyle = GUI.skin.FindStyle("Quiz Game Score Icon Wrong");
				if (!(bool)menuHandler.icon)
				{
					// The new icon is parented beside the header so it shares the header's GUI
					// layer.
					GameObject iconObject = new GameObject("ChemGameIcon");
					iconObject.transform.parent = menuHandler.header.transform.parent;
					iconObject.transform.position = menuHandler.header.transform.position;
					menuHandler.icon = (GUITexture)iconObject.AddComponent(typeof(GUITexture));
				}
				if (iconStyle != null && (bool)menuHandler.icon)
				{
					if ((bool)iconStyle.normal.background)
					{
						menuHandler.icon.texture = iconStyle.normal.background;
					}
					tempRect = menuHandler.icon.pixelInset;
					tempRect.width = iconStyle.fixedWidth;
					tempRect.height = iconStyle.fixedHeight;
					tempRect.x = menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width * 0.5f - menuHandler.icon.pixelInset.width * 0.5f;
					// Centres the icon in the header, then lowers it by iconOffset times skinSize.
					tempRect.y = menuHandler.header.pixelInset.y + menuHandler.header.pixelInset.height * 0.5f - menuHandler.icon.pixelInset.height * 0.5f - menuHandler.iconOffset * kGlobals.skinSize;
					menuHandler.icon.pixelInset = tempRect;
				}
				if (correctStyle != null && wrongStyle != null && (bool)menuHandler.evaluate)
				{
					if ((bool)correctStyle.normal.background)
					{
						textureEvaluateCorrect = correctStyle.normal.background;
					}
					if ((bool)wrongStyle.normal.background)
					{
						textureEvaluateWrong = wrongStyle.normal.background;
					}
					tempRect = menuHandler.evaluate.pixelInset;
					tempRect.width = correctStyle.fixedWidth;
					tempRect.height = correctStyle.fixedHeight;
					// Centres the evaluation icon horizontally using the header width and
					// vertically within the footer.
					tempRect.x = menuHandler.footer.pixelInset.x + menuHandler.header.pixelInset.width * 0.5f - menuHandler.evaluate.pixelInset.width * 0.5f;
					tempRect.y = menuHandler.footer.pixelInset.y + (menuHandler.footer.pixelInset.height - menuHandler.evaluate.pixelInset.height) * 0.5f;
					menuHandler.evaluate.pixelInset = tempRect;
				}
				if (windowStyle != null && (bool)menuHandler.header)
				{
					if (!(bool)menuHandler.window)
					{
						GameObject windowObject = new GameObject("ChemGameWindow");
						windowObject.transform.parent = menuHandler.header.transform.parent;
						windowObject.transform.position = menuHandler.header.transform.position;
						menuHandler.window = (GUITexture)windowObject.AddComponent(typeof(GUITexture));
					}
					if ((bool)windowStyle.normal.background)
					{
						menuHandler.window.texture = windowStyle.normal.background;
					}
					// Copies the style's borders so the window texture stretches with fixed edges.
					RectOffset windowBorder = new RectOffset(windowStyle.border.left, windowStyle.border.right, windowStyle.border.top, windowStyle.border.bottom);
					menuHandler.window.border = windowBorder;
					tempRect = menuHandler.window.pixelInset;
					tempRect.x = menuHandler.footer.pixelInset.x;
					tempRect.y = menuHandler.footer.pixelInset.y;
					tempRect.width = menuHandler.header.pixelInset.width;
					// The window spans from the footer's bottom across body and header.
					tempRect.height = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
					menuHandler.window.pixelInset = tempRect;
				}
				if ((bool)menuHandler.header)
				{
					tempRect = menuHandler.header.pixelInset;
					// Scaling from the captured original keeps repeated calls from compounding the
					// skin size.
					tempRect.height = menuHandler.originalHeaderHeight * kGlobals.skinSize;
					menuHandler.header.pixelInset = tempRect;
				}
				if ((bool)menuHandler.footer)
				{
					tempRect = menuHandler.footer.pixelInset;
					tempRect.height = menuHandler.originalFooterHeight * kGlobals.skinSize;
					menuHandler.footer.pixelInset = tempRect;
				}
				GUIStyle brushStyle = GUI.skin.FindStyle("Chem Game Brush");
				GUIStyle brushColorStyle = GUI.skin.FindStyle("Chem Game Brush Color");
				GUIStyle labelStyle = GUI.skin.FindStyle("Chem Game Label");
				if (brushStyle != null && (bool)cursorObjBrush && (bool)cursorObjBrush.material && (bool)brushStyle.normal.background)
				{
					cursorObjBrush.material.mainTexture = brushStyle.normal.background;
				}
				if (brushColorStyle != null && (bool)cursorObjColor && (bool)cursorObjColor.material && (bool)brushColorStyle.normal.background)
				{
					cursorObjColor.material.mainTexture = brushColorStyle.normal.background;
				}
				// The label style supplies font colour and size only when its text colour isn't
				// clear.
				if (labelStyle != null && labelStyle.normal.textColor != UnityEngine.Color.clear)
				{
					menuHandler.fontColor = labelStyle.normal.textColor;
					menuHandler.fontSize = labelStyle.fontSize;
				}
			}
		}
	}
	
	public virtual void OnEvaluateRestartClicked()
	{
		// StartGame calls ResetGame again, so the reset runs twice.
		ResetGame();
		StartGame();
	}
	
	/// <summary>
	/// Each frame, runs any global fade, then in play mode refreshes texts, applies control flags,
	/// checks for game end, advances the blink, lays out the menu and handles input. Outside play
	/// mode, it rebuilds flagged atom types from the scene.
	/// </summary>
	public virtual void Update()
	{
		int i;
		int atomIndex;
		int childIndex;
		AtomContainerClass newAtom = null;
		if (fadeOutAll)
		{
			// If both flags are set, this block runs first and clears fadeInAll, so the fade-out
			// wins.
			fadeInAll = false;
			finish = true;
			i = 0;
			while (i < gameData.Length)
			{
				atomIndex = 0;
				while (atomIndex < gameData[i].atoms.Length)
				{
					// Each frame moves the fill deltaTime / 0.4 of the remaining way to 0. At a
					// deltaTime of 0.02, that is 5 percent, so 1 falls below 0.05 after 59 frames.
					float fadeOutFill = Mathf.Lerp(gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material
						.GetFloat("_Fill"), 0f, Time.deltaTime / 0.4f);
					gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", fadeOutFill);
					tempRodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						childIndex = 0;
						while (childIndex < tempRodRenderers.Length)
						{
							tempRodRenderers[childIndex].material.SetFloat("_Fill", fadeOutFill);
							childIndex++;
						}
					}
					// The fade is finished only when every atom's fill rounds to 0 at one decimal
					// place.
					if (!(Math.Round((double)fadeOutFill, 1) <= 0.0))
					{
						finish = false;
					}
					atomIndex++;
				}
				i++;
			}
			if (finish)
			{
				fadeOutAll = false;
			}
		}
		if (fadeInAll)
		{
			fadeOutAll = false;
			finish = true;
			i = 0;
			while (i < gameData.Length)
			{
				atomIndex = 0;
				while (atomIndex < gameData[i].atoms.Length)
				{
					// Colours are restored every frame of the fade-in, undoing paint from the
					// previous round.
					gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.color = gameData[i].color;
					tempRodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						childIndex = 0;
						while (childIndex < tempRodRenderers.Length)
						{
							tempRodRenderers[childIndex].material.color = gameData[i].color;
							childIndex++;
						}
					}
					atomIndex++;
				}
				i++;
			}
			i = 0;
			while (i < gameData.Length)
			{
				atomIndex = 0;
				while (atomIndex < gameData[i].atoms.Length)
				{
					float fadeInFill = Mathf.Lerp(gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material
						.GetFloat("_Fill"), 1f, Time.deltaTime / 0.4f);
					gameData[i].atoms[atomIndex].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", fadeInFill);
					tempRodRenderers = gameData[i].atoms[atomIndex].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						childIndex = 0;
						while (childIndex < tempRodRenderers.Length)
						{
							tempRodRenderers[childIndex].material.SetFloat("_Fill", fadeInFill);
							childIndex++;
						}
					}
					// The fade-in ends when every fill rounds to 1 at one decimal place.
					if (!(Math.Round((double)fadeInFill, 1) >= 1.0))
					{
						finish = false;
					}
					atomIndex++;
				}
				i++;
			}
			if (finish)
			{
				fadeInAll = false;
			}
		}
		if (Application.isPlaying)
		{
			if (kData.language.dataXML != null)
			{
				// The evaluation strings are re-read every frame, so a language switch takes
				// effect immediately.
				string wrongText = kData.language.dataXML.children[XMLChildNum].attributes["hibas"];
				string rightText = kData.language.dataXML.children[XMLChildNum].attributes["helyes"];
				string endText = kData.language.dataXML.children[XMLChildNum].attributes["vege"];
				if (k.data.IsRightToLeft())
				{
					// Right-to-left text is converted with a key made from the type name plus the
					// source text.
					sHibas = kConverter.TextToRTL(wrongText, base.GetType().Name + wrongText);
					sHelyes = kConverter.TextToRTL(rightText, base.GetType().Name + rightText);
					sVege = kConverter.TextToRTL(endText, base.GetType().Name + endText);
				}
				else
				{
					sHibas = wrongText;
					sHelyes = rightText;
					sVege = endText;
				}
			}
			// Flags run in the order reset, play, stop, end, so several set in one frame all take
			// effect in that order.
			if (controls.reset)
			{
				ResetGame();
				controls.reset = false;
			}
			if (controls.play)
			{
				StartGame();
				controls.play = false;
			}
			if (controls.stop)
			{
				StopGame();
				controls.stop = false;
			}
			if (controls.end && isPlaying)
			{
				DoEndGame();
				controls.end = false;
			}
			// DoEndGame clears isPlaying, so the automatic end fires only once.
			if (revealedCount == atomCount && isPlaying)
			{
				DoEndGame();
			}
			if ((bool)gameCamera)
			{
				// The camera is frozen while the pointer is over the menu rectangle.
				if (windowRect.Contains(Input.mousePosition))
				{
					gameCamera.freezed = true;
				}
				else
				{
					gameCamera.freezed = false;
				}
			}
			if (animatedAtom != null && (bool)animatedAtom.atomObj && (bool)animatedAtom.textObj)
			{
				float blinkEndMargin = 0.001f;
				float blinkSpeed = 0f;
				AnimationCurve blinkCurve = null;
				if (animatedAtom.revealed)
				{
					blinkSpeed = blinkSpeedRight;
					blinkCurve = blinkCurveRight;
				}
				else
				{
					blinkSpeed = blinkSpeedWrong;
					blinkCurve = blinkCurveWrong;
				}
				// Fill follows the curve at elapsed seconds times speed. A wrong blink at speed 3
				// reaches its end 0.333 seconds after the click.
				float blinkFill = blinkCurve.Evaluate((Time.time - blinkStart) * blinkSpeed);
				animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", blinkFill);
				tempRodRenderers = animatedAtom.GetRodRenderers();
				if (tempRodRenderers != null)
				{
					i = 0;
					while (i < tempRodRenderers.Length)
					{
						tempRodRenderers[i].material.SetFloat("_Fill", blinkFill);
						i++;
					}
				}
				// A revealed atom is finished with full fill and its text. A wrong atom keeps
				// whatever fill the curve ended on.
				if (!((Time.time - blinkStart) * blinkSpeed <= 1f - blinkEndMargin))
				{
					if (animatedAtom.revealed)
					{
						if (showTextInGame)
						{
							animatedAtom.textObj.GetComponent<Renderer>().enabled = true;
						}
						animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 1f);
						tempRodRenderers = animatedAtom.GetRodRenderers();
						if (tempRodRenderers != null)
						{
							i = 0;
							while (i < tempRodRenderers.Length)
							{
								tempRodRenderers[i].material.SetFloat("_Fill", 1f);
								i++;
							}
						}
						animatedAtom = null;
					}
					else
					{
						animatedAtom = null;
					}
				}
			}
			// Menu layout and camera sync run every play-mode frame; click handling runs only
			// while playing.
			RefreshMenu();
			UpdateCameras();
			if (isPlaying)
			{
				UpdateClickHandler();
				bool inputFree = k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement });
				if (inputFree)
				{
					inputFree = k.input.IsTouchFree(new FreeExclude[] { FreeExclude.GUIElement });
				}
				bool canReceiveClick = inputFree;
				// Cursor alpha changes only when input freedom changes, so the hover fade in
				// UpdateClickHandler isn't overwritten every frame.
				if (receiveClick != canReceiveClick)
				{
					// The cursor is restored only if it is fully transparent.
					if (canReceiveClick && GetCursorAlpha() == 0f)
					{
						SetCursorAlpha(1f);
					}
					if (!canReceiveClick)
					{
						SetCursorAlpha(0f);
					}
					receiveClick = canReceiveClick;
				}
			}
			// The cursor object's active state follows isPlaying.
			if (isPlaying && !cursorObj.activeSelf)
			{
				cursorObj.SetActive(true);
			}
			if (!isPlaying && cursorObj.activeSelf)
			{
				cursorObj.SetActive(false);
			}
		}
		else
		{
			// Edit-mode rebuild: each type with update set gets its atom list regenerated, then
			// the flag is cleared so the rebuild happens once per request.
			i = 0;
			while (i < gameData.Length)
			{
				if (!gameData[i].update)
				{
					i++;
					continue;
				}
				RefreshMenu();
				Transform[] atomTransforms = atomsParent.GetComponentsInChildren(typeof(Transform)) as Transform[];
				gameData[i].atoms = new AtomContainerClass[0];
				atomIndex = 0;
				while (atomIndex < atomTransforms.Length)
				{
					// A direct child of atomsParent belongs to a type when its name contains the
					// type's name, so one type name contained in another matches both.
					if (atomTransforms[atomIndex].parent == atomsParent.transform && atomTransforms[atomIndex].gameObject.name.IndexOf(gameData[i].name, 0) != -1)
					{
						newAtom = new AtomContainerClass();
						newAtom.typeID = i;
						newAtom.atomObj = atomTransforms[atomIndex].gameObject;
						Transform[] atomChildTransforms = atomTransforms[atomIndex].gameObject.GetComponentsInChildren(typeof(Transform)) as Transform[];
						childIndex = 0;
						while (childIndex < atomChildTransforms.Length)
						{
							// The first direct child of the atom becomes its rod.
							if (atomChildTransforms[childIndex].parent == atomTransforms[atomIndex] && !(bool)newAtom.rodObj)
							{
								newAtom.rodObj = atomChildTransforms[childIndex].gameObject;
							}
							childIndex++;
						}
						Transform[] textTransforms = textsParent.GetComponentsInChildren(typeof(Transform)) as Transform[];
						childIndex = 0;
						while (childIndex < textTransforms.Length)
						{
							// A direct child of textsParent closer to the atom than the atom's
							// bounds height becomes its text. If several qualify, the last one
							// wins.
							if (textTransforms[childIndex].parent == textsParent.transform && !(Vector3.Distance(textTransforms[childIndex].position, newAtom.atomObj.transform.position) >= newAtom.atomObj.GetComponent<Renderer>().bounds.size.y))
							{
								newAtom.textObj = textTransforms[childIndex].gameObject;
							}
							childIndex++;
						}
						gameData[i].atoms = (AtomContainerClass[]) RuntimeServices.AddArrays(typeof(AtomContainerClass), gameData[i].atoms, new AtomContainerClass[1]
						{
							newAtom
						});
						// Each matched atom overwrites the type colour, so the last atom's shared
						// material colour is kept.
						gameData[i].color = newAtom.atomObj.GetComponent<Renderer>().sharedMaterial.color;
					}
					atomIndex++;
				}
				// Links the type's menu icon to this index and this component so icon clicks can
				// change selectedTypeID.
				gameData[i].iconHandler.color = gameData[i].color;
				gameData[i].iconHandler.atomContainerTypeID = i;
				gameData[i].iconHandler.logic = this;
				gameData[i].update = false;
				i++;
			}
		}
	}
	
	/// <summary>
	/// Finds the game camera if it is missing, and once finds the first child camera that isn't the
	/// game camera's own. It then copies the main field of view to it every frame so the two
	/// cameras project alike.
	/// </summary>
	public virtual void UpdateCameras()
	{
		if ((bool)gameCamera)
		{
			if (!cursorCamera)
			{
				Component[] childCameras = gameCamera.gameObject.GetComponentsInChildren(typeof(Camera));
				int cameraIndex = 0;
				int cameraCount = childCameras.Length;
				while (cameraIndex < cameraCount)
				{
					if ((Camera)childCameras[cameraIndex] != gameCamera.GetComponent<Camera>())
					{
						cursorCamera = (Camera)childCameras[cameraIndex];
						break;
					}
					cameraIndex++;
				}
			}
		}
		else
		{
			gameCamera = k.cameraManager.GetCurrentCamera();
		}
		if ((bool)gameCamera && (bool)cursorCamera)
		{
			cursorCamera.fieldOfView = gameCamera.GetComponent<Camera>().fieldOfView;
		}
	}
}
