using System.Collections;
using UnityEngine;

/// <summary>
/// A drag-and-drop quiz: its items (DragAndDropClick) are dealt over the drop areas with a random
/// turn; pressing on an item picks it, dragging moves it on the hit plane (the camera is held
/// still meanwhile), and an item brought near one of its target places snaps into it. When every
/// item is in place the answer is right. A question (from the quiz data) may be shown in the quiz
/// window while the items are placed.
/// </summary>
[System.Serializable]
public class LogicDragAndDrop : LogicQuiz
{
	public DragAndDropClick[] items = new DragAndDropClick[0];
	public LogicDragAndDropSettings settings = new LogicDragAndDropSettings();
	
	[System.NonSerialized]
	public DragAndDropClick[] randomItems = new DragAndDropClick[0];
	[System.NonSerialized]
	public DragAndDropClick selectedItem;
	// The index in items of the item under the pointer (or being dragged), -1 when none.
	[System.NonSerialized]
	public int minIndex = -1;
	[System.NonSerialized]
	public kCameraControl activeCamera;
	
	protected CommonClickHandler commonClickHandler;
	
	private Vector3 grabOffset;
	// A press picked an item: the camera is held still until the button is let go.
	private bool dragging;
	// Counts the deals: a popup of an earlier deal stops.
	private int dealCount;
	
	//------------------------------------------- lifecycle
	
	public override void Awake()
	{
		base.Awake();
		CreateReferences();
	}
	
	public override void Start()
	{
		base.Start();
		CreateReferences();
	}
	
