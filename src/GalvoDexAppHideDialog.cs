/*
 * Once per component, when app.server.internet reports mobile-and-play or Wi-Fi, Update calls
 * GalvoDexAppDialog.DismissCallback; the flick flag keeps later frames from calling it again.
 */
using UnityEngine;
using Debug = RenderSharp.Debug;

[System.Serializable]
public class GalvoDexAppHideDialog : MonoBehaviour
{
    public GalvoDexAppController appController;
	public bool flick = false;
    public virtual void Start()
    {
        appController = (GalvoDexAppController)FindObjectOfType(typeof(GalvoDexAppController));
    }

    public virtual void Update()
    {
        if (app.server.internet.IsMobileAndPlay() || app.server.internet.IsWifi())
        {
            if(!flick)
            {
                flick = true;
                Debug.Log("Hide Data");
                GalvoDexAppDialog.DismissCallback();
            }
        }
    }
}
