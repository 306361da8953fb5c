/*
 * Keeps one thumbnail GUITexture stacked down the left edge and forwards left clicks on it to
 * ReconPhotos.ThumbnailClick. UpdatePixelInset, called from the ReconPhotos layout, caches the
 * screen size, the gap and this thumbnail's index, and sizes the thumbnail. Update then places it
 * every frame from those cached values.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode()]
public class ReconPhotosClickHandler : MonoBehaviour {

	private ReconPhotos reconPhotos;
	private bool photoEnabled = false;
	private int thumbnailGap;
	private int thumbnailOrder;
	private Vector2 screenSize = new Vector2();
	private Vector3 tempPos;
	private Rect tempRect;

public virtual void Awake() {
	reconPhotos = (ReconPhotos) FindObjectOfType(typeof(ReconPhotos));
	
	if (Application.isPlaying) {
		GetComponent<GUITexture>().enabled = false;
		tempPos = transform.localPosition;
		tempPos.z = 1.0f;
		transform.localPosition = tempPos;
		}
}

public virtual void Update() {
	if (GetComponent<GUITexture>()) {
		if (GetComponent<GUITexture>().enabled && !photoEnabled)
			photoEnabled = true;
		if (!GetComponent<GUITexture>().enabled && photoEnabled) 
			photoEnabled = false;
		tempRect = GetComponent<GUITexture>().pixelInset;
		tempRect.x = thumbnailGap;
		// Thumbnails stack from the top: with screen height 1080, top 0, height 100, gap 20 and
		// order 2, y = 1080 - 100 - 20 - 2*110 = 740.
		tempRect.y = screenSize.y - kScreen.rect.top - GetComponent<GUITexture>().pixelInset.height - thumbnailGap - thumbnailOrder * 
					(GetComponent<GUITexture>().pixelInset.height + thumbnailGap*0.5f);
		GetComponent<GUITexture>().pixelInset = tempRect;
		// A click counts only when the texture is enabled, the left button goes down on it, and
		// both IsMouseOverGUI and IsTouchOverGUI are false.
		if (GetComponent<GUITexture>().enabled && Input.GetMouseButtonDown(0)
				 && GetComponent<GUITexture>().HitTest(Input.mousePosition) 
				 && reconPhotos && !k.input.IsMouseOverGUI() && !k.input.IsTouchOverGUI())
				 	 reconPhotos.ThumbnailClick(GetComponent<GUITexture>());
	} 
}

public virtual void UpdatePixelInset() {
	screenSize = reconPhotos.screenSize;
	thumbnailGap = Mathf.FloorToInt(reconPhotos.thumbnailGapInNormal * Screen.height * kGlobals.skinSize);
	if (reconPhotos && GetComponent<GUITexture>() && GetComponent<GUITexture>().texture) {
	for(int i = 0; i < reconPhotos.photos.Length; i++){
		if (GetComponent<GUITexture>() == reconPhotos.photos[i].thumbnail) {
			// thumbnailOrder keeps its previous value, 0 at first, when this texture is not in
			// photos.
			thumbnailOrder = i;
			break;
		}
	}
  	tempRect = GetComponent<GUITexture>().pixelInset;
  	tempRect.height = reconPhotos.thumbnailHeight;
  	// Width keeps the texture's aspect: a 200x100 texture at height 120 becomes 240 wide.
  	tempRect.width = GetComponent<GUITexture>().texture.width * (reconPhotos.thumbnailHeight * 1f / GetComponent<GUITexture>().texture.height);
  	GetComponent<GUITexture>().pixelInset = tempRect;
  	}
}
}
