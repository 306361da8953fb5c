/*
 * Serializable record of a function name, its JSON data text and a parameter array; name and
 * jsonData start empty, parameters starts null, and Start, Update and PrintFunction do no work.
 */
using UnityEngine;
using System;
using RenderSharp;


[System.Serializable]
public class TelriLiaFunctionStruct {
    public String name;
    public String jsonData;
    public object[] parameters;

    public TelriLiaFunctionStruct(){
        name = string.Empty;
        jsonData = string.Empty;
    }

    public virtual void Start () {
    }
    
    public virtual void Update () {
    }

    public virtual String PrintFunction () {
        return null;
    }
    
    public virtual String GetJson () {
        return jsonData;
    }
    
    public virtual object[] GetParameters () {
        return parameters;
    }
}
