/*
 * Keeps a lookup table that maps each AssetBundleType to a subdirectory and a file postfix, and a
 * serializable container for one asset bundle load. The container holds the request settings, the
 * WWW, AssetBundle and instance handles, status flags and timing values. Its DownloadStruct is
 * private and can only be reached through the virtual GetDownload and SetDownload. Other code
 * reads and writes the public fields directly during a load.
 */
using System;
using UnityEngine;
using LitJson;
using System.Security.Cryptography;

[Serializable]
public class AssetBundleTypeSubNames
{
    public AssetBundleType type = AssetBundleType.None;
    public string subDirectory = "Unset";
    public string filePostFix = "Unset";
    /// <summary>
    /// The constructor is private, so entries can only be built inside this class, as matchList
    /// does.
    /// </summary>
    AssetBundleTypeSubNames(AssetBundleType type, string subDirectory, string filePostFix)
    {
        this.type = type;
        this.subDirectory = subDirectory;
        this.filePostFix = filePostFix;
    }
    //We dont want this actual array serialized
    [NonSerialized]
    static AssetBundleTypeSubNames[] matchList = new AssetBundleTypeSubNames[]
    {
        new AssetBundleTypeSubNames(
            AssetBundleType.None , "Unset", "Unset"),

        new AssetBundleTypeSubNames(
            AssetBundleType.ProjectBundleMain , kConstants.BUNDLE_MAINBUNDE_DIR, string.Empty),

        new AssetBundleTypeSubNames(
            AssetBundleType.ProjectBundleText , kConstants.BUNDLE_LANGTEXT_DIR, kConstants.BUNDLE_LANGTEXT),

        new AssetBundleTypeSubNames(
            AssetBundleType.ProjectBundleNarr , kConstants.BUNDLE_LANGNARRS_DIR, kConstants.BUNDLE_LANGNARRS),

        new AssetBundleTypeSubNames(
            AssetBundleType.ProjectAsset , kConstants.BUNDLE_PROJECTASSETS_DIR, kConstants.BUNDLE_PROJECTASSET),
    };

    /// <summary>
    /// Scans every entry without stopping early, so if a type were listed twice the later entry
    /// would win. A type not in the table returns string.Empty. For example, ProjectBundleText
    /// returns kConstants.BUNDLE_LANGTEXT_DIR.
    /// </summary>
    public static string GetSubDir(AssetBundleType type)
    {
        string temp = string.Empty;
        for (int i = 0; i < matchList.Length; i++)
        {
            if (matchList[i].type == type)
                temp = matchList[i].subDirectory;
        }

        return temp;
    }
    /// <summary>
    /// Uses the same scan as GetSubDir. ProjectBundleMain's postfix is string.Empty, so for that
    /// type the result looks the same as a type with no entry.
    /// </summary>
    public static string GetFilePostFix(AssetBundleType type)
    {
        string temp = string.Empty;
        for (int i = 0; i < matchList.Length; i++)
        {
            if (matchList[i].type == type)
                temp = matchList[i].filePostFix;
        }

        return temp;
    }
}

[Serializable]
public class AssetBundleContainer
{
    public string bundleId;
    [Space(10)]
    public string id;
    public AssetBundleType type;
    public bool ignoreCaching = false;
    public bool createInstance;
    public bool unloadAfterInstantiate = false;
    public bool keepContainer = false;
    [Space(10)]
    public string bundleUrl;
    public string urlPostFix;
    [Space(10)]
    public bool setupDone = false;
    public bool loadFailed;
    public bool cacheLoadFailed = false;
    public bool foundVersionTxT = false;
    public WWW www;
    public AssetBundle assetBundle;
    public GameObject bundleInstance;
    public RenderPlayerBundleVersionData bundleInfo;
    public bool isDone = false;
    DownloadStruct download = null;
    [Space(10)]
    public float versionloadingTime = 0;
    public float loadingTime = 0;
    public float instantiateTime = 0;
    public float fullLoadingTime = 0;
    bool dup = false;

    /// <summary>
    /// Field initializers run before this body, so dup is false here. This sets type to None,
    /// createInstance to true and loadFailed to true.
    /// </summary>
    public AssetBundleContainer()
    {
        if (!dup)
        {
            this.type = AssetBundleType.None;
            this.createInstance = true;
            this.loadFailed = true;
            dup = true;
        }
    }

    public AssetBundleContainer(string bundleId, AssetBundleType type, bool ignoreCaching, bool createInstance, bool unloadAfterInstantiate, string bundleUrl, bool keepContainer)
    {
        // Sets the same defaults as the parameterless constructor. The assignments below then
        // replace type and createInstance, but loadFailed stays true.
        if (!dup)
        {
            this.type = AssetBundleType.None;
            this.createInstance = true;
            this.loadFailed = true;
            dup = true;
        }

        this.bundleId = bundleId;
        this.type = type;
        this.ignoreCaching = ignoreCaching;
        this.createInstance = createInstance;
        this.unloadAfterInstantiate = unloadAfterInstantiate;
        this.keepContainer = keepContainer;
        this.bundleUrl = bundleUrl;
    }

    /// <summary>
    /// Sets id rather than bundleId. It leaves bundleUrl, keepContainer and loadFailed at their
    /// defaults.
    /// </summary>
    public AssetBundleContainer(string id, AssetBundleType type, bool ignoreCaching, bool createInstance, bool unloadAfterInstantiate)
    {
        if (!dup)
        {
            this.type = AssetBundleType.None;
            this.createInstance = true;
            this.loadFailed = true;
            dup = true;
        }

        this.id = id;
        this.type = type;
        this.ignoreCaching = ignoreCaching;
        this.createInstance = createInstance;
        this.unloadAfterInstantiate = unloadAfterInstantiate;
    }

    /// <summary>
    /// Returns null until SetDownload has been called.
    /// </summary>
    public virtual DownloadStruct GetDownload()
    {
        return this.download;
    }
    public virtual void SetDownload(DownloadStruct _download)
    {
        this.download = _download;
    }
}
