/*
 * Serializable data that pairs a button id with visibility and state values, each with its own set
 * flag.
 */
using System;
using Boo.Lang;

[Serializable]
public class TemplateEventSetCornerButton
{
	public String id;
	public bool setVisible;
	public bool visible;
	public bool setState; 
	public bool state;
	
	public TemplateEventSetCornerButton()
	{
	}
}
