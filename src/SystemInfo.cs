using UnityEngine;

[System.Serializable]
public class TestModeVersionNote 
{
	public string 	name;
	public string 	version;
	public object 	owner;
	
	public TestModeVersionNote(object _owner, string _name, string _version)
	{
		owner	= _owner;
		name	= _name;
		version = _version;
	}
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/SystemInfo")]
public class kSystemInfo : kModifiedInput
{	
	private GUISkin skin;
	
	private string  logString = string.Empty;
	private TestModeVersionNote[] systemInfos = new TestModeVersionNote[0];
	
	public virtual void Awake()
	{
		skin = (GUISkin)Resources.Load(kConstants.SKIN_TESTMODE, typeof(GUISkin));
	}
	
	public virtual void Update()
	{
		if (kGlobals.sceneStarted || kGlobals.sceneStartedWithErrors)
			StoreOldAxes();
	}

	public virtual void AddSystemInfo(string _name, string _info)
	{
		bool containsName = false;
		
		for (int i=0; i<systemInfos.Length; i++)
		{
			if (_name == systemInfos[i].name)
			{
				containsName = true;
				systemInfos[i].version = _info;
				break;
			}
		}
		
		if (!containsName)
		{
			System.Array.Resize(ref systemInfos, systemInfos.Length + 1);
			systemInfos[systemInfos.Length-1] = new TestModeVersionNote(this, _name, _info);
		}
	}
	
	public virtual void OnGUI()
	{
		#if UNITY_EDITOR || TELTATIX_INTERNAL || UNITY_IPHONE		
		Font orig = GUI.skin.font;
		if (skin)
			GUI.skin = skin;

		int labelLeft = kScreen.rect.left + 20;
		int labelTop  = kScreen.rect.top;
		
		if (k.fps.HasFPS())
		{
			GUI.Label(new Rect(labelLeft, labelTop+20, 200, 25), kConstants.FPS_CURRENT + ": " 	+ k.fps.GetFPSText());
			GUI.Label(new Rect(labelLeft, labelTop+40, 200, 25), kConstants.FPS_AVERAGE + ": "	+ k.fps.GetAverageFPSText());
		}
		
		int labelBottom = kScreen.rect.bottom - 30;
		
		for(int i=systemInfos.Length-1; i>=0; i--)
		{
			GUI.Label(new Rect(labelLeft, labelBottom, kScreen.rect.right-20, 220), systemInfos[i].name + ": "	+ systemInfos[i].version);
			labelBottom -= 20;
		}
		#endif
	}
	
	#region UnityScript main function (will be converted)
	public virtual void Main ()
	{

	}
	#endregion
}
