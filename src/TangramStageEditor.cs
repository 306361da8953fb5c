/*
 * Runs a grid of tangram cells as an editable stage in play mode. Update treats the inspector
 * booleans as one-shot commands, clamps combinationIndex and applies the selected combination,
 * then raycasts the mouse to preview and toggle shapes on cells. A combination is a string with
 * one character per cell: SetCellCombination writes it into the cells and UpdateCurrentCombination
 * reads it back. Every change ends with DoCopy, which refreshes the TangramCopyTransforms
 * collected at Start. DoShoot is a timed coroutine that hides the game layers, lays out a
 * combination, captures a render texture into shotTexture and sends it to sendObjects, then clears
 * the table and restores the camera masks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode()]
public class TangramStageEditor : MonoBehaviour
{
	/// <summary>
	/// Layers cleared from the culling mask of every camera-manager camera while a shot is taken.
	/// </summary>
	public LayerMask gameLayerMask;
	public String currentCombination = String.Empty;
	/// <summary>
	/// Filled from card file names by GetCombinationStrings and indexed by combinationIndex.
	/// </summary>
	public String[] combinationStrings = new String[0];
	public int combinationIndex;
	/// <summary>
	/// Update reads these toggles only in play mode, runs the matching action and sets the toggle
	/// back to false, so each tick of a box acts once.
	/// </summary>
	public bool printCombinationStrings;
	public bool getCombinationStrings;
	public bool getRandomCombination;
	public bool prevIndex;
	public bool nextIndex;
	public bool doShoot;
	public Texture2D shotTexture;
	/// <summary>
	/// Receivers of SetCurrentCombination after each left click and of SendCombinationExample after
	/// each shot.
	/// </summary>
	public GameObject[] sendObjects =  new GameObject[0];
	public GameObject instancesParent;
	/// <summary>
	/// Shoot reads the targetTexture of one of these cameras, and SetCameraAlign rotates their
	/// parents.
	/// </summary>
	public Camera renderCameraDouble;
	public Camera renderCameraQuad;
	public TangramCellManager[] cells = new TangramCellManager[0];
	public String imagePrefix = "card_";
	public String imagePostfixDouble = "_double";
	public String imagePostfixQuad = "_quad";
	/// <summary>
	/// True for the whole DoShoot coroutine, which blocks hover and click editing in Update.
	/// </summary>
	private bool shooting;
	private bool filled;
	/// <summary>
	/// This frame's left click, used up by the first cell it toggles so one click changes at most
	/// one cell.
	/// </summary>
	private bool clicked;
	/// <summary>
	/// Filled only in play mode at Start, so in edit mode DoCopy has nothing to refresh.
	/// </summary>
	private TangramCopyTransforms[] copies = new TangramCopyTransforms[0];
	private CommonClickHandler commonClickHandler;
	/// <summary>
	/// Starts at 0 like combinationIndex, so index 0 is not applied until the index changes away
	/// and back.
	/// </summary>
	private int lastCombinationIndex;
	private String lastCombination = String.Empty;
	/// <summary>
	/// cameras and cameraCullingMasks are parallel arrays, and index i holds a camera's mask from
	/// the first time it was seen. The arrays only grow, so repeated shots keep the first mask
	/// captured.
	/// </summary>
	private Camera[] cameras = new Camera[0];
	private int[] cameraCullingMasks = new int[0];
	private Vector3 tempPos;
	private kInput input;
	
	public TangramStageEditor()
	{
	}
	
	/// <summary>
	/// Directory.GetFiles returns full paths, and the prefix is searched in the whole path string
	/// before the names are parsed.
	/// </summary>
	public virtual String[] GetCombinationStrings()
	{
		String[] names = System.IO.Directory.GetFiles(
			Application.dataPath + "/../cards", 
			"*.png");
		return GetCombinationStrings(names);
	}
	
	/// <summary>
	/// Takes the text between imagePrefix and the postfix, and a double postfix wins over a quad
	/// one. A name that lacks the prefix or both postfixes yields an empty string, which
	/// AddCombination drops. Double and quad cards of the same combination collapse into one entry.
	/// </summary>
	public virtual String[] GetCombinationStrings( String[] cardNames)
	{
		int i;
		String[] combinations = new String[0];
		for (
			i = 0;
			i < cardNames.Length;
			i++)
		{
			String combination = String.Empty;
			String prefix = imagePrefix;
			String postDouble = imagePostfixDouble;
			String postQuad = imagePostfixQuad;
			int prefixIndex = cardNames[i].IndexOf(prefix);
			int doubleIndex = cardNames[i].IndexOf(postDouble);
			int quadIndex = cardNames[i].IndexOf(postQuad);
			if (prefixIndex > -1)
			{
				if (doubleIndex > -1)
				{
					// Example: "card_0123_double.png" has the prefix at 0, so the text starts at
					// 5, and "_double" is at 9, so the length is 4 and the result is "0123".
					combination = cardNames[i].Substring((prefixIndex + prefix.Length),
						(doubleIndex
						- (prefixIndex + prefix.Length)));
				}
				else
				{
					if (quadIndex > -1)
					{
						combination = cardNames[i].Substring((prefixIndex + prefix.Length),
							(quadIndex
							- (prefixIndex + prefix.Length)));
					}
				}
			}
			combinations = AddCombination(combination, combinations);
		}
		return combinations;
	}
	
	/// <summary>
	/// Adding builds a new, longer array, which keeps entries in first-seen order. An empty or
	/// already present string returns the input array unchanged.
	/// </summary>
	public virtual String[] AddCombination(String combination, String[] thisCombinationStrings)
	{
		if (((combination != String.Empty)
				&& (!IsStringInArray(combination, thisCombinationStrings))))
		{
			thisCombinationStrings = (String[])RuntimeServices.AddArrays(typeof(String), thisCombinationStrings, new String[] {combination});
		}
		return thisCombinationStrings;
	}
	
	public virtual  bool IsStringInArray( String s,  String[] array)
	{
		int i = 0;
		while (i < array.Length)
		{
			if (s == array[i])
			{
				return true;
			}
			
			++i;
		}
		return false;
	}
	
	/// <summary>
	/// Writes one tab-indented element per combination to the log, with the difficulty attribute
	/// fixed at "0".
	/// </summary>
	public virtual void PrintCombinationStrings()
	{
		int i;
		String allCombinationStrings = String.Empty;
		for (
			i = 0;
			i < combinationStrings.Length;
			i++)
		{
			allCombinationStrings = RuntimeServices.op_Addition(allCombinationStrings, RuntimeServices.op_Addition(RuntimeServices.op_Addition("\t<kerdes nolang_id=\"", combinationStrings[i]), "\" nolang_difficulty=\"0\" />\n"));
		}
		Debug.Log(allCombinationStrings);
	}
	
	/// <summary>
	/// The index is not range-checked here, because Update clamps it later in the same frame before
	/// using it.
	/// </summary>
	public virtual void PrevIndex()
	{
		combinationIndex--;
	}
	
	public virtual void NextIndex()
	{
		combinationIndex++;
	}
	
	/// <summary>
	/// Does nothing when the list is empty or the index is outside it.
	/// </summary>
	public virtual void UseCombination()
	{
		if (((combinationStrings.Length > combinationIndex)
				&& (combinationIndex > -1)))
		{
			currentCombination = combinationStrings[combinationIndex];
			SetCellCombination();
		}
	}
	
	/// <summary>
	/// Builds nine digits, each 0 to 5, because the integer Random.Range excludes its upper bound.
	/// Update only stores the result, and the cells change when it is later applied.
	/// </summary>
	public virtual String GetRandomCombination()
	{
		String random = String.Empty;
		int i;
		for (
			i = 0;
			i < 9;
			i++)
		{
			int rnd = UnityEngine.Random.Range(0, 6);
			random = RuntimeServices.op_Addition(random, rnd);
		}
		return random;
	}
	
	public virtual void SetCellCombination()
	{
		SetCellCombination(currentCombination);
	}
	
	/// <summary>
	/// Character i sets cell i, so the string needs at least cells.Length characters. Each
	/// character is parsed on its own as an integer.
	/// </summary>
	public virtual void SetCellCombination( String combination)
	{
		int i;
		for (
			i = 0;
			i < cells.Length;
			i++)
		{
			cells[i].SetCombinationNumber(UnityBuiltins.parseInt(RuntimeServices.op_Addition(combination[i], String.Empty)));
		}
		DoCopy();
	}
	
	/// <summary>
	/// The inverse of SetCellCombination: it concatenates each cell's number in cell order.
	/// </summary>
	public virtual void UpdateCurrentCombination()
	{
		int i;
		currentCombination = String.Empty;
		for (
			i = 0;
			i < cells.Length;
			i++)
		{
			currentCombination = RuntimeServices.op_Addition(currentCombination, cells[i].GetCombinationNumber());
		}
	}
	
	/// <summary>
	/// The click handler exists only in play mode, which matches Update touching it only while
	/// playing.
	/// </summary>
	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			copies = (TangramCopyTransforms[])UnityEngine.Object.FindObjectsOfType(typeof(TangramCopyTransforms));
			commonClickHandler = new CommonClickHandler(10, 0.025f);
		}
	}
	
	public virtual void Update()
	{
		int i;
		// The kInput lookup repeats every frame until one is found, because the hover test below
		// needs it.
		if (!input)
		{
			input = (kInput)UnityEngine.Object.FindObjectOfType(typeof(kInput));
		}
		Ray ray;
		RaycastHit hit;
		bool foundHit;
		if (Application.isPlaying)
		{
			if (getCombinationStrings)
			{
				combinationStrings = GetCombinationStrings();
				getCombinationStrings = false;
			}
			if (printCombinationStrings)
			{
				PrintCombinationStrings();
				printCombinationStrings = false;
			}
			if (prevIndex)
			{
				PrevIndex();
				prevIndex = false;
			}
			if (nextIndex)
			{
				NextIndex();
				nextIndex = false;
			}
			if (doShoot)
			{
				DoShoot();
				doShoot = false;
			}
			if (getRandomCombination)
			{
				currentCombination = GetRandomCombination();
				getRandomCombination = false;
			}
			// Example: with 3 strings, an index of 5 becomes 2. With an empty list, Clamp(0, 0,
			// -1) gives -1, which UseCombination rejects.
			combinationIndex = Mathf.Clamp(combinationIndex, 0, (combinationStrings.Length - 1));
			// The combination is applied only on a change of index, so cells edited by clicking
			// are not overwritten every frame.
			if ((combinationIndex != lastCombinationIndex))
			{
				UseCombination();
				lastCombinationIndex = combinationIndex;
			}
			commonClickHandler.Update();
			clicked = commonClickHandler.leftButton.click;
			if (k.cameraManager.GetCurrentCamera().GetComponent(typeof(Camera)) as Camera)
			{
				ray = (k.cameraManager.GetCurrentCamera().GetComponent(typeof(Camera)) as Camera).ScreenPointToRay(Input.mousePosition);
				hit = new RaycastHit();
				foundHit = Physics.Raycast(ray, out hit, Mathf.Infinity);
				// Every ghost is cleared each frame before the hovered cell sets its own again, so
				// a preview lasts only while hovered.
				for (
					i = 0;
					i < cells.Length;
					i++)
				{
					cells[i].ResetGhostNumber();
				}
				// Editing needs a hit, no shot in progress, and mouse and touch input both free.
				if (((((foundHit && (shooting != true))
								&& input.IsMouseFree())
							&& input.IsTouchFree())))
				{
					int cellIndex = 0;
					TangramCellManager[] cellArray = cells;
					int cellCount = cellArray.Length;
					while (cellIndex < cellCount)
					{
						// Each cell has five colliders, and the one hit picks the shape: rectangle
						// 5, triangle0 1, triangle90 2, triangle180 3, triangle270 4. A ghost
						// shows only on unfilled cells. A click toggles filled and then sets that
						// shape number, or 0 when the cell was emptied.
						if ((hit.collider == cellArray[cellIndex].colliders.rectangle))
						{
							if (!cellArray[cellIndex].filled)
							{
								cellArray[cellIndex].SetGhostNumber(5);
							}
							if (clicked)
							{
								cellArray[cellIndex].filled = !cellArray[cellIndex].filled;
								clicked = false;
								if (!cellArray[cellIndex].filled)
								{
									cellArray[cellIndex].SetCombinationNumber(0);
								}
								else
								{
									cellArray[cellIndex].SetCombinationNumber(5);
								}
								DoCopy();
							}
						}
						else
						{
							if ((hit.collider == cellArray[cellIndex].colliders.triangle0))
							{
								if (!cellArray[cellIndex].filled)
								{
									cellArray[cellIndex].SetGhostNumber(1);
								}
								if (clicked)
								{
									cellArray[cellIndex].filled = !cellArray[cellIndex].filled;
									clicked = false;
									if (!cellArray[cellIndex].filled)
									{
										cellArray[cellIndex].SetCombinationNumber(0);
									}
									else
									{
										cellArray[cellIndex].SetCombinationNumber(1);
									}
									DoCopy();
								}
							}
							else
							{
								if ((hit.collider == cellArray[cellIndex].colliders.triangle90))
								{
									if (!cellArray[cellIndex].filled)
									{
										cellArray[cellIndex].SetGhostNumber(2);
									}
									if (clicked)
									{
										cellArray[cellIndex].filled = !cellArray[cellIndex].filled;
										clicked = false;
										if (!cellArray[cellIndex].filled)
										{
											cellArray[cellIndex].SetCombinationNumber(0);
										}
										else
										{
											cellArray[cellIndex].SetCombinationNumber(2);
										}
										DoCopy();
									}
								}
								else
								{
									if ((hit.collider == cellArray[cellIndex].colliders.triangle180))
									{
										if (!cellArray[cellIndex].filled)
										{
											cellArray[cellIndex].SetGhostNumber(3);
										}
										if (clicked)
										{
											cellArray[cellIndex].filled = !cellArray[cellIndex].filled;
											clicked = false;
											if (!cellArray[cellIndex].filled)
											{
												cellArray[cellIndex].SetCombinationNumber(0);
											}
											else
											{
												cellArray[cellIndex].SetCombinationNumber(3);
											}
											DoCopy();
										}
									}
									else
									{
										if ((hit.collider == cellArray[cellIndex].colliders.triangle270))
										{
											if (!cellArray[cellIndex].filled)
											{
												cellArray[cellIndex].SetGhostNumber(4);
											}
											if (clicked)
											{
												cellArray[cellIndex].filled = !cellArray[cellIndex].filled;
												clicked = false;
												if (!cellArray[cellIndex].filled)
												{
													cellArray[cellIndex].SetCombinationNumber(0);
												}
												else
												{
													cellArray[cellIndex].SetCombinationNumber(4);
												}
												DoCopy();
											}
										}
									}
								}
							}
						}
						++cellIndex;
					}
				}
				// The click is dropped even when no cell used it.
				clicked = false;
			}
			// This reads the handler and not the local clicked value, so any left click sends the
			// combination, including one that just toggled a cell.
			if (commonClickHandler.leftButton.click)
			{
				SendCurrentCombination();
			}
			// The handler's click state is cleared at the end of each play-mode frame, after both
			// uses above.
			commonClickHandler.Reset();
		}
	}
	
	public virtual String GetCurrentCombination()
	{
		return currentCombination;
	}
	
	/// <summary>
	/// Rebuilds currentCombination from the cells first, so receivers get the clicked state rather
	/// than the last applied string.
	/// </summary>
	public virtual void SendCurrentCombination()
	{
		UpdateCurrentCombination();
		int i;
		for (
			i = 0;
			i < sendObjects.Length;
			i++)
		{
			sendObjects[i].SendMessage("SetCurrentCombination", new String[] {currentCombination, null});
		}
	}
	
	public virtual void SendCombinationExample()
	{
		int i;
		for (
			i = 0;
			i < sendObjects.Length;
			i++)
		{
			// Sends the combination together with the texture captured by the last Shoot.
			sendObjects[i].SendMessage("SendCombinationExample", new object[] {currentCombination, shotTexture, null});
		}
	}
	
	public virtual void DoCopy()
	{
		int i = 0;
		TangramCopyTransforms[] copyArray = copies;
		int copyCount = copyArray.Length;
		while (i < copyCount)
		{
			copyArray[i].Refresh();
			++i;
		}
	}
	
	/// <summary>
	/// Passes the layer to every cell and every copy.
	/// </summary>
	public virtual void SetLayer( int layer)
	{
		int i;
		for (
			i = 0;
			i < cells.Length;
			i++)
		{
			cells[i].SetLayer(layer);
		}
		for (
			i = 0;
			i < copies.Length;
			i++)
		{
			copies[i].SetLayer(layer);
		}
	}
	
	/// <summary>
	/// Sets every cell to 0 and mirrors the change into the copies, while currentCombination is
	/// left as it was.
	/// </summary>
	public virtual void ResetTable()
	{
		int i;
		for (
			i = 0;
			i < cells.Length;
			i++)
		{
			cells[i].SetCombinationNumber(0);
		}
		DoCopy();
	}
	
	/// <summary>
	/// Starts a shot of currentCombination with the Normal alignment and the Quad render camera.
	/// </summary>
	public virtual void DoShoot()
	{
		StartCoroutine(DoShoot(currentCombination, LogicTangramRenderAlign.Normal, LogicTangramType.Quad));
	}
	
	/// <summary>
	/// The 0.25-second waits let frames pass between the steps, so the cameras render the new
	/// alignment and cells before Shoot reads the texture. shooting stays true throughout.
	/// </summary>
	public virtual IEnumerator DoShoot( String combination,  LogicTangramRenderAlign align,  LogicTangramType type)
	{
		shooting = true;
		shotTexture = null;
		SetCameraAlign(align);
		currentCombination = combination;
		yield return new WaitForSeconds(0.25f);
		ExcludeGameLayerMask();
		SetCellCombination(combination);
		yield return new WaitForSeconds(0.25f);
		DoCopy();
		yield return new WaitForSeconds(0.25f);
		Shoot(type);
		yield return new WaitForSeconds(0.25f);
		// After sending, the table is emptied and the masks are restored, so the shot layout does
		// not stay on screen.
		SendCombinationExample();
		ResetTable();
		ResetGameLayerMask();
		shooting = false;
	}
	
	/// <summary>
	/// A camera seen for the first time gets its current mask recorded, and then every bit set in
	/// gameLayerMask is cleared. Example: a mask of 1111 and game layers 1010 give 0101.
	/// </summary>
	public virtual void ExcludeGameLayerMask()
	{
		int i;
		int j = 0;
		while (j < k.cameraManager.cameras.Length)
		{
			Camera cam = k.cameraManager.cameras[j].GetComponent<Camera>();
			if (((cam != null)
					&& (!IsCameraInArray(cam, cameras))))
			{
				cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, new Camera[] {cam});
				cameraCullingMasks = (int[])RuntimeServices.AddArrays(typeof(int), cameraCullingMasks, new int[] {cam.cullingMask});
			}
			
			for (
				i = 0;
				i < 32;
				i++)
			{
				if ((IsLayerOnLayerMask(i, gameLayerMask) != 0))
				{
					cam.cullingMask = (cam.cullingMask & ~(1 << (i & 31)));
				}
			}
			
			++j;
		}
	}
	
	public virtual  bool IsCameraInArray( Camera cam,  Camera[] array)
	{
		int i = 0;
		while (i < array.Length)
		{
			if (cam == array[i])
			{
				return true;
			}
			
			++i;
		}
		return false;
	}
	
	/// <summary>
	/// ReadPixels reads from RenderTexture.active, so the target is made active first and released
	/// afterwards. Every call creates a new RGB24 texture without mipmaps, and Apply uploads the
	/// pixels to it.
	/// </summary>
	public virtual void Shoot( LogicTangramType type)
	{
		RenderTexture renderTexture = null;
		if (type == LogicTangramType.Quad)
		{
			renderTexture = renderCameraQuad.targetTexture;
		}
		else
		{
			if (type == LogicTangramType.Double)
			{
				renderTexture = renderCameraDouble.targetTexture;
			}
		}
		RenderTexture.active = renderTexture;
		shotTexture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
		shotTexture.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
		shotTexture.Apply();
		RenderTexture.active = null;
	}
	
	public virtual void ResetGameLayerMask()
	{
		// Every stored camera gets its saved mask back.
		int i;
		for (
			i = 0;
			i < cameras.Length;
			i++)
		{
			// Destroyed cameras are skipped, and the index stays paired with its saved mask.
			if (cameras[i] != null)
			{
				cameras[i].cullingMask = cameraCullingMasks[i];
			}
		}
	}
	
	/// <summary>
	/// Returns the masked bit rather than a bool, which is non-zero when the layer is present:
	/// layer 3 in mask 8 gives 8.
	/// </summary>
	public virtual int IsLayerOnLayerMask( int layer,  LayerMask layerMask)
	{
		return (layerMask.value & (1 << layer));
	}
	
	/// <summary>
	/// Acts only when both render cameras are assigned. It sets only the yaw of each parent, to 0
	/// for Normal or 45 otherwise, with a matching orthographic size, and keeps the other Euler
	/// angles.
	/// </summary>
	public virtual void SetCameraAlign( LogicTangramRenderAlign align)
	{
		if (renderCameraDouble && renderCameraQuad)
		{
			if (align == LogicTangramRenderAlign.Normal)
			{
				tempPos = renderCameraDouble.transform.parent.localEulerAngles;
				tempPos.y = 0;
				renderCameraDouble.transform.parent.localEulerAngles = tempPos;
				tempPos = renderCameraQuad.transform.parent.localEulerAngles;
				tempPos.y = 0;
				renderCameraQuad.transform.parent.localEulerAngles = tempPos;
				renderCameraDouble.orthographicSize = 10.5f;
				renderCameraQuad.orthographicSize = 10.5f;
			}
			else
			{
				tempPos = renderCameraDouble.transform.parent.localEulerAngles;
				tempPos.y = 45;
				renderCameraDouble.transform.parent.localEulerAngles = tempPos;
				tempPos = renderCameraQuad.transform.parent.localEulerAngles;
				tempPos.y = 45;
				renderCameraQuad.transform.parent.localEulerAngles = tempPos;
				renderCameraDouble.orthographicSize = 15;
				renderCameraQuad.orthographicSize = 15;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
