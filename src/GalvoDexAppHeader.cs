/*
 * Slides a header RectTransform up out of view as a ScrollRect moves down and back as it moves up,
 * with header.anchoredPosition.y running from 0 (shown) to the header height (hidden). Awake
 * checks the references and records the height, and Start caches the viewport and the CanvasGroup.
 * Each frame, Update runs one branch in priority order: react to a content height change, step a
 * scroll-to-top, animate toward a snapped state, or track the scroll delta. ScrollToTop only sets
 * a flag that Update consumes. OnHeaderPress either resets through the app controller or starts
 * that scroll, and ResizeHeader changes the height limit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexAppHeader : MonoBehaviour
{
    public RectTransform	header;
    private CanvasGroup		_headerCanvas;
    public ScrollRect		scroll;
    private RectTransform	_scrollRect;
    
    /// <summary>
    /// Header height in pixels, which is the y at which the header is fully hidden; it is set in
    /// Awake and in ResizeHeader.
    /// </summary>
    private float   _headerUpperConstrain;
    private float	HeaderLowerConstrain;

    private bool    _scrollToTopRunning;

    private float	_lastScrollHeight;
    private int		_lastScrollChildCount;

    private float	_lastScrollPosition;
    private float	_lastContentHeight;

    private bool	_mUpdateLock;

    private bool	_mForceHeader;

    /// <summary>
    /// Pixels moved per frame in snap animations, equal to 0.1% of content height, so content 2000
    /// tall gives 2 per frame.
    /// </summary>
    private float   _autoSpeed = 10f;

    private HeaderRequiredState _requiredState = HeaderRequiredState.None;
    
    public virtual void Awake()
    {
        // Missing references lock Start and Update, so Update only logs an error each frame.
        if (header == null || scroll == null)
            _mUpdateLock = true;
        else
            _headerUpperConstrain = header.sizeDelta.y;
    }

    public virtual void Start()
    {
        if (_mUpdateLock)
            return;

        _lastScrollHeight = scroll.GetComponent<RectTransform>().rect.height;
        _lastScrollChildCount = scroll.GetComponent<ScrollRect>().content.childCount;
        
        _scrollRect = scroll.GetComponent<RectTransform>();

        _headerCanvas = header.GetComponent<CanvasGroup>();

        _autoSpeed = _lastContentHeight * 0.001f;
    }

    private Vector3 tempPos;
    private Vector2 anchoredPosition;
    public virtual void Update()
    {
        if (_mUpdateLock)
        {
            Debug.LogError("Missing scroll or header");
            return;
        }

        // Zero counts as not yet read, so the first frame takes the current position instead of
        // computing a jump from 0.
        if (_lastScrollPosition == 0)
            _lastScrollPosition = scroll.verticalNormalizedPosition;

        if (Math.Abs(scroll.verticalNormalizedPosition-1) < 0.01f)
            _headerCanvas.alpha = 1;

        // A content height change only refreshes the speed and the baseline in that frame;
        // resetting the baseline keeps a relayout from being read as a scroll.
        if (Math.Abs(_lastContentHeight - scroll.content.rect.height) > 0.01f)
        {
            _lastContentHeight = scroll.content.rect.height;
            _autoSpeed = _lastContentHeight*0.001f;
            _lastScrollPosition = scroll.verticalNormalizedPosition;
        }
        else if (_scrollToTopRunning)
        {
            // Adds 0.2 per frame, so from the bottom (0) it takes five frames; it then snaps to
            // exactly 1 and shows the header.
            if (scroll.verticalNormalizedPosition < 0.999f)
                scroll.verticalNormalizedPosition += 0.2f;
            else
            {
                _scrollToTopRunning = false;

                scroll.verticalNormalizedPosition = 1;
                header.anchoredPosition = new Vector2(header.anchoredPosition.x, 0);
            }
        }
        else if (_requiredState != HeaderRequiredState.None)
        {
            // Zeroing vertical velocity stops inertia from moving the content while the header
            // animates.
            tempPos = scroll.velocity;
            tempPos.y = 0;
            scroll.velocity = tempPos;
            anchoredPosition = header.anchoredPosition;
            switch (_requiredState)
            {
                case HeaderRequiredState.Visible:

                    // Visible lowers y by _autoSpeed each frame; when the next step would reach
                    // HeaderLowerConstrain, it snaps to 0 and clears the request.
                    if (anchoredPosition.y > HeaderLowerConstrain)
                    {
                        if (anchoredPosition.y - _autoSpeed > HeaderLowerConstrain)
                        {
                            anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y - _autoSpeed);
                            header.anchoredPosition = anchoredPosition;
                        }
                        else
                        {
                            anchoredPosition = new Vector2(anchoredPosition.x, 0);
                            header.anchoredPosition = anchoredPosition;
                            _requiredState = HeaderRequiredState.None;
                        }
                    }
                    else
                        _requiredState = HeaderRequiredState.None;
                    break;
                case HeaderRequiredState.Hidden:
                    // Hiding proceeds only once scrolled past the header's height: a header 100
                    // tall with content 2000 tall needs a position below 0.95, otherwise the
                    // request is dropped.
                    if (scroll.verticalNormalizedPosition < (1-header.sizeDelta.y/_lastContentHeight))
                    {
                        if (anchoredPosition.y < _headerUpperConstrain)
                        {
                            if (anchoredPosition.y + _autoSpeed >= _headerUpperConstrain)
                            {
                                anchoredPosition = new Vector2(anchoredPosition.x, header.sizeDelta.y);
                                _requiredState = HeaderRequiredState.None;
                            }                                
                            else
                                anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y + _autoSpeed);						
                            header.anchoredPosition = anchoredPosition;
                        }
                        else
                            _requiredState = HeaderRequiredState.None;
                    }
                    else
                        _requiredState = HeaderRequiredState.None;
                    break;
                default:
                    _requiredState = HeaderRequiredState.None;
                    break;
            }
        }
        else
        {
            // Re-tests whether the content fits whenever the viewport height or child count
            // changed, and on every frame while the header is not forced.
            if (Math.Abs(_scrollRect.rect.height-_lastScrollHeight) > 0.01f || _lastScrollChildCount != scroll.content.childCount || _mForceHeader == false)
            {
                _lastScrollHeight = _scrollRect.rect.height;
                _mForceHeader = IsEnoughContentForScroll()==false;
            }

            // A header left between 0 and its height while not dragged finishes hiding if it is
            // past half its height, otherwise it finishes showing; height 100 and y 60 chooses
            // Hidden.
            if (Math.Abs(header.anchoredPosition.y) > 0.01f &&
                Math.Abs(header.anchoredPosition.y - header.sizeDelta.y) > 0.01f &&
                !(app.scroll.IsDragging() || app.scroll.IsPotentialDragging()))
            {
                if (header.anchoredPosition.y > header.sizeDelta.y/2)
                    _requiredState = HeaderRequiredState.Hidden;
                else
                    _requiredState = HeaderRequiredState.Visible;
            }
            else
            {
                _requiredState = HeaderRequiredState.None;

                // Content no taller than the viewport cannot scroll, so the header stays fully
                // shown.
                if (_mForceHeader)
                {
                    header.anchoredPosition = new Vector2(header.anchoredPosition.x, 0);
                }
                else
                {
                    if (Mathf.Approximately(_lastScrollPosition, scroll.verticalNormalizedPosition))
                        return;

                    float differenceValues = 0;
                    anchoredPosition = header.anchoredPosition;

                    // Converts the change in normalized position into pixels of content: content
                    // 2000 tall going from 0.50 to 0.48 gives 40.
                    if (_lastScrollPosition > scroll.verticalNormalizedPosition)
                        differenceValues = scroll.content.sizeDelta.y * (_lastScrollPosition - scroll.verticalNormalizedPosition);
                    else
                        differenceValues = scroll.content.sizeDelta.y * (scroll.verticalNormalizedPosition - _lastScrollPosition);

                    // Moving down raises y, which hides the header, and moving up lowers it, which
                    // shows it; a step that would pass a limit snaps to that limit instead.
                    if (!(_lastScrollPosition > scroll.verticalNormalizedPosition &&
                            header.anchoredPosition.y + differenceValues >= _headerUpperConstrain) &&
                        !(_lastScrollPosition < scroll.verticalNormalizedPosition &&
                            header.anchoredPosition.y - differenceValues <= HeaderLowerConstrain))
                    {
                        if (_lastScrollPosition > scroll.verticalNormalizedPosition)
                            anchoredPosition.y += differenceValues;
                        else if (_lastScrollPosition < scroll.verticalNormalizedPosition)
                            anchoredPosition.y -= differenceValues;
                    }
                    else
                    {
                            if (_lastScrollPosition > scroll.verticalNormalizedPosition)
                                anchoredPosition.y = header.sizeDelta.y;
                            else if (_lastScrollPosition < scroll.verticalNormalizedPosition)
                                anchoredPosition.y = 0;
                    }
                    header.anchoredPosition = anchoredPosition;
                    _lastScrollPosition = scroll.verticalNormalizedPosition;
                }
                _lastScrollPosition = scroll.verticalNormalizedPosition;
            }
        }
    }

    /// <summary>
    /// True when the content is taller than the viewport, so scrolling is possible.
    /// </summary>
    private bool IsEnoughContentForScroll()
    {
        return _scrollRect.rect.height < scroll.content.rect.height;
    }

    /// <summary>
    /// Only sets the flag; Update steps it in frames where the content height is unchanged.
    /// </summary>
    public virtual void ScrollToTop()
    {
        if (_scrollToTopRunning == false)
            _scrollToTopRunning = true;
    }

    /// <summary>
    /// Sets the header height and the hidden limit, then waits until the end of the frame before
    /// fitting each child Text through m3DStatic.FitTextToRectWithSize.
    /// </summary>
    public virtual System.Collections.IEnumerator ResizeHeader(float size)
    {
        tempPos = header.sizeDelta;
        tempPos.y = size;
        header.sizeDelta = tempPos;

        _headerUpperConstrain = size;

        app.views.SetScrollBasedOnHeader();

        yield return new WaitForEndOfFrame();
        Text[] texts = header.GetComponentsInChildren<Text>();
		foreach(Text t in texts)
		{
			m3DStatic.FitTextToRectWithSize(t.text,t);
		}
    }

    public virtual void OnHeaderPress()
    {
        // At the top, or with a negative content sizeDelta, a press calls app.controller.ResetAll
        // unless offline mode is on; every other case scrolls to the top.
        if (Mathf.Approximately(scroll.verticalNormalizedPosition, 1.0f) || scroll.content.GetComponent<RectTransform>().sizeDelta.y < 0)
        {
            if (app.offline.IsOfflineModeActivated() == false)
            {
                app.controller.ResetAll();
                return;
            }
        }
        ScrollToTop();
    }
}
