using LitJson;

/// <summary>One language of the scene: its id, writing direction, flag, XML data and UI texts.</summary>
[System.Serializable]
public class LanguageStruct
{
	public string id = "";
	public string name = "";
	public bool rightToLeft;
	public bool latin = true;
	public LanguageFlagsStruct flags = new LanguageFlagsStruct();
	public XMLNode dataXML;
	public JsonData service;
}
