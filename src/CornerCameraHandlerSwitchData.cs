/*
 * Serializable record of host camera and camera group indices with a corner size and offset.
 */
using UnityEngine;

[System.Serializable]
public class CornerCameraHandlerSwitchData 
{
	public int hostCameraIndex 	= 0;
	public int cameraGroupIndex = 0;
	public Vector2 sizeVector 	= new Vector2( 0.2f, 0.2f );
	public Vector2 offsetVector = new Vector2( 0.2f, 0.2f );
}
