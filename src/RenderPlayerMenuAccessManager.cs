/*
 * Queues pairs of main and sub ids and fetches one text list per pair, one download at a time.
 * Each Update takes the earliest unused pair and starts a coroutine that fills the ids into the
 * URL template, waits for the download and hands the trimmed lines to RenderPlayerMenuDataManager.
 * Once no unused pair is left, OnVisibilityUpdate is broadcast once, and again only after a new
 * pair is added. Start queues the pair of two empty ids, which maps to main category visibility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class RenderPlayerMenuAccessManagerIdPair {
	public string mainId;
	public string subId;
	/// <summary>
	/// Set when the pair is handed out and never cleared, so each pair is fetched at most once
	/// until the list is reset.
	/// </summary>
	public bool used;

public RenderPlayerMenuAccessManagerIdPair(string _mainId, string _subId) {
	mainId = _mainId;
	subId = _subId;
}
}



[System.Serializable]
public class RenderPlayerMenuAccessManager : MonoBehaviour {

	public WWW messageWWW;
	public bool resetIdPairs = false;
	public RenderPlayerMenuAccessManagerIdPair[] idpairs = new RenderPlayerMenuAccessManagerIdPair[0];
	private DownloadStruct messageDownload;
	private string accessUrlTemplate = "http://menu-lists.example/list.php?main=%MAIN%&sub=%SUB%";
	private RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	private bool listGatheringInProgress = false;
	private bool updateMessageSent;

public virtual void Awake() {
	renderPlayerMenuDataManager = (RenderPlayerMenuDataManager) GetComponent(typeof(RenderPlayerMenuDataManager));
}

public virtual void Start() {
	if (Application.isPlaying)
		UpdateVisibility();
}

public virtual void Update() {
	if (resetIdPairs) {
		ResetIdPairs();
		resetIdPairs = false;
	}
	UpdateList();
}

public virtual void ResetIdPairs() {
	idpairs = new RenderPlayerMenuAccessManagerIdPair[0];
}

public virtual void AddIdPair (string mainId, string subId) {
	// Duplicates are dropped, so asking again for an already fetched pair triggers no new
	// download.
	if (!PairRegistered(mainId, subId)) {
		idpairs = (RenderPlayerMenuAccessManagerIdPair[])RuntimeServices.AddArrays(typeof(RenderPlayerMenuAccessManagerIdPair), idpairs, new RenderPlayerMenuAccessManagerIdPair[] { new RenderPlayerMenuAccessManagerIdPair(mainId, subId) });
		updateMessageSent = false;
	}
}

public virtual bool PairRegistered (string mainId, string subId) {
	for(int i = 0; i < idpairs.Length; i++){
		if (idpairs[i].mainId == mainId && idpairs[i].subId == subId) 
				return true;
    }
    return false;
}

/// <summary>
/// Returns the earliest unused pair and marks it used before its download starts, so a failed
/// download is not retried.
/// </summary>
public virtual RenderPlayerMenuAccessManagerIdPair GetLastIdPair() {
	for(int i = 0; i < idpairs.Length; i++){
		if (!idpairs[i].used) {
			idpairs[i].used = true;
			return idpairs[i];
		}
    }
    return null;
}

public virtual void UpdateList() {
	if (!listGatheringInProgress)
		GetList(GetLastIdPair());
}

public virtual void UpdateVisibility() {
	UpdateVisibility(string.Empty);
}

public virtual void UpdateVisibility (string mainId) {
	UpdateVisibility(mainId, string.Empty);
}

public virtual void UpdateVisibility (string mainId, string subId) {
	AddIdPair(mainId, subId);
}

public virtual void GetList (RenderPlayerMenuAccessManagerIdPair idPair) {
	if (idPair != null) 
		StartCoroutine(GetList(idPair.mainId, idPair.subId));
	else {
		if (!updateMessageSent) {
			gameObject.BroadcastMessage("OnVisibilityUpdate", null, SendMessageOptions.DontRequireReceiver);
			updateMessageSent = true;
		}
	}
}

public virtual IEnumerator GetList (string mainId, string subId) {
	string messageWWWUrl = accessUrlTemplate;
	// Set before the first yield, which runs inside StartCoroutine, so the next Update does not
	// start a second download.
	listGatheringInProgress = true;
	messageWWWUrl = messageWWWUrl.Replace("%MAIN%", mainId);
	messageWWWUrl = messageWWWUrl.Replace("%SUB%", subId);
	messageDownload = k.downloadManager.CreateDownload(messageWWWUrl);
	yield return StartCoroutine(messageDownload.WaitForDownload());
	if (!string.IsNullOrEmpty(messageDownload.error))
		Debug.Log("Error: " + messageDownload.error);
	else
		UseList(mainId, subId, messageDownload.text);
	listGatheringInProgress = false;
}

public virtual void UseList (string mainId, string subId, string list) {
	if (renderPlayerMenuDataManager) {
		string[] lines = list.Split("\n"[0]);
		for (int i = 0; i < lines.Length; i++){
			lines[i] = lines[i].Trim();
		}
		// Each else binds to the nearest if: both ids set updates a project, only mainId set
		// updates a sub category, and an empty mainId updates main categories. An empty body
		// changes nothing.
		if (list != string.Empty)
			if (mainId != string.Empty)
				if (subId != string.Empty)
					renderPlayerMenuDataManager.UpdateProjectVisibility(mainId, subId, lines);
				else
					renderPlayerMenuDataManager.UpdateSubCategoryVisibility(mainId, lines);
			else
				renderPlayerMenuDataManager.UpdateMainCategoryVisibility(lines);
	}
}
}
