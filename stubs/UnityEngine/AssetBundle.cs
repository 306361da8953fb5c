// Stand-in for Unity's AssetBundle (the engine is not available here).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal bool unloaded;

        /// <summary>Marks the bundle freed.</summary>
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }
}
