/*
 * Builds a window's content tree from XML nodes and draws it with Unity's immediate-mode GUI. Each
 * WindowLayoutDataItemStruct parses one content, label or image node, and reads an inline style
 * string for alignment and pixel width; content nodes hold rows of further items. WindowLayout
 * creates one item per child of the selected XML node, but renders only the item at contentIndex.
 * Each Update loads images, resizes the window to the last rendered size and applies queued
 * settings. Content index or alignment changes requested while the window is enabled are queued,
 * and applied once the window has faded out or while it fades in.
 */
using UnityEngine;

using System;


/// <summary>
/// One node of the layout tree: type decides whether titleData and rows, labelData, or imageData
/// get filled.
/// </summary>
[Serializable]
public class WindowLayoutDataItemStruct {
	[HideInInspector]	public String	id;
		public WindowLayoutDataType	type					=WindowLayoutDataType.Content;
		public ImageRenderData		imageData;
		public String				style;
		public TextAnchor			guiStyleAlignment		=TextAnchor.UpperLeft;
		public Single				fixedWidth;
		public TextRenderData		titleData;
		public TextRenderData		labelData;
		public WindowLayoutDataRowStruct[]	rows				=new WindowLayoutDataRowStruct[]{};
		
					/// <summary>
					/// Tags are matched against the node's lowercased tag name, while the attribute
					/// names below go to WindowBase.AddText together with the item's index path.
					/// </summary>
					protected String	TAG_CONTENT			="content";
					protected String	TAG_LABEL			="label";
					protected String	TAG_IMAGE			="image";
					protected String	TAG_ROW				="row";
									protected String	ATTR_TITLE			="cim";
									protected String	ATTR_LABEL			="label";
									protected String	ATTR_IMAGE_PATH		="nolang_image";
									protected String	ATTR_IMAGE_SCALE	="nolang_imagescale";
									protected String	ATTR_MULTILANG		="nolang_multilang";
									protected String	ATTR_STYLE			="nolang_style";
													/// <summary>
													/// Style names and values are matched after UseStyle
													/// has lowercased the whole style string.
													/// </summary>
													protected String	STYLE_NAME_ALIGN		="align";
																protected String	STYLE_ALIGN_RIGHT		="right";
																protected String	STYLE_ALIGN_LEFT		="left";
																protected String	STYLE_ALIGN_CENTER		="center";
																protected String	STYLE_ALIGN_UPPER		="upper";
																protected String	STYLE_ALIGN_LOWER		="lower";
																protected String	STYLE_ALIGN_MIDDLE		="middle";

													protected String	STYLE_NAME_WIDTH		="width";
																protected String STYLE_NAME_WIDTH_PERCENT	="%";
																protected String STYLE_NAME_WIDTH_PX		="px";

		/// <summary>
		/// During Render of a content item, width holds the widest valid item result and height is
		/// the sum of each row's tallest item.
		/// </summary>
		[HideInInspector] public Rect	cumulativeRect;
		/// <summary>
		/// Rebuilt for every row, so once Render returns it holds the widths of the last row only.
		/// </summary>
		[HideInInspector] public float[]		itemWidths;
		
		private float tryParse;
		
