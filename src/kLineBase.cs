/*
 * Editor marker for a line's base end: it draws a base gizmo icon and, when selected, a black line
 * to the assigned kLine.
 */
using System;

using UnityEngine;

using RenderSharp;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineBase")]
public class kLineBase : kAsset {

	public kLine line;

	public virtual void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "Gizmo Line Base Object");
	}

	public virtual void OnDrawGizmosSelected () {
		if (line) {
			Gizmos.color = new Color(0, 0, 0);
			Gizmos.DrawLine(transform.position, line.transform.position);
		}
	}

	public virtual void Main(){
	}
}
