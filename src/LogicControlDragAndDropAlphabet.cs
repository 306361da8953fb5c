using System;
using UnityEngine;

// This is the Alphabet logic control class for the kit and the child class
// of LogicDragAndDrop. It is used to control the drag and drop logic

[Serializable]
public class LogicControlDragAndDropAlphabet : LogicDragAndDrop
{
    public LogicDragAndDropAlphabet	logicDragAndDropAlphabet;	// reference to the LogicDragAndDropAlphabet component

	public GameDataManagerAlphabet gameDataManager;				// reference to the gameDataManager to get the gameDataIndex
	public GameObject[] soundObjectsParent;						// parents of the letter sound objects, one per game data
	public GameObject [] szavakAllExternal;						// used for the sound of the items

    public Color startHighlightColor = Color.black;				// color for highlight. See ItemsPopupOnStart

    private float[] cubeShift;
    private Vector3 tempVec3;

	// This method is called on instantitation of the object
	public override void Awake()
    {
		base.Awake();
	}

	// This method initializes the logic
	public override void Start()
    {
		base.Start();
	}

	// This method updates the logic every frame
	public override void Update()
    {
		base.Update();
	}

	// This method performs the logic on entering the challenge
	public override void DoEnterLogic(bool needReset)
    {
        CreateReferences();
        
        // Entering always passes false to the base class, whatever needReset was given.
        base.DoEnterLogic(false);
	}

	// This method performs the logic on exiting the challenge
	public override void DoExitLogic(bool needReset)
    {
		base.DoExitLogic(needReset);
	}

	// This method manages the continuation of the drag and drop once after it was interrupted
	public override void DoContinueLogic()
    {
		base.DoContinueLogic();
    }

	// This method manages the question visibility status and actions
	public override void DoShowQuestion()
    {
	}

	// This method decides what to do next
	public override void DoWhatNext()
    {
	}

    // This method manages what to do with the given item at given index
    public override void DoWhatNext(int index)
    {
        for (int i = 0; i < items.Length; i += 1)
        {
            if (items[i] != null)
            {
                int positions = items[i].GetOriginalPositionsLength();
                for (int j = positions - 1; j >= 0; j -= 1)
                {
                    Vector3 originalPosition = items[i].GetOriginalPosition(j);
                    // When the selected item takes a target position, that position is removed
                    // from every other item with a different name so it cannot be filled twice.
                    // Items sharing the selected item's name keep it.
                    if (selectedItem.GetOriginalPosition(index) == originalPosition && selectedItem.name != items[i].name)
                    {
                        // j runs backwards, so a removal shifts only the entries already read.
                        items[i].RemoveOriginalPosition(j);
                    }
                }
            }
        }
	}

	// This method provides the question data
	public override void DoGetCurrentQuestion()
    {
        answerRating = QuizRating.Pending;

        if (allNodes != null)
        {
            currentNode = null;
            int questionIndex = new int();  // random generated index
            String questionIndexString = String.Empty;  // random generated index string
            int maxTryCount = 0;        // try the index generation until the node is not taken but not more then the count of the nodes
            int childrenLength = allNodes.children.Length; // the number of game's category

            // Random draws continue until an index not yet given is found. After childrenLength +
            // 2 tries the last draw is kept even if it was already given, so a node may repeat
            // once all are used.
            while (true)
            {
                questionIndex = UnityEngine.Random.Range(0, allNodes.children.Length);
                questionIndexString = questionIndex + string.Empty;
                if (!HasObjectIdGiven(questionIndexString))
                {
                    // if this node has not been "given" yet then take it
                    break;
                }
                if (maxTryCount > childrenLength)
                {
                    // avoid looping forever
                    break;
                }
                ++maxTryCount;
            }
            
            // The chosen index is marked even when it was a repeat.
            SetObjectIdToGiven(questionIndexString);    // mark this node's index as already given during the level.
            if (allNodes.children.Length > questionIndex)
            {
                currentNode = allNodes.children[questionIndex];
            }
            if (currentNode == null)
            {
                Debug.LogWarning("(" + this.GetType() + ") " + "No question node");
            }
        }
    }

