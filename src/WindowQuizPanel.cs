using System;
using UnityEngine;
using Boo.Lang;


/// <summary>
/// A window that can display a textual explanation and can be given a position to either side of it
/// with a little arrow graphic that can be pointed at anything in the world to explain what it is.
/// </summary>
[Serializable] public class WindowQuizPanel : kPanelWindow
{
	// the string of text to explain what it is being cued
	protected string explanation;

	// new recycled styles and rects
	protected UnityEngine.GUIStyle calcLabelStyle = new UnityEngine.GUIStyle();
	protected UnityEngine.GUIStyle submenuStyleLTR = new UnityEngine.GUIStyle();
	protected UnityEngine.GUIStyle submenuStyleRTL = new UnityEngine.GUIStyle();
	protected UnityEngine.GUIStyle submenuStyle = new UnityEngine.GUIStyle();
	protected UnityEngine.GUIStyle infoStyle = new UnityEngine.GUIStyle();
	protected bool arrowOnRight;
	protected UnityEngine.Rect arrowRect = new UnityEngine.Rect(0, 8, 6, 10);

	// whether the explanation text needs processing to fit the window (not set every frame)
	protected bool explanationUpdate;

	// the size of the displayed text
	protected UnityEngine.Vector2 labelSize = new UnityEngine.Vector2(0, 0);

	public override void Initialize()
	{
		base.Initialize();
		// Grows the manager's array by one and appends this window; each call adds another entry,
		// so calling Initialize twice registers the window twice.
		Array.Resize( ref kWindowManager.windows, kWindowManager.windows.Length+1 );
		kWindowManager.windows[kWindowManager.windows.Length-1] = this as kCustomWindow;
	}

	/// <summary>
	/// Sets the explanatory text displayed by the window.
	/// </summary>
	/// <param name="_explanation">explanation</param>
	public virtual void SetExplanation( string _explanation )
	{
		explanation = _explanation;
		explanationUpdate = true;
	}

	public virtual bool HasExplanation()
	{
		// Only the empty string counts as no explanation; a null explanation still reports true.
		return explanation != string.Empty;
	}
	
	/// <summary>
	/// Sets a flag for the window to display the arrow pointing to the right.
	/// </summary>
	/// <param name="_arrowOnRight">_arrow on right</param>
	public virtual void SetArrowOnRight( bool _arrowOnRight )
	{
		arrowOnRight = _arrowOnRight;
	}

	/// <summary>
	/// Content of the window as called by kWindowManager - the arrow and explanatory text.
	/// </summary>
	/// <param name="rect">rect</param>
	/// <param name="isRTL">is rt l</param>
	/// <param name="event">event</param>
	public override void Content( UnityEngine.Rect rect, bool isRTL, UnityEngine.Event @event )
	{
		calcLabelStyle = new UnityEngine.GUIStyle( "label" );

		if( kSkinManager.skin.skinLTR != null )
		{
			submenuStyleLTR = kSkinManager.skin.skinLTR.GetStyle("Panel Window Submenu Icon");
			// Only skinLTR is checked, yet the RTL style is read from skinRTL as well.
			submenuStyleRTL = kSkinManager.skin.skinRTL.GetStyle("Panel Window Submenu Icon");
			infoStyle.padding.left = Mathf.FloorToInt(8 * kGlobals.skinSize);
			infoStyle.padding.right = Mathf.FloorToInt(8 * kGlobals.skinSize);
		}
		else
		{
			Debug.Log("kSkinManager.skin.skinLTR is Nil");
		}

		// Arrow geometry is rebuilt every frame from the base 8/6/10 values so a skin size change
		// takes effect; at skinSize 2 the arrow is 12 wide, 20 tall, 16 down.
		arrowRect.y = 8 * kGlobals.skinSize;
		arrowRect.width = 6 * kGlobals.skinSize;
		arrowRect.height = 10 * kGlobals.skinSize;

		if( arrowOnRight )
		{
			// Pins the arrow against the right edge, so its x follows the window width each frame;
			// without this it would sit at the old width after a resize.
			arrowRect.x = ( rect.width - arrowRect.width );
			submenuStyle = submenuStyleLTR;
		}
		else
		{
			arrowRect.x = 0;
			submenuStyle = submenuStyleRTL;
		}

		// do this here because explanatory text might change size based on the styles
		if( explanationUpdate )
		{
			// The RTL reflow runs only once per new explanation, because it rewrites the
			// explanation field itself; running it again would reflow already converted text.
			if( k.data.IsRightToLeft() )
			{
				// Wraps to the usable width inside the padding: a 200 wide window with skinSize 1
				// gives 200 - 8 - 8 = 184.
				explanation = kConverter.TextToRTL( explanation, ( rect.width - infoStyle.padding.left - infoStyle.padding.right ), calcLabelStyle );
			}
			explanationUpdate = false;
		}

		GUI.Box( arrowRect, string.Empty, submenuStyle);

		GUILayout.BeginHorizontal( infoStyle, new GUILayoutOption[] { } );
		labelSize.x = rect.width;
		// Measures with the same padded width as the reflow, so the height matches the lines
		// actually drawn.
		labelSize.y = (float)calcLabelStyle.CalcHeight( new GUIContent( explanation ), (float)( rect.width - infoStyle.padding.left - infoStyle.padding.right ) );
		GUILayout.Label( explanation, new GUILayoutOption[] { } );
		GUILayout.EndHorizontal();

		// The extra 6 * skinSize leaves a margin under the text; the window is resized to fit its
		// content every time Content runs.
		ResizeToContentSize( Mathf.FloorToInt( labelSize.x ), Mathf.FloorToInt( labelSize.y + 6 * kGlobals.skinSize ) );
	}

	protected override void KeepOnScreen()
	{
		// override the usual method to avoid trying to move it
	}
	
	/// <summary>
	/// Called during the GameObject's Awake phase - resets the window's offsets.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		horizontalOffset = 0;
		verticalOffset = 0;
	}
	
	/// <summary>
	/// Called on the frame when a script is enabled just before any of the Update methods is called the first time.
	/// </summary>
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// Sets the position and arrow flag at the same time.
	/// </summary>
	/// <param name="newLeft">new left</param>
	/// <param name="newTop">new top</param>
	/// <param name="_arrowOnRight">_arrow on right</param>
	public virtual void SetPosition( int newLeft, int newTop, bool _arrowOnRight )
	{
		// The flag is set before positioning so the arrow side is already known when the window is
		// placed.
		arrowOnRight = _arrowOnRight;
		SetPosition( newLeft, newTop );
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Update()
	{
		base.Update();
	}
}
