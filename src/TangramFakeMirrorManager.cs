/*
 * Each frame reactivates every renderer object under four lists. It then deactivates some of them
 * depending on where the current camera sits relative to origo along x and z. hideAtLowerX hides
 * when the camera's x is at or below origo's, and hideAtHigherX when it is above; the z lists work
 * the same way. ResetHides must run first, so that objects hidden last frame return when the
 * camera crosses over.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TangramFakeMirrorManager : MonoBehaviour
{
    public Transform origo;
    public GameObject[] hideAtLowerX;
    public GameObject[] hideAtHigherX;
    public GameObject[] hideAtLowerZ;
    public GameObject[] hideAtHigherZ;
    
    public virtual void Start()
    {

    }
    
    // Update is called once per frame
    public virtual void Update()
	{
		ResetHides();
		
        Renderer[] currentRenderers = null;
		
		// X+
        foreach(GameObject hideX in hideAtLowerX)
        {
            // Passing true includes inactive children, which is needed to find and reactivate
            // objects deactivated earlier.
            currentRenderers = hideX.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
                // Example: with origo x = 0 and camera x = -2, this group hides and hideAtHigherX
                // stays visible. At camera x = 0 this group still hides, since the test is <=.
                if(k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.x <= origo.position.x) 
                    r.gameObject.SetActive(false);
            }
        }
		
		// X-
        foreach(GameObject hideX in hideAtHigherX)
        {
            currentRenderers = hideX.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
                if(k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.x > origo.position.x) 
                    r.gameObject.SetActive(false);
            }
        }
		
		// Z-
        foreach(GameObject hideZ in hideAtLowerZ)
        {
            currentRenderers = hideZ.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
                // The z groups are not reactivated in this loop; they rely on ResetHides at the
                // start of Update.
                if(k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.z <= origo.position.z) 
                    r.gameObject.SetActive(false);
            }
        }
		
		// Z+
        foreach(GameObject hideZ in hideAtHigherZ)
        {
            currentRenderers = hideZ.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
                if(k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.z > origo.position.z) 
                    r.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Reactivates the renderer objects in all four lists, including inactive ones.
    /// </summary>
    public virtual void ResetHides()
	{
        Renderer[] currentRenderers = null;
		
		// X+
        foreach(GameObject hideX in hideAtLowerX)
        {
            currentRenderers = hideX.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
            }
        }
		
		// X-
        foreach(GameObject hideX in hideAtHigherX)
        {
            currentRenderers = hideX.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
            }
        }
		
		// Z-
        foreach(GameObject hideZ in hideAtLowerZ)
        {
            currentRenderers = hideZ.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
            }
        }
		
		// Z+
        foreach(GameObject hideZ in hideAtHigherZ)
        {
            currentRenderers = hideZ.GetComponentsInChildren<Renderer>(true);
            
            foreach(Renderer r in currentRenderers)
            {
				r.gameObject.SetActive(true);
            }
        }
    }

    public virtual void Main()
    {

    }
}