		public WindowLayoutDataItemStruct(XMLNode contentNode, int[] indexList, WindowBase windowBase) {
			// The style is read before the type branch, so fixedWidth and guiStyleAlignment are
			// set for every kind of item.
			UseStyle(windowBase.AddText(ATTR_STYLE, indexList, false).text);
			
			if( contentNode.tagName.ToLower() == TAG_CONTENT ) {
				type=WindowLayoutDataType.Content;
				titleData=windowBase.AddText(ATTR_TITLE, indexList);
				id=titleData.text;
				
				if(contentNode.children.Length>0) {
					for(int i=0;i<contentNode.children.Length;i++) {
						// Each row's index path is this item's path plus the child position.
						// Because i counts every child, a skipped non-row child still shifts the
						// index of later rows.
						if( contentNode.children[i].tagName.ToLower() == TAG_ROW )	rows=ArrayExtensions.AddArrays(rows, new WindowLayoutDataRowStruct[]{new WindowLayoutDataRowStruct(contentNode.children[i], ArrayExtensions.AddArrays(indexList, new int[]{i}), windowBase)});
						else Debug.LogWarning(contentNode.children[i].tagName.ToLower()+" - ur not row?!");
					}
				}
				
			}else if( contentNode.tagName.ToLower() == TAG_LABEL ) {
				type=WindowLayoutDataType.Label;
				labelData=windowBase.AddText(ATTR_LABEL, indexList);
				// A label's id is its type followed by its text on one line.
				id=type+" - "+labelData.text.Replace("\n", " ");
				
			}else if( contentNode.tagName.ToLower() == TAG_IMAGE ) {
				type=WindowLayoutDataType.Image;
				
				String _imagePath=windowBase.AddText(ATTR_IMAGE_PATH, indexList, false).text;
				
				String _imageScale=windowBase.AddText(ATTR_IMAGE_SCALE, indexList, false).text;
				Single imageScale=1;
				// Scale stays 1 when the attribute is empty, unparsable, zero or negative.
				if(Single.TryParse(_imageScale, out tryParse) && tryParse>0) imageScale=tryParse;
				
				// Only the exact text "1" turns on multi-language image lookup.
				Boolean multiLang=windowBase.AddText(ATTR_MULTILANG, indexList, false).text=="1";
				
				imageData=new ImageRenderData(_imagePath, imageScale, multiLang);
				id=type+" - "+_imagePath+((multiLang==true)?" MultiLang":String.Empty);
			}
		}
		
