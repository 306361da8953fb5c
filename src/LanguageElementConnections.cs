/*
 * Walks a TemplateEvent and the events reachable from it to collect what a button leads to: the
 * cameras it switches to and the quiz translation ids of the logic it starts. Both collectors
 * recurse through linkedEvents and join the results with RuntimeServices.AddArrays.
 * IsLayerRendered separately tests a layer against a camera's culling mask, or against every phase
 * of an AnimationLayerChange when that component animates the camera.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using RenderSharp;

[System.Serializable]
public class LanguageElementConnections : MonoBehaviour {
    //Visszaadja a (jelen állapotban) látható kamerát az adott gombból
    private TemplateEventManager templateManager = null; 
    
    public virtual void Awake(){
        if (this.templateManager == null) this.templateManager = (TemplateEventManager) FindObjectOfType(typeof(TemplateEventManager));
    }
	// kiszedi a kameraazonositokat rekurzivan
	public virtual Camera[] GetCamerasByButton (TemplateEvent _event){
		// Cameras are gathered depth-first from every event reachable through
		// TemplateEventCaseGlobalState's isEnabled, isDisabled and per-state event lists, then
		// from linkedEvents, with duplicates kept. The event's own TemplateEventCamera target
		// counts only if nothing was found below, so a button whose children switch cameras
		// reports theirs rather than its own.
		Camera[] arr = new Camera[0];
		int i;
		int j;

		
        if (_event.GetComponent(typeof(TemplateEventCaseGlobalState)) != null){
            TemplateEventCaseGlobalState caseComp = (TemplateEventCaseGlobalState) _event.GetComponent(typeof(TemplateEventCaseGlobalState));
            for(i=0; i<caseComp.isEnabled.Length; i++){
                arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(caseComp.isEnabled[i]));
            }
            for(i=0; i<caseComp.isDisabled.Length; i++){
                arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(caseComp.isDisabled[i]));
            }
            for(i=0; i<caseComp.projectIdGlobalState.Length; i++){
                for(j=0; j<caseComp.projectIdGlobalState[i].events.Length; j++){
                    arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(caseComp.projectIdGlobalState[i].events[j]));
                }
            }
            for(i=0; i<caseComp.languageGlobalState.Length; i++){
                for(j=0; j<caseComp.languageGlobalState[i].events.Length; j++){
                    arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(caseComp.languageGlobalState[i].events[j]));
                }
            }
            // templateManagerGlobalState is a single object holding caseEvent entries, unlike the
            // two array-valued global states above.
            for(i=0; i<caseComp.templateManagerGlobalState.caseEvent.Length; i++){
                for(j=0; j<caseComp.templateManagerGlobalState.caseEvent[i].events.Length; j++){
                    arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(caseComp.templateManagerGlobalState.caseEvent[i].events[j]));
                }
            }
        }
        for(i=0; i<_event.linkedEvents.Length; i++){
            arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, GetCamerasByButton(_event.linkedEvents[i]));
        }

		// full button
		if (arr.Length == 0 && _event.GetComponent(typeof(TemplateEventCamera)) != null ){
			// A TemplateEventCamera without a cameraTo adds nothing, leaving the result empty.
			if (((TemplateEventCamera)_event.GetComponent(typeof(TemplateEventCamera))).cameraTo != null ){
                arr = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), arr, new Camera[] {((TemplateEventCamera)_event.GetComponent(typeof(TemplateEventCamera))).cameraTo});
			}
		}
		return arr;
	}

    //Visszaadja a gombok alapján megjelenő quizek azonosítóit
    public virtual String[] GetQuizIdsByButton (TemplateEvent _event){
        // Ids from the event's own TemplateEventLogicControl are taken first; ids from
        // linkedEvents are then merged in, skipping any already present.
        String[] arr = new String[0];
        int j;
        int k;
        LogicControl logicControl = null;
        TemplateEventLogicControl logicControlComp = null;
        String[] logicChildrenIds = null;
        
        if (_event.GetComponent(typeof(TemplateEventLogicControl)) != null){
            logicControlComp = (TemplateEventLogicControl) _event.GetComponent(typeof(TemplateEventLogicControl));
            logicControl = logicControlComp.GetLogicControl();

            // StartQueue reads the logic at the LogicControl's current logicIndex, whereas
            // StartLogicByIndex uses the index stored on the component.
            if (logicControlComp.actionType == TemplateEventLogicActionType.StartQueue){ //maga a logic
                arr = logicControl.logics[logicControl.logicIndex].GetQuizItemTranslationIds();
            }else if (logicControlComp.actionType == TemplateEventLogicActionType.StartLogicByIndex){ //gyerek, lehet indextől függő - amit megkap
                arr = logicControl.logics[logicControlComp.logicIndex].GetQuizItemTranslationIds();
            }else if (logicControlComp.actionType == TemplateEventLogicActionType.StartSpecificQueue){ //gyerek, sok index mezőben, de csak ami a player actionCode-jába van
                // gameQueue is a comma list of logic indexes with empty entries and repeats
                // skipped, so "2,0,2," yields indexes 2 then 0, whose quiz ids are merged without
                // duplicates.
                String[] logicIndexes = logicControlComp.gameQueue.Split(","[0]);
                int[] logicChildrenIndexes = new int[]{};
                for (j = 0; j < logicIndexes.Length; j++){
                    if (!kUtils.StringEmpty(logicIndexes[j]) && !kUtils.IsIntInArray(int.Parse(logicIndexes[j]),logicChildrenIndexes))
                        logicChildrenIndexes = (int[]) RuntimeServices.AddArrays(typeof(int), logicChildrenIndexes, new int[] {int.Parse(logicIndexes[j])});
                }
                for (j = 0; j< logicChildrenIndexes.Length; j++){
                    logicChildrenIds = logicControl.logics[logicChildrenIndexes[j]].GetQuizItemTranslationIds();
                    for (k = 0; k < logicChildrenIds.Length; k++){
                        if (!kUtils.IsStringInArray(logicChildrenIds[k], arr, false))
                            arr = (String[]) RuntimeServices.AddArrays(typeof(String), arr, new String[] {logicChildrenIds[k]});
                    }
                }
            }else if (logicControlComp.actionType == TemplateEventLogicActionType.StartLogicByReference){ //gyerek, a hivatkozáson keresztül - _one_
                arr = logicControlComp.logicReference.GetQuizItemTranslationIds();
            }
        }
        

        // Any other action type, or an event with no logic component, leaves arr empty before this
        // merge.
        for(j = 0; j < _event.linkedEvents.Length; j++){
            logicChildrenIds = GetQuizIdsByButton(_event.linkedEvents[j]);
            for (k = 0; k < logicChildrenIds.Length; k++){
                if (!kUtils.IsStringInArray(logicChildrenIds[k], arr, false))
                    arr = (String[]) RuntimeServices.AddArrays(typeof(String), arr, new String[] {logicChildrenIds[k]});
            }
        }
        return arr;
    }

    /// <summary>
    /// When the AnimationLayerChange found by a scene search animates this camera, the layer counts
    /// as rendered if any phase's mask includes it. For example, masks 256 and 512 combine to 768,
    /// so layers 8 and 9 are rendered; otherwise the camera's own cullingMask decides.
    /// </summary>
    public virtual bool IsLayerRendered (Camera _camera, int _layer){
        bool camMask;
        int i; 
        int mask = 0;
        
        AnimationLayerChange animationLayerChange = (AnimationLayerChange) FindObjectOfType(typeof(AnimationLayerChange));
        if (animationLayerChange != null && animationLayerChange.animatedCamera != null && animationLayerChange.animatedCamera.camera == _camera){
            for(i = 0; i < animationLayerChange.phases.Length; i++){
                if (i == 0) mask = animationLayerChange.phases[i].layerMask;
                else mask = mask | animationLayerChange.phases[i].layerMask.value;
            }
            camMask = ((mask & (1 << _layer)) != 0);
        }else{
            camMask =  ((_camera.cullingMask & (1 << _layer)) != 0);
        }
        return camMask;
    }
}
