/*
 * Shows one image per quiz question on a plane that slides in and out through an Animation. Each
 * new question starts an image load, from a download or from internal files, and sets a title that
 * is revealed only after an answer. DoAnimate queues clip changes behind the playing clip and
 * raises changeImage when the plane starts moving down from the reset or up position. Once an
 * image is present, Update applies it, fitted into imagePlaneMax with its aspect ratio kept.
 * imageLoadId tags each load so results for an earlier question are dropped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicSingleImageSettings{
	public string imagesFolder="images/quiz/";
	public kText3D imageTitle;
	public GameObject imagePlane;
	public GameObject imagePlaneBg;
	public GameObject imagePlaneMax;
	public Animation imagePlaneMove;
	public AnimationClip imagePlaneMoveReset;
	public AnimationClip imagePlaneMoveUp;
	public AnimationClip imagePlaneMoveDown;
	public Texture2D image;
	public float borderSize=0.05f;
}

[System.Serializable]
public class LogicSingleImageQuiz:LogicQuiz{
	
	public LogicSingleImageSettings imageSettings=new LogicSingleImageSettings();
	
	private bool changeImage;
	private int imageLoadState=0; //	0-not loaded, 1-loading, 2-loaded, 3-loaderror
	/// <summary>
	/// Raised for every new question; a download whose captured id no longer matches is discarded.
	/// </summary>
	private int imageLoadId=0;
	private Vector3 tempPos;
	
	public virtual IEnumerator DoAnimate(Animation anim,AnimationClip clip){
		// Waits out the rest of the current clip, its length minus the elapsed time: a 2 s clip at
		// 0.5 s waits 1.5 s.
		if(anim.isPlaying)yield return new WaitForSeconds(anim[anim.clip.name].length-anim[anim.clip.name].time);
		
		if(anim.clip==imageSettings.imagePlaneMoveReset || anim.clip==imageSettings.imagePlaneMoveUp){
			if(clip==imageSettings.imagePlaneMoveDown){
				changeImage=true;
			}
		}
		
		// Allowed moves are reset or up to down, down to up, and any position to reset; other
		// requests, such as down while already down, are ignored. Test mode plays clips ten times
		// faster.
		if((anim.clip==imageSettings.imagePlaneMoveReset || anim.clip==imageSettings.imagePlaneMoveUp) && clip==imageSettings.imagePlaneMoveDown ||
			((anim.clip==imageSettings.imagePlaneMoveDown && clip==imageSettings.imagePlaneMoveUp) || clip==imageSettings.imagePlaneMoveReset)){
			anim.clip=clip;
			if(logicControl.testMode)anim[anim.clip.name].speed=10;
			else anim[anim.clip.name].speed=1;
			anim.Play();
		}
	}
	
	public override void DoBreakLogic(){
		base.DoBreakLogic();
		ResetWindows();
		StartCoroutine(DoAnimate(imageSettings.imagePlaneMove,imageSettings.imagePlaneMoveUp));
	}
	
	public override void DoEnterLogic(bool needReset){
		base.DoEnterLogic(needReset);
		if(imageSettings.imageTitle) imageSettings.imageTitle.visible=false;
		StartCoroutine(DoAnimate(imageSettings.imagePlaneMove,imageSettings.imagePlaneMoveDown));
	}
	
	public override void DoExitLogic(bool needReset){
		base.DoExitLogic(needReset);
		// needReset chooses the reset clip; otherwise the plane moves up.
		if(needReset) StartCoroutine(DoAnimate(imageSettings.imagePlaneMove,imageSettings.imagePlaneMoveReset));
		else StartCoroutine(DoAnimate(imageSettings.imagePlaneMove,imageSettings.imagePlaneMoveUp));
	}
	
	public override void DoContinueLogic(){
		base.DoContinueLogic();
		
		if(imageSettings.imageTitle) imageSettings.imageTitle.visible=false;
		StartCoroutine(DoAnimate(imageSettings.imagePlaneMove,imageSettings.imagePlaneMoveDown));
	}
	
	public override void DoRight(){
		base.DoRight();
		if(imageSettings.imageTitle) imageSettings.imageTitle.visible=true;
	}
	
	public override void DoWrong(){
		base.DoWrong();
		if(imageSettings.imageTitle) imageSettings.imageTitle.visible=true;
	}
	
	public override void DoGetCurrentQuestion(){
		base.DoGetCurrentQuestion();
		if(currentNode!=null){
			// Clears the load state so LoadImage accepts the new request; a load already running
			// is not stopped, but its result is ignored.
			imageLoadState=0;
			imageLoadId++;
			StartCoroutine(LoadImage(k.dataSource.GetFileUrl(imageSettings.imagesFolder+currentNode.attributes["nolang_kep"])));
			
			if(imageSettings.imageTitle){
				imageSettings.imageTitle.visible=false;
				// The title text comes from a node attribute and stays hidden until DoRight or
				// DoWrong.
				imageSettings.imageTitle.SetText(currentNode.attributes["cim"]);
			}
			DoShowQuestion();
		}
	}
	
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
	}
	
	public override void Awake(){
		base.Awake();
	}
	
	public override void Start(){
		base.Start();
	}
	
	public override void Update(){
		base.Update();
		// changeImage stays raised until an image exists, so a texture that finishes loading after
		// the plane starts moving is still applied.
		if(changeImage && imageSettings.image){
			imageSettings.imagePlane.GetComponent<Renderer>().material.mainTexture=imageSettings.image;
			tempPos=imageSettings.imagePlane.transform.localScale;
			// Fits the image by comparing its width and height ratios against the max plane: an
			// 800x400 image in a 4x4 max gives 200 > 100, so width fills 4 and height is 400/800*4
			// = 2.
			if((imageSettings.image.width+0f)/imageSettings.imagePlaneMax.transform.localScale.x > (imageSettings.image.height+0f)/imageSettings.imagePlaneMax.transform.localScale.y){
				tempPos.x=imageSettings.imagePlaneMax.transform.localScale.x;
				tempPos.y=((imageSettings.image.height+0f)/imageSettings.image.width)*imageSettings.imagePlaneMax.transform.localScale.x;
			}else{
				tempPos.y=imageSettings.imagePlaneMax.transform.localScale.y;
				tempPos.x=((imageSettings.image.width+0f)/imageSettings.image.height)*imageSettings.imagePlaneMax.transform.localScale.y;
			}
			imageSettings.imagePlane.transform.localScale=tempPos;
			// The background grows by borderSize on x and y only, so a 4x2 plane with 0.05 gets a
			// 4.05x2.05 background.
			imageSettings.imagePlaneBg.transform.localScale=imageSettings.imagePlane.transform.localScale+new Vector3(1,1,0)*imageSettings.borderSize;
			imageSettings.imagePlaneBg.GetComponent<Renderer>().enabled=true;
			imageSettings.imagePlane.GetComponent<Renderer>().enabled=true;
			// Sets the title's scale to the reciprocal of the plane's, for example 0.25 by 0.5 for
			// a 4x2 plane.
			if(imageSettings.imageTitle)imageSettings.imageTitle.transform.localScale=new Vector3(1f/imageSettings.imagePlane.transform.localScale.x,1f/imageSettings.imagePlane.transform.localScale.y,1f/imageSettings.imagePlane.transform.localScale.z);
			changeImage=false;
		}
	}
	
	public virtual IEnumerator LoadImage(string imageURL){
		// A load starts only from state 0, which DoGetCurrentQuestion sets, and only for a
		// non-blank URL; calls made while a load is running do nothing.
		if(imageLoadState==0 && imageURL.Trim()!=string.Empty){
			imageLoadState=1;
			int loadId=imageLoadId;
			DataAccessMode mode=k.dataSource.accessMode;
			switch(mode){
				case DataAccessMode.External:
					DownloadStruct www = k.downloadManager.CreateDownload(imageURL);
					yield return StartCoroutine(www.WaitForDownload());
					// A newer question has raised imageLoadId, so this result is dropped without
					// changing the load state.
					if(loadId!=imageLoadId) yield break;
				
					if(www.error!=null) Debug.Log(www.error);
					if(www.isDone && www.error==null){
						imageSettings.image = www.texture;
						if(imageSettings.image.width==8){ // invalid image test
							Debug.Log("? - "+imageURL);
							// recreate the texture to be sure we have a valid one
							imageSettings.image = new Texture2D(0, 0, TextureFormat.RGB24, false);
							imageSettings.image = www.GetTexture(); // this will fix the texture
						}
						imageLoadState=2;
					}else{
						imageLoadState=3;
						Debug.LogWarning("Image load error: "+imageURL);
					}
					break;
				case DataAccessMode.Internal:
					// Internal mode keeps only the file name, without folder or extension:
					// "images/quiz/cat.png" becomes "cat". This branch leaves the state at 1, so
					// further loads wait for the next question.
					string[] pathParts=imageURL.Split("/"[0]);
					string fileName=pathParts[pathParts.Length-1].Split("."[0])[0];
					imageSettings.image=k.dataSource.internalFiles.GetImage(fileName);
					break;
			}
		}
	}
	
	/// <summary>
	/// Hides all three planes and the title, and clears the image so Update cannot apply an old
	/// texture.
	/// </summary>
	public virtual void ResetImage(){
		imageSettings.imagePlane.GetComponent<Renderer>().enabled=false;
		imageSettings.imagePlaneBg.GetComponent<Renderer>().enabled=false;
		imageSettings.imagePlaneMax.GetComponent<Renderer>().enabled=false;
		if(imageSettings.imageTitle)imageSettings.imageTitle.visible=false;
		imageSettings.image=null;
		if(imageSettings.imageTitle)imageSettings.imageTitle.SetText(string.Empty);
	}
	
	public override void ResetLogic(){
		base.ResetLogic();
		ResetImage();
	}
	
	public override void ResetData(){
		base.ResetData();
	}
	
	public override void ResetWindows(){
		base.ResetWindows();
	}
	
	public override void ResetWindowQuiz(){
		base.ResetWindowQuiz();
	}
}