		public virtual Rect Render(Rect rect, Boolean isRTL, Event @event) {
			return( Render(rect, isRTL, @event, null) );
		}
		/// <summary>
		/// Draws the item and returns the size it used. Content items lay out their rows and
		/// recurse into each row item, while image and label items delegate to their render data.
		/// </summary>
		public virtual Rect Render(Rect rect, Boolean isRTL, Event @event, WindowBase window) {
			GUILayoutOption[] layoutOptions=new GUILayoutOption[]{};
			
			GUIStyle labelStyle=new GUIStyle("label");
			// The label's vertical margins become padding and its margins are zeroed, so adjacent
			// items sit flush while keeping the same spacing.
			labelStyle.padding=new RectOffset(labelStyle.padding.left, labelStyle.padding.right, labelStyle.margin.top, labelStyle.margin.bottom);
			labelStyle.margin=new RectOffset(0,0,0,0);
			labelStyle.alignment=guiStyleAlignment;
			
			if(type==WindowLayoutDataType.Content) {
				// Cleared when any item returns an unmeasured size, which makes the whole content
				// report an empty rect.
				Boolean normalRows=true;
				cumulativeRect=new Rect(rect.x, rect.y, rect.width, 0);
				
				for(int i=0;i<rows.Length;i++) {
					GUILayout.BeginHorizontal(layoutOptions);
						Rect itemRect=new Rect(rect.x, rect.y, rect.width, rect.height);
						itemWidths=new float[rows[i].items.Length];
						int widthlessItems=0;
						float rectWidthOffset=rect.width;
						int j;
						// Items with a fixed width or a loaded image claim that width first, and
						// the rest are marked -1 to share what is left.
						for(j=0;j<rows[i].items.Length;j++) {
							if(rows[i].items[j].fixedWidth>0) {
								itemWidths[j]=rows[i].items[j].fixedWidth;
								rectWidthOffset-=itemWidths[j];
							}else if(rows[i].items[j].imageData!=null && rows[i].items[j].imageData.image) {
								itemWidths[j]=rows[i].items[j].imageData.imageSize.x;
								rectWidthOffset-=itemWidths[j];
							}else{
								itemWidths[j]=-1;
								widthlessItems++;
							}
						}
						// Example: with a row width of 300, one fixed item of 50, one image 100
						// wide and two other items, 150 remains and each of the two gets 75. No
						// division happens when no item is marked.
						for(j=0;j<itemWidths.Length;j++) {
							if(itemWidths[j]==-1) itemWidths[j]=rectWidthOffset/widthlessItems;
						}
						
						Rect renderResult=new Rect();
						Single maxH=0;
						// In right-to-left mode items are drawn last to first, so the first
						// declared item ends up on the right.
						if(isRTL) {
							for(j=rows[i].items.Length-1;j>=0;j--) {
								itemRect.width=itemWidths[j];
								renderResult=rows[i].items[j].Render(itemRect, isRTL, @event, window);
								maxH=Mathf.Max(maxH, renderResult.height);
								if(IsSizeValid(new Vector2(renderResult.width, renderResult.height)))	cumulativeRect.width=Mathf.Max(cumulativeRect.width, renderResult.width);
								else normalRows=false;
							}
						}else{
							for(j=0;j<rows[i].items.Length;j++)	{
								itemRect.width=itemWidths[j];
								renderResult=rows[i].items[j].Render(itemRect, isRTL, @event, window);
								maxH=Mathf.Max(maxH, renderResult.height);
								if(IsSizeValid(new Vector2(renderResult.width, renderResult.height)))	cumulativeRect.width=Mathf.Max(cumulativeRect.width, renderResult.width);
								else normalRows=false;
							}
						}
					GUILayout.EndHorizontal();
					// Rows stack vertically, so each row adds its tallest item's height.
					cumulativeRect.height+=maxH;
				}
				// An empty rect fails IsSizeValid in WindowLayout.Update, so the window is not
				// resized to a partly measured layout.
				return( (normalRows==true)?cumulativeRect:new Rect(0,0,0,0) );
			}else if(type==WindowLayoutDataType.Image) {
				// The style width is multiplied by kGlobals.skinSize here, while the row width
				// split above uses it unscaled.
				if(fixedWidth>0) layoutOptions=ArrayExtensions.AddArrays(layoutOptions, new GUILayoutOption[]{GUILayout.Width(fixedWidth*kGlobals.skinSize)});
				return( imageData.Render(labelStyle, layoutOptions, isRTL) );
			}else if(type==WindowLayoutDataType.Label) {
				Int32 width=0;
				// Without a style width, a label takes the full width it was given.
				if(fixedWidth>0) width=Mathf.FloorToInt(fixedWidth*kGlobals.skinSize);
				else width=Mathf.FloorToInt(rect.width);
				layoutOptions=ArrayExtensions.AddArrays(layoutOptions, new GUILayoutOption[]{GUILayout.Width(width)});
				return( labelData.Render(width, labelStyle, layoutOptions, isRTL, window) );
			}
			return( new Rect(0,0,0,0) );
			
		}
		
		/// <summary>
		/// Both (0,0) and (1,1) count as unmeasured sizes.
		/// </summary>
		protected virtual Boolean IsSizeValid(Vector2 textSize) {
			return(textSize!=Vector2.zero && textSize!=Vector2.one);
		}
		
