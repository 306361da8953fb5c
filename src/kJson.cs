/*
 * Reads and writes LitJson trees by slash-separated key paths and converts single JSON values to
 * C# types. The path methods split the key with JsonSplitKeyString and walk every segment but the
 * last through the string indexer. They then read, write or test the last segment. Any exception
 * during the walk is caught, so callers get null, the tree as it stands, or false. The
 * JsonToString, JsonToInt, JsonToFloat and JsonToBoolean converters return empty, 0 or false for
 * null input or a value of another kind.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Json")]
public class kJson : kAsset
{	
	public kJson() { }
	
	// static
	public static JsonData JsonGetData(JsonData jsonData, string key)
	{
		JsonData returnJsonData = null;
		
		if (!kUtils.StringEmpty(key))
		{
			string[] keyArray = JsonSplitKeyString(key);
			
			try
			{
				if (keyArray.Length > 0)
				{
					JsonData	curJsonData = jsonData;
					for(int i=0; i<keyArray.Length; i++)
					{
						if (i < keyArray.Length-1)
							curJsonData = curJsonData[keyArray[i]];
						else
							returnJsonData = curJsonData[keyArray[i]];
					}
				}
			}
			catch (System.Exception)
			{
				// Any failed step ends the walk here, and the result stays null.
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + key);
			}
		}
		
		return returnJsonData;
	}
	
	public static JsonData JsonSetData(JsonData jsonData, string key, string newValue)
	{
		if (!kUtils.StringEmpty(key))
		{
			string[] keyArray = JsonSplitKeyString(key);
			
			try
			{
				if (keyArray.Length > 0)
				{
					JsonData	curJsonData = jsonData;
					for(int i=0; i<keyArray.Length; i++)
					{
						if (i < keyArray.Length-1)
							curJsonData = curJsonData[keyArray[i]];
						else
							curJsonData[keyArray[i]] = newValue;
					}
				}
			}
			catch (System.Exception)
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + key);
			}
		}
		
		// The same reference is returned, changed in place only when the walk reached the last
		// segment.
		return jsonData;
	}
	
	public static bool JsonContainsKey(JsonData jsonData, string key)
	{
		bool returnValue = false;
		
		if (!kUtils.StringEmpty(key))
		{
			string[] keyArray = JsonSplitKeyString(key);
			
			try
			{
				if (keyArray.Length > 0)
				{
					JsonData	curJsonData = jsonData;
					for(int i=0; i<keyArray.Length; i++)
					{
						if (i < keyArray.Length-1)
							curJsonData = curJsonData[keyArray[i]];
						else if (curJsonData[keyArray[i]] != null)
							returnValue = true;
					}
				}
			}
			catch (System.Exception)
			{
				returnValue = false;
			}
		}
		
		return returnValue;
	}
	
	public static string JsonToString(JsonData jsonData)
	{
		string returnValue	= string.Empty;
		
		if (jsonData != null && jsonData.IsString)
		{
			// Non-string values, numbers included, give an empty string.
			returnValue = kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(jsonData.ToString().Trim()));
		}
		
		return returnValue;
	}
	
	public static int JsonToInt(JsonData jsonData)
	{
		int returnValue	= 0;
		
		if (jsonData != null)
		{
			if (jsonData.IsInt || jsonData.IsLong)
			{
				// Values of long type that are outside the int range give 0.
				try
				{
					returnValue = System.Convert.ToInt32(jsonData.ToString().Trim());
				}
				catch (System.OverflowException)
				{
					returnValue = 0;
				}
			}
		}
		
		return returnValue;
	}
	
	public static float JsonToFloat(JsonData jsonData)
	{
		float returnValue	= 0;
		
		if (jsonData != null)
		{
			if (jsonData.IsDouble || jsonData.IsInt || jsonData.IsLong)
			{
				// The value's text form is parsed as a double and narrowed to float.
				returnValue = (float)System.Convert.ToDouble(jsonData.ToString().Trim());
			}
		}
		
		return returnValue;
	}
	
	public static bool JsonToBoolean(JsonData jsonData)
	{
		bool returnValue = false;
		
		if (jsonData != null && jsonData.IsBoolean)
		{
			returnValue = jsonData.ToString().ToLower().Trim() == "true";
		}
		
		return returnValue;
	}
	
	/// <summary>The plain value of the item: string, int, long, double or bool; an array gives object[] of its items, an object itself.</summary>
	public static object JsonToObject(JsonData jsonData)
	{
		if (jsonData == null) return null;
		if (jsonData.IsString) return JsonToString(jsonData);
		if (jsonData.IsInt) return (int)jsonData;
		if (jsonData.IsLong) return (long)jsonData;
		if (jsonData.IsDouble) return (double)jsonData;
		if (jsonData.IsBoolean) return (bool)jsonData;
		if (jsonData.IsArray)
		{
			object[] items = new object[jsonData.Count];
			for (int i = 0; i < items.Length; i++) items[i] = JsonToObject(jsonData[i]);
			return items;
		}
		return jsonData;
	}
	
	public static bool JsonToBool(JsonData jsonData)
	{
		return JsonToBoolean(jsonData);
	}
	
	public static string CleanJsonDataString(string dataString)
	{
		string returnString = dataString;
		
		if (!kUtils.StringEmpty(returnString))
		{
			// For "ab{1}c", everything before the first '{' is removed to give "{1}c"; then
			// chopLength = 4-1-2 = 1 drops the 'c', leaving "{1}".
			if (returnString.IndexOf("{") > -1)
				returnString = returnString.Remove(0, returnString.IndexOf("{"));
			
			if (returnString.LastIndexOf("}") > -1)
			{
				int chopLength = returnString.Length-1 - returnString.LastIndexOf("}");
				returnString   = returnString.Remove(returnString.LastIndexOf("}")+1, chopLength);
			}
		}
		
		return returnString;
	}
	
	private static string[] JsonSplitKeyString(string key)
	{
		string[] keys = new string[0];
		
		if (!kUtils.StringEmpty(key))
		{
			// remove / at the beginning and end of key
			if (System.Convert.ToString(key[0]) == "/")
				key = key.Substring(1, key.Length-1);
			if (System.Convert.ToString(key[key.Length-1]) == "/")
				key = key.Substring(0, key.Length-1);
			
			keys = System.Convert.ToString(key).Split("/"[0]);
		}
		
		return keys;
	}
	
	#region UnityScript main function (will be converted)
	public virtual void Main ()
	{

	}
	#endregion
}
