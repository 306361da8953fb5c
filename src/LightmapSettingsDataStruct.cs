/*
 * Serializable holder for the near and far textures of one LightmapData, copied in by the
 * constructor and copied into a new LightmapData by GetLightmapData.
 */
using UnityEngine;


[System.Serializable]
public class LightmapSettingsDataStruct {
    public Texture2D lightmapNear;
    public Texture2D lightmapFar;

    public LightmapSettingsDataStruct(LightmapData lightmapData) {
        lightmapNear = lightmapData.lightmapNear;
        lightmapFar = lightmapData.lightmapFar;
    }

    public virtual LightmapData GetLightmapData() {
        var lightmapData = new LightmapData();
        lightmapData.lightmapNear = lightmapNear;
        lightmapData.lightmapFar = lightmapFar;

        return lightmapData;
    }

}