		/// <summary>
		/// Parses "name:value" rules separated by semicolons; rules without exactly one colon are
		/// ignored. Example: "align: right middle; width: 120px" gives MiddleRight and a fixedWidth
		/// of 120.
		/// </summary>
		public virtual void UseStyle(String _style) {
			style=_style.ToLower();
			String[] styleRules=style.Split(";"[0]);
			foreach( String uaa in styleRules ) {
				String[] rule=uaa.Split(":"[0]);
				if(rule.Length==2) {
					String name=rule[0].Trim();
					String value=rule[1].Trim();
					if(name==STYLE_NAME_ALIGN) {
						// Left, right and center are checked in that order and default to the
						// upper row. A value with only "middle" or "lower" leaves the alignment
						// unchanged.
						if(value.Contains(STYLE_ALIGN_LEFT)) {
							guiStyleAlignment=TextAnchor.UpperLeft;
							if(value.Contains(STYLE_ALIGN_MIDDLE)) guiStyleAlignment=TextAnchor.MiddleLeft;
							else if(value.Contains(STYLE_ALIGN_LOWER)) guiStyleAlignment=TextAnchor.LowerLeft;
						}else if(value.Contains(STYLE_ALIGN_RIGHT)) {
							guiStyleAlignment=TextAnchor.UpperRight;
							if(value.Contains(STYLE_ALIGN_MIDDLE)) guiStyleAlignment=TextAnchor.MiddleRight;
							else if(value.Contains(STYLE_ALIGN_LOWER)) guiStyleAlignment=TextAnchor.LowerRight;
						}else if(value.Contains(STYLE_ALIGN_CENTER)) {
							guiStyleAlignment=TextAnchor.UpperCenter;
							if(value.Contains(STYLE_ALIGN_MIDDLE)) guiStyleAlignment=TextAnchor.MiddleCenter;
							else if(value.Contains(STYLE_ALIGN_LOWER)) guiStyleAlignment=TextAnchor.LowerCenter;
						}
					}else if(name==STYLE_NAME_WIDTH) {
						// Percentage widths are skipped, so fixedWidth keeps its earlier value.
						if(value.Contains(STYLE_NAME_WIDTH_PERCENT)) {
							continue;
						}else{
							// Both "120px" and "120" parse to 120; an unparsable value leaves
							// fixedWidth unchanged.
							String cleanedValue=value.Replace(STYLE_NAME_WIDTH_PX, String.Empty).Trim();
							if(Single.TryParse(cleanedValue, out tryParse))	fixedWidth=tryParse;
						}
					}
				}
			}
		}
}

[Serializable]
[RequireComponent(typeof(ImageLoader))]
public class WindowLayout : WindowBase {
		[NonSerialized]
		public static String version="1.0.8";
		
		/// <summary>
		/// One entry per child of the data node; only data[contentIndex] is drawn.
		/// </summary>
		public WindowLayoutDataItemStruct[] data								=new WindowLayoutDataItemStruct[]{};
		public Int32 contentIndex;
		public Boolean getImagesOnLoad											=true;

		/// <summary>
		/// Fetched in Awake from the ImageLoader that RequireComponent keeps on the same object.
		/// </summary>
		protected ImageLoader	imageLoader;
		/// <summary>
		/// Size returned by the last Content render; Update reads it to fit the window.
		/// </summary>
		protected Rect			usedContentRect;

		//apply settings 
		protected PendingWindowsLayoutSettingsStruct[]	pendingSettings											=new PendingWindowsLayoutSettingsStruct[]{};

		public override void Awake() {
			base.Awake();
			
			//get imageLoader 
			imageLoader = GetComponent(typeof(ImageLoader)) as ImageLoader;
		}
		
		public virtual void Start() {
		}
		
		public override void Update() {
			base.Update();
			// Images are refreshed every frame. The window is then sized to the last rendered
			// content: its width is at least minimumHeaderWidth minus the content offset, and its
			// height runs to the bottom of the used rect.
			UpdateImages();
			
			//resize window 
			if(IsSizeValid(new Vector2(usedContentRect.width, usedContentRect.height)))	ResizeToContentSize(Mathf.FloorToInt(Mathf.Max(minimumHeaderWidth-GetContentSizeOffset().x, usedContentRect.width)), Mathf.FloorToInt(usedContentRect.y+usedContentRect.height));
			
			//apply settings 
			UpdatePendingSettings();
		}
		
		protected override void LoadTextsFromXML() {
			// Discards any earlier items and rebuilds them from the child node at xmlChildIndex,
			// giving each item the index path {xmlChildIndex, i}.
			if(rootNode!=null && rootNode.children.Length>xmlChildIndex) {
				dataNode=rootNode.children[xmlChildIndex];
				if(dataNode!=null) {
					data=new WindowLayoutDataItemStruct[]{};
					for(int i=0;i<dataNode.children.Length;i++) {
						WindowLayoutDataItemStruct _data=new WindowLayoutDataItemStruct(dataNode.children[i], new Int32[]{xmlChildIndex, i}, this);
						data=ArrayExtensions.AddArrays(data, new WindowLayoutDataItemStruct[]{_data} );
					}
				}else 	DebugLog("LoadTextsFromXML - no data Node @"+xmlChildIndex);
			}else 		DebugLog("LoadTextsFromXML - no XML");
			
			//Load content images 
			if( getImagesOnLoad == true ) UpdateImages();
		}
		
