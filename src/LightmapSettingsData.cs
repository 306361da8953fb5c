/*
 * Snapshots the scene's LightmapSettings (lightmap textures, mode, light probes and baked color
 * space) into serialized fields the first time Start runs in the editor. When Start runs in play
 * mode, it writes those fields back into LightmapSettings.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LightmapSettingsData : MonoBehaviour {
    public bool initialized = false;

    public LightmapSettingsDataStruct[] lightmapsData;
    public LightmapsMode lightmapsMode;
    public LightProbes lightProbes;
    public ColorSpace bakedColorSpace;

	public virtual void Start () {
        if (Application.isPlaying) {
            if (initialized) UseSettings();
        } else {
            if (!initialized) StoreSettings();
        }
    }

    public virtual void UseSettings () {
        if (initialized) {
            // Each stored near and far texture pair is rebuilt as a LightmapData, keeping the
            // order and count captured by StoreSettings, before the four settings are assigned.
            var lightmapsData = new LightmapData[this.lightmapsData.Length];
            for (var i = 0; i < lightmapsData.Length; i++) {
                lightmapsData[i] = this.lightmapsData[i].GetLightmapData();
            }

            LightmapSettings.lightmaps = lightmapsData;
                LightmapSettings.lightmapsMode = this.lightmapsMode;
                LightmapSettings.lightProbes = this.lightProbes;
                LightmapSettings.bakedColorSpace = this.bakedColorSpace;
        }
    }

    public virtual void StoreSettings () {
        lightmapsData = new LightmapSettingsDataStruct[LightmapSettings.lightmaps.Length];
        for (var i = 0; i < LightmapSettings.lightmaps.Length; i++) {
            lightmapsData[i] = new LightmapSettingsDataStruct(LightmapSettings.lightmaps[i]);
        }
        lightmapsMode = LightmapSettings.lightmapsMode;
        lightProbes = LightmapSettings.lightProbes;
        bakedColorSpace = LightmapSettings.bakedColorSpace;
        initialized = true;
    }
}