	public override void Update()
	{
		base.Update();
		if (!isActive || !Application.isPlaying) return;
		if (commonClickHandler == null) CreateReferences();
		
		commonClickHandler.Update();
		UpdateDrag();
		commonClickHandler.Reset();
	}
	
	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		CreateReferences();
		ResetClicks();
	}
	
	public override void DoExitLogic(bool needReset)
	{
		ResetClicks();
		ResetCamera();
		base.DoExitLogic(needReset);
	}
	
	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		ResetClicks();
	}
	
	/// <summary>Asks the current step: its question in the window, and the items dealt anew.</summary>
	public override void DoStartCurrentQuestion()
	{
		answerRating = QuizRating.Pending;
		if (feedback) feedback.PrepareFeedback();
		DoShowQuestion();
		DoStartDragAndDrop();
	}
	
	/// <summary>Puts every item back to be placed and deals them over the drop areas.</summary>
	public virtual void DoStartDragAndDrop()
	{
		dealCount++;
		ResetClicks();
		for (int i = 0; i < settings.bounds.Length; i++) if (settings.bounds[i]) settings.bounds[i].ClearItems();
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null) continue;
			items[i].SetSelection(false);
			items[i].SetPositionState(DragAndDropClickPositionState.Wrong);
			items[i].SetMeshVisible(true);
		}
		InitRandomItems();
	}
	
	/// <summary>The click handler and the current camera.</summary>
	public virtual void CreateReferences()
	{
		if (commonClickHandler == null) commonClickHandler = new CommonClickHandler(10f, 0.025f);
		if (!activeCamera) ResetCamera();
	}
	
	/// <summary>Lets the camera move again and takes the current one.</summary>
	public virtual void ResetCamera()
	{
		if (activeCamera) activeCamera.freezed = false;
		activeCamera = (k.cameraManager)? k.cameraManager.GetCurrentCamera(): null;
	}
	
	/// <summary>Drops the click state and lets go of the dragged item.</summary>
	public virtual void ResetClicks()
	{
		if (commonClickHandler != null) commonClickHandler.Reset();
		if (selectedItem) selectedItem.SetSelection(false);
		selectedItem = null;
		minIndex = -1;
		if (dragging && activeCamera) activeCamera.freezed = false;
		dragging = false;
	}
	
	public override void ResetData()
	{
		base.ResetData();
		dealCount++;
		ResetClicks();
		randomItems = new DragAndDropClick[0];
		for (int i = 0; i < settings.bounds.Length; i++) if (settings.bounds[i]) settings.bounds[i].ClearItems();
	}
	
	//------------------------------------------- dealing
	
	/// <summary>Shuffles the items, deals them in turn over the drop areas, turns and lays them out there.</summary>
	public virtual void InitRandomItems()
	{
		int count = 0;
		for (int i = 0; i < items.Length; i++) if (items[i] != null) count++;
		randomItems = new DragAndDropClick[count];
		for (int i = 0, j = 0; i < items.Length; i++) if (items[i] != null) randomItems[j++] = items[i];
		for (int i = randomItems.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			DragAndDropClick temp = randomItems[i];
			randomItems[i] = randomItems[j];
			randomItems[j] = temp;
		}
		settings.itemCount = randomItems.Length;
		
		if (settings.bounds.Length > 0)
			for (int i = 0; i < randomItems.Length; i++)
				settings.bounds[i % settings.bounds.Length].AddItems(new DragAndDropClick[] { randomItems[i] });
		
		for (int i = 0; i < randomItems.Length; i++)
		{
			randomItems[i].SetOcclusion(true);
			randomItems[i].ShowXRayObject();
		}
		
		for (int i = 0; i < settings.bounds.Length; i++)
		{
			settings.bounds[i].RotateItems();
			settings.bounds[i].ArrangeItems();
		}
		
		if (settings.itemsPopupOnStartInterval > 0)
		{
			for (int i = 0; i < randomItems.Length; i++) randomItems[i].SetMeshVisible(false);
			StartCoroutine(ItemsPopupOnStart(settings.itemsPopupOnStartInterval, Color.white));
		}
	}
	
	/// <summary>Shows the dealt items one after the other, each flashing in the given colour.</summary>
	public virtual IEnumerator ItemsPopupOnStart(float interval, Color color)
	{
		DragAndDropClick[] popup = randomItems;
		int deal = dealCount;
		for (int i = 0; i < popup.Length; i++)
		{
			if (popup[i] == null) continue;
			yield return new WaitForSeconds(interval);
			if (deal != dealCount) yield break;
			if (popup[i] == null) continue;
			popup[i].SetMeshVisible(true);
			popup[i].Highlight(color);
		}
	}
	
	//------------------------------------------- dragging
	
	public virtual bool IsMouseOnScreen()
	{
		Vector3 mouse = Input.mousePosition;
		return mouse.x >= 0 && mouse.y >= 0 && mouse.x <= Screen.width && mouse.y <= Screen.height;
	}
	
	/// <summary>The index in items of the nearest pickable item on the ray, -1 when none.</summary>
	public virtual int GetItemIndex(Ray ray)
	{
		int index = -1;
		float distance = float.PositiveInfinity;
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
		for (int i = 0; i < hits.Length; i++)
		{
			if (hits[i].distance >= distance) continue;
			DragAndDropClick click = hits[i].collider.GetComponent<DragAndDropClick>();
			int itemIndex = (click != null)? System.Array.IndexOf(items, click): -1;
			if (itemIndex > -1 && click.GetOcclusion())
			{
				index = itemIndex;
				distance = hits[i].distance;
			}
		}
		return index;
	}
	
	/// <summary>A press picks the item under the pointer; holding drags it on the hit plane; letting go drops it.</summary>
	public virtual void UpdateDrag()
	{
		Camera cam = (activeCamera)? activeCamera.GetComponent<Camera>(): null;
		if (!cam) ResetCamera();
		cam = (activeCamera)? activeCamera.GetComponent<Camera>(): null;
		
		Ray ray = (cam)? cam.ScreenPointToRay(Input.mousePosition): new Ray();
		bool pointer = cam && IsMouseOnScreen();
		
		if (selectedItem) minIndex = System.Array.IndexOf(items, selectedItem);
		else minIndex = pointer? GetItemIndex(ray): -1;
		
		if (!selectedItem && minIndex > -1 && Input.GetMouseButtonDown(0) && commonClickHandler.leftButton.pressedFree)
		{
			SelectItem(items[minIndex], true);
			if (selectedItem)
			{
				grabOffset = Vector3.zero;
				RaycastHit hit;
				if (settings.hitPlane && settings.hitPlane.Raycast(ray, out hit, float.PositiveInfinity))
					grabOffset = selectedItem.GetMovedTransform().position - hit.point;
				dragging = true;
				if (activeCamera) activeCamera.freezed = true;
			}
		}
		
		if (selectedItem)
		{
			if (commonClickHandler.leftButton.buttonDown && pointer)
			{
				RaycastHit hit;
				if (settings.hitPlane && settings.hitPlane.Raycast(ray, out hit, float.PositiveInfinity))
					selectedItem.SetDesiredPosition(hit.point + grabOffset);
				UpdateHitplane();
			}
			
			UpdateSelectedItem();
			
			if (selectedItem && !commonClickHandler.leftButton.buttonDown)
			{
				selectedItem.SetSelection(false);
				selectedItem = null;
			}
		}
		
		if (dragging && !commonClickHandler.leftButton.buttonDown)
		{
			dragging = false;
			if (activeCamera) activeCamera.freezed = false;
		}
	}
	
	/// <summary>Picks the item; a second pick within the selection time gap is ignored.</summary>
	public virtual void SelectItem(DragAndDropClick item, bool checkSelectionTime)
	{
		if (checkSelectionTime && item.GetSelectionTime() >= Time.time - settings.selectionTimeGap) return;
		if (settings.debug.log) Debug.Log("select - " + item.name);
		
		for (int i = 0; i < items.Length; i++) if (items[i] != null) items[i].SetSelection(items[i] == item);
		selectedItem = item;
		
		if (feedback && feedback.IsActive()) feedback.EndFeedback();
	}
	
	public virtual void UpdateHitplane()
	{
		UpdateHitplane(selectedItem);
	}
	
	/// <summary>The hit plane follows the item horizontally and keeps its height.</summary>
	public virtual void UpdateHitplane(DragAndDropClick referenceItem)
	{
		if (!settings.hitPlane || !referenceItem) return;
		Vector3 position = settings.hitPlane.transform.position;
		position.x = referenceItem.GetMovedTransform().position.x;
		position.z = referenceItem.GetMovedTransform().position.z;
		settings.hitPlane.transform.position = position;
	}
	
	/// <summary>
	/// An item brought near one of its target places (let go, when checked on release) snaps into
	/// it; once every item is in place the answer is right.
	/// </summary>
	public virtual void UpdateSelectedItem()
	{
		if (!selectedItem) return;
		if (settings.itemCheckOnRelease && commonClickHandler.leftButton.buttonDown) return;
		
		for (int i = 0; i < selectedItem.GetOriginalPositionsLength(); i++)
		{
			if (Vector3.Distance(selectedItem.GetMovedTransform().position, selectedItem.GetOriginalPosition(i)) >= settings.itemCorrectDistance) continue;
			
			selectedItem.HideXRayObject();
			selectedItem.SetPositionState(DragAndDropClickPositionState.Correct);
			selectedItem.SetSelection(false);
			selectedItem.SetOcclusion(false);
			selectedItem.Highlight();
			selectedItem.ResetPosition(i);
			selectedItem.ResetRotation();
			DoWhatNext(i);
			selectedItem = null;
			
			bool allPlaced = true;
			for (int j = 0; j < items.Length; j++)
				if (items[j] != null && items[j].GetPositionState() != DragAndDropClickPositionState.Correct) allPlaced = false;
			if (allPlaced) DoRight();
			break;
		}
	}
	
	/// <summary>The target place the dragged item took is taken from the other items.</summary>
	public virtual void DoWhatNext(int index)
	{
		Vector3 taken = selectedItem.GetOriginalPosition(index);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null || items[i] == selectedItem) continue;
			for (int j = items[i].GetOriginalPositionsLength() - 1; j >= 0; j--)
				if (items[i].GetOriginalPosition(j) == taken) items[i].RemoveOriginalPosition(j);
		}
	}
}