	// This method starts the drag and drop manually
	public override void DoStartDragAndDrop()
    {
		base.DoStartDragAndDrop();
	}

	// This method resets the click count for the clicks
	public override void ResetClicks()
    {
		base.ResetClicks();
	}

	// This method creates the references for all necessary elements managed in the file
	public override void CreateReferences()
    {
		base.CreateReferences();
	}

	// This method resets the camera
	public override void ResetCamera()
    {
		base.ResetCamera();
	}

	// This method checks if the click is in array
	public virtual bool IsClickInArray(DragAndDropClick click, DragAndDropClick[] array)
    {
        for (int i = 0; i < array.Length; i += 1)
        {
            if (array[i] == click)
            {
                return true;
            }
        }
        return false;
	}

	// This method checks if the integer is in array
	public virtual bool IsIntInArray(int[] array, int index)
    {
        for (int i = 0; i < array.Length; i += 1)
        {
            if (array[i] == index)
            {
                return true;
            }
        }
        return false;
	}

    // This method initializes the random items for the drag and drop
    public override void InitRandomItems()
    {
        int i;
        int j;
        // initialize
        randomItems = new DragAndDropClick[0];
        int nextIndex = 0;
        int[] itemsIndexes = new int[0];
        // get random items
        if (logicDragAndDropAlphabet != null)
            settings.itemCount = logicDragAndDropAlphabet.currentQuestionCubes.Length;

        // One shift per word cube, indexed like items; the i-th is i/10000 units (item 3 gets
        // 0.0003). SelectItem indexes it by item position, so items must not outnumber itemCount.
        cubeShift = new float[settings.itemCount];

        for (i = 0; i < settings.itemCount; i += 1)
            cubeShift[i] = i * 1.0f/10000;

        for (i = 0; i < items.Length; i += 1)
        {
            itemsIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                                                                            typeof(int), 
                                                                            itemsIndexes, new int[] { i }
                                                                            );
        }
        
