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
	public float cursorDistance = 0.025f;
	
	[HideInInspector]
	public bool isPlaying;
	public ChemGameControlClass controls;
	public AtomTypeContainerClass[] gameData;
	public ChemGameClickMenuClass menuHandler = new ChemGameClickMenuClass();
	public bool showTextInGame;
	public kCameraControl gameCamera;
	public GameObject atomsParent;
	public GameObject textsParent;
	public GameObject cursorObj;
	public AnimationCurve blinkCurveRight;
	public AnimationCurve blinkCurveWrong;
	public float blinkSpeedWrong = 3f;
	public float blinkSpeedRight = 1f;
	public Hashtable nameTable = new Hashtable();
	public Hashtable rodNameTable = new Hashtable();
	public int atomCount;
	public int revealedCount;
	public int XMLChildNum;
	public bool onMouseBlink = true;
	
	[HideInInspector]
	public int selectedTypeID;
	
	private Rect windowRect = new Rect(0, 0, 0, 0);
	private AtomContainerClass animatedAtom;
	private float blinkStart;
	private bool lastButtonDown;
	private Vector2 lastMousePosition = Vector2.zero;
	private ChemGameEvaluate windowErtekeles;
	private int shadowSize = 6;
	private string sHibas;
	private string sHelyes;
	private string sVege;
	private Vector3 lastCameraPosition;
	private int windowRectBorder;
	private CommonClickHandler commonClickHandler;
	private GameObject clickedObject;
	private Renderer[] cursorRenderers = new Renderer[0];
	private bool receiveClick;
	private float lastVerticalOffset;
	private bool ready;
	private Renderer cursorObjBrush;
	private string cursorObjBrushName = "cursorPlane";
	private Renderer cursorObjColor;
	private string cursorObjColorName = "cursorPlaneColor";
	private Camera cursorCamera;
	private Texture2D textureEvaluateCorrect;
	private Texture2D textureEvaluateWrong;
	private MeshRenderer[] tempRodRenderers;
	private bool fadeInAll;
	private bool fadeOutAll;
	private bool finish = true;
	private Color tempColor;
	private Vector3 tempVec3;
	private Rect tempRect;
	
	public virtual void Awake()
	{
		int num;
		nameTable.Clear();
		if (Application.isPlaying)
		{
			// Zero marks the header and footer heights as not yet read; OnGUI fills them once from
			// the first pixel insets it sees.
			menuHandler.originalHeaderHeight = 0;
			menuHandler.originalFooterHeight = 0;
			// Stopping at wake resets all atoms and builds the name tables before the first click.
			StopGame();
			windowErtekeles = (ChemGameEvaluate) UnityEngine.Object.FindObjectOfType(typeof(ChemGameEvaluate));
			selectedTypeID = 0;
			num = 0;
			while (num < ((System.Array) gameData).Length)
			{
				int num2 = 0;
				while (num2 < ((System.Array) gameData[num].atoms).Length)
				{
					if ((bool)gameData[num].atoms[num2].rodObj)
					{
						gameData[num].atoms[num2].SetRodRenderers(gameData[num].atoms[num2].rodObj.GetComponentsInChildren<MeshRenderer>());
						int num3 = 0;
						MeshRenderer[] array = gameData[num].atoms[num2].GetRodRenderers();
						for (int length = ((System.Array) array).Length; num3 < length; num3++)
						{
							((Component) array[num3]).gameObject.AddComponent(typeof(MeshCollider));
						}
					}
					num2++;
				}
				num++;
			}
		}
		commonClickHandler = new CommonClickHandler(10f, 0.025f);
		cursorRenderers = new Renderer[0];
		if ((bool)cursorObj)
		{
			int num4 = 0;
			Component[] componentsInChildren = cursorObj.GetComponentsInChildren(typeof(Renderer));
			for (int length2 = ((System.Array) componentsInChildren).Length; num4 < length2; num4++)
			{
				// Cursor renderers are gathered once; SetCursorAlpha and GetCursorAlpha read this
				// list.
				cursorRenderers = (Renderer[]) RuntimeServices.AddArrays(typeof(Renderer), (System.Array)cursorRenderers, (System.Array)new Renderer[1]
				{
					(Renderer)componentsInChildren[num4]
				});
			}
			num = 0;
			while (num < ((System.Array) cursorRenderers).Length)
			{
				// The brush and colour planes are found by exact renderer name; if missing, OnGUI
				// skips their textures.
				if (cursorRenderers[num].name == cursorObjBrushName)
				{
					cursorObjBrush = cursorRenderers[num];
				}
				if (cursorRenderers[num].name == cursorObjColorName)
				{
					cursorObjColor = cursorRenderers[num];
				}
				num++;
			}
		}
	}
	
	public virtual void SetCursorAlpha(float alpha)
	{
		int num = 0;
		while (num < ((System.Array) cursorRenderers).Length)
		{
			if ((bool)cursorRenderers[num].material)
			{
				tempColor = cursorRenderers[num].material.color;
				tempColor.a = alpha;
				cursorRenderers[num].material.color = tempColor;
			}
			num++;
		}
	}
	
	public virtual void DoEndGame()
	{
		isPlaying = false;
		int num = 0;
		// Only atoms both revealed and never picked wrong score; the rest of atomCount counts as
		// wrong.
		for (int i = 0; i < ((System.Array) gameData).Length; i++)
			for (int j = 0; j < ((System.Array) gameData[i].atoms).Length; j++)
				if (gameData[i].atoms[j].correct && gameData[i].atoms[j].revealed)
					num++;
		if ((bool)windowErtekeles)
		{
			((WindowEvaluate) windowErtekeles).SetScores(num, atomCount - num, 0, atomCount);
			((kCustomWindow) windowErtekeles).Show();
		}
		// ShowAnswer runs after isPlaying is cleared, so it shows the end text instead of a right
		// or wrong mark.
		ShowAnswer();
	}
	
	public virtual void ResetGame()
	{
		SetCursorAlpha(0f);
		((GUITexture)((Component) menuHandler.evaluate).GetComponent(typeof(GUITexture))).enabled = false;
		((GUIText)((Component) menuHandler.evaluate).GetComponent(typeof(GUIText))).enabled = false;
		nameTable.Clear();
		rodNameTable.Clear();
		atomCount = 0;
		for (int i = 0; i < ((System.Array) gameData).Length; i++)
		{
			for (int j = 0; j < ((System.Array) gameData[i].atoms).Length; j++)
			{
				// Add throws on a repeated name, so each atom object must have a unique name.
				nameTable.Add(((UnityEngine.Object) gameData[i].atoms[j].atomObj).name, gameData[i].atoms[j]);
				if ((bool)gameData[i].atoms[j].rodObj)
				{
					rodNameTable.Add(((UnityEngine.Object) gameData[i].atoms[j].rodObj).name, gameData[i].atoms[j]);
				}
				gameData[i].atoms[j].revealed = false;
				// Every atom starts correct; only a wrong pick clears it.
				gameData[i].atoms[j].correct = true;
				gameData[i].atoms[j].atomObj.GetComponent<Renderer>().material.color = gameData[i].color;
				((Renderer)gameData[i].atoms[j].textObj.GetComponent<Renderer>()).enabled = gameData[i].atoms[j].revealed;
				atomCount++;
			}
		}
		revealedCount = 0;
		selectedTypeID = 0;
		if ((bool)windowErtekeles)
		{
			((kCustomWindow) windowErtekeles).Hide();
		}
	}
	
	public virtual void StopGame()
	{
		fadeInAll = true;
		isPlaying = false;
		ResetGame();
		menuHandler.visible = false;
		for (int i = 0; i < ((System.Array) menuHandler.items).Length; i++)
		{
			((IconHandler)((Component) menuHandler.items[i]).GetComponent(typeof(IconHandler))).visible = false;
		}
	}
	
	public virtual void StartGame()
	{
		fadeOutAll = true;
		isPlaying = true;
		ResetGame();
		menuHandler.visible = true;
		for (int i = 0; i < ((System.Array) menuHandler.items).Length; i++)
		{
			((IconHandler)((Component) menuHandler.items[i]).GetComponent(typeof(IconHandler))).visible = true;
		}
		ready = true;
	}
	
	public virtual void ShowAnswer()
	{
		if ((bool)menuHandler.evaluate)
		{
			GUITexture gUITexture = (GUITexture)((Component) menuHandler.evaluate).GetComponent(typeof(GUITexture));
			GUIText gUIText = (GUIText)((Component) menuHandler.evaluate).GetComponent(typeof(GUIText));
			tempVec3 = ((Component) menuHandler.evaluate).transform.localPosition;
			tempVec3.z = 0.1f;
			((Component) menuHandler.evaluate).transform.localPosition = tempVec3;
			((Behaviour) gUITexture).enabled = true;
			((Behaviour) gUIText).enabled = false;
			// The text is centred on the evaluate icon, shifted by half the shadow size scaled by
			// skin size.
			gUIText.pixelOffset = new Vector2((float)menuHandler.evaluate.pixelInset.x + (float)menuHandler.evaluate.pixelInset.width / 2f - (float)shadowSize * kGlobals.skinSize * 0.5f, (float)menuHandler.evaluate.pixelInset.y + (float)gUITexture.pixelInset.height / 2f + (float)shadowSize * kGlobals.skinSize * 0.5f);
			if (isPlaying)
			{
				tempColor = gUIText.material.color;
				// animatedAtom is the atom just clicked, so this branch needs a click to have
				// happened first.
				if (animatedAtom.revealed)
				{
					gUITexture.texture = textureEvaluateCorrect;
					gUIText.text = sHelyes;
					tempColor.r = menuHandler.rightColor.r;
					tempColor.g = menuHandler.rightColor.g;
					tempColor.b = menuHandler.rightColor.b;
				}
				else
				{
					gUITexture.texture = textureEvaluateWrong;
					gUIText.text = sHibas;
					tempColor.r = menuHandler.wrongColor.r;
					tempColor.g = menuHandler.wrongColor.g;
					tempColor.b = menuHandler.wrongColor.b;
				}
				gUIText.material.color = tempColor;
			}
			else
			{
				gUIText.text = sVege;
				gUIText.material.color = new Color(1f, 1f, 1f, menuHandler.fontColor.a);
			}


			if ((bool)(GUITextBlink) ((Component) menuHandler.evaluate).gameObject.GetComponent(typeof(GUITextBlink)))
			{
				((GUITextBlink) ((Component) menuHandler.evaluate).gameObject.GetComponent(typeof(GUITextBlink))).Blink();
			}
		}
	}
	
	public virtual void UpdateClickHandler()
	{
		int num;
		int num2;
		AtomContainerClass atomContainerClass = null;
		commonClickHandler.Update();
		commonClickHandler.leftButton.buttonDown = Input.GetButton("Fire1");
		Camera component = ((Component) k.cameraManager.GetCurrentCamera()).GetComponent<Camera>();
		if ((bool)component)
		{
			Ray ray = component.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			RaycastHit[] array = Physics.RaycastAll(ray, float.PositiveInfinity);
			bool flag = false;
			int num3 = -1;
			int num4 = -1;
			if (((System.Array) array).Length > 0)
			{
				float num5 = float.PositiveInfinity;
				num2 = 0;
				while (num2 < ((System.Array) array).Length)
				{
					hitInfo = array[num2];
					// Colliders that are direct children of the cursor object are remembered
					// separately so the cursor cannot hide the atom or bond behind it.
					if (((Component) hitInfo.collider).gameObject.transform.parent == cursorObj.transform)
					{
						num3 = num2;
					}
					else
					{
						// Distance is measured from the renderer bounds centre to the game camera,
						// not from the ray hit point, so a large object whose centre lies behind a
						// small one loses even when its surface is nearer.
						float num6 = Vector3.Distance(((Component) hitInfo.collider).gameObject.GetComponent<Renderer>().bounds.center, ((Component) gameCamera).transform.position);
						if (num5 > num6)
						{
							num5 = num6;
							num4 = num2;
						}
					}
					num2++;
				}
				// Prefer the nearest non-cursor hit; a cursor hit is used only when nothing else
				// was hit, and if neither index was set hitInfo keeps the last element of the
				// array.
				hitInfo = (num4 != -1) ? array[num4] : ((num3 <= -1) ? hitInfo : array[num3]);
				flag = true;
			}
			if (flag && commonClickHandler.leftButton.click && !fadeOutAll && !fadeInAll)
			{
				clickedObject = ((Component) hitInfo.collider).gameObject;
				// Both atoms and bonds are resolved by GameObject name, so names must be unique
				// across nameTable and rodNameTable; ResetGame throws on a duplicate key.
				atomContainerClass = (nameTable[((UnityEngine.Object) ((Component) hitInfo.collider).gameObject).name] as AtomContainerClass);
				if (RuntimeServices.EqualityOperator(atomContainerClass, null))
				{
					atomContainerClass = (rodNameTable[((UnityEngine.Object) ((Component) hitInfo.collider).gameObject).name] as AtomContainerClass);
				}
				// Clicks on an already revealed atom or bond change nothing, so a correct answer
				// cannot be undone or counted twice.
				if (atomContainerClass != null && !atomContainerClass.revealed)
				{
					tempRodRenderers = atomContainerClass.GetRodRenderers();
					if (tempRodRenderers != null)
					{
						num = 0;
						while (num < ((System.Array) tempRodRenderers).Length)
						{
							((Renderer)tempRodRenderers[num]).material.color = gameData[selectedTypeID].color;
							num++;
						}
					}
					atomContainerClass.atomObj.GetComponent<Renderer>().material.color = gameData[selectedTypeID].color;
					// Correctness compares colours, not type IDs: two types that share one colour
					// count as the same answer.
					if (gameData[atomContainerClass.typeID].color == gameData[selectedTypeID].color)
					{
						revealedCount++;
						atomContainerClass.revealed = true;
					}
					else
					{
						// A wrong pick only clears the correct flag; the atom stays unrevealed and
						// can be clicked again, but DoEndGame will no longer score it.
						atomContainerClass.correct = false;
					}
					// Before a new blink starts, a previous blink that ended right is finished at
					// once (fill 1, label shown) so it is not left half-faded.
					if (animatedAtom != null && (bool)animatedAtom.atomObj && (bool)animatedAtom.textObj && animatedAtom.revealed)
					{
						animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 1f);
						tempRodRenderers = animatedAtom.GetRodRenderers();
						if (tempRodRenderers != null)
						{
							num = 0;
							while (num < ((System.Array) tempRodRenderers).Length)
							{
								((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", 1f);
								num++;
							}
						}
						if (showTextInGame)
						{
							((Renderer)animatedAtom.textObj.GetComponent<Renderer>()).enabled = true;
						}
					}
					animatedAtom = atomContainerClass;
					blinkStart = Time.time;
					// Fill 0.5 is the start state of the blink; Update then drives _Fill from the
					// chosen curve, measured from blinkStart.
					animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 0.5f);
					tempRodRenderers = animatedAtom.GetRodRenderers();
					if (tempRodRenderers != null)
					{
						num = 0;
						while (num < ((System.Array) tempRodRenderers).Length)
						{
							((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", 0.5f);
							num++;
						}
					}
					ShowAnswer();
				}
			}
			bool flag2 = default(bool);

			if (onMouseBlink && isPlaying)
			{
				if (flag)
				{
					int num7 = 0;
					atomContainerClass = (nameTable[((UnityEngine.Object) ((Component) hitInfo.collider).gameObject).name] as AtomContainerClass);
					if (RuntimeServices.EqualityOperator(atomContainerClass, null))
					{
						atomContainerClass = (rodNameTable[((UnityEngine.Object) ((Component) hitInfo.collider).gameObject).name] as AtomContainerClass);
						flag2 = false;
					}
					else
					{
						flag2 = true;
					}
					if ((bool)cursorObj)
					{
						int num8 = 0;
						Component[] componentsInChildren = (Component[]) cursorObj.GetComponentsInChildren(typeof(Renderer));
						for (int length = ((System.Array) componentsInChildren).Length; num8 < length; num8++)
						{
							// Only cursor renderers with local z above 0.5 take the selected
							// colour; the others keep their own colour and only have alpha
							// changed.
							if (((Renderer)componentsInChildren[num8]).transform.localPosition.z > 0.5f)
							{
								tempColor = ((Renderer)componentsInChildren[num8]).material.color;
								tempColor.r = gameData[selectedTypeID].color.r;
								tempColor.g = gameData[selectedTypeID].color.g;
								tempColor.b = gameData[selectedTypeID].color.b;
								((Renderer)componentsInChildren[num8]).material.color = tempColor;
								((Renderer)componentsInChildren[num8]).material.SetColor("_Emission", gameData[selectedTypeID].color);
							}
							if (num4 > -1)
							{
								tempColor = ((Renderer)componentsInChildren[num8]).material.color;
								// Alpha eases toward 1 at 10 per second of frame time, read from
								// the first cursor renderer so all parts follow it together; at 60
								// fps each frame closes about 17 % of the gap.
								tempColor.a = Mathf.Lerp(((Renderer)cursorObj.GetComponentInChildren(typeof(Renderer))).material
									.color.a, 1f, Time.deltaTime * 10f);
								((Renderer)componentsInChildren[num8]).material.color = tempColor;
							}
						}
						// The cursor is placed cursorDistance in front of the hit point along the
						// direction to the camera, so it floats just above the surface rather than
						// inside it.
						Vector3 vector = Quaternion.LookRotation(((Component) gameCamera).transform.position - hitInfo.point) * new Vector3(0f, 0f, cursorDistance) + hitInfo.point;
						// Smooth following is only used while the cursor is visible and on screen;
						// otherwise it jumps, so it never slides in from an old spot.
						if (!(((Renderer)cursorObj.GetComponentsInChildren(typeof(Renderer), true)[0]).material.color.a < 0.5f) && CursorObjOnScreen())
						{
							cursorObj.transform.position = Vector3.Lerp(cursorObj.transform.position, vector, Time.deltaTime * 20f);
						}
						else
						{
							cursorObj.transform.position = vector;
						}
						// For an atom the cursor faces the atom centre; for a bond or other hit it
						// faces the hit point.
						cursorObj.transform.rotation = Quaternion.LookRotation(vector - ((!flag2) ? hitInfo.point : ((Component) hitInfo.collider).transform.position));
					}
					if (num4 > -1)
					{
						if (atomContainerClass != null && !fadeOutAll && !fadeInAll)
						{
							if (flag && !RuntimeServices.EqualityOperator(atomContainerClass, animatedAtom))
							{
								// Hover highlighting is skipped while the mouse is over the side
								// menu, whose rectangle is windowRect.
								if (!atomContainerClass.revealed && !((Rect)windowRect).Contains(Input.mousePosition))
								{
									tempRodRenderers = atomContainerClass.GetRodRenderers();
									if (tempRodRenderers != null)
									{
										num = 0;
										while (num < ((System.Array) tempRodRenderers).Length)
										{
											((Renderer)tempRodRenderers[num]).material.color = gameData[selectedTypeID].color;
											num++;
										}
									}
									atomContainerClass.atomObj.GetComponent<Renderer>().material.color = gameData[selectedTypeID].color;
									tempRodRenderers = atomContainerClass.GetRodRenderers();
									if (tempRodRenderers != null)
									{
										num = 0;
										while (num < ((System.Array) tempRodRenderers).Length)
										{
											((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", Mathf.Lerp(((Renderer)tempRodRenderers[num]).material.GetFloat("_Fill"), 0.4f, Time.deltaTime * 10f));
											num++;
										}
									}
									atomContainerClass.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(atomContainerClass.atomObj.GetComponent<Renderer>().material
										.GetFloat("_Fill"), 0.4f, Time.deltaTime * 10f));
								}
								num2 = 0;
								while (num2 < ((System.Array) gameData).Length)
								{
									num7 = 0;
									while (num7 < ((System.Array) gameData[num2].atoms).Length)
									{
										// Every other unrevealed atom fades back to fill 0 at 1
										// per second of frame time, ten times slower than the
										// hover fade-in toward 0.4.
										if (!gameData[num2].atoms[num7].revealed && !RuntimeServices.EqualityOperator(gameData[num2].atoms[num7], atomContainerClass))
										{
											tempRodRenderers = gameData[num2].atoms[num7].GetRodRenderers();
											if (tempRodRenderers != null)
											{
												num = 0;
												while (num < ((System.Array) tempRodRenderers).Length)
												{
													((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", Mathf.Lerp(((Renderer)tempRodRenderers[num]).material.GetFloat("_Fill"), 0f, Time.deltaTime));
													num++;
												}
											}
											gameData[num2].atoms[num7].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(gameData[num2].atoms[num7].atomObj.GetComponent<Renderer>().material.GetFloat("_Fill"), 0f, Time.deltaTime));
										}
										num7++;
									}
									num2++;
								}
							}
						}
					}
					else if (!fadeOutAll && !fadeInAll)
					{
						num2 = 0;
						while (num2 < ((System.Array) gameData).Length)
						{
							num7 = 0;
							while (num7 < ((System.Array) gameData[num2].atoms).Length)
							{
								if (!gameData[num2].atoms[num7].revealed)
								{
									tempRodRenderers = gameData[num2].atoms[num7].GetRodRenderers();
									if (tempRodRenderers != null)
									{
										num = 0;
										while (num < ((System.Array) tempRodRenderers).Length)
										{
											((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", Mathf.Lerp(((Renderer)tempRodRenderers[num]).material.GetFloat("_Fill"), 0f, Time.deltaTime));
											num++;
										}
									}
									gameData[num2].atoms[num7].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", Mathf.Lerp(gameData[num2].atoms[num7].atomObj.GetComponent<Renderer>().material
										.GetFloat("_Fill"), 0f, Time.deltaTime));
								}
								num7++;
							}
							num2++;
						}
					}
				}
			}
			lastCameraPosition = ((Component) gameCamera).transform.position;
			commonClickHandler.Reset();
		}
	}
	
	public virtual bool CursorObjOnScreen()
	{
		if ((bool)cursorObj && (bool)gameCamera && (bool)((Component) gameCamera).GetComponent<Camera>())
		{
			Vector3 vector = ((Component) gameCamera).GetComponent<Camera>().WorldToViewportPoint(cursorObj.transform.position);
			if (!(vector.x < 0f) && !(vector.x > 1f) && !(vector.y < 0f) && !(vector.y > 1f))
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void RefreshMenu()
	{
		int num;
		GUIText gUIText = null;
		GUITexture gUITexture = null;
		if (Application.isPlaying)
		{
			tempRect = menuHandler.body.pixelInset;
			// Body height is one icon space and one label height per item plus the vertical
			// margin; e.g. 4 items, space 50, label 20, margin 10, skin 1 gives 290.
			tempRect.height = ((System.Array) menuHandler.items).Length * menuHandler.iconSpace * kGlobals.skinSize + (float)((System.Array) menuHandler.items).Length * menuHandler.labelHeight * kGlobals.skinSize + menuHandler.verticalMargin * kGlobals.skinSize;
			menuHandler.body.pixelInset = tempRect;
			float num2 = 0f;
			if (menuHandler.verticalAlignToCenter)
			{
				// Centring uses the body height set just above and the header and footer heights.
				menuHandler.verticalOffset = Mathf.FloorToInt((UnityEngine.Screen.height - menuHandler.body.pixelInset.height - menuHandler.header.pixelInset.height - menuHandler.footer.pixelInset.height) / 2);
			}
			// num2 is the menu top measured down from the top of the screen area, negative for a
			// visible menu; icon y values below use its negation.
			num2 = menuHandler.verticalOffset - UnityEngine.Screen.height + kScreen.rect.top;
			if ((bool)menuHandler.window)
			{
				((Behaviour) menuHandler.window).enabled = menuHandler.visible;
				((Behaviour) menuHandler.header).enabled = false;
				((Behaviour) menuHandler.footer).enabled = false;
				((Behaviour) menuHandler.body).enabled = menuHandler.visible;
				menuHandler.body.texture = null;
			}
			else
			{
				((Behaviour) menuHandler.header).enabled = menuHandler.visible;
				((Behaviour) menuHandler.footer).enabled = menuHandler.visible;
				((Behaviour) menuHandler.body).enabled = menuHandler.visible;
			}
			if ((bool)menuHandler.icon)
			{
				((Behaviour) menuHandler.icon).enabled = menuHandler.visible;
			}
			if ((bool)menuHandler.evaluate)
			{
				((Behaviour) menuHandler.evaluate).enabled = menuHandler.visible;
			}
			float num3 = 0f;
			num = 0;
			while (num < ((System.Array) menuHandler.items).Length)
			{
				if (num3 < menuHandler.items[num].textRect.width)
				{
					num3 = menuHandler.items[num].textRect.width;
				}
				gUIText = (GUIText)((Component) menuHandler.items[num]).GetComponent(typeof(GUIText));
				gUITexture = (GUITexture)((Component) menuHandler.items[num]).GetComponent(typeof(GUITexture));
				((Behaviour) gUITexture).enabled = menuHandler.visible;
				tempVec3 = ((Component) gUITexture).gameObject.transform.localPosition;
				tempVec3.z = 0.1f;
				((Component) gUITexture).gameObject.transform.localPosition = tempVec3;
				float num4 = menuHandler.iconSize * kGlobals.skinSize;
				if (selectedTypeID == ((IconHandler)((Component) menuHandler.items[num]).GetComponent(typeof(IconHandler))).atomContainerTypeID)
				{
					gUIText.fontStyle = FontStyle.Bold;
					num4 *= menuHandler.scaleMultiplier;
				}
				else
				{
					gUIText.fontStyle = FontStyle.Normal;
				}
				gUIText.text = ((IconHandler)((Component) menuHandler.items[num]).GetComponent(typeof(IconHandler))).label;
				gUIText.pixelOffset = new Vector2((float)menuHandler.header.pixelInset.x + (float)menuHandler.header.pixelInset.width / 2f, (float)menuHandler.header.pixelInset.y - menuHandler.verticalMargin * kGlobals.skinSize * 0.5f - (float)(num + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)num * menuHandler.labelHeight * kGlobals.skinSize);
				gUIText.material.color = menuHandler.fontColor;
				gUIText.fontSize = menuHandler.fontSize;
				((Behaviour) gUIText).enabled = menuHandler.visible;
				tempRect = gUITexture.pixelInset;
				// When the menu offset moved since last frame, icons jump to place; otherwise they
				// ease toward it.
				if (lastVerticalOffset != num2)
				{
					tempRect.y = num2 * -1f - (float)menuHandler.header.pixelInset.height - (float)(num + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)num * menuHandler.labelHeight * kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - num4 - menuHandler.verticalMargin * kGlobals.skinSize) / 2f;
				}
				else
				{
					tempRect.y = Mathf.Lerp(gUITexture.pixelInset.y, num2 * -1f - (float)menuHandler.header.pixelInset.height - (float)(num + 1) * menuHandler.iconSpace * kGlobals.skinSize - (float)num * menuHandler.labelHeight * kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - num4 - menuHandler.verticalMargin * kGlobals.skinSize) / 2f, Time.deltaTime * 10f);
				}
				gUITexture.pixelInset = tempRect;
				tempRect.width = Mathf.Lerp(gUITexture.pixelInset.width, num4, Time.deltaTime * 10f);
				tempRect.height = Mathf.Lerp(gUITexture.pixelInset.height, num4, Time.deltaTime * 10f);
				gUITexture.pixelInset = tempRect;
				num++;
			}
			// The menu is never narrower than 125 units times skin size.
			float num5 = Mathf.Max(125f * kGlobals.skinSize, num3 + menuHandler.horizontalMargin * kGlobals.skinSize);
			tempRect = menuHandler.header.pixelInset;
			tempRect.width = num5;
			menuHandler.header.pixelInset = tempRect;
			tempRect = menuHandler.footer.pixelInset;
			tempRect.width = num5;
			menuHandler.footer.pixelInset = tempRect;
			tempRect = menuHandler.body.pixelInset;
			tempRect.width = num5;
			menuHandler.body.pixelInset = tempRect;
			lastVerticalOffset = num2;
			tempRect = menuHandler.header.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			tempRect.y = num2 * -1f - (float)menuHandler.header.pixelInset.height;
			menuHandler.header.pixelInset = tempRect;
			tempRect = menuHandler.body.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			tempRect.y = num2 * -1f - (float)menuHandler.header.pixelInset.height - (float)menuHandler.body.pixelInset.height;
			menuHandler.body.pixelInset = tempRect;
			tempRect = menuHandler.footer.pixelInset;
			tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize;
			tempRect.y = num2 * -1f - (float)menuHandler.header.pixelInset.height - (float)menuHandler.body.pixelInset.height - (float)menuHandler.footer.pixelInset.height;
			menuHandler.footer.pixelInset = tempRect;
			num = 0;
			while (num < ((System.Array) menuHandler.items).Length)
			{
				gUITexture = (GUITexture)((Component) menuHandler.items[num]).GetComponent(typeof(GUITexture));
				tempRect = gUITexture.pixelInset;
				// Icons are centred in the header width and moved left in proportion to icon size
				// and shadow size.
				tempRect.x = (float)menuHandler.horizontalOffset * kGlobals.skinSize + (float)menuHandler.header.pixelInset.width / 2f - (float)gUITexture.pixelInset.width / 2f - menuHandler.iconSize / 70f * (float)shadowSize;
				gUITexture.pixelInset = tempRect;
				num++;
			}
			float num6 = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
			// windowRect is in screen pixels with origin at the bottom left, matching
			// Input.mousePosition.
			windowRect = new Rect((float)menuHandler.horizontalOffset * kGlobals.skinSize, (float)UnityEngine.Screen.height - num6 - menuHandler.verticalOffset, (float)menuHandler.header.pixelInset.width, num6);
			windowRect.x = windowRect.x - (float)windowRectBorder;
			windowRect.y = windowRect.y - (float)windowRectBorder;
			windowRect.width = windowRect.width + (float)windowRectBorder * 2f;
			windowRect.height = windowRect.height + (float)windowRectBorder * 2f;
		}
		else
		{
			((Behaviour) menuHandler.header).enabled = menuHandler.visible;
			((Behaviour) menuHandler.footer).enabled = menuHandler.visible;
			((Behaviour) menuHandler.body).enabled = menuHandler.visible;
			num = 0;
			while (num < ((System.Array) menuHandler.items).Length)
			{
				gUIText = (GUIText)((Component) menuHandler.items[num]).GetComponent(typeof(GUIText));
				gUITexture = (GUITexture)((Component) menuHandler.items[num]).GetComponent(typeof(GUITexture));
				((Behaviour) gUITexture).enabled = menuHandler.visible;
				tempVec3 = ((Component) menuHandler.items[num]).gameObject.transform.localPosition;
				tempVec3.z = 0.1f;
				((Component) menuHandler.items[num]).gameObject.transform.localPosition = tempVec3;
				gUIText.text = ((IconHandler)((Component) menuHandler.items[num]).GetComponent(typeof(IconHandler))).label;
				gUIText.pixelOffset = new Vector2((float)menuHandler.header.pixelInset.x + (float)menuHandler.header.pixelInset.width / 2f, gUITexture.pixelInset.y);
				gUIText.fontSize = menuHandler.fontSize;
				tempRect = gUITexture.pixelInset;
				tempRect.width = menuHandler.iconSize * kGlobals.skinSize;
				tempRect.height = menuHandler.iconSize * kGlobals.skinSize;
				gUITexture.pixelInset = tempRect;
				num++;
			}
		}
	}
	
	public virtual float GetCursorAlpha()
	{
		int num = 0;
		while (num < ((System.Array) cursorRenderers).Length)
		{
			if ((bool)cursorRenderers[num] && (bool)cursorRenderers[num].material)
			{
				return cursorRenderers[num].material.color.a;
			}
			num++;
		}
		return 0f;
	}
	
	public virtual void OnReady()
	{
	}
	
	public virtual void OnGUI()
	{
		if (Application.isPlaying)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			if (ready)
			{
				if (Application.isPlaying)
				{
					// Header and footer heights are read only once, so later scaling by skinSize
					// starts from the unscaled height.
					if (menuHandler.originalFooterHeight == 0 && (bool)menuHandler.footer)
					{
						menuHandler.originalFooterHeight = menuHandler.footer.pixelInset.height;
					}
					if (menuHandler.originalHeaderHeight == 0 && (bool)menuHandler.header)
					{
						menuHandler.originalHeaderHeight = menuHandler.header.pixelInset.height;
					}
				}
				GUIStyle gUIStyle = GUI.skin.FindStyle("Window With Header And Footer");
				GUIStyle gUIStyle2 = GUI.skin.FindStyle("Chem Game Icon");
				GUIStyle gUIStyle3 = GUI.skin.FindStyle("Quiz Game Score Icon Correct");
				GUIStyle gUIStyle4 = GUI.skin.FindStyle("Quiz Game Score Icon Wrong");
				if (!(bool)menuHandler.icon)
				{
					GameObject gameObject = new GameObject("ChemGameIcon");
					gameObject.transform.parent = ((Component) menuHandler.header).transform.parent;
					gameObject.transform.position = ((Component) menuHandler.header).transform.position;
					menuHandler.icon = (GUITexture)gameObject.AddComponent(typeof(GUITexture));
				}
				if (gUIStyle2 != null && (bool)menuHandler.icon)
				{
					if ((bool)gUIStyle2.normal.background)
					{
						menuHandler.icon.texture = gUIStyle2.normal.background;
					}
					tempRect = menuHandler.icon.pixelInset;
					tempRect.width = gUIStyle2.fixedWidth;
					tempRect.height = gUIStyle2.fixedHeight;
					tempRect.x = (float)menuHandler.header.pixelInset.x + (float)menuHandler.header.pixelInset.width * 0.5f - (float)menuHandler.icon.pixelInset.width * 0.5f;
					tempRect.y = (float)menuHandler.header.pixelInset.y + (float)menuHandler.header.pixelInset.height * 0.5f - (float)menuHandler.icon.pixelInset.height * 0.5f - menuHandler.iconOffset * kGlobals.skinSize;
					menuHandler.icon.pixelInset = tempRect;
				}
				if (gUIStyle3 != null && gUIStyle4 != null && (bool)menuHandler.evaluate)
				{
					if ((bool)gUIStyle3.normal.background)
					{
						textureEvaluateCorrect = gUIStyle3.normal.background;
					}
					if ((bool)gUIStyle4.normal.background)
					{
						textureEvaluateWrong = gUIStyle4.normal.background;
					}
					tempRect = menuHandler.evaluate.pixelInset;
					tempRect.width = gUIStyle3.fixedWidth;
					tempRect.height = gUIStyle3.fixedHeight;
					tempRect.x = (float)menuHandler.footer.pixelInset.x + (float)menuHandler.header.pixelInset.width * 0.5f - (float)menuHandler.evaluate.pixelInset.width * 0.5f;
					tempRect.y = (float)menuHandler.footer.pixelInset.y + ((float)menuHandler.footer.pixelInset.height - (float)menuHandler.evaluate.pixelInset.height) * 0.5f;
					menuHandler.evaluate.pixelInset = tempRect;
				}
				if (gUIStyle != null && (bool)menuHandler.header)
				{
					if (!(bool)menuHandler.window)
					{
						GameObject gameObject2 = new GameObject("ChemGameWindow");
						gameObject2.transform.parent = ((Component) menuHandler.header).transform.parent;
						gameObject2.transform.position = ((Component) menuHandler.header).transform.position;
						menuHandler.window = (GUITexture)gameObject2.AddComponent(typeof(GUITexture));
					}
					if ((bool)gUIStyle.normal.background)
					{
						menuHandler.window.texture = gUIStyle.normal.background;
					}
					RectOffset rectOffset = new RectOffset(gUIStyle.border.left, gUIStyle.border.right, gUIStyle.border.top, gUIStyle.border.bottom);
					menuHandler.window.border = rectOffset;
					tempRect = menuHandler.window.pixelInset;
					tempRect.x = menuHandler.footer.pixelInset.x;
					tempRect.y = menuHandler.footer.pixelInset.y;
					tempRect.width = menuHandler.header.pixelInset.width;
					tempRect.height = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
					menuHandler.window.pixelInset = tempRect;
				}
				if ((bool)menuHandler.header)
				{
					tempRect = menuHandler.header.pixelInset;
					tempRect.height = (float)menuHandler.originalHeaderHeight * kGlobals.skinSize;
					menuHandler.header.pixelInset = tempRect;
				}
				if ((bool)menuHandler.footer)
				{
					tempRect = menuHandler.footer.pixelInset;
					tempRect.height = (float)menuHandler.originalFooterHeight * kGlobals.skinSize;
					menuHandler.footer.pixelInset = tempRect;
				}
				GUIStyle gUIStyle5 = GUI.skin.FindStyle("Chem Game Brush");
				GUIStyle gUIStyle6 = GUI.skin.FindStyle("Chem Game Brush Color");
				GUIStyle gUIStyle7 = GUI.skin.FindStyle("Chem Game Label");
				if (gUIStyle5 != null && (bool)cursorObjBrush && (bool)cursorObjBrush.material && (bool)gUIStyle5.normal.background)
				{
					cursorObjBrush.material.mainTexture = gUIStyle5.normal.background;
				}
				if (gUIStyle6 != null && (bool)cursorObjColor && (bool)cursorObjColor.material && (bool)gUIStyle6.normal.background)
				{
					cursorObjColor.material.mainTexture = gUIStyle6.normal.background;
				}
				// A clear label colour is treated as not set, so the menu keeps its colour and
				// size.
				if (gUIStyle7 != null && gUIStyle7.normal.textColor != UnityEngine.Color.clear)
				{
					menuHandler.fontColor = gUIStyle7.normal.textColor;
					menuHandler.fontSize = gUIStyle7.fontSize;
				}
			}
		}
	}
	
	public virtual void OnEvaluateRestartClicked()
	{
		// StartGame resets again; this first reset has no further effect.
		ResetGame();
		StartGame();
	}
	
	public virtual void Update()
	{
		int num;
		int num2;
		int num3;
		AtomContainerClass atomContainerClass = null;
		if (fadeOutAll)
		{
			// Fade out and fade in cancel each other, so whichever flag was set last wins;
			// StartGame sets fade out, StopGame fade in.
			fadeInAll = false;
			finish = true;
			num = 0;
			while (num < ((System.Array) gameData).Length)
			{
				num2 = 0;
				while (num2 < ((System.Array) gameData[num].atoms).Length)
				{
					float num4 = Mathf.Lerp(gameData[num].atoms[num2].atomObj.GetComponent<Renderer>().material
						.GetFloat("_Fill"), 0f, Time.deltaTime / 0.4f);
					gameData[num].atoms[num2].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", num4);
					tempRodRenderers = gameData[num].atoms[num2].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						num3 = 0;
						while (num3 < ((System.Array) tempRodRenderers).Length)
						{
							((Renderer)tempRodRenderers[num3]).material.SetFloat("_Fill", num4);
							num3++;
						}
					}
					// Rounding to one decimal ends the fade once fill is below 0.05; Lerp alone
					// would only approach 0 and never finish.
					if (!(Math.Round((double)num4, 1) <= 0.0))
					{
						finish = false;
					}
					num2++;
				}
				num++;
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
			num = 0;
			while (num < ((System.Array) gameData).Length)
			{
				num2 = 0;
				while (num2 < ((System.Array) gameData[num].atoms).Length)
				{
					// Fade in first restores every atom and bond to its type colour, undoing any
					// colours picked during play.
					gameData[num].atoms[num2].atomObj.GetComponent<Renderer>().material.color = gameData[num].color;
					tempRodRenderers = gameData[num].atoms[num2].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						num3 = 0;
						while (num3 < ((System.Array) tempRodRenderers).Length)
						{
							((Renderer)tempRodRenderers[num3]).material.color = gameData[num].color;
							num3++;
						}
					}
					num2++;
				}
				num++;
			}
			num = 0;
			while (num < ((System.Array) gameData).Length)
			{
				num2 = 0;
				while (num2 < ((System.Array) gameData[num].atoms).Length)
				{
					float num5 = Mathf.Lerp(gameData[num].atoms[num2].atomObj.GetComponent<Renderer>().material
						.GetFloat("_Fill"), 1f, Time.deltaTime / 0.4f);
					gameData[num].atoms[num2].atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", num5);
					tempRodRenderers = gameData[num].atoms[num2].GetRodRenderers();
					if (tempRodRenderers != null)
					{
						num3 = 0;
						while (num3 < ((System.Array) tempRodRenderers).Length)
						{
							((Renderer)tempRodRenderers[num3]).material.SetFloat("_Fill", num5);
							num3++;
						}
					}
					// Likewise the fade-in ends once fill rounds to 1.0, that is from 0.95
					// upwards.
					if (!(Math.Round((double)num5, 1) >= 1.0))
					{
						finish = false;
					}
					num2++;
				}
				num++;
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
				// Texts are re-read every frame from the language data at child XMLChildNum, so a
				// language change shows up without a restart.
				string text = kData.language.dataXML.children[XMLChildNum].attributes["hibas"];
				string text2 = kData.language.dataXML.children[XMLChildNum].attributes["helyes"];
				string text3 = kData.language.dataXML.children[XMLChildNum].attributes["vege"];
				if (k.data.IsRightToLeft())
				{
					// The type name plus the text is passed as the second argument to TextToRTL.
					sHibas = kConverter.TextToRTL(text, base.GetType().Name + text);
					sHelyes = kConverter.TextToRTL(text2, base.GetType().Name + text2);
					sVege = kConverter.TextToRTL(text3, base.GetType().Name + text3);
				}
				else
				{
					sHibas = text;
					sHelyes = text2;
					sVege = text3;
				}
			}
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
			// This also fires right after StartGame when atomCount is 0, ending a game with no
			// atoms at once.
			if (revealedCount == atomCount && isPlaying)
			{
				DoEndGame();
			}
			if ((bool)gameCamera)
			{
				// Camera control is frozen while the mouse is over the menu, so menu clicks do not
				// rotate the view.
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
				float num6 = 0.001f;
				float num7 = 0f;
				AnimationCurve animationCurve = null;
				if (animatedAtom.revealed)
				{
					num7 = blinkSpeedRight;
					animationCurve = blinkCurveRight;
				}
				else
				{
					num7 = blinkSpeedWrong;
					animationCurve = blinkCurveWrong;
				}
				// Time since blinkStart is scaled by the blink speed, so the curve is read over
				// the range 0 to 1; with blinkSpeedWrong 3 a wrong blink lasts a third of a
				// second.
				float num8 = animationCurve.Evaluate((Time.time - blinkStart) * num7);
				animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", num8);
				tempRodRenderers = animatedAtom.GetRodRenderers();
				if (tempRodRenderers != null)
				{
					num = 0;
					while (num < ((System.Array) tempRodRenderers).Length)
					{
						((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", num8);
						num++;
					}
				}
				// The 0.001 margin ends the blink just before the curve's end point, then a right
				// answer is set to fill 1 and its label shown.
				if (!((Time.time - blinkStart) * num7 <= 1f - num6))
				{
					if (animatedAtom.revealed)
					{
						if (showTextInGame)
						{
							((Renderer)animatedAtom.textObj.GetComponent<Renderer>()).enabled = true;
						}
						animatedAtom.atomObj.GetComponent<Renderer>().material.SetFloat("_Fill", 1f);
						tempRodRenderers = animatedAtom.GetRodRenderers();
						if (tempRodRenderers != null)
						{
							num = 0;
							while (num < ((System.Array) tempRodRenderers).Length)
							{
								((Renderer)tempRodRenderers[num]).material.SetFloat("_Fill", 1f);
								num++;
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
			RefreshMenu();
			UpdateCameras();
			if (isPlaying)
			{
				UpdateClickHandler();
				bool b = k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement });
				if (b)
				{
					b = k.input.IsTouchFree(new FreeExclude[] { FreeExclude.GUIElement });
				}
				bool flag = b;
				// Cursor alpha changes only when mouse or touch freedom toggles; it is raised to 1
				// only from 0 so a partial fade is not cut short.
				if (receiveClick != flag)
				{
					if (flag && GetCursorAlpha() == 0f)
					{
						SetCursorAlpha(1f);
					}
					if (!flag)
					{
						SetCursorAlpha(0f);
					}
					receiveClick = flag;
				}
			}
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
			// In the editor, a type whose update flag is set is rebuilt from the scene and the
			// flag is cleared, so each rebuild runs once.
			num = 0;
			while (num < ((System.Array) gameData).Length)
			{
				if (!gameData[num].update)
				{
					num++;
					continue;
				}
				RefreshMenu();
				Transform[] array = atomsParent.GetComponentsInChildren(typeof(Transform)) as Transform[];
				gameData[num].atoms = new AtomContainerClass[0];
				num2 = 0;
				while (num2 < ((System.Array) array).Length)
				{
					// An atom belongs to a type when it is a direct child of atomsParent and its
					// name contains the type name; a name holding two type names is added to both
					// types.
					if ((UnityEngine.Object)array[num2].parent == (UnityEngine.Object)atomsParent.transform && ((UnityEngine.Object) ((Component) array[num2]).gameObject).name.IndexOf(gameData[num].name, 0) != -1)
					{
						atomContainerClass = new AtomContainerClass();
						atomContainerClass.typeID = num;
						atomContainerClass.atomObj = ((Component) array[num2]).gameObject;
						Transform[] array2 = ((Component) array[num2]).gameObject.GetComponentsInChildren(typeof(Transform)) as Transform[];
						num3 = 0;
						while (num3 < ((System.Array) array2).Length)
						{
							// Only the first direct child of an atom is taken as its bond object.
							if ((UnityEngine.Object)array2[num3].parent == (UnityEngine.Object)array[num2] && !(bool)atomContainerClass.rodObj)
							{
								atomContainerClass.rodObj = ((Component) array2[num3]).gameObject;
							}
							num3++;
						}
						Transform[] array3 = textsParent.GetComponentsInChildren(typeof(Transform)) as Transform[];
						num3 = 0;
						while (num3 < ((System.Array) array3).Length)
						{
							// A label belongs to the nearest atom within the atom's height; if
							// several are in range, the last one found wins.
							if ((UnityEngine.Object)array3[num3].parent == (UnityEngine.Object)textsParent.transform && !(Vector3.Distance(array3[num3].position, atomContainerClass.atomObj.transform.position) >= atomContainerClass.atomObj.GetComponent<Renderer>().bounds.size.y))
							{
								atomContainerClass.textObj = ((Component) array3[num3]).gameObject;
							}
							num3++;
						}
						gameData[num].atoms = (AtomContainerClass[]) RuntimeServices.AddArrays(typeof(AtomContainerClass), (System.Array)gameData[num].atoms, (System.Array)new AtomContainerClass[1]
						{
							atomContainerClass
						});
						// The type colour is taken from the shared material of the last matched
						// atom, so atoms of one type must share one colour.
						gameData[num].color = atomContainerClass.atomObj.GetComponent<Renderer>().sharedMaterial.color;
					}
					num2++;
				}
				gameData[num].iconHandler.color = gameData[num].color;
				gameData[num].iconHandler.atomContainerTypeID = num;
				gameData[num].iconHandler.logic = this;
				gameData[num].update = false;
				num++;
			}
		}
	}
	
	public virtual void UpdateCameras()
	{
		Component[] array;
		if ((bool)gameCamera)
		{
			if (!cursorCamera)
			{
				// The cursor camera is the first child camera of the game camera that is not the
				// game camera itself; its field of view is kept equal to the game camera's.
				array = ((Component) gameCamera).gameObject.GetComponentsInChildren(typeof(Camera));
				int num = 0;
				Component[] array2 = array;
				int num2 = ((System.Array) array2).Length;
				while (num < num2)
				{
					if ((UnityEngine.Object)(Camera)array2[num] != (UnityEngine.Object)((Component) gameCamera).GetComponent<Camera>())
					{
						cursorCamera = (Camera)array2[num];
						break;
					}
					num++;
				}
			}
		}
		else
		{
			gameCamera = k.cameraManager.GetCurrentCamera();
		}
		if ((bool)gameCamera && (bool)cursorCamera)
		{
			cursorCamera.fieldOfView = ((Component) gameCamera).GetComponent<Camera>().fieldOfView;
		}
	}
}
