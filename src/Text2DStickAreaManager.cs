using UnityEngine;

/// <summary>
/// Stops stuck labels at the screen areas that other elements block: rectData turns the blocking
/// rects (screen pixels, origin top-left) into areas along the screen edges, colliderData places a
/// box collider on each of them and along the screen edges, and each stuck label is cast from its
/// line toward its place and stopped at the first collider. The colliders live under colliderParent,
/// a stand-in screen far from the scene: one unit a pixel, turned half a turn so that local x, y
/// map to screen x, y with the origin top-left, on a layer of its own.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2DStickAreaManager")]
public class Text2DStickAreaManager : MonoBehaviour
{
	public Transform colliderParent;
	public int colliderLayer = 31;
	public Vector3 colliderParentPosition = new Vector3(0f, -100000f, 0f);
	public Text2DStickAreaManagerRectData rectData = new Text2DStickAreaManagerRectData();
	public Text2DStickAreaManagerColliderData colliderData = new Text2DStickAreaManagerColliderData();

	public virtual void Awake()
	{
		if (!colliderParent)
		{
			colliderParent = new GameObject("Text2DStickArea").transform;
			colliderParent.position = colliderParentPosition;
			colliderParent.rotation = Quaternion.Euler(0f, 0f, 180f);
			colliderParent.gameObject.layer = colliderLayer;
		}
		rectData.SetColliderParent(colliderParent);
		colliderData.SetText2DStickAreaManager(this);
	}

	public virtual void LateUpdate()
	{
		rectData.UpdateRects();
		colliderData.Update();
		foreach (Collider collider in colliderParent.GetComponentsInChildren<Collider>(true))
			collider.gameObject.layer = colliderParent.gameObject.layer;
		if (k.textManager && k.cameraManager && k.cameraManager.GetCurrentCamera()) rectData.UpdateRaycast();
	}
}
