/*
 * Pushes shared line settings into every kLine under this GameObject, including inactive ones,
 * during Awake. Each LineSetting class pairs an overrideProperty flag with a value, and only
 * flagged values are copied. Lines marked ignoreGlobalSettings skip every override except visible,
 * which is applied to every found line whenever its flag is set. Because kLine.Start builds its
 * renderer and symbols from these fields, the overrides are in place before a line draws whenever
 * this Awake runs before that line's Start.
 */
using System;

using UnityEngine;

using RenderSharp;

[System.Serializable]
public class LineSettingColor {
	public bool overrideProperty;
	public Color color;
	public LineSettingColor() {
		color = new Color(0, 0, 0);
	}
}

[System.Serializable]
public class LineSettingWidth {
	public bool overrideProperty;
	public float lineWidth;
	public LineSettingWidth() {
		// Default width in the same units as LineEndStruct.lineWidth, which DoDrawLine multiplies
		// by camera distance and the other scale factors.
		lineWidth = 0.02f;
	}
}

[System.Serializable]
public class LineSettingSymbol {
	public bool overrideProperty;
	public LineEndSymbol symbol;
	public LineSettingSymbol() {
		symbol = LineEndSymbol.None;
	}
}

[System.Serializable]
public class LineSettingSymbolScale {
	public bool overrideProperty;
	public Vector3 symbolScale;
	public LineSettingSymbolScale() {
		symbolScale = new Vector3(1, 1, 1);
	}
}

[System.Serializable]
public class LineSettingTintColor {
	public bool overrideProperty;
	public Color tintColor;
	public LineSettingTintColor() {
		tintColor = new Color(0.5f, 0.5f, 0.5f, 1);
	}
}

[System.Serializable]
public class LineSettingRenderQueue {
	public bool overrideProperty;
	public int renderQueue;
	public LineSettingRenderQueue() {
		// Matches kLine's default render queue.
		renderQueue = 3005;
	}
}

[System.Serializable]
public class LineSettingVisible {
	public bool overrideProperty;
	public bool visible;
	public LineSettingVisible() {
		// Unlike the other settings, this override is on by default, so every found line gets
		// visible = true unless the flag is cleared.
		overrideProperty = true;
		visible = true;
	}
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineGlobalSettings")]
public class kLineGlobalSettings : kAsset {

	public LineSettingColor baseColor;
	public LineSettingWidth baseLineWidth;
	public LineSettingSymbol baseSymbol;
	public LineSettingSymbolScale baseSymbolScale;
	public LineSettingColor peakColor;
	public LineSettingWidth peakLineWidth;
	public LineSettingSymbol peakSymbol;
	public LineSettingSymbolScale peakSymbolScale;
	public LineSettingTintColor tintColor;
	public LineSettingRenderQueue renderQueue;
	public LineSettingVisible visible;

	public kLineGlobalSettings() {
		baseColor = new LineSettingColor();
		baseLineWidth = new LineSettingWidth();
		baseSymbol = new LineSettingSymbol();
		baseSymbolScale = new LineSettingSymbolScale();
		peakColor = new LineSettingColor();
		peakLineWidth = new LineSettingWidth();
		peakSymbol = new LineSettingSymbol();
		peakSymbolScale = new LineSettingSymbolScale();
		tintColor = new LineSettingTintColor();
		renderQueue = new LineSettingRenderQueue();
		visible = new LineSettingVisible();
	}

	public virtual void Awake () {
		// Passing true includes inactive children, and the search also covers this GameObject
		// itself.
		UnityEngine.Component[] objects = this.GetComponentsInChildren(typeof(kLine), true);
		for ( int n = 0; n < objects.Length; n++) {
			if (objects[n] as kLine && !(objects[n]as kLine).ignoreGlobalSettings) {
				if (baseColor.overrideProperty) (objects[n]as kLine).@base.color = baseColor.color;
				if (baseLineWidth.overrideProperty) (objects[n]as kLine).@base.lineWidth = baseLineWidth.lineWidth;
				if (baseSymbol.overrideProperty) (objects[n]as kLine).@base.symbol = baseSymbol.symbol;
				if (baseSymbolScale.overrideProperty) (objects[n]as kLine).@base.symbolScale = baseSymbolScale.symbolScale;
				if (peakColor.overrideProperty) (objects[n]as kLine).peak.color = peakColor.color;
				if (peakLineWidth.overrideProperty) (objects[n]as kLine).peak.lineWidth = peakLineWidth.lineWidth;
				if (peakSymbol.overrideProperty) (objects[n]as kLine).peak.symbol = peakSymbol.symbol;
				if (peakSymbolScale.overrideProperty) (objects[n]as kLine).peak.symbolScale = peakSymbolScale.symbolScale;
				if (tintColor.overrideProperty) (objects[n]as kLine).tintColor = tintColor.tintColor;
				if (renderQueue.overrideProperty) (objects[n]as kLine).renderQueue = renderQueue.renderQueue;
			}
			// Outside the ignoreGlobalSettings check, so even lines that opt out receive the
			// visibility override.
			if (visible.overrideProperty) (objects[n]as kLine).visible = visible.visible;
		}
	}

	public virtual void Main(){
	}
}
