/*
 * Loads render-player asset bundles as chained coroutines, records timings on each
 * AssetBundleContainer and instantiates the bundle's GameObject. LoadRenderPlayerBundle is the
 * entry point: it either only instantiates from a bundle that is already loaded, downloads
 * directly when caching is ignored, or goes through LoadFromCacheOrDownload. That path fetches a
 * ".txt" version file first and uses its version and CRC for the bundle download. EndLoading takes
 * the downloaded bundle and hands it to CreateInstance. Errors are reported through
 * RenderPlayer.renderPlayer rather than thrown, and Awake must run before anything reads
 * RenderPlayer.assetBundleLoader.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RenderPlayerAssetBundleLoader : MonoBehaviour
{
	public virtual void Awake()
	{
		RenderPlayer.assetBundleLoader = this;
	}
	
	/// <summary>
	/// Downloads without a version or CRC, so no cache check applies; the download time is
	/// measured, then EndLoading extracts and instantiates the bundle.
	/// </summary>
	public virtual IEnumerator Load( AssetBundleContainer container )
	{
		container.SetDownload(RenderPlayer.downloadManager.CreateDownload((container.bundleUrl + container.urlPostFix)));
		yield return StartCoroutine_Auto(DoYieldTimeCounted(container));
		yield return StartCoroutine_Auto(EndLoading(container));
	}
	
	public virtual IEnumerator LoadBundleVersion( AssetBundleContainer container )
	{
		// The version file URL puts ".txt" before the postfix, e.g. "a/b.unity3d" with "?x=1"
		// becomes "a/b.unity3d.txt?x=1".
		container.SetDownload(RenderPlayer.downloadManager.CreateDownload((container.bundleUrl + ".txt" + container.urlPostFix)));
		yield return StartCoroutine_Auto(DoVersionTxtYieldTimeCounted(container));
		if (string.IsNullOrEmpty(container.GetDownload().error))
		{
			container.bundleInfo = RenderPlayerBundleVersionData.ParseRenderPlayerBundleVersionData(container.GetDownload().text);
			// A parse that returns null leaves bundleInfo null and foundVersionTxT false, so
			// LoadFromCacheOrDownload then skips the bundle download.
			if (container.bundleInfo != null)
			{
				container.foundVersionTxT = true;
			}
		}
		else
		{
			RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(container.GetDownload().error);
		}
	}
	
	public virtual IEnumerator LoadFromCacheOrDownload( AssetBundleContainer container )
	{
		// In offline mode the caller has already copied bundleInfo from the offline record, so the
		// version file is not fetched.
		if (container.bundleInfo == null)
		{
			yield return StartCoroutine_Auto(LoadBundleVersion(container));
		}
		if (container.bundleInfo != null)
		{
			RenderPlayerOfflineBundleStruct bundleData = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(container.bundleId);
			// Loading goes ahead when there is no offline record, or when the record's version
			// info is not flagged bad against the new info; a record whose bundleInfo is null
			// skips loading.
			if (bundleData == null || (bundleData.bundleInfo != null && !RenderPlayerBundleVersionData.IsBadBundleVersion(bundleData.bundleInfo, container.bundleInfo)))
			{
				// The version and the CRC from the .txt file are passed with the URL, so a cached
				// copy is used only when they match.
				container.SetDownload(RenderPlayer.downloadManager.CreateDownload((container.bundleUrl + container.urlPostFix), container.bundleInfo.version, (int)Convert.ToInt64(container.bundleInfo.crc)));
				yield return StartCoroutine_Auto(DoYieldTimeCounted(container));
				yield return StartCoroutine_Auto(EndLoading(container));
			}
		}
	}
	
	public virtual IEnumerator LoadRenderPlayerBundle( AssetBundleContainer container )
	{
		RenderPlayerOfflineBundleStruct bundleData = null;
		float startTime = Time.realtimeSinceStartup;
		bool onlyCreate = false;
		RenderPlayer.renderPlayer.SetupAssetBundleContainer(container);
		// Instance-only path: onlyCreate then skips the offline-set update, the timing, isDone and
		// the result log.
		if (container.createInstance && !container.loadFailed && container.assetBundle)
		{
			yield return StartCoroutine_Auto(CreateInstance(container));
			onlyCreate = true;
		}
		else
		{
			if (container.ignoreCaching)
			{
				yield return StartCoroutine_Auto(Load(container));
			}
			else
			{
				if (RenderPlayer.renderPlayer.GetOfflineModeOn())
				{
					bundleData = RenderPlayer.offlineBundleManager.GetOfflineBundleStruct(container.bundleId);
					// With offline mode on and no offline record, nothing is downloaded.
					if (bundleData != null)
					{
						container.bundleInfo = bundleData.bundleInfo;
						yield return StartCoroutine_Auto(LoadFromCacheOrDownload(container));
					}
				}
				else
				{
					yield return StartCoroutine_Auto(LoadFromCacheOrDownload(container));
				}
			}
		}
		if (!onlyCreate)
		{
			// A bundle joins the offline set only after a clean load whose version file was found,
			// while online and not ignoring cached loading.
			if (!container.loadFailed && container.bundleInfo != null && container.foundVersionTxT && !container.cacheLoadFailed && !RenderPlayer.renderPlayer.GetIgnoreCachedBundleLoading() && !RenderPlayer.renderPlayer.GetOfflineModeOn())
			{
				RenderPlayer.offlineBundleManager.AddToOfflineSet(RenderPlayer.renderPlayer.GetCurrent3DMainCategory(), RenderPlayer.renderPlayer.GetCurrent3DSubCategory(), container.bundleId, container.bundleInfo, container.type == AssetBundleType.ProjectBundleMain);
			}
			container.fullLoadingTime = (Time.realtimeSinceStartup - startTime);
			container.isDone = true;
			RenderPlayer.renderPlayer.WriteLog(ResultLog(container));
		}
	}
	
	public virtual string ResultLog( AssetBundleContainer container )
	{
		// Times are rounded to two decimals, e.g. 1.23456 becomes Round(123.456) / 100 = 1.23.
		return (((((((((((((((((((("BundleLoadResult:" + container.bundleUrl) + container.urlPostFix) + "\nLoadFailed: ") + container.loadFailed) + "  CacheLoadFailed: ") + container.cacheLoadFailed) + "  FoundVersionTxT: ") + container.foundVersionTxT) + "  BundleVersion: ") + (container.bundleInfo == null ? "Unavailable" : (object)container.bundleInfo.version)) + "  BundleCRC: ") + (container.bundleInfo == null ? "Unavailable" : (object)container.bundleInfo.crc)) + "\nVersionloadingTime: ") + (Mathf.Round(container.versionloadingTime * 100) / 100)) + "  LoadingTime: ") + (Mathf.Round(container.loadingTime * 100) / 100)) + "  InstantiateTime: ") + (Mathf.Round(container.instantiateTime * 100) / 100)) + "  FullLoadingTime: ") + (Mathf.Round(container.fullLoadingTime * 100) / 100));
	}
	
	public virtual IEnumerator CreateInstance( AssetBundleContainer container, string customAssetName )
	{
		if (container.assetBundle && container.createInstance && !container.loadFailed)
		{
			// With no custom name, the asset named after bundleId is loaded.
			AssetBundleRequest request = container.assetBundle.LoadAsync((customAssetName == null) ? container.bundleId : customAssetName, typeof(GameObject));
			if (container.type == AssetBundleType.ProjectBundleMain)
			{
				RenderPlayer.loadingProgress.Start3DInitialisingPhase(request);
			}
			yield return request;
			try
			{
				container.bundleInstance = UnityEngine.Object.Instantiate(request.asset) as GameObject;
			}
			catch( Exception e )
			{
				container.loadFailed = true;
				RenderPlayer.renderPlayer.SetBundleLoadFailedErrorId(e.ToString(), "errorUnknown");
			}
			// Unload(false) frees the bundle's data but keeps the instance already created; it
			// runs even when instantiation threw.
			if (container.unloadAfterInstantiate)
			{
				container.assetBundle.Unload(false);
			}
		}
	}
	
	public virtual IEnumerator CreateInstance( AssetBundleContainer container )
	{
		yield return StartCoroutine_Auto(CreateInstance(container, null));
	}
	
	private IEnumerator EndLoading( AssetBundleContainer container )
	{
		if (string.IsNullOrEmpty(container.GetDownload().error))
		{
			float startTime = Time.realtimeSinceStartup;
			container.assetBundle = container.GetDownload().assetBundle;
			// loadFailed is reset so that, after CreateInstance, it reflects only the
			// instantiation result.
			container.loadFailed = false;
			yield return StartCoroutine_Auto(CreateInstance(container));
			container.instantiateTime = (Time.realtimeSinceStartup - startTime);
			if (container.loadFailed)
			{
				// A bundle that downloaded but failed to instantiate is dropped from the offline
				// set.
				RenderPlayer.offlineBundleManager.RemoveFromOfflineSet(container.bundleId, false);
			}
		}
		else
		{
			RenderPlayer.renderPlayer.SetBundleLoadFailedErrorIdFromWWWError(container.GetDownload().error);
		}
	}
	
	private IEnumerator DoYieldTimeCounted( AssetBundleContainer container )
	{
		float startTime = Time.realtimeSinceStartup;
		if (container.type == AssetBundleType.ProjectBundleMain)
		{
			RenderPlayer.loadingProgress.StartBundleLoadingPhase(container.GetDownload());
		}
		// loadingTime covers the whole wait for the download, measured in real time.
		yield return StartCoroutine(container.GetDownload().WaitForDownload());
		container.loadingTime = (Time.realtimeSinceStartup - startTime);
	}
	
	private IEnumerator DoVersionTxtYieldTimeCounted( AssetBundleContainer container )
	{
		float startTime = Time.realtimeSinceStartup;
		yield return StartCoroutine(container.GetDownload().WaitForDownload());
		container.versionloadingTime = (Time.realtimeSinceStartup - startTime);
	}
}
