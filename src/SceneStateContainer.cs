using UnityEngine;

/// <summary>
/// The named states that a scene brings with it (a start button "button;state" applies one): each state is
/// a JSON text asset, named by its key, in the format of SceneStateManager.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Scene State Container")]
public class SceneStateContainer : MonoBehaviour
{
	[System.Serializable]
	public class SerializedData
	{
		public TextAsset[] states = new TextAsset[0];

		/// <summary>The JSON of the state of that key; "{}" (no change) when there is none.</summary>
		public virtual string GetData(string key)
		{
			foreach (TextAsset state in states)
				if (state && state.name == key) return state.text;
			return "{}";
		}
	}

	public SerializedData serializedData = new SerializedData();
}
