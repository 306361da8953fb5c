/*
 * Pins kText2D labels over points seen through one corner view. Start finds the
 * CornerCameraHandler entry that uses renderCamera and anchors every label to the physical
 * screen's bottom-left. At play time Update projects each anchor through renderCamera, adds that
 * entry's GUITexture inset and subtracts an alignment shift. In the editor, Update only rebuilds
 * each item's display name from its anchor and labels.
 */
using UnityEngine;

[System.Serializable]
public class CornerCameraHandlerProjectorData
{
    [HideInInspector] public string name;
    public Transform anchor;
    public kText2D[] text2ds = new kText2D[0];
}

[System.Serializable]
[ExecuteInEditMode]
public class CornerCameraHandlerProjector : MonoBehaviour
{
    #region Variables

    public CornerCameraHandlerProjectorData[] data;
    
    public Camera renderCamera;
    public CornerCameraHandler cornerCameraHandler;

    /// <summary>
    /// Pixel shift from a label's reference point to its aligned edge, recomputed per label.
    /// </summary>
    private int vertAlign = 1;
    private int horzAlign = 1;

    /// <summary>
    /// Stays -1 when no handler entry uses renderCamera.
    /// </summary>
    private int renderCameraIndex = -1;

    private Vector3 worldToScreenPoint;
    
    #endregion

    // Init
    public virtual void Start()
    {
        // Takes the first entry whose render camera matches.
        for( int i = 0; i < cornerCameraHandler.cameras.Length; ++i )
            if( cornerCameraHandler.cameras[i].renderCamera == renderCamera )
            {
                renderCameraIndex = i;
                break;
            }

        for( int i = 0; i < data.Length; ++i )
        {
            for( int j = 0; j < data[i].text2ds.Length; ++j )
            {
                // With the labels fixed this way, fixedOffset below is measured in pixels from the
                // screen's bottom-left.
                data[i].text2ds[j].fixedAlignTo = FixedAlignTo.PhysicalScreen;
                data[i].text2ds[j].OverrideFixedPositioning( HorizontalAlign.Left, VerticalAlign.Bottom );
            }
        }
    }
    
    public virtual void Update()
    {
        if( !Application.isPlaying )
        {
            for( int i = 0; i < data.Length; ++i )                                               // Data
            {
                data[i].name = string.Empty;

                // For example, anchor "Head" with labels "A" and "B" becomes "Head - A, B".
                if( data[i].anchor != null ) data[i].name += data[i].anchor.name;                // Anchor
                
                data[i].name += " - ";
                
                for( int j = 0; j < data[i].text2ds.Length; ++j )                                // Text2D
                    if( data[i].text2ds[j] != null ) data[i].name += data[i].text2ds[j].name + ( j < data[i].text2ds.Length - 1 ? ", " : string.Empty );
            }
        }
        else
        {
            for( int i = 0; i < data.Length; ++i )
            {
                for( int j = 0; j < data[i].text2ds.Length; ++j )
                {
                    VerticalAlign vertAlign = data[i].text2ds[j].fixedVertAlign;
                    // Top shifts by the full height, Bottom by 0, and Center or None by half the
                    // height, truncated.
                    if( vertAlign == VerticalAlign.Top ) this.vertAlign = Mathf.FloorToInt( data[i].text2ds[j].GetScreenRect().height );                // Attach To Physical Screen's Top
                    else if( vertAlign == VerticalAlign.Bottom ) this.vertAlign = 0;                                                       // Attach To Physical Screen's Bottom
                    else if( vertAlign == VerticalAlign.Center || vertAlign == VerticalAlign.None ) this.vertAlign = Mathf.FloorToInt( data[i].text2ds[j].GetScreenRect().height * 0.5f ); // Attach To Physical Screen's Center
                    
                    HorizontalAlign horzAlign = data[i].text2ds[j].fixedHorzAlign;
                    if( horzAlign == HorizontalAlign.Left ) this.horzAlign = 0;                                            // Attach To Physical Screen's Left
                    else if( horzAlign == HorizontalAlign.Right ) this.horzAlign = Mathf.FloorToInt( data[i].text2ds[j].GetScreenRect().width );   // Attach To Physical Screen's Right
                    else if( horzAlign == HorizontalAlign.Center || horzAlign == HorizontalAlign.None ) this.horzAlign = Mathf.FloorToInt( data[i].text2ds[j].GetScreenRect().width * 0.5f );  // Attach To Physical Screen's Center
                    
                    worldToScreenPoint = renderCamera.WorldToScreenPoint( data[i].anchor.transform.position );
                    
                    // For example, an anchor projected to (50, 40) with inset (1500, 860) and a
                    // right-aligned label 120 wide gives x = 1430; a bottom-aligned label gives y
                    // = 900.
                    data[i].text2ds[j].fixedOffset.x = worldToScreenPoint.x + cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture.pixelInset.x - this.horzAlign;
                    data[i].text2ds[j].fixedOffset.y = worldToScreenPoint.y + cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture.pixelInset.y - this.vertAlign;
                }
            }
        }
    }    
}
