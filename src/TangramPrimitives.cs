/*
 * Templates that TangramCellManager clones for each cell in its Awake.
 */
using UnityEngine;

[System.Serializable]
public class TangramPrimitives {
    public GameObject rectangle;
    public GameObject triangle;
    public GameObject ghostRectangle;
    public GameObject ghostTriangle;
}