		public virtual void UpdateImages() {
			for(int i=0;i<data.Length;i++) UpdateContentImage(data[i]);
		}
		/// <summary>
		/// Loads the image of this item when it has a path, then walks every row item recursively,
		/// so nested images are loaded too.
		/// </summary>
		public virtual void UpdateContentImage(WindowLayoutDataItemStruct contentNode) {
			if(contentNode.imageData!=null && contentNode.imageData.path!=String.Empty) contentNode.imageData.image=imageLoader.GetImage(contentNode.imageData.path, contentNode.imageData.multiLanguage);
			
			for(int i=0;i<contentNode.rows.Length;i++) {
				for(int j=0;j<contentNode.rows[i].items.Length;j++) {
					UpdateContentImage(contentNode.rows[i].items[j]);
				}
			}
		}
		
		/// <summary>
		/// Nothing is drawn when contentIndex is past the last item.
		/// </summary>
		public override void Content(Rect rect, Boolean isRTL, Event @event) {
			if( data.Length>contentIndex ) {
				GUILayoutOption[] glOptions=new GUILayoutOption[]{};
				
				// The window title follows the selected content item.
				title=data[contentIndex].titleData.GetText(0, null);
				rawTitle=data[contentIndex].titleData.GetRawText();
				
				// Kept so the next Update can resize the window to this size.
				usedContentRect=data[contentIndex].Render(rect, isRTL, @event, this);
			}
		}
		protected override void DebugLog(String debugLog) {
			Debug.Log("WindowLayout: "+debugLog);
		}
		
		/// <summary>
		/// Queued settings are applied only while the window is hidden or fading in. A visible,
		/// idle window is hidden first; once its alpha reaches 0 the settings are applied and it is
		/// shown again.
		/// </summary>
		public virtual void UpdatePendingSettings() {
			if(pendingSettings.Length>0) {
				if(fadingState==GUIFadingState.None && currentAlpha>0) {
					Hide(false, false);
					return;
				}
				if(currentAlpha==0) {
					ApplyPendingSettings();
					Show();
					return;
				}
				if(fadingState==GUIFadingState.FadingIn) {
					ApplyPendingSettings();
				}
			}
		}
		/// <summary>
		/// Applies the entries in queue order, so a later entry for the same field wins; the queue
		/// is then emptied.
		/// </summary>
		public virtual void ApplyPendingSettings() {
			for(Int32 i=0;i<pendingSettings.Length; i++) ApplyPendingSetting(pendingSettings[i]);
			pendingSettings=new PendingWindowsLayoutSettingsStruct[]{};
		}
		/// <summary>
		/// Each queued entry carries flags naming the one field it changes.
		/// </summary>
		public virtual void ApplyPendingSetting(PendingWindowsLayoutSettingsStruct pendingSetting) {
			if(pendingSetting.setContentIndex)		contentIndex=pendingSetting.contentIndex;
			if(pendingSetting.setHorizontalAlign)	horizontalAlign=pendingSetting.horizontalAlign;
			if(pendingSetting.setVerticalAlign)		verticalAlign=pendingSetting.verticalAlign;
		}
		
		/// <summary>
		/// Takes the index and an optional instant flag. A request for the current index is applied
		/// at once instead of triggering a hide and show.
		/// </summary>
		public virtual void SetContentIndex(params System.Object[] @params) {
			Int32 val=Convert.ToInt32(@params[0]);
			Boolean instant=false;
			if(@params.Length>1)	instant=Convert.ToBoolean(@params[1]);
			if(!enabled||instant||contentIndex==val) contentIndex=val;//set content index instantly if window is not yet created 
			else pendingSettings=ArrayExtensions.AddArrays(pendingSettings, new PendingWindowsLayoutSettingsStruct[]{new PendingWindowsLayoutSettingsStruct(val)});//else put it on wait and don't instantly set it 
		}
		
