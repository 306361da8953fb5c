/*
 * Shows and hides a loading panel made of a background image, a spinner circle and an error
 * object. In autoMode, Update polls app.manager.IsLoading() to fade the panel in or out through a
 * GalvoDexAppAnimation. While loading, it runs a timer that decides between hiding everything,
 * showing the circle, entering offline mode once, or showing the error. Each fade sets animating
 * until TransitionFinishedCallback clears it, and requests that arrive meanwhile are queued in
 * requiredState and replayed by Update once idle. forceBackground stops requests to hide the
 * background until the manager stops loading.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable()]
public class GalvoDexAppLoading : MonoBehaviour
{
    public bool autoMode;
    /// <summary>
    /// loadingTimeTreshold and netCheckingTime are deadlines compared against timer. ResetLoading
    /// restores them from the Modifier fields, and OnRestartLoading moves them past the current
    /// timer.
    /// </summary>
    public float loadingTimeTreshold = 180;
    public float loadingTimeTresholdModifier = 180;
    public float netCheckingTime = 10;
    public float netCheckingTimeModifier = 10;
    public float circleTime = 0.2f;

    public GameObject loadingPanel;
    private bool backgroundActive = true;
    public GameObject loadingCircle;
    public GameObject loadingError;
    private Image background;
    private CanvasGroup backgroundCanvasGroup;
    private float timer = 0f;
    private GalvoDexAppAnimation appAnimation;
    private Color tempColor;
    private bool loading;
    /// <summary>
    /// Stays true until the first fade-out, and while true the circleTime window does not switch
    /// the circle and error off.
    /// </summary>
    private bool firstLoad = true;
    private bool animating = false;
    private LoadingScreenState requiredState = LoadingScreenState.None;
    /// <summary>
    /// Set by SetBackgroundImmediate so that the next ResetLoading skips SetBackground(true) once
    /// and keeps the state just applied.
    /// </summary>
    private bool forceBackgroundOnNextReset = false;
    private bool forceBackground = false;

    [Space(10)]
    private bool offlineModeInitialized = false;
    private bool loadTimeReduced = false;

    public virtual void ForceBackgrounUntilAllLoadingFinished()
    {
        forceBackground = true;
    }

    public virtual void SetBackground(bool b)
    {
        // Equivalent to b || !forceBackground, so showing is always accepted and hiding only when
        // not forced. Components are fetched lazily in case this runs before Awake.
        if (b || (!b && !forceBackground))
        {
            if (!background || !backgroundCanvasGroup)
            {
                background = loadingPanel.GetComponent<Image>();
                backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup>();
            }
            // Only the flag changes here; Update applies the alpha and raycast blocking each frame
            // in autoMode.
            backgroundActive = b;
        }
    }
    /// <summary>
    /// Applies alpha and raycast blocking at once and returns an empty enumerator, so it can be
    /// started as a coroutine but finishes without yielding.
    /// </summary>
    public virtual IEnumerator SetBackgroundImmediate(bool b)
    {
        if (!background || !backgroundCanvasGroup)
        {
            background = loadingPanel.GetComponent<Image>();
            backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup>();
        }

        if (b || (!b && !forceBackground))
        {
            backgroundActive = b;
            tempColor = background.color;
            if (backgroundActive)
            {
                tempColor.a = 1;
                backgroundCanvasGroup.blocksRaycasts = true;
            }
            else
            {
                tempColor.a = 0;
                backgroundCanvasGroup.blocksRaycasts = false;
            }
            background.color = tempColor;
            forceBackgroundOnNextReset = true;
        }

        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
    public virtual bool GetBackground()
    {
        return backgroundActive;
    }

    public virtual void Awake()
    {
        background = loadingPanel.GetComponent<Image>();
        backgroundCanvasGroup = loadingPanel.GetComponent<CanvasGroup>();
        // Child object hosting the animation component that performs the panel fades.
        GameObject g = new GameObject("LOADING_ANIM");
        // Requires a scene object named galvoDexFreeViewCanvas; without it, Find returns null and
        // Awake throws.
        g.transform.SetParent(GameObject.Find("galvoDexFreeViewCanvas").transform, false);
        appAnimation = g.AddComponent(typeof(GalvoDexAppAnimation)) as GalvoDexAppAnimation;
        // A panel already visible at startup is shown fully opaque and soft-reset, without a
        // fade-in.
        if (loadingPanel.activeInHierarchy)
        {
            loadingPanel.GetComponent<CanvasGroup>().alpha = 1;
            ResetLoading(true);
        }
    }



    public virtual void Update()
    {
        if (autoMode)
        {
            //itt van az automata kapcsolás kezelése. A beépített splashScreen LoadingPanel-t mindig bekapcsolja, kikapcsolja
            if (app.manager.IsLoading() && !loading) LoadingPanelIn();
            else if (!app.manager.IsLoading() && loading) LoadingPanelOut();
            tempColor = background.color;
            if (backgroundActive)
            {
                tempColor.a = 1;
                backgroundCanvasGroup.blocksRaycasts = true;
            }
            else
            {
                tempColor.a = 0;
                backgroundCanvasGroup.blocksRaycasts = false;
            }
            background.color = tempColor;
            // If the panel was deactivated while not loading in the manager, loading is cleared so
            // the next load can fade in again.
            if (!app.manager.IsLoading() && loading && !loadingPanel.activeInHierarchy)
            {
                loading = false;
            }
        }

        if (loading)
        {
            timer += Time.deltaTime;
            // For the first circleTime seconds after a reset, the circle and error are hidden,
            // except on the first load.
            if (timer < circleTime)
            {
                if (!firstLoad)
                {
                    loadingCircle.SetActive(false);
                    loadingError.SetActive(false);
                }

            }
            else
            {

                //Utána. ha nincs net, akkor automatikusan belepunk az offlineModeba, ha be van kapcsolva és van letoltott tartalom.
                //ha nincs van net, de nincs kapcsolva az offline mod, akkor 0 a naygvilag es error
                if (timer>netCheckingTime && (!app.server.internet.online && app.offline.GetHasOfflineDownloads() && !offlineModeInitialized && app.offline.offlineModeEnabled))
                {
                    Debug.Log("Offline mód aktiválva");
                    offlineModeInitialized = true;
                    app.offline.LoadOfflineMainPage();
                }
                //ha nincs lehetőség belepni az offlineModeba, letoltott tartalmak, de nem aktiv,akkor offline modoszeruen error. NE mutass a töltés nulla forgást

                else if (!offlineModeInitialized)
                {
                    if (timer > netCheckingTime && !app.server.internet.online)
                    {
                        loadingCircle.SetActive(false);
                        loadingError.SetActive(true);
                    }


                    //ugyanaz megy mindenhova. ha kapcsolat es ok, de tul sokaig tart a betöltés akkor hibát dob.
                    else if (timer > loadingTimeTreshold && app.server.internet.online && app.manager.imageLoadedCount < app.manager.numberOfTilesPerPage / 2)
                    {
                        loadingCircle.SetActive(false);
                        tempColor = background.color;
                        tempColor.a = 1;
                        background.color = tempColor;
                        loadingError.SetActive(true);
                    }
                    //Sima
                    else if (timer > circleTime)
                    {
                        loadingCircle.SetActive(true);
                        loadingError.SetActive(false);
                    }
                }
            }

        }
        // Replays a fade request that arrived while another fade was running.
        if (!loading && !animating && requiredState != LoadingScreenState.None)
        {
            if (requiredState == LoadingScreenState.In)
                LoadingPanelIn();
            else
                LoadingPanelOut();
            requiredState = LoadingScreenState.None;
        }
        if (forceBackground && !app.manager.IsLoading())
            forceBackground = false;
    }

    public virtual void ResetLoading(bool softReset)
    {
        // A hard reset sets alpha to 0 so the fade-in starts from transparent. A soft reset keeps
        // the current alpha.
        if (!softReset)
            loadingPanel.GetComponent<CanvasGroup>().alpha = 0;
        timer = 0f;
        loadingTimeTreshold = loadingTimeTresholdModifier;
        netCheckingTime = netCheckingTimeModifier;
        if (!forceBackgroundOnNextReset)
        {
            SetBackground(true);
            loadingPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            forceBackgroundOnNextReset = false;
        }
        loadingCircle.SetActive(false);
        loadingError.SetActive(false);
        loading = true;
        animating = false;
        loadingPanel.SetActive(true);

        
    }

    private void LoadingPanelIn()
    {
        LoadingPanelIn(0.1f);
    }
    private void LoadingPanelIn(float time)
    {
        // A fade request made while another fade is running is queued. A request made while
        // already loading and not animating does nothing.
        if (!loading && !animating)
        {
            ResetLoading(false);
            animating = true;
            loading = true;
            appAnimation.Fade(loadingPanel, time, 1);
        }
        else if (animating)
        {
            requiredState = LoadingScreenState.In;
        }
    }
   
    private void LoadingPanelOut()
    {
        LoadingPanelOut(0.1f);
    }
    private void LoadingPanelOut(float time)
    {
        // Fade-out is refused while the manager is still loading, and such a call is not queued.
        if (!app.manager.IsLoading())
        {
            if (loading && !animating)
            {
                animating = true;
                loading = false;
                firstLoad = false;
                appAnimation.Fade(loadingPanel, time, 0);
            }
            else if (animating)
            {
                requiredState = LoadingScreenState.Out;
            }
        }
        else
        {
            RenderSharp.Debug.Log("Még töltünk");

        }
    }

    public virtual void OnRestartLoading()
    {
        // Deadlines restart from now. For example, with timer 200 and modifiers 10 and 180, the
        // network check moves to 210 and the timeout to 380.
        netCheckingTime = timer + netCheckingTimeModifier;
        loadingTimeTreshold = timer + loadingTimeTresholdModifier;
        loadingCircle.SetActive(true);
        tempColor = background.color;
        tempColor.a = 1f;
        background.color = tempColor;
        loadingError.SetActive(false);
        app.manager.RestartLoading();
    }

    public virtual void TransitionFinishedCallback(GameObject go)
    {
        // Only the loading panel's own transition ends the animating state.
        if (go == loadingPanel.gameObject)
            animating = false;
    }

    /// <summary>
    /// Enables or disables the More button and swaps its label and spinner. Any failure in the
    /// child lookups is logged rather than thrown.
    /// </summary>
    public virtual void LoadMore(bool isLoading)
    {
        if (app.controller.moreButton)
        {
            try
            {
                m3DStatic.FindObject(app.controller.moreButton, "More").GetComponent<Button>().interactable = !isLoading;
                m3DStatic.FindObject(app.controller.moreButton,"load_more_big").SetActive(!isLoading);
                m3DStatic.FindObject(app.controller.moreButton, "LoadingCircle").SetActive(isLoading);
                
            }

            catch(Exception e)
            {
                RenderSharp.Debug.LogError(e);
            }
        }
    }
    /// <summary>
    /// Lets callers wait until the current fade has finished, polling every 0.1 seconds.
    /// </summary>
    public virtual IEnumerator WaitForLoadingPanel()
    {
        while (animating)
            yield return new WaitForSeconds(0.1f);
    }
}
