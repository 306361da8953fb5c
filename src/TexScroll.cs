/*
 * Scrolls texture offsets on this renderer's shared materials each frame for the selected texture
 * properties, either always or only between start_time and end_time. Editing sharedMaterials
 * changes every renderer that uses the same materials.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Misc/TexScroll")]
public class TexScroll : MonoBehaviour
{
    /// <summary>
    /// Index into sharedMaterials, used only when all_ID is off.
    /// </summary>
    public int material_ID;

    public bool all_ID;

    public bool diffuse;

    public bool normalmap;

    public bool lightmap;

    public bool cubemap;

    public float offset_U;

    public float offset_V;

    public bool addmode;

    public bool timer;

    public float start_time;

    public float end_time;

    private float nettotime;

    public TexScroll()
    {
        this.offset_U = 0.1f;
        this.offset_V = 0.1f;
    }

    public virtual void Start()
    {
        this.nettotime = this.end_time - this.start_time;
        // Outside add mode the offsets count as a total to travel across the window, so 0.1 over 5
        // seconds becomes 0.02 per second. With no span (equal start and end times) they stay per second.
        if (!this.addmode && this.nettotime != 0)
        {
            this.offset_U = this.offset_U / this.nettotime;
            this.offset_V = this.offset_V / this.nettotime;
        }
    }

    public virtual void Update()
    {
        // With timer on, scrolling runs only while Time.time lies inside [start_time, end_time],
        // both ends included.
        if (!this.timer || Time.time >= this.start_time && Time.time <= this.end_time) this.ScrollTexture();
    }

    public virtual void ScrollTexture()
    {
        if (this.diffuse) this.DoScroll("_MainTex");
        if (this.normalmap) this.DoScroll("_BumpMap");
        if (this.lightmap) this.DoScroll("_LightMap");
        if (this.cubemap) this.DoScroll("_Cube");
    }

    public virtual void DoScroll(string prop)
    {
        Material[] materials = this.GetComponent<Renderer>().sharedMaterials;
        // Per-frame step: 0.02 per second at 60 fps moves about 0.00033.
        float offsetX = Time.deltaTime * this.offset_U;
        float offsetY = Time.deltaTime * this.offset_V;
        // all_ID edits every material that has the property and wraps the result. Otherwise only
        // material_ID is edited, with a plain unwrapped add.
        if (this.all_ID)
        {
            int i = 0;
            for (; i < materials.Length; i++)
            {
                if (!materials[i].HasProperty(prop)) continue;
                Vector2 offset = materials[i].GetTextureOffset(prop);
                Vector2 newOffset = new Vector2(offset.x + offsetX, offset.y + offsetY);
                // Subtracting the floor wraps into [0, 1): 0.98 plus 0.05 becomes 0.03.
                newOffset.x = newOffset.x - Mathf.Floor(newOffset.x);
                newOffset.y = newOffset.y - Mathf.Floor(newOffset.y);
                materials[i].SetTextureOffset(prop, newOffset);
            }
        }
        else if (materials[this.material_ID].HasProperty(prop)) materials[this.material_ID].SetTextureOffset(prop, materials[this.material_ID].GetTextureOffset(prop) + new Vector2(offsetX, offsetY));
    }
}
