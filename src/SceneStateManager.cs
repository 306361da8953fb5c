using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The state of the running scene as JSON: {"objects":{"Root/Child":{"active":true,"position":[x,y,z],
/// "rotation":[x,y,z]}}} with local positions and Euler angles. SetState takes it from the scene (the
/// render player's own objects left out), ApplyState puts it back; SetJson and GetJsonContent carry it.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/Scene State Manager")]
public class SceneStateManager : MonoBehaviour
{
	private JsonData state = NewObject();

	/// <summary>A JSON object, or its bare members; a "sceneState" member is the state itself. Unreadable text gives the empty state.</summary>
	public virtual void SetJson(string json)
	{
		JsonData parsed = null;
		string text = (json ?? string.Empty).Trim();
		if (!text.StartsWith("{")) text = "{" + text + "}";
		try { parsed = JsonMapper.ToObject(text); } catch (System.Exception) { RenderSharp.Debug.Log("SceneState: unreadable JSON " + json); }
		if (parsed != null && parsed.IsObject && ((System.Collections.IDictionary)parsed).Contains("sceneState")) parsed = parsed["sceneState"];
		state = parsed != null && parsed.IsObject ? parsed : NewObject();
	}

	/// <summary>The state's members without the braces around them: the page gets it Base64-encoded and sends it back as locals.sceneState.</summary>
	public virtual string GetJsonContent()
	{
		string json = state.ToJson();
		return json.Substring(1, json.Length - 2);
	}

	/// <summary>Takes the active flag, local position and rotation of every object of the scene.</summary>
	public virtual void SetState()
	{
		JsonData objects = NewObject();
		foreach (Transform root in GetSceneRoots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				JsonData item = NewObject();
				item["active"] = t.gameObject.activeSelf;
				item["position"] = Vector(t.localPosition.x, t.localPosition.y, t.localPosition.z);
				item["rotation"] = Vector(t.localEulerAngles.x, t.localEulerAngles.y, t.localEulerAngles.z);
				objects[GetPath(t)] = item;
			}
		state = NewObject();
		state["objects"] = objects;
	}

	/// <summary>Puts each listed object back as the state holds it; an object not found is skipped.</summary>
	public virtual void ApplyState()
	{
		if (!kJson.JsonContainsKey(state, "objects") || !state["objects"].IsObject) return;
		Dictionary<string, Transform> roots = new Dictionary<string, Transform>();
		foreach (Transform root in GetSceneRoots()) if (!roots.ContainsKey(root.name)) roots[root.name] = root;
		foreach (string path in state["objects"].Keys)
		{
			string[] parts = path.Split(new char[] { '/' }, 2);
			Transform root;
			if (!roots.TryGetValue(parts[0], out root)) continue;
			Transform target = parts.Length > 1 ? root.Find(parts[1]) : root;
			if (!target) continue;
			JsonData item = state["objects"][path];
			if (kJson.JsonContainsKey(item, "position")) target.localPosition = ToVector3(item["position"]);
			if (kJson.JsonContainsKey(item, "rotation")) target.localEulerAngles = ToVector3(item["rotation"]);
			if (kJson.JsonContainsKey(item, "active") && item["active"].IsBoolean) target.gameObject.SetActive((bool)item["active"]);
		}
	}

	/// <summary>The top objects of the scene, without the render player's object and the objects it keeps.</summary>
	protected virtual List<Transform> GetSceneRoots()
	{
		List<Transform> roots = new List<Transform>();
		RenderPlayer player = RenderPlayer.renderPlayer;
		foreach (GameObject go in (GameObject[])FindObjectsOfType(typeof(GameObject)))
		{
			if (go.transform.parent) continue;
			if (player && (go == player.gameObject || System.Array.IndexOf(player.keepTheseObjects, go) > -1)) continue;
			roots.Add(go.transform);
		}
		return roots;
	}

	private static string GetPath(Transform t)
	{
		return t.parent ? GetPath(t.parent) + "/" + t.name : t.name;
	}

	private static JsonData NewObject()
	{
		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Object);
		return json;
	}

	private static JsonData Vector(float x, float y, float z)
	{
		JsonData json = new JsonData();
		json.SetJsonType(JsonType.Array);
		json.Add((double)x);
		json.Add((double)y);
		json.Add((double)z);
		return json;
	}

	private static Vector3 ToVector3(JsonData json)
	{
		return new Vector3(kJson.JsonToFloat(json[0]), kJson.JsonToFloat(json[1]), kJson.JsonToFloat(json[2]));
	}
}
