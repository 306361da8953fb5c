/*
 * Captures the names of layers 8 to 31 once in the editor, storing layer i at index i-8 and "" for
 * unnamed layers; in play mode UseSettings runs but does nothing.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LayersData : MonoBehaviour {
    public bool initialized = false;
    public string[] layers;

	public virtual void Awake () {
		if (Application.isPlaying){
			if (initialized) UseSettings();
		}else{
			if (!initialized) StoreSettings();
		}
	}

	public virtual void UseSettings () {
	}

	public virtual void StoreSettings () {
		layers = new string[24];
		string layerName = null;
		for (var i = 8; i <= 31; i++){
			layerName = LayerMask.LayerToName(i);
			if (layerName != null && layerName.Length > 0) layers[i-8] = layerName;
			else layers[i-8] = "";
		}
		initialized = true;
	}
}
