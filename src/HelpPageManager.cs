/*
 * Watches the global page id each frame and starts offEvent once whenever the page changes away
 * from "help". Show and Hide switch that page on and off.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpPageManager : MonoBehaviour
{
	public TemplateEvent offEvent;
	private String lastPageId = String.Empty;
	
	public virtual void  Start()
	{
	}
	
	public virtual void  Update()
	{
		if (kGlobals.pageId != lastPageId) {
			if (kGlobals.pageId != "help" && lastPageId == "help") {
				CallOffEvent();
			}
			
			lastPageId = kGlobals.pageId;
		}
	}
	
	public virtual void  CallOffEvent()
	{
		if (offEvent) {
			offEvent.StartEvent();
		}
	}
	
	public virtual void  Show()
	{
		k.control.SetPage("help", true);
	}
	
	public virtual void  Hide()
	{
		if (kGlobals.pageId == "help") {
			k.control.SetPage("help", false);
		}
	}
}
