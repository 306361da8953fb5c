/*
 * Serializable data holder for a color, width, object, offset, symbol and symbol scale; the
 * constructor sets the defaults.
 */
using UnityEngine;

       

[System.Serializable]
public class LineEndStruct
{
    public Color color;
    public float lineWidth;
    public GameObject @object;
    public float offset;
    public LineEndSymbol symbol;
    public Vector3 symbolScale;

    /* THE CLASS CODE STARTS HERE */
    public LineEndStruct()
    {
        // The three-argument Color sets alpha to 1, which gives opaque black.
        this.color = new Color(0f, 0f, 0f);
        this.lineWidth = 0.020f;
        this.symbol = LineEndSymbol.None;
        this.symbolScale = Vector3.one;
    }
}
