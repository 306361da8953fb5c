/*
 * Lays out and switches a set of photo overlays, each made of a full-screen GUITexture image, a
 * clickable thumbnail and a camera. Update reruns the layout whenever the screen size changes. The
 * layout fits thumbnail height to the free vertical space, has every ReconPhotosClickHandler found
 * in Awake recompute its inset, and scales each image to cover the screen, centred. Thumbnail
 * clicks come back through ThumbnailClick to SelectPhoto, which shows one image at half alpha and
 * switches cameras. ReconPhotosAlphaSlider reads photos and activeIndex to fade the selected
 * image. Ticking addReconImage builds a new photo entry with its GameObjects on the next Update.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class ReconGizmoData {
	public Vector2[] photoGizmoPositions = new Vector2[0];
	public Transform[] objectGizmoPositions = new Transform[0];
	public bool lockView = false;
	public int lockViewTo = 0;
}

[System.Serializable]
public class PhotoData {
	public GUITexture image;
	public GUITexture thumbnail;
	public Camera camera;
	public ReconGizmoData gizmos;
}

[System.Serializable]
[ExecuteInEditMode()]
public class ReconPhotos : MonoBehaviour {

	public bool addReconImage;
	public PhotoData[] photos = new PhotoData[0];
	public int activeIndex = 0;
	public Vector2 screenSize;
	public float thumbnailGapInNormal = 0.02f;
	public int thumbnailHeight = 0;
	public ReconEditorData editor = new ReconEditorData();
	private CameraLinkManager cameraLinkManager;
	private ReconPhotosClickHandler[] reconPhotos = new ReconPhotosClickHandler[0];
	private ReconPhotosAlphaSlider alphaSlider;
	[System.NonSerialized]
	public static string version = "1.0.3";
	private Vector2 lastScreenSize;
	private int vScreenHeight;
	private Rect tempRect;
	private Color tempColor;

public virtual void Awake() {
	if (Application.isPlaying) {
		alphaSlider = (ReconPhotosAlphaSlider) FindObjectOfType(typeof(ReconPhotosAlphaSlider));
		cameraLinkManager = (CameraLinkManager) FindObjectOfType(typeof(CameraLinkManager));
	}		
	reconPhotos = (ReconPhotosClickHandler[]) FindObjectsOfType(typeof(ReconPhotosClickHandler));
	foreach(PhotoData data in photos) {
	if (data.thumbnail)
		data.thumbnail.transform.position = Vector3.forward;			
    }
}

public virtual void Update() {
	// lastScreenSize starts at zero, so the first Update runs the layout, and later frames rerun
	// it only on a resize.
	if (lastScreenSize.x != Screen.width || lastScreenSize.y != Screen.height) {
		UpdateReconPhotos();
		lastScreenSize.x = Screen.width;
		lastScreenSize.y = Screen.height;
	}
	
	// The flag is cleared right after the add, so each tick adds exactly one entry.
	if (addReconImage) {
		Debug.Log("Recon image Add");
		AddReconImage();
		addReconImage = false;	
	}
}

public virtual void UpdateReconPhotos() {
	screenSize.x = Screen.width;
	screenSize.y = Screen.height;
	// Free height is the screen height minus the heights of the controlBar and toolBar rects,
	// floored to whole pixels.
	vScreenHeight = Mathf.FloorToInt(Screen.height - k.controlBar.GetRect().height - k.toolBar.GetRect().height);
	thumbnailHeight = Mathf.FloorToInt(0.114754098f * Screen.height);
	if (Application.isPlaying){
		// With gap g = thumbnailGapInNormal * Screen.height * skinSize, if n thumbnails plus one
		// gap each overflow, they shrink so that n heights plus n+1 gaps fill the free height
		// exactly. For free height 800, n = 4 and g = 20, the height is 800/4 - 20 - 20/4 = 175,
		// and 4*175 + 5*20 = 800.
		if((thumbnailHeight + thumbnailGapInNormal * Screen.height * kGlobals.skinSize) * photos.Length > vScreenHeight) { 
		Debug.Log(((thumbnailHeight + thumbnailGapInNormal * Screen.height * kGlobals.skinSize) + "__" + vScreenHeight));
  		thumbnailHeight = Mathf.FloorToInt(vScreenHeight * 1f/photos.Length - thumbnailGapInNormal * Screen.height * kGlobals.skinSize -
						thumbnailGapInNormal * Screen.height * kGlobals.skinSize / photos.Length);
  		}  	
  			}
	// Handlers read screenSize and thumbnailHeight, so this loop must come after those are set.
	for(int i = 0; i < reconPhotos.Length; i++){
		reconPhotos[i].UpdatePixelInset();
    }
    for(int i = 0; i < photos.Length; i++) {
		if (photos[i].image) {
  		// Cover fit: size to full screen height by aspect, then if that is narrower than the
  		// screen, size to full width and shift down to centre; otherwise shift left to centre. On
  		// 1920x1080, a square texture becomes 1920x1920 at y = -420, and a 2000x1000 texture is
  		// 2160 wide at x = -120.
  		float aspect = photos[i].image.texture.width * 1f / photos[i].image.texture.height;
  		tempRect = photos[i].image.pixelInset;
  		tempRect.height = screenSize.y;
  		tempRect.width = screenSize.y * aspect;
  		tempRect.y = 0;
  		tempRect.x = 0;
  		photos[i].image.pixelInset = tempRect;
  		if (photos[i].image.pixelInset.width < screenSize.x) {
	  		tempRect = photos[i].image.pixelInset;
	  		tempRect.width = screenSize.x;
	  		tempRect.height = screenSize.x / aspect;
	  		tempRect.y -= (tempRect.height - screenSize.y) * 0.5f;
	  		photos[i].image.pixelInset = tempRect;	
  		}
  		else { 
	  		tempRect = photos[i].image.pixelInset;
	  		tempRect.x -= (photos[i].image.pixelInset.width - screenSize.x) * 0.5f;
	  		photos[i].image.pixelInset = tempRect;	
  		}
  		}
    }
}

/// <summary>
/// All images are hidden, then SelectPhoto(0) shows the first entry and switches to its camera.
/// </summary>
public virtual void EnableReconPhotos() {
	for(int i = 0; i < photos.Length; i++) {
		photos[i].image.enabled = false;
		if (photos[i].thumbnail)
			photos[i].thumbnail.enabled = true;
	}
	activeIndex = 0;
	SelectPhoto(activeIndex);
	if (alphaSlider)
		alphaSlider.Show();
}

public virtual void DisableReconPhotos() {
	for(int i = 0; i < photos.Length; i++) {
		photos[i].image.enabled = false;
		if (photos[i].thumbnail)
			photos[i].thumbnail.enabled = false;
	}
	if (alphaSlider)
		alphaSlider.Hide();
}

/// <summary>
/// The match is by reference; if several entries share the texture, each is selected in turn and
/// the last one wins.
/// </summary>
public virtual void ThumbnailClick(GUITexture _guiTexture) {
	for (int i = 0; i < photos.Length; i++){
		if (photos[i].thumbnail && photos[i].thumbnail == _guiTexture)
			SelectPhoto(i);
    }

}

public virtual void SelectPhoto(int index) {
	activeIndex = index;
	for (int i = 0; i < photos.Length; i++){
		if (i == index){
			photos[i].image.enabled = true;
			tempColor = photos[i].image.color;
			// Alpha 0.5 is where ReconPhotosAlphaSlider reads a fade position of zero, so
			// selecting a photo resets its fade.
			tempColor.a = 0.5f;
			photos[i].image.color = tempColor;
			k.cameraManager.Switch(photos[i].camera.name);
			
		}
		else
			photos[i].image.enabled = false;
    }
    if (alphaSlider)
		alphaSlider.Stop();
}

public virtual void OnDrawGizmos() {
	if (editor.drawGizmos) {
		for (int i = 0; i < photos.Length; i++){
		if (photos[i].camera.enabled) {
			// Photo points and object transforms pair by index up to the shorter array. Each photo
			// point is projected at the camera's near clip plane. The sphere and cube are drawn at
			// half alpha, and the line at full colour.
			for (int j = 0; j < photos[i].gizmos.photoGizmoPositions.Length && j < photos[i].gizmos.objectGizmoPositions.Length; j++) {
				Gizmos.color = editor.gizmoColor;
				tempColor = Gizmos.color;
				tempColor.a = 0.5f;
				Gizmos.color = tempColor;
				Vector3 photoGizmoPosition = photos[i].camera.ScreenToWorldPoint(new Vector3(photos[i].gizmos.photoGizmoPositions[j].x, photos[i].gizmos.photoGizmoPositions[j].y, photos[i].camera.nearClipPlane));
				Gizmos.DrawSphere(photoGizmoPosition, editor.photoGizmoSize);
				Gizmos.DrawCube(photos[i].gizmos.objectGizmoPositions[j].position, Vector3.one * editor.objectGizmoSize);
				Gizmos.color = editor.gizmoColor;
				Gizmos.DrawLine(photoGizmoPosition, photos[i].gizmos.objectGizmoPositions[j].position);
			}
		}
		}
	}
}

/// <summary>
/// Creates an image, a thumbnail with a click handler, a camera and a target under a holder found
/// by name or created. New names carry the new array length, so an empty list yields names ending
/// in 1.
/// </summary>
private void AddReconImage() {
	GameObject imageHolder = GameObject.Find("GUI_fenykepek");
	if (!imageHolder) {
		imageHolder = new GameObject("GUI_fenykepek");
		imageHolder.transform.localScale = Vector3.zero;
	}
	PhotoData newPhotoData = new PhotoData();
	photos = (PhotoData[])RuntimeServices.AddArrays(typeof(PhotoData), photos, new PhotoData[] { newPhotoData });
	GameObject image = new GameObject("Gui_texture" + photos.Length);
	image.AddComponent(typeof(GUITexture));
	image.GetComponent<GUITexture>().enabled = false;
	image.transform.localScale = Vector3.zero;
	image.transform.parent = imageHolder.transform;
	GameObject tumbnail = new GameObject("Gui_texture_" + photos.Length + "_tumbnail");
	tumbnail.AddComponent(typeof(GUITexture));
	tumbnail.GetComponent<GUITexture>().enabled = false;
	tumbnail.AddComponent<ReconPhotosClickHandler>();
	tumbnail.transform.localScale = Vector3.zero;
	tumbnail.transform.parent = imageHolder.transform;
	GameObject recon = new GameObject("camera_recon" + photos.Length);
	recon.AddComponent(typeof(Camera));
	recon.AddComponent(typeof(GUILayer));
	recon.AddComponent<kCameraFixed>();
	recon.transform.parent = imageHolder.transform;
	GameObject track = new GameObject("camera_recon" + photos.Length + "_target");
	track.transform.parent = imageHolder.transform;
	kCameraControl control1 = recon.GetComponent("kCameraControl") as kCameraControl;
	control1.target = track.transform;
	newPhotoData.image = image.GetComponent<GUITexture>();
	newPhotoData.thumbnail = tumbnail.GetComponent<GUITexture>();
	newPhotoData.camera = recon.GetComponent<Camera>();
	}

public virtual void OnSkinChanged() {
	UpdateReconPhotos();	
}

public virtual void OnScreenOrientationChanged(object[] @params) {
	UpdateReconPhotos();
}

public virtual void OnReady() {
	foreach(PhotoData data in photos) {
		// Each call adds 10 to every camera's depth, so repeated calls keep raising it.
		data.camera.depth = data.camera.depth + 10;
    }
}
}
