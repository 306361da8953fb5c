using LitJson;
using UnityEngine;

/// <summary>
/// Runs the requests that the TelriLia page sends as JSON: each member {"Name":{...}} is sent through the
/// service's events as the message Name with the member's value as its only parameter (object[]{JsonData}).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/TelriLia Json Inspector")]
public class TelriLiaJsonInspector : kAsset
{
	public bool printExecuteRequestResult = false;

	public virtual void SetPrintExecuteRequestResult(bool print)
	{
		printExecuteRequestResult = print;
	}

	/// <summary>Returns how many requests were sent; a text that is not a JSON object sends none.</summary>
	public virtual int ExecuteRequestFunction(string json)
	{
		JsonData request = null;
		try { request = JsonMapper.ToObject(kJson.CleanJsonDataString(json)); } catch (System.Exception) { }
		if (request == null || !request.IsObject)
		{
			RenderSharp.Debug.Log("TelriLia request is not a JSON object: " + json);
			return 0;
		}
		int sent = 0;
		foreach (string functionName in request.Keys)
		{
			if (k.events) k.events.SendEvent(functionName, new object[] { request[functionName] });
			else gameObject.SendMessage(functionName, new object[] { request[functionName] }, SendMessageOptions.DontRequireReceiver);
			sent++;
			if (printExecuteRequestResult) RenderSharp.Debug.Log("TelriLia request executed: " + functionName + " " + (request[functionName] != null ? request[functionName].ToJson() : "null"));
		}
		return sent;
	}
}
