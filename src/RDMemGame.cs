/*
 * Runs a pairs-matching memory mini game on the Renderer children of this object. Awake collects
 * the cards and deals textures in pairs. DoEnterLogic enables the game and deals again. While
 * enabled, Update raycasts each click or single-touch release against every card, marks a hit card
 * face up through CheckCards and eases all cards toward their target angles. After timeOut seconds
 * with no click, it resolves the face-up cards. Matched pairs are hidden, and once all cards are
 * hidden the game stops and counts as a right answer.
 */
using UnityEngine;

[System.Serializable]
public class CreateMemGame:MonoBehaviour{
	public virtual void Main () {
	
	}
}

[System.Serializable]
public class MemGameLogic:LogicQuiz{
	public bool miniGameEnabled;
	public Texture[] pics;
	private Renderer[] cards=new Renderer[0];
	/// <summary>
	/// Target Y angle for each card, in the same order as cards; 0 is face down and 180 is face up.
	/// </summary>
	private float[] rots;
	
	public float rotationSpeed=5;
	
	private int clicks;
	private float timer;
	private float timeOut=1.0f;
	/// <summary>
	/// Holds the first two face-up cards that CheckCards finds.
	/// </summary>
	private GameObject[] tempCards=new GameObject[2];
	
	/// <summary>
	/// Grows by two for each matched pair and ends the game when it reaches cards.Length.
	/// </summary>
	private int flippedTotal;
	private Vector3 tempPos;
	
	public override void DoEnterLogic(bool needReset){
		base.DoEnterLogic(needReset);
		ResetWindowQuiz();
		StartMiniGame();
	}
	public override void DoExitLogic(bool needReset){
		base.DoExitLogic(needReset);
	}
	
	public override void Awake(){
		base.Awake();
		cards=gameObject.GetComponentsInChildren<Renderer>();
		rots=new float[cards.Length];
		miniGameEnabled=false;
		
		PrepareCards();
		
		RandomizeCards();
	}
	
	public override void Update(){
		base.Update();
		if(miniGameEnabled){
			int touchCount = Input.touchCount;
			bool touched=false;
			if(Input.GetButtonDown("Fire1") || (touchCount==1 && Input.GetTouch(0).phase == TouchPhase.Ended))touched=true;
			if(touched){
				Ray ray;
				if(Input.GetButtonDown("Fire1"))ray=k.cameraManager.GetCurrentCamera().GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
				else ray=k.cameraManager.GetCurrentCamera().GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				// cn tracks the card index, which is passed to CheckCards to turn that card; hits
				// on hidden cards are ignored, and every accepted hit restarts the timeout.
				int cn=0;
				for(int i=0;i<cards.Length;i++){
					if(cards[i].gameObject.GetComponent<Collider>().Raycast(ray,out hit,120.0f)){
						if(cards[i].gameObject.GetComponent<Renderer>().enabled){
							CheckCards(cn);
							timer=Time.time;
						}
					}
					cn++;
				}
			}
			RotateCards();
			CheckTimer();
		}
	}
	
	public virtual void RandomizeCards(){
		// A new array starts every card at 0, and ResetCards snaps all cards face down before
		// dealing.
		rots=new float[cards.Length];
		ResetCards();
		if(pics==null || pics.Length==0)return;
		
		// The loop condition draws a new random bound on each pass, so the number of picture swaps
		// varies.
		for(int i=0;i<Random.Range(100,1000);i++){
			int c1=Random.Range(0,pics.Length);
			int c2=Random.Range(0,pics.Length);
			Texture tempt=pics[c1];
			pics[c1]=pics[c2];
			pics[c2]=tempt;
		}
		// The local k moves on every second card, so cards 0 and 1 get pics[0] and cards 2 and 3
		// get pics[1]; six cards use the first three pictures. The 100 random swaps below then
		// scatter the pairs.
		int j=0;
		int k=0;
		foreach(Renderer c in cards){
			c.GetComponent<Renderer>().material.mainTexture=pics[k];
			j++;
			if(j==2){
				j=0;
				k++;
			}
		}
		
		for(int i=0;i<100;i++){
			int c1=Random.Range(0,cards.Length);
			int c2=Random.Range(0,cards.Length);
			Texture temppic=cards[c1].GetComponent<Renderer>().material.mainTexture;
			cards[c1].GetComponent<Renderer>().material.mainTexture=cards[c2].GetComponent<Renderer>().material.mainTexture;
			cards[c2].GetComponent<Renderer>().material.mainTexture=temppic;
		}
	}
	
	public virtual void StartMiniGame(){
		miniGameEnabled=true;
		foreach(Renderer c in cards){
			c.enabled=enabled;
			if(!c.gameObject.GetComponent(typeof(Collider)))c.gameObject.AddComponent(typeof(BoxCollider));
		}
		RandomizeCards();
	}
	
	public virtual void ResetCards(){
		int i=0;
		foreach(Renderer c in cards){
			tempPos=c.transform.localEulerAngles;
			tempPos.y=rots[i];
			c.transform.localEulerAngles=tempPos;
			i++;
		}
	}
	public virtual void RotateCards(){
		
		
		int i=0;
		foreach(Renderer c in cards){
			tempPos=c.transform.localEulerAngles;
			// Lerp by deltaTime*rotationSpeed eases toward the target; at 60 fps with speed 5,
			// each frame covers about 8% of the remaining angle.
			tempPos.y=Mathf.Lerp(c.transform.localEulerAngles.y,rots[i],Time.deltaTime*rotationSpeed);
			c.transform.localEulerAngles=tempPos;
	
			i++;
		}
		
		
	}
	
	public virtual void CheckCards(int cc){
		int i=0;
		clicks=0;
		int m=0;
		foreach(Renderer c in cards){
			// A card already targeted at 180 counts as face up. When two are face up, they are
			// compared by texture: a match hides both. Either way, all cards are then turned face
			// down before card cc is turned up, and cc -1 from CheckTimer only resolves the pair.
			if(rots[i]==180){
				tempCards[m]=c.gameObject;
				m++;
			}
			i++;
		}
		if(m>1){
			i=0;
			if(tempCards[0].GetComponent<Renderer>().material.mainTexture==tempCards[1].GetComponent<Renderer>().material.mainTexture){
				tempCards[0].GetComponent<Renderer>().enabled=false;
				tempCards[1].GetComponent<Renderer>().enabled=false;
				flippedTotal++;
				flippedTotal++;
			}
			foreach(Renderer c2 in cards){
				rots[i]=0;
				i++;
			}
		}
		if(cc>=0)rots[cc]=180;
		if(flippedTotal>=cards.Length){
			flippedTotal=0;
			miniGameEnabled=false;
			DoEndGame();
		}
	}
	
	public virtual void DoEndGame(){
		DoRight();
	}
	
	public virtual void CheckTimer(){
		// timer holds the time of the last accepted click; once timeOut has passed, CheckCards(-1)
		// runs on every frame.
		if(Time.time-timeOut>timer)CheckCards(-1);
	}
	
	public virtual void PrepareCards(){
		int i=0;
		foreach(Renderer c in cards){
			rots[i]=0;
			i++;
		}
		RandomizeCards();
	}
}
