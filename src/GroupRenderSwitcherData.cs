/*
 * Holds a labelled group of cameras, objects and texts, with a visibility flag and an index list;
 * Start and Update do nothing.
 */
using UnityEngine;

[System.Serializable]
public class GroupRenderSwitcherData : MonoBehaviour {

    public string label;

    public Camera[] cameras;

    public GameObject[] objects;
    public GameObject[] texts;

    public bool objectGroupVisible = false;
    public int[] objectDataIndexes;

    /// <summary>
    /// Every array starts with length 0, not null.
    /// </summary>
    public GroupRenderSwitcherData()
    {
        cameras = new Camera[0];
        objects = new GameObject[0];
        texts = new GameObject[0];
        objectDataIndexes = new int[0];
    }

    public virtual void  Start() {}

    public virtual void  Update() {}
}
