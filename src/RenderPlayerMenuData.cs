/*
 * A component whose Awake and Start hooks have empty bodies.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class RenderPlayerMenuData : MonoBehaviour {

public virtual void Awake() {
}

public virtual void Start() {
} }
