/*
 * Makes this object follow another object's rendered children, matched by name. Start clones each
 * renderer child of original that is not named "base" and has no same-named renderer here. It then
 * re-reads both renderer lists and calls Refresh. Refresh copies local position, scale, y rotation
 * and the enabled flag; with doubleInvert set, only enabled is copied. Both lists are cached, so
 * children added later are not tracked.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TangramCopyTransforms : MonoBehaviour
{
    public GameObject original;
    public bool doubleInvert;
    private Renderer[] ownRenderers;
    private Renderer[] origRenderers;
    Vector3 tempPos;

    public virtual void Start()
    {
        this.ownRenderers = this.GetComponentsInChildren<Renderer>();
        this.origRenderers = this.original.GetComponentsInChildren<Renderer>();
        
        for (int i = 0; i < origRenderers.Length; i++)
        {
            Renderer origRenderer = origRenderers[i];
            if (origRenderer.gameObject.name != "base")
            {
                bool hasThisChild = false;
                for (int j = 0; j < ownRenderers.Length; j++)
                {
                    if (ownRenderers[j] && origRenderer && ownRenderers[j].gameObject.name == origRenderer.gameObject.name)
                    {
                        hasThisChild = true;
                    }
                }
                if (!hasThisChild)
                {
                    // The clone takes the original's world pose, is parented here and given this
                    // object's layer. Refresh later overwrites its local position.
                    GameObject child = (GameObject)Instantiate(origRenderer.gameObject, origRenderer.gameObject.transform.position, origRenderer.gameObject.transform.rotation);
                    child.transform.parent = transform;
                    child.name = origRenderer.gameObject.name;
                    child.layer = gameObject.layer;
                }
            }
        }
        // Re-read so the new clones are included in the cached lists that Refresh uses.
        this.ownRenderers = this.GetComponentsInChildren<Renderer>();
        this.origRenderers = this.original.GetComponentsInChildren<Renderer>();
        this.Refresh();
	}
	
	public virtual void Refresh()
	{
        for (int i = 0; i < origRenderers.Length; i++)
        {
            Renderer origRenderer = origRenderers[i];
            for (int j = 0; j < ownRenderers.Length; j++)
            {
                Renderer ownRenderer = ownRenderers[j];
                if (ownRenderer.gameObject.name == origRenderer.gameObject.name && ownRenderer.gameObject.name != "base")
                {
                    if (!doubleInvert)
                    {
                        ownRenderer.gameObject.transform.localPosition = origRenderer.gameObject.transform.localPosition;
                        ownRenderer.gameObject.transform.localScale = origRenderer.gameObject.transform.localScale;
                        // Only y is copied; this object's own x and z rotation are kept.
                        tempPos = ownRenderer.gameObject.transform.eulerAngles;
						tempPos.y = origRenderer.gameObject.transform.eulerAngles.y;
						ownRenderer.gameObject.transform.eulerAngles = tempPos;
                    }
                    ownRenderer.enabled = origRenderer.enabled;
                }
            }
        }
	}
	
    public virtual void SetLayer(int layer)
    {
        int i ;
        // Covers only the renderers cached in Start.
        for(i = 0; i < ownRenderers.Length; i++) ownRenderers[i].gameObject.layer = layer;

    }

    public virtual void Main()
    {

	}
}
