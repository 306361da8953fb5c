/// <summary>
/// Loads link definitions from the links object of kData.dbinit when the component initializes and
/// opens them by translation id. Each key there becomes a LinkTextStruct whose array entries are
/// parsed by LinkStruct.JsonToObject. Opening a match uses only its first link, showing the
/// open-related dialog for Scene3D or the URL for WebPage. The closing classes are plain
/// serializable holders for light, water, camera and Android quality settings.
/// </summary>
[System.Serializable] public class LinkTextStruct {
	public string translationId;
	public LinkStruct[] links;
	public LinkTextStruct() {
		translationId = string.Empty;
		links = new LinkStruct[]{};
	}
}
[System.Serializable] public class LinkStruct {
	public string id;
	public LinkType type;
	public string category;
	public string startButton;
	public string url;
	public LinkStruct() {
		id = string.Empty;
		type = LinkType.Scene3D;
		category = string.Empty;
		startButton = string.Empty;
		url = string.Empty;
	}
	/// <summary>
	/// Copies only the keys present, so missing ones keep the constructor's empty strings and
	/// Scene3D. A null jsonData changes nothing, and an exception logs an error while keeping the
	/// fields already read.
	/// </summary>
	public virtual void JsonToObject(LitJson.JsonData jsonData) {
		if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(jsonData, null)) {
			try {
				if(kJson.JsonContainsKey(jsonData, "id")) {
					id = kJson.JsonToString(jsonData["id"]);
				}
				if(kJson.JsonContainsKey(jsonData, "type")) {
					type = LinkTypeToEnum(kJson.JsonToString(jsonData["type"]));
				}
				if(kJson.JsonContainsKey(jsonData, "category")) {
					category = kJson.JsonToString(jsonData["category"]);
				}
				if(kJson.JsonContainsKey(jsonData, "startButton")) {
					startButton = kJson.JsonToString(jsonData["startButton"]);
				}
				if(kJson.JsonContainsKey(jsonData, "url")) {
					url = kJson.JsonToString(jsonData["url"]);
				}
			}
			catch(System.Exception) {
				RenderSharp.Debug.LogError("A linkek betöltése nem sikerült.");
			}
		}
	}
	/// <summary>
	/// Matches case-sensitively; anything other than exactly WebPage, including empty or unknown
	/// names such as webpage, yields Scene3D.
	/// </summary>
	public virtual LinkType LinkTypeToEnum(string typeName) {
		LinkType result = LinkType.Scene3D;
		if(!kUtils.StringEmpty(typeName)) {
			string name = typeName;
			if(name == "Scene3D") {
				result = LinkType.Scene3D;
			}
			else if(name == "WebPage") {
				result = LinkType.WebPage;
			}
		}
		return result;
	}
}
[System.Serializable, UnityEngine.AddComponentMenu("Teltatix Assets NG/System/Links")] public class kLinks : kAsset {
	public LinkTextStruct[] linkTexts;
	public kLinks() {
		linkTexts = new LinkTextStruct[]{};
	}
	/// <summary>
	/// Links are loaded before EndInitialization is called.
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		LoadLinks();
		EndInitialization();
	}
	/// <summary>
	/// Each key's value is read as an array indexed from 0 to its Count; a links object holding
	/// about with two entries gives one LinkTextStruct with translationId about and two links.
	/// Entries are appended to linkTexts rather than replacing it, and a missing links key leaves
	/// it unchanged.
	/// </summary>
	public virtual void LoadLinks() {
		if(kJson.JsonContainsKey(kData.dbinit, "links")) {
			System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> pair;
			LinkTextStruct linkText = null;
			int count = 0;
			int i = 0;
			LinkStruct link = null;
			System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(kData.dbinit["links"]);
			while(enumerator.MoveNext()) {
				pair = (System.Collections.Generic.KeyValuePair<string, LitJson.JsonData>)enumerator.Current;
				linkText = new LinkTextStruct();
				linkText.translationId = pair.Key;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)pair);
				count = pair.Value.Count;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)pair);
				for(i = 0; i < count; i++) {
					link = new LinkStruct();
					link.JsonToObject(pair.Value[i]);
					UnityScript.Lang.UnityRuntimeServices.Update(enumerator, (object)pair);
					linkText.links = (LinkStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LinkStruct), linkText.links, new LinkStruct[]{link});
				}
				linkTexts = (LinkTextStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LinkTextStruct), linkTexts, new LinkTextStruct[]{linkText});
			}
		}
	}
	public virtual bool HasLink(string _translationId) {
		for(int i = 0; i < linkTexts.Length; i++) {
			if(kUtils.StringsEqual(_translationId, linkTexts[i].translationId)) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Every entry with a matching id opens, each using only its first link, so a matching entry
	/// needs at least one link or the indexing throws.
	/// </summary>
	public virtual void OpenLink(string _translationId) {
		for(int i = 0; i < linkTexts.Length; i++) {
			if(kUtils.StringsEqual(_translationId, linkTexts[i].translationId)) {
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}
	/// <summary>
	/// Matches the button's id against the translation ids.
	/// </summary>
	public virtual void OpenLink(ControlButtonStruct _button) {
		for(int i = 0; i < linkTexts.Length; i++) {
			if(kUtils.StringsEqual(_button.id, linkTexts[i].translationId)) {
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}
	/// <summary>
	/// Uses the first parameter, converted to a string, as the translation id; _params needs at
	/// least one element.
	/// </summary>
	public virtual void OpenLink(object[] _params) {
		string link0 = System.Convert.ToString(_params[0] );
		for(int i = 0; i < linkTexts.Length; i++) {
			if(kUtils.StringsEqual(link0, linkTexts[i].translationId)) {
				DoOpenLink(linkTexts[i].links[0]);
			}
		}
	}
	/// <summary>
	/// Scene3D links pass id and category as a RelatedStruct, and startButton alongside it, to the
	/// open-related dialog.
	/// </summary>
	public virtual void DoOpenLink(LinkStruct _link) {
		LinkType type = _link.type;
		if(type == LinkType.Scene3D) {
			RelatedStruct related = new RelatedStruct();
			related.id = _link.id;
			related.category = _link.category;
			k.windowDialogManager.ShowOpenRelatedDialog(related, _link.startButton);
		}
		else if(type == LinkType.WebPage) {
			if(!kUtils.StringEmpty(_link.url)) {
				// Web links are never opened when kGlobals.telrilia is set, and an empty url is
				// ignored.
				if(!kGlobals.telrilia) {
					UnityEngine.Application.OpenURL(_link.url);
				}
			}
		}
	}
	/// <summary>
	/// Searches every link of every entry without stopping, so the last match wins. Link ids are
	/// compared whatever their type, and an empty string comes back when none matches.
	/// </summary>
	public virtual string GetLinkIdBySceneId(string _sceneId) {
		string translationId = string.Empty;
		for(int i = 0; i < linkTexts.Length; i++) {
			for(int j = 0; j < linkTexts[i].links.Length; j++) {
				if(kUtils.StringsEqual(_sceneId, linkTexts[i].links[j].id)) {
					translationId = linkTexts[i].translationId;
				}
			}
		}
		return translationId;
	}
	public virtual bool GetVisible() {
		return kGlobals.linksVisible;
	}
	public virtual void Main() {
	}
}
[System.Serializable] public class PerfomanceLightSettings {
	public UnityEngine.LightShadows shadows;
	public PerfomanceLightSettings() {
	}
}
[System.Serializable] public class PerfomanceWaterSettings {
	public Water.WaterMode waterMode;
	public PerfomanceWaterSettings() {
	}
}
[System.Serializable] public class PerfomanceCameraSettings {
	public UnityEngine.RenderingPath renderingPath;
	public PerfomanceCameraSettings() {
	}
}
[System.Serializable] public class AndroidPerformanceSettings {
	public UnityEngine.QualityLevel level;
	public float lowFPS;
	public AndroidPerformanceSettings() {
		level = UnityEngine.QualityLevel.Fast;
		lowFPS = -1;
	}
}
