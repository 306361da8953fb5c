/*
 * Holds the data for a window of toggle buttons and images grouped by WindowLogicColorGroupData.
 * Each item is built from an XML node: it becomes a button when it has a label attribute and an
 * image otherwise. Content draws buttons dimmed by their state and forwards clicks to the group.
 * Images are drawn as a box sized from the available width by golden-ratio steps.
 */
using UnityEngine;

using System;


/// <summary>
/// Links a set of button ids and their required states to a template event.
/// </summary>
[Serializable]
public class WindowLogicColorEventData {
	[HideInInspector]							public	String		name;
	public	String[]			buttonIds;
	public	Boolean[]			buttonStates;
	public	TemplateEvent		@event;
	
	public WindowLogicColorEventData() {
		buttonIds			=new String[]{};
		buttonStates		=new Boolean[]{};
	}
}

[Serializable]
public class WindowLogicColorItemData {
				public String				id;
				
				public WindowLogicColorItemType type;
				
				public String				label;
				public Boolean 				state;
				public Texture				texture;
				
				private GUIStyle		textStyle;
				
				private WindowLogicColorGroupData group;
				
				private String ATTR_ITEM_ID;
				private String ATTR_ITEM_LABEL;
				
				private Single MATH_PHI;
				
				private Color tempColor;
		
		public WindowLogicColorItemData(XMLNode itemNode, WindowLogicColorGroupData _group) {
			id=String.Empty;
			label=String.Empty;
			Setup(itemNode, _group);
		}
		/// <summary>
		/// Must run before any attribute lookup, since these names and phi are set here rather than
		/// in field initializers.
		/// </summary>
		public virtual void SetConstants() {
			ATTR_ITEM_ID		="nolang_id";
			ATTR_ITEM_LABEL		="button";
			MATH_PHI=(1+Mathf.Sqrt(5))/2;
		}
		
		/// <summary>
		/// Without a group, the item warns and reports false.
		/// </summary>
		public virtual Boolean IsPreserved() {
			if(group!=null)	return( group.IsPreserved() );
			Debug.LogWarning("!group");
			return(false);
		}
		public virtual Boolean IsDeselectable() {
			if(group!=null)	return( group.IsDeselectable() );
			Debug.LogWarning("!group");
			return(false);
		}
		
		public virtual void Setup(XMLNode itemNode, WindowLogicColorGroupData _group) {
			SetConstants();
			group=_group;
			
			if(itemNode.HasAttribute(ATTR_ITEM_ID))		id=itemNode.attributes[ATTR_ITEM_ID];
			
			if(itemNode.HasAttribute(ATTR_ITEM_LABEL))	{
				type=WindowLogicColorItemType.Button;
				// Under right-to-left, the label is converted with a key built from the type name
				// and the raw label.
				if(k.data.IsRightToLeft())	label=kConverter.TextToRTL(itemNode.attributes[ATTR_ITEM_LABEL], this.GetType().Name+itemNode.attributes[ATTR_ITEM_LABEL]);
				else						label=itemNode.attributes[ATTR_ITEM_LABEL];
			}else{
				type=WindowLogicColorItemType.Image;
			}
		}
		
		public virtual void Content(Rect rect, Boolean isRTL, Event @event) {
			Single windowAlpha=1;
			// All drawing below is scaled by the window's current fade alpha, which stays 1
			// without a window.
			if(group!=null && group.GetContent()!=null && group.GetContent().GetWindow()) windowAlpha=group.GetContent().GetWindow().GetCurrentAlpha();
			
			if(type==WindowLogicColorItemType.Button) {
				textStyle=new GUIStyle("label");
				textStyle.alignment=TextAnchor.MiddleCenter;
				textStyle.name="kisnyaul";
				textStyle.padding=new RectOffset(Mathf.FloorToInt(4*kGlobals.skinSize), Mathf.FloorToInt(4*kGlobals.skinSize), Mathf.FloorToInt(4*kGlobals.skinSize), Mathf.FloorToInt(4*kGlobals.skinSize));
				textStyle.margin=new RectOffset(0,0,0,0);
				textStyle.border=new RectOffset(0,0,0,0);
				
				tempColor=GUI.color;
				// A selected button is drawn fully opaque and an unselected one at half opacity.
				if(state)	tempColor.a=1*windowAlpha;
				else		tempColor.a=0.5f*windowAlpha;
				GUI.color=tempColor;
				Vector2 labelSize=textStyle.CalcSize(new GUIContent(label));
				// Lets the window widen to fit the widest label.
				if(group!=null && group.GetContent()!=null && group.GetContent().GetWindow()) group.GetContent().GetWindow().UpdateContentMaximumWidth(labelSize.x);
				// Clicks count only while the window reports itself interactive.
				if(GUILayout.Button(label, textStyle) && group.GetContent().GetWindow().IsInteractive()) {
					group.ButtonClick(this);
					tempColor=GUI.color;
				}
				// Full alpha is restored after the button so that later GUI drawing is not dimmed.
				tempColor.a=1*windowAlpha;
			}else{
				tempColor=GUI.color;
				tempColor.a=windowAlpha;
				if(group!=null && group.GetContent()!=null && group.GetContent().GetWindow() && group.GetContent().GetWindow().image) {
					GUIStyle boxStyle=null;
					boxStyle=new GUIStyle("box");
					boxStyle.normal.background=group.GetContent().GetWindow().image;
					
					// Example: a 324 wide rect gives a box about 200.2 wide and 123.7 high. The
					// padding is then 76.5 in total, floored to 38 above and 38 below.
					boxStyle.fixedWidth=rect.width/MATH_PHI;
					boxStyle.fixedHeight=boxStyle.fixedWidth/MATH_PHI;
					
					Single verticalPadding=boxStyle.fixedHeight*MATH_PHI-boxStyle.fixedHeight;
					boxStyle.padding.top=Mathf.FloorToInt(verticalPadding*0.5f);
					boxStyle.padding.bottom=Mathf.FloorToInt(verticalPadding*0.5f);
					
					GUILayout.FlexibleSpace();
					GUILayout.Box(String.Empty, boxStyle);
					GUILayout.FlexibleSpace();
				}
			}
			GUI.color=tempColor;
		}
}
