/*
 * Sets the shared material's color to the active camera's background color every frame, in play
 * and edit mode. Every object using that material therefore blends into the background.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class TangramCamouflage : MonoBehaviour
{
	// Update is called once per frame
	public virtual void Update()
	{
        if(Application.isPlaying)
		{
			if(k.cameraManager.GetCurrentCamera().GetComponent(typeof(Camera))) 
                GetComponent<Renderer>().sharedMaterial.color = (k.cameraManager.GetCurrentCamera().GetComponent(typeof(Camera)) as Camera).backgroundColor;
		}
		else if(Camera.current)
		{
			GetComponent<Renderer>().sharedMaterial.color = Camera.current.backgroundColor;
		} 
	}

    public virtual void Main()
    {

	}
}
