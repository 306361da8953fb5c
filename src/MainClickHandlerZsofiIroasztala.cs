/*
 * Polls a CommonClickHandler every frame and exposes its left, right and middle clicks to other
 * scripts, either as a plain flag or once per asking component until the next reset. A frame with
 * any click flag set raises updateCount. Once updateCount exceeds waitUpdateCount, the handler and
 * the lists of components that already got the click are cleared, in Update or in LateUpdate
 * depending on resetOnLateUpdate. Update also records on-screen mouse positions and click or drag
 * states into ring buffers for debugging.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class MainClickHandlerZsofiIroasztala : MonoBehaviour {
	public CommonClickHandler commonClickHandler = new CommonClickHandler();
	public bool resetOnLateUpdate;
	
	/// <summary>
	/// Click frames that must pass before clicks are cleared; with 1, the reset happens on the
	/// second Update that sees a click flag.
	/// </summary>
	private int waitUpdateCount = 1;
	
	private int updateCount;
	/// <summary>
	/// Components that already received the current click; Reset empties all three lists.
	/// </summary>
	private Component[] leftClickAskingComponents = new Component[0];
	private Component[] rightClickAskingComponents = new Component[0];
	private Component[] middleClickAskingComponents = new Component[0];

	// debug
	public int debugMousePositionIndexMax = 100;
	public int debugMousePositionIndex = 0;
	public Vector2[] debugMousePositions;
	public int[] debugMouseStates;
	public int[] debugMousePositionDraws;

	public virtual bool IsComponentInArray(Component component, Component[] array) {
		for(int i = 0; i < array.Length; ++i) if(component == array[i]) return true;
		return false;
	}

	public virtual bool LeftClick() { return commonClickHandler.leftButton.click && enabled; }
	/// <summary>
	/// The first ask by a component gets the click state, and the component is recorded only when a
	/// click is present, so the same component gets false on later asks until Reset. Asking when no
	/// click is present leaves no record.
	/// </summary>
	public virtual bool LeftClick(Component component) {
		if(!IsComponentInArray(component, leftClickAskingComponents)) {
			if(commonClickHandler.leftButton.click) leftClickAskingComponents = leftClickAskingComponents.Concat(new Component[1] { component }).ToArray();
			return commonClickHandler.leftButton.click && enabled;
		}
		return false;
	}

	public virtual bool RightClick() { return commonClickHandler.rightButton.click; }
	public virtual bool RightClick(Component component) {
		if(!IsComponentInArray(component, rightClickAskingComponents)) {
			if(commonClickHandler.rightButton.click) rightClickAskingComponents = rightClickAskingComponents.Concat(new Component[1] { component }).ToArray();
			return commonClickHandler.rightButton.click && enabled;
		}
		return false;
	}

	public virtual bool MiddleClick() { return commonClickHandler.middleButton.click && enabled; }
	public virtual bool MiddleClick(Component component) {
		if(!IsComponentInArray(component, middleClickAskingComponents)) {
			if(commonClickHandler.middleButton.click) middleClickAskingComponents = middleClickAskingComponents.Concat(new Component[1] { component }).ToArray();
			return commonClickHandler.middleButton.click && enabled;
		}
		return false;
	}
	
	public virtual void Update() {
		commonClickHandler.Update();
		
		if(commonClickHandler.leftButton.click || commonClickHandler.rightButton.click || commonClickHandler.middleButton.click) updateCount++;
		
		// With resetOnLateUpdate on, clearing waits for LateUpdate so every script's Update in
		// that frame can still read the click.
		if(!resetOnLateUpdate && updateCount > waitUpdateCount) Reset();
		
				
		// debug mouse positions
		if( (Input.mousePosition.x >= 0) && 
			(Input.mousePosition.x <= Screen.width) && 
			(Input.mousePosition.y >= 0) && 
			(Input.mousePosition.y <= Screen.height)) {
					
			// Buffers are reallocated when shorter than debugMousePositionIndexMax, which drops
			// the recorded history.
			if(debugMousePositions == null || debugMousePositions.Length < debugMousePositionIndexMax) debugMousePositions = new Vector2[debugMousePositionIndexMax];
			if(debugMouseStates == null || debugMouseStates.Length < debugMousePositionIndexMax) debugMouseStates = new int[debugMousePositionIndexMax];
			if(debugMousePositionDraws == null || debugMousePositionDraws.Length < debugMousePositionIndexMax) debugMousePositionDraws = new int[debugMousePositionIndexMax];
					
			// Only positions inside the screen are stored. The state is 2 for a left click, 1 for
			// a left drag and 0 otherwise, and the index wraps to 0 at the buffer's end.
			debugMousePositions[debugMousePositionIndex] = Input.mousePosition;
			debugMousePositionDraws[debugMousePositionIndex] = 0;
			
			if(commonClickHandler.leftButton.click) debugMouseStates[debugMousePositionIndex] = 2;
			else if(commonClickHandler.leftButton.drag) debugMouseStates[debugMousePositionIndex] = 1;
			else debugMouseStates[debugMousePositionIndex] = 0;
					
			debugMousePositionIndex++;
			if(debugMousePositionIndex >= debugMousePositions.Length) debugMousePositionIndex = 0;
		
			// A right click marks every stored state as -1.
			if(commonClickHandler.rightButton.click) {
				for(int i = 0; i < debugMousePositionDraws.Length; ++i) debugMouseStates[i] = -1;
			}
		}
	}
	
	public virtual void Reset() {
		updateCount = 0;
		commonClickHandler.Reset();
		leftClickAskingComponents = new Component[0];
		rightClickAskingComponents = new Component[0];
		middleClickAskingComponents = new Component[0];
	}
	
	public virtual void LateUpdate() {
		if(resetOnLateUpdate && updateCount > waitUpdateCount) Reset();
	}
	
	public virtual void Main() {}
}