		public override void SetClosable(params System.Object[] @params)					{	closable=Convert.ToBoolean(@params[0]);	}
		
		public virtual void SetHorizontalAlign(params System.Object[] @params) {
			String val=Convert.ToString(@params[0]);
			Boolean instant=false;
			if(@params.Length>1)	instant=Convert.ToBoolean(@params[1]);
			// Applied at once when the window is disabled or instant is set, otherwise queued for
			// UpdatePendingSettings.
			if(!enabled || instant) horizontalAlign=ParseHorizontalAlign(val);
			else pendingSettings=ArrayExtensions.AddArrays(pendingSettings, new PendingWindowsLayoutSettingsStruct[]{new PendingWindowsLayoutSettingsStruct( ParseHorizontalAlign(val) )});
		}
		public virtual void SetVerticalAlign(params System.Object[] @params) {
			String val=Convert.ToString(@params[0]);
			Boolean instant=false;
			if(@params.Length>1)	instant=Convert.ToBoolean(@params[1]);
			if(!enabled || instant) verticalAlign=ParseVerticalAlign(val);
			else pendingSettings=ArrayExtensions.AddArrays(pendingSettings, new PendingWindowsLayoutSettingsStruct[]{new PendingWindowsLayoutSettingsStruct( ParseVerticalAlign(val) )});
		}
		
		/// <summary>
		/// Matching is case-sensitive; any unknown string yields the enum's default value.
		/// </summary>
		public virtual HorizontalAlign ParseHorizontalAlign(String align) {
			HorizontalAlign value=new HorizontalAlign();
			if(align=="Left") value=HorizontalAlign.Left;
			else if(align=="Right") value=HorizontalAlign.Right;
			else if(align=="Center") value=HorizontalAlign.Center;
			else if(align=="None") value=HorizontalAlign.None;
			return value;
		}
		public virtual VerticalAlign ParseVerticalAlign(String align) {
			VerticalAlign value=new VerticalAlign();
			if(align=="Top") value=VerticalAlign.Top;
			else if(align=="Bottom") value=VerticalAlign.Bottom;
			else if(align=="Center") value=VerticalAlign.Center;
			else if(align=="None") value=VerticalAlign.None;
			return value;
		}
		
		public override void Show() {
			ApplyPendingSettings();//in case of force show 
			base.Show();
		}
		
		public virtual void GetSpeech() {
			GetSpeech(null);
		}
		
		/// <summary>
		/// The textData argument is ignored; the whole current content is sent instead.
		/// </summary>
		public override void GetSpeech(TextRenderData textData) {
			String sTextToSpeech=GetAllText();
			k.textToSpeech.GetSpeechByType(sTextToSpeech, GetTextToSpeechType());
		}
		/// <summary>
		/// Joins the titles and labels of the direct row items of the current content, adding ". "
		/// after each label. Example: labels "Hi" and "Bye" give "Hi. Bye. ".
		/// </summary>
		public virtual String GetAllText() {
			String ret=String.Empty;
			if(contentIndex>-1 && contentIndex<data.Length) {
				for(Int32 i=0;i<data[contentIndex].rows.Length;i++) {//row
					if(data[contentIndex].rows[i]!=null) {
						for(Int32 j=0;j<data[contentIndex].rows[i].items.Length;j++) {//label only in rows
							if(data[contentIndex].rows[i].items[j]!=null) {
								if(data[contentIndex].rows[i].items[j].titleData!=null && data[contentIndex].rows[i].items[j].titleData.text!=String.Empty) {
									ret+=data[contentIndex].rows[i].items[j].titleData.text;
								}
								if(data[contentIndex].rows[i].items[j].labelData!=null && data[contentIndex].rows[i].items[j].labelData.text!=String.Empty) {
									ret+=data[contentIndex].rows[i].items[j].labelData.text;
									ret+=". ";
								}
							}
						}
					}
				}
			}
			// Line breaks become spaces so the result reads as one passage.
			ret=ret.Replace("\n", " ");
			return ret;
		}
		
		public override void Main() {
		}
}
