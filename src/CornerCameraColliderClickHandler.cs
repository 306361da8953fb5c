/*
 * Forwards clicks on a camera's overlay into the scene that camera renders. Start finds the
 * handler entry whose renderCamera matches and takes its main GUITexture. Each Update checks for a
 * left click inside that texture's screen rectangle, maps the point to viewport coordinates,
 * raycasts from renderCamera and sends the hit object's ColliderClickHandler events.
 */
using UnityEngine;
using System;

[Serializable]
public class CornerCameraColliderClickHandler : MonoBehaviour
{
	public CornerCameraHandler cornerCameraHandler;
	public Camera renderCamera;
	
	private CommonClickHandler commonClickHandler = new CommonClickHandler();
	private GUITexture cornerCameraGUIText;
	
	private Rect rect;
	private int renderCameraIndex = -1;
	private bool doRaycast;
	private Vector2 mouseClickPosition;
	private ColliderClickHandler hitColliderClickHandler;
	private Ray ray;
	private RaycastHit hit;

	
	public virtual void Awake()
	{
		commonClickHandler = new CommonClickHandler();
		commonClickHandler.SetFreeExclude(new FreeExclude[] { FreeExclude.GUIElement });
	}
	
	public virtual void Start()
	{
		// renderCamera must be one of the handler's cameras; otherwise renderCameraIndex stays -1
		// and the lookup below throws.
		for (int i = 0; i < cornerCameraHandler.cameras.Length; i++)
		{
			if (cornerCameraHandler.cameras[i].renderCamera == renderCamera)
			{
				renderCameraIndex = i;
				break;
			}
		}
		
		cornerCameraGUIText = cornerCameraHandler.cameras[renderCameraIndex].renderGUITexture;
	}
		
	public virtual void Update()
	{
		if (!((Camera)renderCamera.GetComponent(typeof(Camera))).enabled)
		{
			return;
		}
		
		// Update click handler
		commonClickHandler.Update();
		
		// Check mouse position
		rect = cornerCameraGUIText.GetScreenRect();
		
		if (Input.mousePosition.x >= rect.x && Input.mousePosition.x <= rect.x + rect.width && Input.mousePosition.y >= rect.y && Input.mousePosition.y <= rect.y + rect.height)
		{
			if (commonClickHandler.leftButton.click)
			{
				doRaycast = true;
			}
		}
		
		// Click state is reset each frame after it has been read.
		commonClickHandler.Reset();
		
		if (doRaycast) 
		{
			// The overlay rectangle maps to 0 to 1, matching viewport space: with rect x 100 and
			// width 400, a mouse x of 300 gives 0.5.
			mouseClickPosition = Rect.PointToNormalized(rect, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			
			ray = renderCamera.ViewportPointToRay(new Vector3(mouseClickPosition.x, mouseClickPosition.y, 0.0f));
			
			// Only layers the render camera draws can be hit.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, renderCamera.cullingMask))
			{
				hitColliderClickHandler = hit.transform.gameObject.GetComponent(typeof(ColliderClickHandler)) as ColliderClickHandler;
				
				if (hitColliderClickHandler != null && hitColliderClickHandler.enabled)
				{
					// Send events
					for (int i = 0; i < hitColliderClickHandler.onClickEvents.Length; i++)
					{
						hitColliderClickHandler.DoSendMessage(hitColliderClickHandler.onClickEvents[i]);
					}				
				}
			}
			
			doRaycast = false;
		}
	}
}
