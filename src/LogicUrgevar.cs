/*
 * Runs a timed click game in which critters rise, idle and sink through one animation clip, and
 * the player clicks them to catch them. Each frame, UpdateGame does four things. It moves every
 * critter through its up, idle and down phases by comparing the clip time with the settings' end
 * times. It turns the nearest raycast hit of a left click into a catch. It counts each finished
 * critter as caught or missed. It then eases the spawn ranges toward the chosen difficulty and may
 * start an idle critter with random timings. ResetCritterGame runs on enter, exit and continue and
 * clears the counters; DoEndGame shows the final scores once the game time runs out.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LogicUrgevar : Logic {
	public bool testMode = false;

	public CritterEditorClass editor = new CritterEditorClass();
	public CritterGameSettingsClass settings = new CritterGameSettingsClass();
	/// <summary>
	/// Per-critter state and animation, matched by index with critterObjects; crittersCurrentCycle
	/// is sized from this array in Awake, so it has to be filled before Awake runs.
	/// </summary>
	public CritterDataClass[] critters = new CritterDataClass[0];
	public GameObject[] critterObjects;

	public AudioSource critterSound;

	public kText2D critterText;
	public WindowEvaluate windowEvaluate;
	public WindowQuiz windowQuiz;
	
	/// <summary>
	/// Counted when a critter finishes sinking, not on the click itself; ResetCritterGame zeroes
	/// both.
	/// </summary>
	private int catchedCritterCount = 0;
	private int missedCritterCount = 0;
	
	private float startTime = 0;
	/// <summary>
	/// Time at or after which the next critter may be started; a catch pulls it back to the
	/// present.
	/// </summary>
	private float nextTime = 0;
	/// <summary>
	/// Smoothed difficulty between 0 and 2, used only when difficulty follows the score; it is
	/// rounded to pick the settings entry.
	/// </summary>
	private float currentDifficultyLerp = 0f;
	/// <summary>
	/// Ranges that ease toward the active difficulty's values each frame and feed the random
	/// timings of a new critter; ResetCritterGame overwrites these initial values.
	/// </summary>
	private float stayTimeMinLerp = 0;
	private float stayTimeMaxLerp = 0;
	private float waitTimeMinLerp = 1;
	private float waitTimeMaxLerp = 5;
	private int stayCycleMinLerp = 5;
	private int stayCycleMaxLerp = 10;
	private float moveSpeedUpMinLerp = 1;
	private float moveSpeedUpMaxLerp = 1;
	private float moveSpeedIdleMinLerp = 1;
	private float moveSpeedIdleMaxLerp = 1;
	private float moveSpeedDownMinLerp = 1;
	private float moveSpeedDownMaxLerp = 2;
	/// <summary>
	/// Idle loops each critter has completed since it started, compared with its stayCycle.
	/// </summary>
	private int[] crittersCurrentCycle;
	private float colliderSizeLerp = 1;
	
	private CommonClickHandler commonClickHandler;

	private Vector3 tempPos;

	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset);
		ResetCritterGame();
		if(windowQuiz) windowQuiz.Show();
	}
	
	public override void DoExitLogic(bool needReset) {
		base.DoExitLogic(needReset);
		ResetCritterGame();
	}
	
	public override void DoContinueLogic() {
		base.DoContinueLogic();
		ResetCritterGame();
	}
	
	public override void DoGetCurrentQuestion() { base.DoGetCurrentQuestion(); }
	public override void DoStartCurrentQuestion() { base.DoStartCurrentQuestion(); }
	
	public override void Awake() {
		base.Awake();
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		crittersCurrentCycle = new int[critters.Length];
	}
	public override void Start() { base.Start(); }
	
	public override void Update() {
		base.Update();
		// ExecuteInEditMode makes Update run in the editor too, so the game only advances in play
		// mode while the logic is active.
		if(Application.isPlaying && isActive) UpdateGame();
	}
	
	public virtual void UpdateGame() {
		settings.gameTime = Time.time - startTime;
		
		// Remaining whole seconds go to the quiz window, e.g. gameLength 60 at a gameTime of 12.4
		// shows 48.
		if(windowQuiz) windowQuiz.SetQuestion("" + Mathf.Round(settings.gameLength - settings.gameTime));
		
		if(settings.gameTime >= settings.gameLength) {
			DoEndGame();
		}
		
		int i = 0;
		int j = 0;
		
		if(settings.updateSettings) {
			for(i = 0; i < critters.Length; ++i) {
				for(j = 0; j < critters[i].colliders.Length; ++j) {
					// With updateSettings on, every collider's parent is scaled uniformly by
					// colliderSize each frame, e.g. 1.5 gives (1.5, 1.5, 1.5).
					critters[i].colliders[j].transform.parent.localScale = new Vector3(1 * settings.colliderSize, 1 * settings.colliderSize, 1 * settings.colliderSize);
				}
			}
		}
		
		for(i = 0; i < critters.Length; ++i) {
			// A start request restarts the clip from the beginning and turns the critter to the
			// current camera's yaw plus 90 degrees, keeping pitch and roll. It then enters the up
			// phase at its random rise speed.
			if(critters[i].startAnim) {
				if(i < critters.Length) {
					critters[i].animation.Rewind();
					critters[i].animation.Play();
				}
				
				tempPos = critterObjects[i].transform.eulerAngles;
				tempPos.y = k.cameraManager.GetCurrentCamera().transform.eulerAngles.y + 90;
				critterObjects[i].transform.eulerAngles = tempPos;
				
				// stayBeginTime is taken at the start request, so a timed stay includes the rise.
				critters[i].stayBeginTime = Time.time;
				critters[i].catched = false;
				critters[i].stopAnim = false;
				critters[i].startAnim = false;
				critters[i].animationUp = true;
				crittersCurrentCycle[i] = 0;
				critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedUp;
			}
			
			// A stop request, from a click or an ended stay, only acts in the idle phase: it jumps
			// the clip to the idle end time and plays the sink at moveSpeedDown. A click during
			// the rise stays pending until the critter reaches idle.
			if(critters[i].stopAnim && critters[i].animationIdle) {
				critters[i].animationIdle = false;
				critters[i].animationDown = true;
				critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedDown;
				critters[i].animation[critters[i].animation.clip.name].time = settings.animationIdleEndTime;
				critters[i].stopAnim = false;
			}
			// The rise ends once the clip time passes animationUpEndTime, and the idle phase then
			// plays at moveSpeedIdle.
			if(critters[i].animationUp && critters[i].animation[critters[i].animation.clip.name].time >= settings.animationUpEndTime) {
				critters[i].animationUp = false;
				critters[i].animationIdle = true;
				critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedIdle;
			}
			if(critters[i].animationIdle) {
				// With stayTime 0 the stay is counted in idle loops. Each time the clip reaches
				// the idle end it is sent back to the up end until stayCycle loops are done, so
				// stayCycle 3 sinks after the third loop. A stayCycle of 0 raises a stop request
				// instead.
				if(critters[i].stayTime == 0) {
					if(critters[i].animation[critters[i].animation.clip.name].time >= settings.animationIdleEndTime) {
						crittersCurrentCycle[i]++;
						if(crittersCurrentCycle[i] >= critters[i].stayCycle) {
							critters[i].animationIdle = false;
							critters[i].animationDown = true;
							critters[i].animation[critters[i].animation.clip.name].speed = critters[i].moveSpeedDown;
						} else critters[i].animation[critters[i].animation.clip.name].time = settings.animationUpEndTime;
					}
					if(critters[i].stayCycle == 0) critters[i].stopAnim = true;
				} else if(Time.time > (critters[i].stayBeginTime + critters[i].stayTime)) {
					critters[i].stopAnim = true;
				} else {
					if(critters[i].animation[critters[i].animation.clip.name].time >= settings.animationIdleEndTime) {
						critters[i].animation[critters[i].animation.clip.name].time = settings.animationUpEndTime;
					}
				}
			}
			if(critters[i].animationDown) {
				// The sink also ends if the clip stops playing by itself. Only here is the critter
				// counted: as caught if it was clicked at any point since its start.
				if(critters[i].animation[critters[i].animation.clip.name].time >= settings.animationDownEndTime || !critters[i].animation.isPlaying) {
					critters[i].animationDown = false;
					if(critters[i].catched) catchedCritterCount++;
					else missedCritterCount++;
					
					if(windowQuiz) windowQuiz.SetScores(catchedCritterCount, missedCritterCount, 0, catchedCritterCount+missedCritterCount);
				}
			}
		}
		
		// The click handler is polled and then reset within the same frame, so each click is read
		// once here.
		commonClickHandler.Update();
		
		if(commonClickHandler.leftButton.click) {
			Collider clickedObject = null;
			kCameraControl camera = k.cameraManager.GetCurrentCamera();
			RaycastHit[] raycastHits = null;
			// RaycastAll returns hits in no set order, so the nearest hit with a collider is
			// picked by distance.
			raycastHits = Physics.RaycastAll(camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), Mathf.Infinity, camera.GetComponent<Camera>().cullingMask);
			float distance = Mathf.Infinity;
			int raycastHitIndex = -1;
			for(i = 0; i < raycastHits.Length; ++i) {
				RaycastHit hit = raycastHits[i];
				if(hit.collider && hit.distance < distance) {
					distance = hit.distance;
					raycastHitIndex = i;
					clickedObject = hit.collider;
				}
			}
			
			int cri = -1;
			// The first critter owning the clicked collider wins, and the nested breaks stop both
			// loops on a match.
			for(i = 0; i < critters.Length; ++i) {
				for(j = 0; j < critters[i].colliders.Length; ++j) {
					if(clickedObject != null && clickedObject.GetComponent<Collider>() == critters[i].colliders[j]) cri = i;
					if(cri > -1) break;
				}
				if(cri > -1) break;
			}
			if(cri > -1) {
				// The sound plays only on the first click on a critter, starting partway into the
				// clip; later clicks still set the flags.
				if(critterSound && !critters[cri].catched) {
					critterSound.time = 2.4f;
					critterSound.Play();
				}
				critters[cri].catched = true;
				critters[cri].stopAnim = true;
				
				// Pulling nextTime to now lets the spawn check below start another critter in this
				// same frame, if the active count allows.
				nextTime = Time.time;
			}
		}
		
		commonClickHandler.Reset();
		
		float minWaitTime = 0;
		float maxWaitTime = 0;
		int difficultyIndex = 0;
		if(!settings.setDifficultyByTime) {
			// Catches at least 1.5 times the misses give a target of 2, at least equal give 1, and
			// fewer give 0. For example, 3 caught and 2 missed give 2, 2 and 2 give 1, and 0 and 0
			// give 2.
			if(catchedCritterCount >= missedCritterCount * 1.5f) settings.currentDifficulty = 2;
			else if(catchedCritterCount >= missedCritterCount) settings.currentDifficulty = 1;
			else settings.currentDifficulty = 0;
			
			// The smoothed level moves the fraction deltaTime times difficultyChangeLerpSpeed of
			// the way each frame, so the index changes only after the rounded value crosses a half
			// step.
			currentDifficultyLerp = Mathf.Lerp(currentDifficultyLerp, settings.currentDifficulty, Time.deltaTime * settings.difficultyChangeLerpSpeed);
			difficultyIndex = Mathf.RoundToInt(currentDifficultyLerp);
		} else {
			// By time the game is split into thirds: with gameLength 60, index 0 holds below 19.98
			// s, index 1 below 39.96 s, and index 2 after that.
			if(settings.gameTime < (settings.gameLength * 0.333f)) {
				settings.currentDifficulty = 0;
				difficultyIndex = 0;
			} else if(settings.gameTime < (settings.gameLength * 0.666f)) {
				settings.currentDifficulty = 1;
				difficultyIndex = 1;
			} else {
				settings.currentDifficulty = 2;
				difficultyIndex = 2;
			}
		}
		
		// Each range eases the fraction deltaTime times difficultySettingsLerpSpeed toward the
		// chosen difficulty's values, so a difficulty change takes effect gradually.
		// settings.difficulty needs an entry for every index reached, which is three for the
		// time-based split.
		stayTimeMinLerp = Mathf.Lerp(stayTimeMinLerp, settings.difficulty[difficultyIndex].stayTimeMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		stayTimeMaxLerp = Mathf.Lerp(stayTimeMaxLerp, settings.difficulty[difficultyIndex].stayTimeMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		waitTimeMinLerp = Mathf.Lerp(waitTimeMinLerp, settings.difficulty[difficultyIndex].waitTimeMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		waitTimeMaxLerp = Mathf.Lerp(waitTimeMaxLerp, settings.difficulty[difficultyIndex].waitTimeMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		// Each frame rounds toward the target, so these cycle counts step by one until they
		// reach it.
		stayCycleMinLerp = settings.difficulty[difficultyIndex].stayCycleMin > stayCycleMinLerp ? Mathf.CeilToInt(Mathf.Lerp(stayCycleMinLerp, settings.difficulty[difficultyIndex].stayCycleMin, Time.deltaTime * settings.difficultySettingsLerpSpeed)) : Mathf.FloorToInt(Mathf.Lerp(stayCycleMinLerp, settings.difficulty[difficultyIndex].stayCycleMin, Time.deltaTime * settings.difficultySettingsLerpSpeed));
		stayCycleMaxLerp = settings.difficulty[difficultyIndex].stayCycleMax > stayCycleMaxLerp ? Mathf.CeilToInt(Mathf.Lerp(stayCycleMaxLerp, settings.difficulty[difficultyIndex].stayCycleMax, Time.deltaTime * settings.difficultySettingsLerpSpeed)) : Mathf.FloorToInt(Mathf.Lerp(stayCycleMaxLerp, settings.difficulty[difficultyIndex].stayCycleMax, Time.deltaTime * settings.difficultySettingsLerpSpeed));
		moveSpeedUpMinLerp = Mathf.Lerp(moveSpeedUpMinLerp, settings.difficulty[difficultyIndex].moveSpeedUpMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedUpMaxLerp = Mathf.Lerp(moveSpeedUpMaxLerp, settings.difficulty[difficultyIndex].moveSpeedUpMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedIdleMinLerp = Mathf.Lerp(moveSpeedIdleMinLerp, settings.difficulty[difficultyIndex].moveSpeedIdleMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedIdleMaxLerp = Mathf.Lerp(moveSpeedIdleMaxLerp, settings.difficulty[difficultyIndex].moveSpeedIdleMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedDownMinLerp = Mathf.Lerp(moveSpeedDownMinLerp, settings.difficulty[difficultyIndex].moveSpeedDownMin, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		moveSpeedDownMaxLerp = Mathf.Lerp(moveSpeedDownMaxLerp, settings.difficulty[difficultyIndex].moveSpeedDownMax, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		colliderSizeLerp = Mathf.Lerp(colliderSizeLerp, settings.difficulty[difficultyIndex].colliderSize, Time.deltaTime * settings.difficultySettingsLerpSpeed);
		
		// wait time range of the current difficulty
		if(difficultyIndex < settings.difficulty.Length) {
			// The wait between starts uses the raw difficulty values, not the eased ones.
			minWaitTime = settings.difficulty[difficultyIndex].waitTimeMin;
			maxWaitTime = settings.difficulty[difficultyIndex].waitTimeMax;
		
			// nextTime advances from its own last value, not from now, so after a long gap starts
			// may follow on consecutive frames until it catches up.
			if (Time.time >= nextTime) {
				// start a critter
				bool isStarted = false;
				int critterTryCount = 0;
				int currentCritterCount = 0;
				// check how many critters are active
				for(i = 0; i < critters.Length; ++i) {
					if(critters[i].animationUp || critters[i].animationIdle || critters[i].animationDown) currentCritterCount++;
				}
				if(settings.difficulty[difficultyIndex].maximumCritterCount > currentCritterCount) {
					// Random indices are drawn until an idle critter is found, at most 1000 times,
					// so if every critter is busy the frame moves on without a start.
					while(!isStarted && critterTryCount < 1000) {
						critterTryCount++;
						int randomCritterIndex = UnityEngine.Random.Range(0, critters.Length);
						if (!critters[randomCritterIndex].animationDown && 
							!critters[randomCritterIndex].animationUp && 
							!critters[randomCritterIndex].animationIdle) {
							// Random.Range with ints excludes the maximum, so stayCycle falls in
							// [min, max), or equals min when both match; the float ranges below
							// include both ends.
							critters[randomCritterIndex].stayCycle = UnityEngine.Random.Range(stayCycleMinLerp, stayCycleMaxLerp);
							critters[randomCritterIndex].moveSpeedUp = UnityEngine.Random.Range(moveSpeedUpMinLerp, moveSpeedUpMaxLerp);
							critters[randomCritterIndex].moveSpeedIdle = UnityEngine.Random.Range(moveSpeedIdleMinLerp, moveSpeedIdleMaxLerp);
							critters[randomCritterIndex].moveSpeedDown = UnityEngine.Random.Range(moveSpeedDownMinLerp, moveSpeedDownMaxLerp);
							// startAnim is handled at the top of the next frame's critter loop,
							// where the rise begins.
							critters[randomCritterIndex].startAnim = true;
							critters[randomCritterIndex].stayTime = UnityEngine.Random.Range(stayTimeMinLerp, stayTimeMaxLerp);
							nextTime += UnityEngine.Random.Range(minWaitTime, maxWaitTime);
							isStarted = true;
						}
					}
				}
			}
		}
		
		// Adding 0.001 to both counts keeps the ratio finite when nothing was missed: 3 caught and
		// 0 missed show 3001, and 0 and 0 show 1.
		if(critterText) critterText.SetText((catchedCritterCount + 0.001f)/(missedCritterCount + 0.001f) + "");
	}
	
	public virtual void DoEndGame() {
		// Scores go to the evaluation window before DoExitLogic, whose reset zeroes the counters.
		if(windowQuiz) windowQuiz.Hide();
		if(windowEvaluate) {
			windowEvaluate.Show();
			windowEvaluate.SetScores(catchedCritterCount, missedCritterCount, 0, catchedCritterCount+missedCritterCount);
		}
		DoExitLogic(false);
	}
	
	public override void ResetLogic() { base.ResetLogic(); }
	public override void ResetData() { base.ResetData(); }
	
	public override void ResetWindows() {
		base.ResetWindows();
		
		if(windowQuiz) {
			windowQuiz.Hide();
			// Caught, missed and total all show zero until the next critter finishes.
			windowQuiz.SetScores(0, 0, 0, 0);
		}
		if(windowEvaluate) windowEvaluate.Hide();
	}
	
	public virtual void ResetWindowQuiz() {
	}
	
	/// <summary>
	/// Snaps every eased range to difficulty 0 so a new game does not ease away from the last
	/// game's values. It also clears all critter phase flags so none is counted or animated.
	/// settings.difficulty must hold at least one entry.
	/// </summary>
	public virtual void ResetCritterGame() {
		catchedCritterCount = 0;
		missedCritterCount = 0;
		if(critterText) {
			critterText.SetText("");
			critterText.visible = false;
		}
		
		settings.currentDifficulty = 0;
		currentDifficultyLerp = 0;
		stayTimeMinLerp = settings.difficulty[settings.currentDifficulty].stayTimeMin;
		stayTimeMaxLerp = settings.difficulty[settings.currentDifficulty].stayTimeMax;
		waitTimeMinLerp = settings.difficulty[settings.currentDifficulty].waitTimeMin;
		waitTimeMaxLerp = settings.difficulty[settings.currentDifficulty].waitTimeMax;
		stayCycleMinLerp = settings.difficulty[settings.currentDifficulty].stayCycleMin;
		stayCycleMaxLerp = settings.difficulty[settings.currentDifficulty].stayCycleMax;
		moveSpeedUpMinLerp = settings.difficulty[settings.currentDifficulty].moveSpeedUpMin;
		moveSpeedUpMaxLerp = settings.difficulty[settings.currentDifficulty].moveSpeedUpMax;
		moveSpeedIdleMinLerp = settings.difficulty[settings.currentDifficulty].moveSpeedIdleMin;
		moveSpeedIdleMaxLerp = settings.difficulty[settings.currentDifficulty].moveSpeedIdleMax;
		moveSpeedDownMinLerp = settings.difficulty[settings.currentDifficulty].moveSpeedDownMin;
		moveSpeedDownMaxLerp = settings.difficulty[settings.currentDifficulty].moveSpeedDownMax;
		colliderSizeLerp = settings.difficulty[settings.currentDifficulty].colliderSize;
		
		// Setting nextTime to now lets the first critter start on the first update.
		startTime = Time.time;
		nextTime = Time.time;
		
		for(int i = 0; i < critters.Length; ++i) {
			critters[i].catched = false;
			critters[i].startAnim = false;
			critters[i].stopAnim = false;
			critters[i].animationUp = false;
			critters[i].animationIdle = false;
			critters[i].animationDown = false;
		}
	}

	public virtual void Main() {}
}