		// Item order is shuffled before spreading, so which cubes land in which area changes on
		// each start.
		itemsIndexes = logicDragAndDropAlphabet.Randomize(itemsIndexes);
        for (i = 0; i < itemsIndexes.Length; i += 1)
        {
            randomItems = (DragAndDropClick[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                                                                        typeof(DragAndDropClick), 
                                                                        randomItems, 
                                                                        new DragAndDropClick[] { items[itemsIndexes[i]] }
                                                                        );
        }

        float[] boundVolumes = new float[0];
        float boundSumVolume = 0;
        int[] boundSlicesCount = new int[0];
        DragAndDropClick[] boundItems = new DragAndDropClick[0];

        for (i = 0; i < settings.bounds.Length; i += 1)
        {
            float boundVolume = settings.bounds[i].transform.localScale.x * settings.bounds[i].transform.localScale.y * settings.bounds[i].transform.localScale.z;
            boundVolumes = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), boundVolumes, new float[] { boundVolume });
            boundSumVolume += boundVolume;
        }
        for (i = 0; i < settings.bounds.Length; i += 1)
        {
            // Each drop area gets a share of the items proportional to its scale volume, e.g.
            // volumes 2 and 6 with 8 items give 2 and 6 slices. Rounding can make the slices sum
            // to more or less than the item count.
            int boundSliceCount = Mathf.RoundToInt(boundVolumes[i] / boundSumVolume * randomItems.Length);
            boundSlicesCount = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), boundSlicesCount, new int[] { boundSliceCount });
        }

        int remainingBoundCount = 0;
        DragAndDropClick[] remainingBoundItems = new DragAndDropClick[0];
        int itemIndex = 0;
        for (i = 0; i < randomItems.Length; i += 1)
        {
            if (randomItems[i] != null)
            {
                remainingBoundItems = (DragAndDropClick[])Boo.Lang.Runtime.RuntimeServices.AddArrays(
                                                                                                typeof(DragAndDropClick), 
                                                                                                remainingBoundItems, 
                                                                                                new DragAndDropClick[] { randomItems[i] }
                                                                                                );
                itemIndex += 1;
                // Once the current area has its slice, the collected items are handed over and
                // filling moves to the next area; the last area takes every item left over from
                // the rounding. A zero slice still receives one item because the check follows
                // the increment.
                if (itemIndex >= boundSlicesCount[remainingBoundCount] && remainingBoundCount < settings.bounds.Length - 1)
                {
                    settings.bounds[remainingBoundCount].AddItems(remainingBoundItems);
                    remainingBoundItems = new DragAndDropClick[0];
                    remainingBoundCount += 1;
                    itemIndex = 0;
                }
            }
        }
        if (remainingBoundItems.Length > 0)
            settings.bounds[remainingBoundCount].AddItems(remainingBoundItems);

        for (i = 0; i < randomItems.Length; i += 1)
        {
            if (randomItems[i] != null)
            {
                randomItems[i].SetOcclusion(true);
                randomItems[i].ShowXRayObject();
            }
        }

        for (i = 0; i < settings.bounds.Length; i += 1)
        {
            settings.bounds[i].RotateItems();
            settings.bounds[i].ArrangeItems();
        }
        // process previews
        if (settings.itemsPopupOnStartInterval > 0)
        {
            for (i = 0; i < randomItems.Length; i += 1)
            {
                if (randomItems[i] != null)
                {
                    randomItems[i].SetMeshColor(startHighlightColor);
                    randomItems[i].SetMeshVisible(false);
                }
            }

            StartCoroutine(ItemsPopupOnStart(settings.itemsPopupOnStartInterval, startHighlightColor));
        }
    }

    // make an item selected, checking the selection interval if requested
    public override void SelectItem(DragAndDropClick item, bool checkSelectionTime)
    {
        int soundIndex;
        int i;

        // A repeat selection of the same item within selectionTimeGap seconds is ignored.
        if (checkSelectionTime && item.GetSelectionTime() >= Time.time - settings.selectionTimeGap)
            return;

        if (settings.debug.log)
            Debug.Log("select - " + item.name);

        int spaceIndex = -1;
        for (i = 0; i < logicDragAndDropAlphabet.currentQuestionCubes.Length; i += 1)
        {
            if (logicDragAndDropAlphabet.currentQuestionCubes[i].name.Contains("space"))
            {
                spaceIndex = i;
                break;
            }
        }

        for (i = 0; i < items.Length; i += 1)
        {
            if (items[i] != null)
            {
                if (items[i] == item)
                {
                    items[i].SetSelection(true);
                    tempVec3 = items[i].transform.position;
                    // The tiny per-cube lift keeps stacked cubes from sharing the same height, so
                    // two cubes never sit at exactly the same y.
                    tempVec3.y += cubeShift[i];
                    items[i].transform.position = tempVec3;
                    Transform parentT = items[i].transform.parent;
                    // Every child of the cube's parent gets the same lift, so the parent's
                    // children keep their offsets relative to the cube.
                    for (int k = 0; k < parentT.childCount; k++)
                    {
                        tempVec3 = parentT.GetChild(k).position;
                        tempVec3.y += cubeShift[i];
                        parentT.GetChild(k).position = tempVec3;
                    }

                    // The shift is applied only on the first selection of each cube; zeroing it
                    // keeps later picks from lifting the cube again.
                    cubeShift[i] = 0;

                    selectedItem = items[i];
                    Component[] transformsSource = soundObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));

                    // The letter sound is found by matching a child name of the active game data's
                    // sound parent against the cube name. Indexes inside thisCubePoolObjects use
                    // the pool name, later ones fall back to the question cube name. Only the
                    // first match plays.
                    for (soundIndex = 0; soundIndex < transformsSource.Length; soundIndex += 1)
                    {
                        if (i < logicDragAndDropAlphabet.thisCubePoolObjects.Length)
                        {
                            if (transformsSource[soundIndex].name == logicDragAndDropAlphabet.thisCubePoolObjects[i].name)
                            {
                                PlayAudio(transformsSource[soundIndex].transform.gameObject);
                                break;
                            }
                        }
                        else
                        {
                            if (transformsSource[soundIndex].name == logicDragAndDropAlphabet.currentQuestionCubes[i].name)
                            {
                                PlayAudio(transformsSource[soundIndex].transform.gameObject);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    items[i].SetSelection(false);
                }
            }
        }

        if (feedback && feedback.IsActive())
        {
            feedback.EndFeedback();
        }
        // In test mode any pick lays the cubes on the tray and moves straight on to the next word.
        if (logicDragAndDropAlphabet.testMode)
        {
            logicDragAndDropAlphabet.SetCubesOnTray();
            StartCoroutine(logicDragAndDropAlphabet.StartNextWordGame());
        }
        DoShowQuestion();
    }

    public virtual void PlayAudio(GameObject characterSound)
    {
        characterSound.GetComponent<AudioSource>().Play();
    }

	// This method updates the hitplane
	public override void UpdateHitplane()
    {
		UpdateHitplane(selectedItem);
	}

	// This method updates the hitplane with a given reference item
	public override void UpdateHitplane(DragAndDropClick referenceItem)
    {
		if (settings.hitPlane &&
            minIndex > -1 && 
            referenceItem && 
            activeCamera && 
            IsMouseOnScreen())
        {
			Vector3 direction = activeCamera.transform.position - referenceItem.transform.position;
			tempVec3 = settings.hitPlane.transform.position;
			// The hit plane follows the dragged cube's parent horizontally but keeps its own
			// height.
			tempVec3.x = referenceItem.transform.parent.position.x;
			tempVec3.z = referenceItem.transform.parent.position.z;
			settings.hitPlane.transform.position = tempVec3;
			
			Vector3 normal = referenceItem.GetOriginalPosition() - referenceItem.transform.parent.position;
			if (normal != Vector3.zero)
			{
			}
		}
	}

    // This method updates the currently selected item with position
    public override void UpdateSelectedItem()
    {
        if (selectedItem)
        {
            int i;
            Component[] transformsSource;
            int soundIndex;
            // vector direction
            int positions = selectedItem.GetOriginalPositionsLength();
            Vector3[] itemPositions = new Vector3[0];
            Vector3[] desiredPositions = new Vector3[0];
            bool[] closeToPositions = new bool[0];
            bool[] finallyCloseToPositions = new bool[0];
            bool[] checkGivenOnRelease = new bool[0];
            for (i = 0; i < positions; i += 1)
            {
                itemPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), 
                                                                                      itemPositions, new Vector3[] { selectedItem.transform.parent.position - selectedItem.GetOriginalPosition(i) } 
                                                                                      );
                desiredPositions = (Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), 
                                                                                         desiredPositions, new Vector3[] { selectedItem.GetDesiredPosition() - selectedItem.GetOriginalPosition(i) } 
                                                                                         );
                closeToPositions = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool),
                                                                                      closeToPositions, new bool[] { itemPositions[i].magnitude < settings.itemCorrectDistance } 
                                                                                      );
                finallyCloseToPositions = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), 
                                                                                             finallyCloseToPositions, new bool[] { desiredPositions[i].magnitude < settings.itemCorrectDistance } 
                                                                                             );
                checkGivenOnRelease = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), 
                                                                                         checkGivenOnRelease, new bool[] { !settings.itemCheckOnRelease || !commonClickHandler.leftButton.buttonDown } 
                                                                                          );
                // A placement counts only when the cube is near target i, its desired position is
                // also near, and, with itemCheckOnRelease, the button is up. Only a cube in the
                // Wrong state can become Correct, so one placement is counted once.
                if (checkGivenOnRelease[i] && closeToPositions[i] && finallyCloseToPositions[i] && selectedItem.GetPositionState() == DragAndDropClickPositionState.Wrong)
                {
                    // was close to the correct position
                    selectedItem.HideXRayObject();
                    selectedItem.SetPositionState(DragAndDropClickPositionState.Correct);
                    selectedItem.SetSelection(false);
                    selectedItem.SetOcclusion(false);
                    selectedItem.Highlight();
                    selectedItem.ResetPosition(i);
                    selectedItem.ResetRotation();
                    DoWhatNext(i);
                    selectedItem = null;

                    DoRight();
                    // Spaces are counted as already placed. The word is complete when placed
                    // letters plus spaces reach the pool length minus one; otherwise the count of
                    // good characters grows by one.
                    int currentWordCharNum = logicDragAndDropAlphabet.currentWordGoodCharNumber + logicDragAndDropAlphabet.spaceNumber;
                    if (currentWordCharNum == logicDragAndDropAlphabet.thisCubePoolObjects.Length - 1)
                    {
                        // Game data 0 names its word sounds after the word itself. Other languages
                        // map through wordTranslates entries of the form "soundName;word", matched
                        // on the word case-insensitively and trimmed.
                        if (gameDataManager.gameDataIndex == 0)
                        {
                            transformsSource = szavakAllExternal[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));
                            // The loop starts its matches at index 1 because the first transform
                            // from GetComponentsInChildren is the parent object itself, not a
                            // sound.
                            for (soundIndex = 0; soundIndex < transformsSource.Length - 1; soundIndex += 1)
                            {
                                // questionIndex already points past the current word, so the word
                                // just completed is at questionIndex - 1.
                                if (transformsSource[soundIndex + 1].name == logicDragAndDropAlphabet.randomQuestionWords[logicDragAndDropAlphabet.questionIndex - 1].name.ToString())
                                {
                                    PlayAudio(transformsSource[soundIndex + 1].transform.gameObject);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            MultiLanguageLoaderAlphabet _multiLanguageLoaderAlphabet = (MultiLanguageLoaderAlphabet)szavakAllExternal[gameDataManager.gameDataIndex].GetComponent(typeof(MultiLanguageLoaderAlphabet));
                            transformsSource = szavakAllExternal[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));
                            for (i = 0; i < _multiLanguageLoaderAlphabet.wordTranslates.Length; i += 1)
                            {   // search the word at 
                                // An entry without a ';' has no second field, so indexing it
                                // throws.
                                String [] splittedWords = _multiLanguageLoaderAlphabet.wordTranslates[i].Split(char.Parse(";"));
                                if (splittedWords[1].Trim().ToLower() == logicDragAndDropAlphabet.randomQuestionWords[logicDragAndDropAlphabet.questionIndex - 1].name.ToLower())
                                {   // search the needed sound
                                    for (soundIndex = 0; soundIndex < transformsSource.Length - 1; soundIndex += 1)
                                    {
                                        if (transformsSource[soundIndex + 1].name == splittedWords[0].Trim())
                                        {
                                            PlayAudio(transformsSource[soundIndex + 1].transform.gameObject);
                                            break;
                                        }
                                    }
                                    // Only the first translation entry whose word matches is used,
                                    // whether or not a sound was found for it.
                                    break;
                                }
                            }
                        }
                        
                        StartCoroutine(logicDragAndDropAlphabet.StartNextWordGame());
                    }
                    else
                    {
                        logicDragAndDropAlphabet.currentWordGoodCharNumber = logicDragAndDropAlphabet.currentWordGoodCharNumber + 1;
                    }

                    // After a correct placement the other target positions are not checked, since
                    // selectedItem is now null.
                    break;
                }

                // Leaving the distance of a target while marked Correct turns the cube back to
                // Wrong and shows its X-ray again.
                if (itemPositions[i].magnitude > settings.itemCorrectDistance && selectedItem.GetPositionState() == DragAndDropClickPositionState.Correct)
                {
                    // got too far from the correct position
                    selectedItem.ShowXRayObject();
                    selectedItem.SetPositionState(DragAndDropClickPositionState.Wrong);
                }
            }
        }
    }

	// This method resets the windows associated with the logic
	public override void ResetWindows()
    {
		base.ResetWindows();
	}

	// This method resets all contents of the quiz window
	public override void ResetWindowQuiz()
    {
		base.ResetWindowQuiz();
	}

	// This method resets the logic by resetting the windows and deleting all generated objects
	public override void ResetLogic()
    {
		base.ResetLogic();
	}

	// This method resets the data to its original state
	public override void ResetData()
    {
		base.ResetData();
	}

	// This method is called when the language was changed
	public override void OnLanguageChanged()
    {
        // A language change exits with reset and reloads the questions, so the word sounds come
        // from the new game data; the question is redrawn only while the quiz window is active and
        // enabled.
        DoExitLogic(true);
        DoGetQuestions();
        if (isActive && windowQuiz != null && windowQuiz.enabled == true)
        {
            DoShowQuestion();
        }
	}
}
