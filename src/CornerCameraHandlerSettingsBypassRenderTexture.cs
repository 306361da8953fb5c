/*
 * Turns off render-texture mode on the same GameObject's CornerCameraHandler during Awake, but
 * only when this component is enabled.
 */
using UnityEngine;

[System.Serializable]
public class CornerCameraHandlerSettingsBypassRenderTexture : MonoBehaviour
{
    public virtual void Awake()
    {
        if( enabled )
        {
            CornerCameraHandler handler = GetComponent(typeof( CornerCameraHandler ) ) as CornerCameraHandler;
            if( handler ) handler.SetUseRenderTexture( false );
        }
    }

    public virtual void Update(){}
}
