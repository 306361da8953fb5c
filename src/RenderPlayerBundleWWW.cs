/*
 * Loads one asset bundle over the network as a component attached to the shared render player,
 * optionally instantiating its GameObject and recording per-phase timings. LoadRenderPlayerBundle
 * picks a path: a plain download, a cached download keyed by a stored offline version and CRC, or
 * a version text fetch followed by a versioned download that falls back to a plain download when
 * no version text is found. Each path stores its request in the download field, waits through
 * DoYieldTimeCounted and finishes in EndLoading, the only place loadFailed is cleared. The
 * resulting flags decide whether the bundle joins the offline set and are reported by ResultLog.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class RenderPlayerBundleWWW : MonoBehaviour
{
    public string bundleID;
    public bool mainBundle;
    public string bundleUrl;
    public bool loadFailed;
    public bool cacheLoadFailed;
    public bool foundVersionTxT;
    public AssetBundle assetBundle;
    public WWW www;
    public GameObject bundleInstance;
    public RenderPlayerBundleVersionData bundleInfo;
    private DownloadStruct download;
    [Space(10)]
    public float versionloadingTime;
    public float loadingTime;
    public float instantiateTime;
    public float fullLoadingTime;

    public RenderPlayerBundleWWW()
    {
        // Starting as true means any path that never reaches a successful Instantiate in
        // EndLoading, such as offline mode without a stored entry or a download error, is reported
        // as failed.
        this.loadFailed = true;
    }

    /// <summary>
    /// Each call adds a separate component to the render player's game object, so one instance
    /// tracks one bundle; the URL is passed through kConverter.SpecialCharactersToASCII before
    /// being stored.
    /// </summary>
    public static RenderPlayerBundleWWW GetWWW(string bundleID, string bundleUrl)
    {
        RenderPlayerBundleWWW renderPlayerBundleWWW = 
            RenderPlayer.renderPlayer.gameObject.AddComponent<RenderPlayerBundleWWW>();
        return renderPlayerBundleWWW.Init(bundleID, kConverter.SpecialCharactersToASCII(bundleUrl));
    }

    /// <summary>
    /// Returns this so GetWWW can create and configure the component in one expression.
    /// </summary>
    public virtual RenderPlayerBundleWWW Init(string bundleID, string bundleUrl)
    {
        this.bundleID = bundleID;
        this.bundleUrl = bundleUrl;
        return this;
    }

    public virtual DownloadStruct GetDownload()
    {
        return download;
    }

    public virtual void SetDownload(DownloadStruct _download)
    {
        download = _download;
    }

    /// <summary>
    /// Requests the URL with the session postfix and no version or CRC, then waits and finishes
    /// through the same two steps as the versioned paths.
    /// </summary>
    public virtual IEnumerator Load(bool createInstance)
    {
        download = RenderPlayer.downloadManager.CreateDownload(
            RuntimeServices.op_Addition(bundleUrl, RenderPlayer.renderPlayer.GetUrlSessionPostFix())
        );
        yield return StartCoroutine(DoYieldTimeCounted(this.download));
        yield return StartCoroutine(EndLoading(this.download, createInstance));
    }

    public virtual IEnumerator LoadBundleVersion()
    {
        // For a bundleUrl of "bundles/car" this requests "bundles/car.txt" followed by the session
        // postfix.
        download = RenderPlayer.downloadManager.CreateDownload(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(bundleUrl, ".txt"),
                RenderPlayer.renderPlayer.GetUrlSessionPostFix()
            )
        );
        yield return StartCoroutine(DoVersionTxtYieldTimeCounted(this.download));
        if (string.IsNullOrEmpty(download.error))
        {
            bundleInfo = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData(download.text);
            // foundVersionTxT is only set to true here, so it stays true once any version text has
            // parsed.
            if (!RuntimeServices.EqualityOperator(bundleInfo, null))
            {
                foundVersionTxT = true;
            }
        }
        else
        {
            RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(download.error);
        }
    }

    public virtual IEnumerator LoadFromCacheOrDownload(int bundleVersion, uint bundleCRC, bool createInstance)
    {
        download = RenderPlayer.downloadManager.CreateDownload(
            RuntimeServices.op_Addition(bundleUrl, RenderPlayer.renderPlayer.GetUrlSessionPostFix()),
            bundleVersion,
            (int)Convert.ToInt64(bundleCRC)
        );
        yield return StartCoroutine(DoYieldTimeCounted(this.download));
        yield return StartCoroutine(EndLoading(this.download, createInstance));
    }

    public virtual IEnumerator LoadFromCacheOrDownload(bool createInstance)
    {
        yield return StartCoroutine(LoadBundleVersion());
        if (foundVersionTxT)
        {
            RenderPlayerOfflineBundleStruct bundleData = 
                RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(bundleID);
            // A versioned download runs when no offline entry exists, or when the stored entry has
            // version info that IsBadBundleVersion does not reject against the freshly parsed
            // info; a stored entry with null info or a rejected version loads nothing, leaving
            // loadFailed true.
            if (
                bundleData == null
                || (bundleData != null
                    && !RuntimeServices.EqualityOperator(bundleData.bundleInfo, null)
                    && !RenderPlayerBundleVersionData.IsBadBundleVersion(bundleData.bundleInfo, bundleInfo))
            )
            {
                download = RenderPlayer.downloadManager.CreateDownload(
                    RuntimeServices.op_Addition(bundleUrl, RenderPlayer.renderPlayer.GetUrlSessionPostFix()),
                    bundleInfo.version,
                    (int)Convert.ToInt64(bundleInfo.crc)
                );
                yield return StartCoroutine(DoYieldTimeCounted(this.download));
                yield return StartCoroutine(EndLoading(this.download, createInstance));
            }
        }
        else
        {
            // Marks the fallback so LoadRenderPlayerBundle does not add this unversioned download
            // to the offline set.
            cacheLoadFailed = true;
            yield return StartCoroutine(Load(createInstance));
        }
    }

    /// <summary>
    /// Loads and instantiates the bundle by the path the render player's modes select, then
    /// registers this component with AddBundleWWW whether or not the load succeeded.
    /// </summary>
    public virtual IEnumerator LoadRenderPlayerBundle(bool mainBundle)
    {
        RenderPlayerOfflineBundleStruct rpobs = null;
        // realtimeSinceStartup is unaffected by time scale, so fullLoadingTime covers the whole
        // method including every awaited coroutine.
        var startTime = Time.realtimeSinceStartup;
        this.mainBundle = mainBundle;

        if (RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading())
        {
            yield return StartCoroutine(Load(true));
        }
        else if (RenderPlayer.renderPlayer.GetOfflineModeOn())
        {
            rpobs = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(bundleID);
            // In offline mode with no stored entry for this bundle nothing is requested and
            // loadFailed stays true.
            if (rpobs != null)
            {
                yield return StartCoroutine(
                    LoadFromCacheOrDownload(rpobs.bundleInfo.version, rpobs.bundleInfo.crc, true)
                );
            }
        }
        else
        {
            yield return StartCoroutine(LoadFromCacheOrDownload(true));
        }

        // Only a successful online load that took the version text path without falling back is
        // recorded offline, together with the current 3D main and sub category.
        if (
            !loadFailed
            && !RuntimeServices.EqualityOperator(bundleInfo, null)
            && foundVersionTxT
            && !cacheLoadFailed
            && !RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading()
            && !RenderPlayer.renderPlayer.GetOfflineModeOn()
        )
        {
            RenderPlayer.offlineBundleManager.AddToOfflineSet(
                RenderPlayer.renderPlayer.GetCurrent3DMainCategory(),
                RenderPlayer.renderPlayer.GetCurrent3DSubCategory(),
                bundleID,
                bundleInfo,
                mainBundle
            );
        }

        RenderPlayer.renderPlayer.AddBundleWWW(this);
        fullLoadingTime = Time.realtimeSinceStartup - startTime;
    }

    /// <summary>
    /// Times are rounded to two decimals, e.g. 1.23456 becomes Mathf.Round(123.456) / 100 = 1.23;
    /// version and CRC print as Unavailable when no version info was parsed.
    /// </summary>
    public virtual string ResultLog()
    {
        return RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                RuntimeServices.op_Addition(
                                    RuntimeServices.op_Addition(
                                        RuntimeServices.op_Addition(
                                            RuntimeServices.op_Addition(
                                                RuntimeServices.op_Addition(
                                                    RuntimeServices.op_Addition(
                                                        RuntimeServices.op_Addition(
                                                            RuntimeServices.op_Addition(
                                                                RuntimeServices.op_Addition(
                                                                    RuntimeServices.op_Addition(
                                                                        RuntimeServices.op_Addition(
                                                                            RuntimeServices.op_Addition(
                                                                                "BundleLoadResult:",
                                                                                bundleUrl
                                                                            ),
                                                                            RenderPlayer.renderPlayer.GetUrlSessionPostFix()
                                                                        ),
                                                                        "\nLoadFailed: "
                                                                    ),
                                                                    loadFailed
                                                                ),
                                                                "  CacheLoadFailed: "
                                                            ),
                                                            cacheLoadFailed
                                                        ),
                                                        "  FoundVersionTxT: "
                                                    ),
                                                    foundVersionTxT
                                                ),
                                                "  BundleVersion: "
                                            ),
                                            RuntimeServices.EqualityOperator(bundleInfo, null)
                                                ? "Unavailable"
                                                : (object)bundleInfo.version
                                        ),
                                        "  BundleCRC: "
                                    ),
                                    RuntimeServices.EqualityOperator(bundleInfo, null)
                                        ? "Unavailable"
                                        : (object)bundleInfo.crc
                                ),
                                "\nVersionloadingTime: "
                            ),
                            Mathf.Round(versionloadingTime * 100) / 100
                        ),
                        "  LoadingTime: "
                    ),
                    Mathf.Round(loadingTime * 100) / 100
                ),
                "  InstantiateTime: "
            ),
            Mathf.Round(instantiateTime * 100) / 100
        ),
            "  FullLoadingTime: "),
            Mathf.Round(fullLoadingTime * 100) / 100);
    }

/// <summary>
/// Takes the bundle from a finished download and, when createInstance is true, loads the asset
/// named bundleID asynchronously and instantiates it; instantiateTime covers both the load wait and
/// Instantiate.
/// </summary>
private IEnumerator EndLoading(DownloadStruct download, bool createInstance)
{
    if (!RuntimeServices.EqualityOperator(download, null) && string.IsNullOrEmpty(download.error))
    {
        float startTime = Time.realtimeSinceStartup;

        assetBundle = download.assetBundle;
        if (createInstance)
        {
            AssetBundleRequest request = null;
            if (assetBundle != null)
            {
                try
                {
                    // If LoadAsync throws, or assetBundle is null, request stays null and the
                    // Instantiate below throws, which the second catch records as errorUnknown.
                    request = assetBundle.LoadAsync(bundleID, typeof(GameObject));
                }
                catch (Exception)
                {
                }
            }

            // The main bundle's progress display receives the request, which may be null.
            if (mainBundle)
                RenderPlayer.loadingProgress.Start3DInitialisingPhase(request);

            if (assetBundle != null)
                yield return request;

            try
            {
                bundleInstance = UnityEngine.Object.Instantiate(request.asset) as GameObject;
                loadFailed = false;
            }
            catch (Exception ex)
            {
                RenderPlayer.renderPlayer.SetBundleLoadFailedErrorId(ex.ToString(), "errorUnknown");
            }
        }

        instantiateTime = Time.realtimeSinceStartup - startTime;

        // Also true when createInstance is false, because only a successful Instantiate clears
        // loadFailed, so the bundle is dropped from the offline set in that case too.
        if (loadFailed)
            RenderPlayer.offlineBundleManager.RemoveFromOfflineSet(bundleID, false);
    }
    else
    {
        RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(download.error);
    }
    yield break;
}

/// <summary>
/// Starts the bundle loading progress phase for the main bundle and stores the full wait in
/// loadingTime, overwriting the value from any earlier call.
/// </summary>
private IEnumerator DoYieldTimeCounted(DownloadStruct download)
{
    float startTime = Time.realtimeSinceStartup;
    if (mainBundle)
        RenderPlayer.loadingProgress.StartBundleLoadingPhase(download);
    yield return StartCoroutine(download.WaitForDownload());
    loadingTime = Time.realtimeSinceStartup - startTime;
    yield break;
}

/// <summary>
/// Same timing as DoYieldTimeCounted but into versionloadingTime and without starting a progress
/// phase.
/// </summary>
private IEnumerator DoVersionTxtYieldTimeCounted(DownloadStruct download)
{
    float startTime = Time.realtimeSinceStartup;
    yield return StartCoroutine(download.WaitForDownload());
    versionloadingTime = Time.realtimeSinceStartup - startTime;
    yield break;
}
}
