/*
 * Converts player settings between two JSON shapes: incoming host JSON with globals, locals and
 * additional sections, and service JSON built from a template loaded in Awake.
 * ParseTelriLiaJsonIntoService copies each recognised host value into the service template's
 * settings and controls, rescaling or mapping some of them. It removes template keys that have no
 * usable source, and on the way applies any initial button or saved scene state to the scene's
 * SceneStateManager. ParseServiceStateIntoTelriLiaJson goes the other way, filling a host template
 * from dbinit, the service and kGlobals. Both templates must be loaded by Awake before either
 * parse method runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using RenderSharp;
using Debug = RenderSharp.Debug;

[System.Serializable]
public class JsonDataConverter : MonoBehaviour {

    /// <summary>
    /// When true, both parse methods log their name and their input and output JSON, pretty-printed
    /// through PrintDebugLogJsonData.
    /// </summary>
    public bool printDebugMode = false;
    /// <summary>
    /// Host-side template, parsed into a new object on every ParseServiceStateIntoTelriLiaJson
    /// call; Awake replaces any inspector value with the Resources asset.
    /// </summary>
    public TextAsset passedTelriLiaJsonTemplate = null;
    /// <summary>
    /// Service-side template, parsed into a new object on every ParseTelriLiaJsonIntoService call,
    /// whose settings and controls are then filled or pruned.
    /// </summary>
    public TextAsset passedTelriLiaJsonServiceTemplate = null;

    /// <summary>
    /// Searched for again on every initButton that carries a ';' suffix, whereas sceneStateManager
    /// is searched for only while still null and is then reused.
    /// </summary>
    private SceneStateContainer sceneStateContainer = null; 
    private SceneStateManager sceneStateManager = null; 
    
    /// <summary>
    /// Loads both templates from Resources by the paths in kConstants; when an asset is missing,
    /// the field is left null and only a message naming the path is logged.
    /// </summary>
    public virtual void Awake(){
        this.passedTelriLiaJsonTemplate = (TextAsset) Resources.Load(kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE, typeof(TextAsset));
        this.passedTelriLiaJsonServiceTemplate = (TextAsset) Resources.Load(kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE, typeof(TextAsset));

        if (!this.passedTelriLiaJsonTemplate) Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE);
        if (!this.passedTelriLiaJsonServiceTemplate) Debug.Log("Fájl nem található: Resources/" + kConstants.JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE);
    }
    
    /// <summary>
    /// Returns a new copy of the service template whose settings and controls reflect telriLiaJson.
    /// Most host keys either overwrite a template key or, when absent, set to "undefined" or out of
    /// range, delete that key, so the result carries only values the host supplied. If telriLiaJson
    /// has no bundleUrl, nothing else is read and an empty-string JsonData is returned instead.
    /// </summary>
    public virtual LitJson.JsonData ParseTelriLiaJsonIntoService(LitJson.JsonData telriLiaJson, string servicetxt){
        LitJson.JsonData json = LitJson.JsonMapper.ToObject<LitJson.JsonData>(this.passedTelriLiaJsonServiceTemplate.text);
        // servicetxt passes through kJson.CleanJsonDataString before parsing; the parsed service
        // is only read, for its settings/fontSizes list and its skins entries.
        LitJson.JsonData service = LitJson.JsonMapper.ToObject<LitJson.JsonData>(kJson.CleanJsonDataString(servicetxt));
        // settings is a reference into json, so every write or removal on it below edits the
        // returned object directly.
        LitJson.JsonData settings = json["settings"];
        LitJson.JsonData data = telriLiaJson;
        System.Collections.IDictionary dataDictionary = data as System.Collections.IDictionary; 
        System.Collections.IDictionary globalsDictionary = null; 
        System.Collections.IDictionary localsDictionary = null;
        System.Collections.IDictionary additionalDictionary = null;
        string objString = null;
        int objInt;
        LitJson.JsonData objData = null;
        float objFloat;
        int pos;
        bool found;
        
        if (printDebugMode) Debug.Log("ParseTelriLiaJsonIntoService");
        PrintDebugLogJsonData(telriLiaJson);
        // dataDictionary is null if telriLiaJson is not an object, so this Contains call would
        // throw on such input.
        if (dataDictionary.Contains("bundleUrl")) json["bundleUrl"] = dataDictionary["bundleUrl"] as LitJson.JsonData;
        else return string.Empty;
        // With no globals key, globalsDictionary stays null and every GLOBAL step removes its
        // target key. Otherwise some values are rescaled, e.g. volume 7 becomes 0.7 and guiscale
        // 125 becomes skinSize 1.25.
        if (dataDictionary.Contains("globals")) globalsDictionary = dataDictionary["globals"] as System.Collections.IDictionary;

        //GLOBAL - volume
        if (globalsDictionary != null && globalsDictionary.Contains("volume"))
            settings["volume"] = 0 + kJson.JsonToFloat(globalsDictionary["volume"] as LitJson.JsonData ) / 10f; 
        else RemoveJsonDictionaryKey(settings, "volume");
        //GLOBAL - available_langs
        if (globalsDictionary != null && globalsDictionary.Contains("available_langs")){
            objData = globalsDictionary["available_langs"] as LitJson.JsonData;
            // available_langs is kept only as a non-empty array; a string, an empty array or any
            // other value removes allowedLanguages.
            if (objData.IsArray && objData.Count > 0) settings["allowedLanguages"] = objData;
            else RemoveJsonDictionaryKey(settings, "allowedLanguages");
        }else RemoveJsonDictionaryKey(settings, "allowedLanguages");
        
        //GLOBAL - language
        if (globalsDictionary != null && globalsDictionary.Contains("language")  
             && kJson.JsonToString(globalsDictionary["language"] as LitJson.JsonData) != "undefined") 
            settings["language"] = globalsDictionary["language"] as LitJson.JsonData;           
        else RemoveJsonDictionaryKey(settings, "language");
        //GLOBAL - dictionary == from TelriLia, BUT: true = nothing
        if (globalsDictionary != null && globalsDictionary.Contains("dictionary")  
             && kJson.JsonToString(globalsDictionary["dictionary"] as LitJson.JsonData) != "undefined") 
            settings["secondaryLanguage"] = globalsDictionary["dictionary"] as LitJson.JsonData; 
        else if (kJson.JsonContainsKey(settings, "language"))            
            settings["secondaryLanguage"] = settings["language"];          
        else RemoveJsonDictionaryKey(settings, "secondaryLanguage");
       
        // not in Telrilia:

        //GLOBAL - fontSize
        if (globalsDictionary != null && globalsDictionary.Contains("fontSize") && kJson.JsonContainsKey(service, "settings/fontSizes") ) {          
            // fontSize is accepted only when it matches, as an integer, one entry of the service's
            // settings/fontSizes. With fontSizes [80,100,120], a host value of 120 is copied as
            // given and 110 is replaced by 100.
            objData = service["settings"]["fontSizes"];
            objInt = kJson.JsonToInt(globalsDictionary["fontSize"] as LitJson.JsonData);
            found = false;
            for (pos = 0; pos < objData.Count; pos++){
                if (kJson.JsonToInt(objData[pos]) == objInt){
                    settings["fontSize"] = globalsDictionary["fontSize"] as LitJson.JsonData;
                    found = true;
                    break;
                }
            }
            if (!found) settings["fontSize"] = 100; // "normal" size
        }
        else RemoveJsonDictionaryKey(settings, "fontSize");
        //GLOBAL - navigatorAlign
        if (globalsDictionary != null && globalsDictionary.Contains("navigatorAlign")){
            // Codes 0, 1 and 2 map to joystickAlign left, center and right, and any other code
            // removes joystickAlign; ParseServiceStateIntoTelriLiaJson writes the same codes back.
            objInt = kJson.JsonToInt(globalsDictionary["navigatorAlign"] as LitJson.JsonData);
            if (objInt == 0) settings["joystickAlign"] = "left";
            else if (objInt == 1) settings["joystickAlign"] = "center";
            else if (objInt == 2) settings["joystickAlign"] = "right";
            else RemoveJsonDictionaryKey(settings, "joystickAlign");
        }
        else RemoveJsonDictionaryKey(settings, "joystickAlign");
        //GLOBAL - dragDropEnabled
        if (globalsDictionary != null && globalsDictionary.Contains("dragDropEnabled"))
            settings["dragDrop"] = globalsDictionary["dragDropEnabled"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "dragDrop");
        //GLOBAL - exerciseEnabled
        if (globalsDictionary != null && globalsDictionary.Contains("exerciseEnabled"))
            settings["exercise"] = globalsDictionary["exerciseEnabled"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "exercise");
        //GLOBAL - baseUrl
        if (globalsDictionary != null && globalsDictionary.Contains("baseUrl"))
            settings["baseUrl"] = kJson.JsonToString(globalsDictionary["baseUrl"] as LitJson.JsonData).TrimEnd(("/")[0]); 
        else RemoveJsonDictionaryKey(settings, "baseUrl");

        //GLOBAL - skin
        if (globalsDictionary != null && globalsDictionary.Contains("skin") && kJson.JsonContainsKey(service, "skins") && kGlobals.skinManager){
            // The host skin id is reduced through skinManager.GetSkinBaseId, and the result is
            // kept only if the service has a skins entry under that id; having no skinManager in
            // kGlobals also removes skin.
            objString = kGlobals.skinManager.GetSkinBaseId(kJson.JsonToString(globalsDictionary["skin"] as LitJson.JsonData));
            if (kJson.JsonContainsKey(service, "skins/"+ objString)) settings["skin"] = objString;
            else RemoveJsonDictionaryKey(settings, "skin");
        }
        else RemoveJsonDictionaryKey(settings, "skin");
        //GLOBAL - guiscale
        if (globalsDictionary != null && globalsDictionary.Contains("guiscale"))
            settings["skinSize"] = 0 + kJson.JsonToFloat(globalsDictionary["guiscale"] as LitJson.JsonData ) / 100f; 
        else RemoveJsonDictionaryKey(settings, "skinSize");
        //GLOBAL - music
        if (globalsDictionary != null && globalsDictionary.Contains("music"))
            settings["music"] = globalsDictionary["music"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "music");
        //GLOBAL - vr
        if (globalsDictionary != null && globalsDictionary.Contains("vr"))
            settings["vr"] = globalsDictionary["vr"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "vr");

    
        // Set when any of related, help, menu3D or screenshot is copied; if none is, the whole
        // controls object is removed from json rather than left with no entries.
        bool isContainsControl = false;

        //GLOBAL - related
        if (globalsDictionary != null && globalsDictionary.Contains("related") && kJson.JsonToString(globalsDictionary["related"] as LitJson.JsonData) != "undefined") {
            // related, help and menu3D treat the string "undefined" as absent, but screenshot is
            // copied whatever its value.
            json["controls"]["related"] = globalsDictionary["related"] as LitJson.JsonData; 
            isContainsControl = true;
        } else RemoveJsonDictionaryKey(json["controls"], "related");
        //GLOBAL - help
        if (globalsDictionary != null && globalsDictionary.Contains("help") && kJson.JsonToString(globalsDictionary["help"] as LitJson.JsonData) != "undefined"){
            json["controls"]["help"] = globalsDictionary["help"] as LitJson.JsonData; 
            isContainsControl = true;
        }else RemoveJsonDictionaryKey(json["controls"], "help");
        //GLOBAL - menu3D
        if (globalsDictionary != null && globalsDictionary.Contains("menu3D") && kJson.JsonToString(globalsDictionary["menu3D"] as LitJson.JsonData) != "undefined") {
            json["controls"]["menu3D"] = globalsDictionary["menu3D"] as LitJson.JsonData; 
            isContainsControl = true;
        } else RemoveJsonDictionaryKey(json["controls"], "menu3D");
        //GLOBAL - screenshot
        if (globalsDictionary != null && globalsDictionary.Contains("screenshot")) {
            json["controls"]["screenshot"] = globalsDictionary["screenshot"] as LitJson.JsonData; 
            isContainsControl = true;
        } else RemoveJsonDictionaryKey(json["controls"], "screenshot");
        //GLOBAL - control object
        if (!isContainsControl) RemoveJsonDictionaryKey(json, "controls");
        
        
        
        //LOCAL - change scene by button
        if (dataDictionary.Contains("locals"))
             localsDictionary = dataDictionary["locals"] as System.Collections.IDictionary;
        // A non-empty initButton may carry a suffix after a ';'. "btn3;s1" sets startButton to
        // "btn3" and passes "s1" to the container's serializedData.GetData, whose result is
        // applied through SceneStateManager.
        if (localsDictionary != null && localsDictionary.Contains("initButton") 
            && !kUtils.StringEmpty(kJson.JsonToString(localsDictionary["initButton"] as LitJson.JsonData)) ){
            objString = kJson.JsonToString(localsDictionary["initButton"] as LitJson.JsonData);
            pos = objString.IndexOf(";");
            // The check demands at least one character after the ';', so "btn3;" or "btn3" become
            // startButton whole.
            if (pos > -1 && pos < objString.Length-1){
                settings["startButton"] =objString.Substring(0,pos);
                //um2i string vége
                sceneStateContainer = (SceneStateContainer) FindObjectOfType(typeof(SceneStateContainer));
                // State is applied only when both a SceneStateManager and a SceneStateContainer
                // exist in the scene; startButton is set from the prefix either way.
                if (sceneStateManager == null) sceneStateManager = (SceneStateManager) FindObjectOfType(typeof(SceneStateManager));
                if (sceneStateManager != null && sceneStateContainer != null){
                    sceneStateManager.SetJson(sceneStateContainer.serializedData.GetData(objString.Substring(pos+1)) );
                    sceneStateManager.ApplyState();
                }
            }
            else settings["startButton"] = localsDictionary["initButton"] as LitJson.JsonData; 
        }        
        else RemoveJsonDictionaryKey(settings, "startButton");
        //LOCAL - sceneState
        if (localsDictionary != null && localsDictionary.Contains("sceneState") &&
                    !kUtils.StringEmpty(kJson.JsonToString(localsDictionary["sceneState"] as LitJson.JsonData))){
            // sceneState holds Base64 text, which is decoded and wrapped as "sceneState":{...}
            // before SetJson and ApplyState, mirroring the encoding in
            // ParseServiceStateIntoTelriLiaJson. Unlike the other steps, a missing or empty
            // sceneState leaves json untouched.
            if (sceneStateManager == null) sceneStateManager = (SceneStateManager) FindObjectOfType(typeof(SceneStateManager));
            if (sceneStateManager != null) {
                sceneStateManager.SetJson( "\"sceneState\":{"+ kConverter.DecodeBase64(kJson.JsonToString(localsDictionary["sceneState"] as LitJson.JsonData)) + "}");
                sceneStateManager.ApplyState();
            }
        }
        
        //LOCAL - contrast
        if (localsDictionary != null && localsDictionary.Contains("contrast"))
            settings["contrast"] = localsDictionary["contrast"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "contrast");
        //LOCAL - texts
        if (kJson.JsonContainsKey(data, "locals/button_titles"))
            settings["texts"] = kJson.JsonGetData(data, "locals/button_titles");
        else RemoveJsonDictionaryKey(settings, "texts");

        //ADDITIONAL - starterSceneCategory
         if (dataDictionary.Contains("additional"))
             additionalDictionary = dataDictionary["additional"] as System.Collections.IDictionary;
        // starterScene set to "undefined" is treated as absent, while starterSceneCategory is
        // copied whatever its value.
        if (additionalDictionary != null && additionalDictionary.Contains("starterSceneCategory"))
            settings["starterCategoryId"] = additionalDictionary["starterSceneCategory"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "starterCategoryId");
        //ADDITIONAL - starterScene
        if (additionalDictionary != null && additionalDictionary.Contains("starterScene")
             && kJson.JsonToString(additionalDictionary["starterScene"] as LitJson.JsonData) != "undefined") 
            settings["starterId"] = additionalDictionary["starterScene"] as LitJson.JsonData; 
        else RemoveJsonDictionaryKey(settings, "starterId");

        // If every settings key was removed above, settings itself is dropped, so the result holds
        // no empty settings object.
        if (settings.Count == 0) RemoveJsonDictionaryKey(json, "settings");

        PrintDebugLogJsonData(json);

        return json;
    }
    
    /// <summary>
    /// Builds host JSON from the player's current state. Values come from dbinit settings, then
    /// from the service, then from kGlobals. volume 0.75 becomes 7 and skinSize 1.25 becomes
    /// guiscale 125, the inverse of the divide by 10 in ParseTelriLiaJsonIntoService.
    /// </summary>
    public virtual LitJson.JsonData ParseServiceStateIntoTelriLiaJson(LitJson.JsonData service, LitJson.JsonData dbinit, bool addInitButton, bool includeSceneState){
        // The host template is parsed anew each call, and keys not assigned below keep the
        // template's values. Examples are navigatorAlign when joystickAlign is none of the three
        // handled values, baseUrl when neither dbinit nor the service settings has one, and
        // sceneState when includeSceneState is false.
        LitJson.JsonData json = LitJson.JsonMapper.ToObject<LitJson.JsonData>(this.passedTelriLiaJsonTemplate.text);
        // dbinit must hold a settings object, which is read for allowedLanguages, dragDrop,
        // exercise and baseUrl; dbinit's controls are read for screenshot, related, menu3D and
        // help.
        LitJson.JsonData settings = dbinit["settings"];
        // globals and locals are references into json, so assignments below build the result in
        // place. language, volume, fontSize, skin, guiscale, music, vr, button_titles and contrast
        // come only from kGlobals, and fontSize is floored, so 112.7 becomes 112.
        LitJson.JsonData globals = json["globals"];
        // initButton is written only when addInitButton is set and kGlobals.controlButtons has a
        // current button; otherwise any template initButton is removed.
        LitJson.JsonData locals = json["locals"];
        string objString;
        int objInt;
        LitJson.JsonData objData;
        float objFloat;
        int pos;
        bool found;
 
        if (printDebugMode) Debug.Log("ParseServiceStateIntoTelriLiaJson");
        PrintDebugLogJsonData(dbinit);

        //GLOBALS - available_langs
        if (kJson.JsonContainsKey(settings, "allowedLanguages")) globals["available_langs"] = settings["allowedLanguages"]; 
        else globals["available_langs"] = "all";
        // GLOBALS - language
        globals["language"] = kGlobals.languageId; 
        //GLOBALS - dictionary
        if (!string.IsNullOrEmpty(kGlobals.secondaryLanguageId) && kGlobals.secondaryLanguageId != string.Empty) 
            globals["dictionary"] = kGlobals.secondaryLanguageId; 
        else globals["dictionary"] = kGlobals.languageId;
        //GLOBALS - volume
        globals["volume"] = Mathf.FloorToInt(kGlobals.volume * 10f);
  
        // NOT in TelriLia:        
        //GLOBALS - fontSize
        globals["fontSize"] = Mathf.FloorToInt(kGlobals.fontSize);
        //GLOBALS - navigatorAlign
        if (kGlobals.joystickAlign == JoystickHorizontalAlign.Left) globals["navigatorAlign"] = 0;
        else if (kGlobals.joystickAlign == JoystickHorizontalAlign.Center) globals["navigatorAlign"] = 1;
        else if (kGlobals.joystickAlign == JoystickHorizontalAlign.Right) globals["navigatorAlign"] = 2;
        //GLOBALS - dragDropEnabled
        if (kJson.JsonContainsKey(settings, "dragDrop")) globals["dragDropEnabled"] = settings["dragDrop"];
        else globals["dragDropEnabled"] = kGlobals.dragDrop;
        //GLOBALS - exerciseEnabled
        if (kJson.JsonContainsKey(settings, "exercise")) globals["exerciseEnabled"] = settings["exercise"];
        else globals["exerciseEnabled"] = kGlobals.exercise;
        //GLOBALS - screenshot
        if (kJson.JsonContainsKey(dbinit, "controls/screenshot")) globals["screenshot"] = dbinit["controls"]["screenshot"];
        else globals["screenshot"] = kGlobals.screenshotVisible; 
        //GLOBALS - baseUrl
        if (kJson.JsonContainsKey(settings, "baseUrl")) globals["baseUrl"] = settings["baseUrl"];
        else if (kJson.JsonContainsKey(service["settings"], "baseUrl")) globals["baseUrl"] = service["settings"]["baseUrl"];
        //GLOBALS - skin
        globals["skin"] = kGlobals.skinManager.GetSkinBaseId(kGlobals.skinId);
        //GLOBALS - guiscale
        globals["guiscale"] = Mathf.FloorToInt(kGlobals.skinSize *100);
        //GLOBALS - music
        globals["music"] = kGlobals.music;
        //GLOBALS - vr
        globals["vr"] = kGlobals.vr;
        
        //GLOBALS - related
        if (kJson.JsonContainsKey(dbinit, "controls/related")) globals["related"] = dbinit["controls"]["related"]; 
        else if (kJson.JsonContainsKey(service, "controls/related")) globals["related"] = service["controls"]["related"]; 
        else globals["related"] = kGlobals.relatedVisible;
        //GLOBALS - menu3D
        if (kJson.JsonContainsKey(dbinit, "controls/menu3D")) globals["menu3D"] = dbinit["controls"]["menu3D"]; 
        else if (kJson.JsonContainsKey(service, "controls/menu3D")) globals["menu3D"] = service["controls"]["menu3D"]; 
        else globals["menu3D"] = kGlobals.menu3DVisible;
        //GLOBALS - help
        if (kJson.JsonContainsKey(dbinit, "controls/help")) globals["help"] = dbinit["controls"]["help"]; 
        else if (kJson.JsonContainsKey(service, "controls/help")) globals["help"] = service["controls"]["help"]; 
        else globals["help"] = kGlobals.helpVisible;
        
        //LOCALS - change scene by button        
        if (addInitButton && kGlobals.controlButtons && kGlobals.controlButtons.GetCurrentButton() != null) 
            locals["initButton"] = kGlobals.controlButtons.GetCurrentButton().id; 
        else RemoveJsonDictionaryKey(locals, "initButton");
        //LOCALS - sceneState
        if (includeSceneState && RenderPlayer.renderPlayer.sceneStateManager != null){
            // Both RenderPlayer's sceneStateManager and this class's cached one, found by a scene
            // search if still null, record state with SetState. Only RenderPlayer's JSON is
            // Base64-encoded into locals.sceneState, which ParseTelriLiaJsonIntoService later
            // decodes.
            RenderPlayer.renderPlayer.sceneStateManager.SetState();
            if (sceneStateManager == null) sceneStateManager = (SceneStateManager) FindObjectOfType(typeof(SceneStateManager));
            sceneStateManager.SetState();
            locals["sceneState"] = kConverter.EncodeBase64(RenderPlayer.renderPlayer.sceneStateManager.GetJsonContent());

        }

        //LOCALS - texts (button_titles)
        locals["button_titles"] = kGlobals.texts;        
        //LOCALS - contrast
        locals["contrast"] = kGlobals.contrast*1.0;        

        PrintDebugLogJsonData(json);
        return json;
    }

    /// <summary>
    /// Deletes locals.initButton only when json is an object holding a locals object that has that
    /// key; any other shape leaves json unchanged.
    /// </summary>
    public virtual void RemoveInitButtonFromValdatroJson(LitJson.JsonData json){
        LitJson.JsonData locals = null;
        if (json != null && json.IsObject && (json as System.Collections.IDictionary).Contains("locals")){
            locals = json["locals"];
            if (locals != null && locals.IsObject && (locals as System.Collections.IDictionary).Contains("initButton"))
                RemoveJsonDictionaryKey(locals, "initButton");
        }
    }
    /// <summary>
    /// Writes startButton into an existing locals object; json without a locals object is left
    /// unchanged, since locals is never created here.
    /// </summary>
    public virtual void SetInitButton(LitJson.JsonData json, string startButton){
        LitJson.JsonData locals = null;
        if (json != null && json.IsObject && (json as System.Collections.IDictionary).Contains("locals")){
            locals = json["locals"];
            if (locals != null && locals.IsObject)
                locals["initButton"] = startButton;
        }
    }

    /// <summary>
    /// All key removals in this class go through this virtual method, which uses the JsonData
    /// through its IDictionary interface.
    /// </summary>
    public virtual void RemoveJsonDictionaryKey(LitJson.JsonData dictionary, string key){
        (dictionary as System.Collections.IDictionary).Remove(key);
    }

    /// <summary>
    /// Pretty-prints json to the log only when printDebugMode is set and otherwise does nothing, so
    /// the parse methods call it without checking the flag.
    /// </summary>
    public virtual void PrintDebugLogJsonData(LitJson.JsonData json){
        if (printDebugMode){
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            LitJson.JsonWriter writer = new LitJson.JsonWriter(sb);
            writer.PrettyPrint = true;
            LitJson.JsonMapper.ToJson(json, writer);
            Debug.Log(sb.ToString());
        }
    }
        
}
