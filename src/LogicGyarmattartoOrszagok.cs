/*
 * Once the base quiz logic has a current node, reads the "nolang_obj" attribute of each child of
 * allNodes, finds the collider under colliderParent with that name, and records each match with
 * its renderer and starting alpha in three parallel arrays. Every frame it raycasts from the mouse
 * through the current camera and takes the nearest hit as the hovered index. A click fills and
 * shows windowInfo through xmlDataConverter; if the window already shows other content, it hides
 * it and shows the new index once it has closed. Renderer alpha highlights the selected index, or
 * the hovered one while nothing is selected.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicGyarmattartoOrszagok : LogicQuiz {
	/// <summary>
	/// clicks, clickRenderers and clickRendererAlphas are parallel: position i in each refers to
	/// the same object, and i is the content index handed to xmlDataConverter.
	/// </summary>
	public Collider[] clicks = new Collider[0];
	
	public WindowInfo windowInfo;
	
	public XMLDataConverter xmlDataConverter;
	
	public GameObject colliderParent;
	public float lowAlpha = 0.8f;
	public float highAlpha = 1f;
	
	protected bool hideAndShow;
	

	
	protected CommonClickHandler commonClickHandler;
	protected Component[] allColliders = new Component[0];
	
	protected Renderer[] clickRenderers = new Renderer[0];
	/// <summary>
	/// The alpha each renderer had when loaded, restored whenever it is not highlighted; lowAlpha
	/// is stored when the collider has no renderer.
	/// </summary>
	protected float[] clickRendererAlphas = new float[0];
	
	
	
	/// <summary>
	/// Hovered index this frame, -1 for none; lastInfoId holds the previous frame's value so alpha
	/// is refreshed only on change.
	/// </summary>
	protected int infoId = -1;
	
	protected int lastInfoId = -1;
	protected int selectedId = -1;
	/// <summary>
	/// Index to show once the window has finished hiding; it is only acted on while hideAndShow is
	/// true.
	/// </summary>
	private int pendingInfoId = -1;
	
	private Color tempColor;
	
	
	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset);
		StartCoroutine(LoadXML());
	}
	
	public override void DoExitLogic(bool needReset) {
		base.DoExitLogic(needReset);
	}
	
	public override void DoContinueLogic() {
		base.DoContinueLogic();
	}
	
	public override void DoGetCurrentQuestion() {
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}

	
	public override void Awake () {		
		base.Awake();
		
		commonClickHandler = new CommonClickHandler(10, 0.025f);	
		
		if(colliderParent) {
			// Passing true includes inactive children, so hidden objects can still be matched by
			// name.
			allColliders = colliderParent.GetComponentsInChildren(typeof(Collider), true);
		}
	}
	
	public override void Start () {
		base.Start();
	}
			
	public virtual IEnumerator LoadXML() {
		int i;
		// Polls every half second until the base logic sets currentNode, then rebuilds the arrays
		// from empty so entering again does not duplicate entries.
		while(currentNode == null) {
			yield return new WaitForSeconds(0.5f);
			Debug.Log("!currentNode");
		}
		
		clicks = new Collider[0];
		clickRenderers = new Renderer[0];
		clickRendererAlphas = new float[0];
		
		for(i = 0; i < allNodes.children.Length; i++) {
			string objName = null;
			// Children without the attribute, and names with no matching collider, are skipped, so
			// indices count matched children only, not child positions.
			if(allNodes.children[i].HasAttribute("nolang_obj")) objName = allNodes.children[i].attributes["nolang_obj"];
			else continue;
			
			Collider foundCollider = GetCollider(objName);
			if(foundCollider) {
				clicks = AppendToArray(clicks, foundCollider);
				Renderer foundRenderer = foundCollider.gameObject.GetComponent<Renderer>();
				clickRenderers = AppendToArray(clickRenderers, foundRenderer);
				clickRendererAlphas = AppendToArray(clickRendererAlphas, foundRenderer ? foundRenderer.material.color.a : lowAlpha);
			}
		}
	}
	
	private static T[] AppendToArray<T>(T[] array, T item) {
		T[] result = new T[array.Length + 1];
		System.Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}
	
	public virtual Collider GetCollider(string objName) {
		int i;
		// The first collider with an exactly equal name wins; later duplicates are never returned.
		for(i = 0; i < allColliders.Length; i++)
			if(allColliders[i].name == objName)
			return (Collider) allColliders[i];
		return null;
	}
	
			
	public override void Update () {
		base.Update();
			
  		commonClickHandler.Update();		
		

		kCameraControl cam = k.cameraManager.GetCurrentCamera();					
		RaycastHit[] raycasts = null;
		// RaycastAll returns hits in no set order, so the loop below picks the nearest one itself.
		raycasts = Physics.RaycastAll(cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),
		Mathf.Infinity, cam.GetComponent<Camera>().cullingMask);
		
		int i;
		float distance = Mathf.Infinity;
		
		int minRaycastIndex = -1;
		for(i = 0; i < raycasts.Length; i++) {
			RaycastHit r = raycasts[i];
			if(r.collider) {
				if(r.distance < distance) {
					distance = r.distance;
					minRaycastIndex = i;
				}
			}
		}
		
		// Only the nearest hit counts: if it is a collider not in clicks, infoId is -1 even when a
		// listed collider lies behind it.
		if(minRaycastIndex > -1) infoId = GetInfoId(raycasts[minRaycastIndex].collider);
		else infoId = -1;
		
		
		if(infoId > -1 && commonClickHandler.leftButton.click) SwitchContent();
		
		// When the hidden window reports disabled, infoId is swapped to the pending index just for
		// SwitchContent, then restored so the alpha step below still sees the real hover.
		if(pendingInfoId > -1 && windowInfo && hideAndShow && !windowInfo.enabled) {
			int hoveredId = infoId;
			infoId = pendingInfoId;
			SwitchContent();
			infoId = hoveredId;
			hideAndShow = false;
		}		
		
		
		// Example: nothing selected, hover moves from 2 to 5; lastInfoId 2 differs from 5, so
		// renderer 5 gets highAlpha and renderer 2 its stored alpha.
		if(commonClickHandler.leftButton.click && infoId > -1) {
			selectedId = infoId;
			UpdateAlpha();
		} else if(lastInfoId != infoId) {
			UpdateAlpha();
			lastInfoId = infoId;
		}
		
		// Cleared at the end of the frame so a click is acted on once.
		commonClickHandler.Reset();
	}
	
	public virtual void UpdateAlpha() {
		int i;
		for(i = 0; i < clickRenderers.Length; i++) if(clickRenderers[i]) {
			tempColor = clickRenderers[i].material.color;
			// Example: selectedId 1 and infoId 3 gives highAlpha to renderer 1 only; hover has no
			// effect while a selection exists.
			if(selectedId > -1) {
				if(i == selectedId) tempColor.a = highAlpha;
				else tempColor.a = clickRendererAlphas[i];
			} else {		
				if(i == infoId) tempColor.a = highAlpha;
				else tempColor.a = clickRendererAlphas[i];
			}
			clickRenderers[i].material.color = tempColor;
		}
	}
	
	public virtual void resetSelectedId() {
		selectedId = -1;
		UpdateAlpha();
	}
	
	public virtual void SwitchContent() {
		// Closed window: fill with infoId and show. Open with other content: hide and defer. Open
		// with the same content: nothing.
		if(xmlDataConverter && windowInfo) {		
			if(!windowInfo.enabled) {
				xmlDataConverter.xmlChildIndex = xmlChildIndex;
				xmlDataConverter.contentIndex = infoId;
				xmlDataConverter.create = true;
				xmlDataConverter.Update();			
				windowInfo.Show();		
				
			} else if(xmlDataConverter.contentIndex != infoId) {
				windowInfo.Hide();
				pendingInfoId = infoId;
				hideAndShow = true;
			}
		}
	}
	
	/// <summary>
	/// Linear search; null or unlisted colliders give -1.
	/// </summary>
	public virtual int GetInfoId(Collider c) {
		int i;
		for(i = 0; i < clicks.Length; i++)
			if(clicks[i] == c) return i;
		
		return -1;
	}
		
	public override void ResetLogic () {
		base.ResetLogic();
	}
	
	public override void ResetData () {
		base.ResetData();
	}
	
	public override void ResetWindows () {
		base.ResetWindows();
	}
}
