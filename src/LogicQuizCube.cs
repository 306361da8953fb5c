/*
 * Runs a cube-counting quiz on top of LogicQuiz. CubeStart builds every six-character pattern over
 * ".", "1" and "0", grades each pattern's difficulty, and indexes the scene's cubes by name, start
 * position and rounded distance to the nearest reference point. DoGetCurrentQuestion picks an
 * unused pattern whose difficulty fits the current score and runs the StartGame coroutine, which
 * resets the cubes, sorts them into hide/show/add name lists, spawns extra cubes and asks a
 * multiple-choice question about the cube count or the exposed face count. CubeUpdate then
 * animates fades and fly-ins, driven by cubeTransitionProgress and those shared lists.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Each Unity hook and LogicQuiz step first calls the base version and then the cube-specific step,
/// so subclasses can override CubeAwake, CubeStart and CubeUpdate without losing the quiz logic.
/// </summary>
[System.Serializable]
public class LogicQuizCube : LogicQuiz {
  public bool debug;
  
  public GameObject cubesParent;
  public GameObject staticCubesParent;

  public Transform centerPoint;

  public GameObject extraCubeReference;
  /// <summary>
  /// Only used in CreateCubeTable: a cube's grouping key is its distance to the closest of these
  /// points.
  /// </summary>
  public GameObject[] referencePoints = new GameObject[0];
  /// <summary>
  /// Slot i of the pattern in setup applies to every cube whose grouping distance equals that of
  /// references[i].
  /// </summary>
  public GameObject[] references = new GameObject[0];

  public float cubeTransitionSpeed = 1.0f;

  [Range(0.0f,1.0f)]
  public float cubeTransitionProgress = 1.0f;
  public AnimationCurve extraCubeTransitionCurve = new AnimationCurve();
  public CubeGameControl control = new CubeGameControl();

  public int exampleIndex;
  /// <summary>
  /// Difficulty values that occur at least once, in ascending order; the current score indexes into
  /// it.
  /// </summary>
  private int[] difficultyOrder;

  /// <summary>
  /// Pattern currently on screen, one character per reference slot: "0" hides the group, "1" shows
  /// it and grows extra cubes around it, "." just shows it.
  /// </summary>
  private string setup = ".........";

  private Vector2 cubesRandomDistance = new Vector2(0.5f, 10);
  /// <summary>
  /// Multiplier range for the start distance of a spawned extra cube, measured along the face
  /// direction it grows from.
  /// </summary>
  private Vector2 extraCubesRandomDistance = new Vector2(10, 20);
  private float nextStartTime;
  private float nextStartTimeInterval = 0.5f;

  private GameObject[] extraCubes = new GameObject[0];
  private Vector3[] extraCubePositions = new Vector3[0];
  private Vector3[] extraCubeRandomPositions = new Vector3[0];
  private float[] extraCubeTransitionProgress = new float[0];

  /// <summary>
  /// Extras from the previous round, faded out by CubeUpdate and destroyed once almost transparent.
  /// </summary>
  private GameObject[] soonToBeDestroyedCubes = new GameObject[0];


  private string[] cubeNamesToAdd = new string[0];
  private string[] cubeNamesToShow = new string[0];
  private string[] cubeNamesToHide = new string[0];

  /// <summary>
  /// CubeStart replaces this list with the generated set from CreateExamples.
  /// </summary>
  private string[] examples = new string[]{
    "......",
    "1.....",
    ".1....",
    "..1...",
    "...1..",
    "....1.",
    ".....1",
    
    "0.....",
    ".0....",
    "..0...",
    "...0..",
    "....0.",
    ".....0",
    
    "10....",
    ".10...",
    "..10..",
    "...10.",
    "....10",
    
    "01....",
    ".01...",
    "..01..",
    "...01.",
    "....01",
    
    "1.0...",
    ".1.0..",
    "..1.0.",
    "...1.0",
    
    "0.1...",
    ".0.1..",
    "..0.1.",
    "...0.1",
    
    "1..0..",
    ".1..0.",
    "..1..0",
    
    "0..1..",
    ".0..1.",
    "..0..1",
    
    "1...0.",
    ".1...0",
    
    "0...1.",
    ".0...1",
    
    "1.00..",
    "1.00.0",
    "1.00.1",
    
    ".1.00.",
    "..1.00",
    "...1.0",
    
    "0.11..",
    "0.11.0",
    "0.11.1",
    
    ".0.11.",
    "..0.11",
    "...0.1",
    
    "11.0..",
    "11.0.0",
    "11.0.1",
    
    ".11.0.",
    "..11.0",
    
    "00.1..",
    "00.1.0",
    "00.1.1",
    
    ".00.1.",
    "..00.1",
    
    "0.00.1",
    "1.00.1",
    
    "1.1.0.",
    ".1.1.0",
    "..1.1.",
    
    "0.1.1.",
    "1.1.1.",
    
    "0.0.1.",
    ".0.0.1",
    "..0.0.",
    
    "0.0.0.",
    "1.0.0.",
    
    "0.1.0.",
    ".0.1.0",
    "..0.1.",
    
    "0.0.1.",
    "1.0.1.",
    
    "1.0.1.",
    ".1.0.1",
    "..1.0.",
    
    "0.1.0.",
    "1.1.0.",
    
    "1.100.",
    ".1.100",
    "..1.10",
    
    "0.1.10",
    "1.1.10",
    
    "0.001.",
    ".0.001",
    "..0.00",
    
    "0.0.00",
    "1.0.00",
    
    "0.100.",
    ".0.100",
    "..0.10",
    
    "0.0.10",
    "1.0.10",
    
    "1.001.",
    ".1.001",
    "..1.00",
    
    "0.1.00",
    "1.1.00",
    
    "1.110.",
    ".1.110",
    "..1.11",
    
    "0.1.11",
    "1.1.11",
    
    "0.011.",
    ".0.011",
    "..0.01",
    
    "0.0.01",
    "1.0.01",
    
    "0.110.",
    ".0.110",
    "..0.11",
    
    "0.0.11",
    "1.0.11",
    
    "1.011.",
    ".1.011",
    "..1.01",
    
    "0.1.01",
    "1.1.01",
  };
  
  /// <summary>
  /// Parallel to examples; -1 marks the all-dot pattern.
  /// </summary>
  private int[] examplesDifficulty = new int[0];
  private int[] difficultyCount = new int[0];

  private int lastExampleIndex;

  /// <summary>
  /// These tables are keyed by renderer object name, so two cubes with the same name overwrite each
  /// other's entry.
  /// </summary>
  private Hashtable cubeTable;
  private Hashtable cubePositionsTable;
  private Hashtable cubeDistancesTable;

  /// <summary>
  /// The six axis directions used for face raycasts and for placing extra cubes one unit from a
  /// face.
  /// </summary>
  private Vector3[] directions = new Vector3[]{
    Vector3.up,
    Vector3.forward,
    Vector3.right,
    -Vector3.up,
    -Vector3.forward,
    -Vector3.right
  };

  private GameObject[] staticCubes = new GameObject[0];
  private float MAX_ALPHA = 1;

  private string DEBUG;
  private GameObject mainTemporary;

  private Vector3[] debugRaysFrom = new Vector3[0];
  private Vector3[] debugRaysTo = new Vector3[0];
  private Color[] debugRaysColor = new Color[0];

  private Color tempColor;
  private Vector3 tempVector;

  public LogicQuizCube(){

  }

  /// <summary>
  /// Returns a new array holding first's items then second's; every append in this class
  /// reallocates and copies.
  /// </summary>
  private static T[] AddArrays<T>(T[] first, T[] second){
    T[] result = new T[first.Length+second.Length];
    first.CopyTo(result, 0);
    second.CopyTo(result, first.Length);
    return result;
  }

  override public void Awake(){
    base.Awake();
    CubeAwake();
  }

  override public void Start(){
    base.Start();
    CubeStart();
  }

  override public void DoEnterLogic(bool needReset){
    base.DoEnterLogic(needReset);
  }

  override public void DoContinueLogic(){
    base.DoContinueLogic();
    // Continuing only advances exampleIndex; it starts no new round.
    Next();
  }

  override public void DoExitLogic(bool needReset){
    base.DoExitLogic(needReset);
    // Leaving the quiz returns to the first pattern and restores every table cube to its start
    // state.
    exampleIndex = 0;
    ResetCubeData();
  }

  override public void Update(){
    base.Update();
    CubeUpdate();
  }
  
  override public void DoGetCurrentQuestion(){
    // In test mode the index only advances. Otherwise up to examples.Length+1 random indices from
    // 1 up are tried (index 0, the all-dot pattern, is never drawn). The loop stops at the first
    // index not yet given whose difficulty equals difficultyOrder[score], or the last entry once
    // the score runs past the list. If no try matches, the last drawn index is used anyway. The id
    // stored as given is the index as text.
    if(logicControl.testMode){
      Next();
    }else{
      int index;
      string newId = string.Empty;
      
      int count = 0;
      int max = examples.Length;
      
      while(true){
        index = Random.Range(1,examples.Length);
        newId = index+string.Empty;
        
        int diff=0;
        if(difficultyOrder.Length > logicControl.scores.current){
          diff = difficultyOrder[logicControl.scores.current];
        }else{
          diff = difficultyOrder[difficultyOrder.Length-1];
        }
        
        if(!HasObjectIdGiven(newId) && examplesDifficulty[index] == diff){
          print(examples[index] + " - " + examplesDifficulty[index]);
          break;
        }else if(count > max){
          break;
        }
        
        count++;
      }
      
      SetObjectIdToGiven(newId);
      StartCoroutine(StartGame(index));
    }
  }

  virtual public void CubeAwake(){
      debug = false;
  }

  /// <summary>
  /// Expands examples in place, one position per recursion level up to maxIndex inclusive. Each
  /// existing string gets one variant for every character that differs from its own at index; e is
  /// changed cumulatively, and the variant equal to the original is skipped. Because positions
  /// above index are still ".", each level triples the list: from "......", level 0 adds "1....."
  /// and "0.....", and levels 0 to 5 end with 729 patterns.
  /// </summary>
  virtual public void CreateExamples(int index, int maxIndex){
    int i;
    int j;
    
    string[] newChars = new string[]{".", "1", "0"};

    // A copy is iterated so strings appended during this level are not expanded again at the same
    // index.
    string[] examplesCopy = new string[0];
    
    for(int k=0; k < examples.Length; k++){
      examplesCopy = AddArrays(examplesCopy, new string[]{examples[k]});
    }

    for(i=0; i < examplesCopy.Length; i++){
      string e = examplesCopy[i];

      for(j=0; j < newChars.Length; j++){
        e = e.Remove(index,1);
        e = e.Insert(index, newChars[j]);
        if(e != examplesCopy[i]){
          examples = AddArrays(examples, new string[]{e});
        }
      }
    }
    

    if(index < maxIndex){
      CreateExamples(index+1,maxIndex);
    }
  }

  /// <summary>
  /// True when the single character at index equals s; index must lie inside haystack.
  /// </summary>
  virtual public bool IsStringAtIndex(string s, string haystack, int index){
    string needle = haystack[index]+string.Empty;
    return (s == needle);
  }

  virtual public void CubeStart(){
    examples = new string[]{"......"};
    // Rebuilding from "......" makes the all-dot pattern index 0, which StartGame treats as having
    // no question.
    CreateExamples(0, 5);

    CreateCubeTable();

    if(GameObject.Find("Main Temporary")){
      mainTemporary = GameObject.Find("Main Temporary");
    }

    examplesDifficulty = new int[0];
    difficultyCount = new int[12];
    
    // Difficulty is 2 per non-dot character minus 2, plus 1 when the first three slots hold at
    // least as many non-dots as the last three. Example "1.0...": two non-dots, both in front, so
    // 2*2-2+1 = 3. The range is 0 to 11, matching difficultyCount's twelve slots.
    for(int i=0; i < examples.Length; i++){
      int diff = -1;

      int cubeCount = 0;
      int foreCount = 0;
      int backCount = 0;

      for(int j=0; j < examples[i].Length; j++){
        if(IsStringAtIndex(".", examples[i], j)){
          cubeCount++;
        }else{
          if(j < 3){
            foreCount++;
          }else{
            backCount++;
          }
        }
      }
      
      // The all-dot pattern keeps -1 and is left out of difficultyCount.
      if(cubeCount < examples[i].Length){
        diff = (examples[i].Length*2)-(cubeCount*2) + ((foreCount >= backCount && foreCount > 0) ? 1 : 0) - 2;
        difficultyCount[diff] = difficultyCount[diff]+1;
      }
      
      examplesDifficulty = AddArrays(examplesDifficulty, new int[]{diff});
    }
    
    difficultyOrder = new int[0];
    
    for(int i=0; i < difficultyCount.Length; i++){
      if(difficultyCount[i] > 0){
        difficultyOrder = AddArrays(difficultyOrder, new int[]{i});
      }
    }
  }

  /// <summary>
  /// Every rendered child of cubesParent gets a BoxCollider so the face raycasts in CountSides and
  /// SetCubeVisibility can detect it. The rounded distance (two decimals) is what GetCubeNames
  /// compares, so cubes at equal distance from the reference points fall into one pattern slot.
  /// </summary>
  virtual public void CreateCubeTable(){
    cubeTable = new Hashtable();
    cubeDistancesTable = new Hashtable();
    cubePositionsTable = new Hashtable();

    Component[] renderers;

    if(cubesParent){
      renderers = cubesParent.GetComponentsInChildren(typeof(Renderer));
      foreach(Component r in renderers){
        r.gameObject.AddComponent(typeof(BoxCollider));

        cubeTable[r.name] = r.gameObject;
        cubePositionsTable[r.name] = r.gameObject.transform.position;

        float minDistance = float.PositiveInfinity;
        foreach(GameObject g in referencePoints){
          if(Vector3.Distance(g.transform.position, r.transform.position)<minDistance){
            minDistance = Vector3.Distance(g.transform.position, r.transform.position);
          }
        }
        
        cubeDistancesTable[r.name] = Mathf.Round(100*minDistance)/100;
      }
    }

    // The template for extra cubes is hidden and its collider disabled so it never blocks a face
    // ray; clones re-enable both.
    if(extraCubeReference){
      extraCubeReference.AddComponent(typeof(BoxCollider));
      extraCubeReference.GetComponent<Renderer>().enabled = false;
      extraCubeReference.GetComponent<Collider>().enabled = false;
    }

    staticCubes = new GameObject[0];
    
    renderers = staticCubesParent.GetComponentsInChildren(typeof(Renderer));
    foreach(Component r in renderers){
      r.gameObject.AddComponent(typeof(BoxCollider));
      staticCubes = AddArrays(staticCubes, new GameObject[]{r.gameObject});
    }
  }

  /// <summary>
  /// Restores every table cube's visibility, collider, start position and full alpha. Extras
  /// pending from the round before are destroyed at once, and the current extras move into
  /// soonToBeDestroyedCubes for CubeUpdate to fade out, so only one round of old extras is ever
  /// pending.
  /// </summary>
  virtual public void ResetCubeData(){
    cubeNamesToAdd = new string[0];
    cubeNamesToShow = new string[0];
    cubeNamesToHide = new string[0];

    foreach(var p in cubeTable.Keys){
      GameObject go = null;
      go = cubeTable[p] as GameObject;
      
      go.GetComponent<Renderer>().enabled = true;
      go.GetComponent<Collider>().enabled = true;

      go.transform.position = (Vector3)cubePositionsTable[p];
      
      for(int i=0; i < go.GetComponent<Renderer>().materials.Length; i++){
        tempColor = go.GetComponent<Renderer>().materials[i].color;
        tempColor.a = MAX_ALPHA;
        go.GetComponent<Renderer>().materials[i].color = tempColor;
      }
    }

    for(int i=0; i < soonToBeDestroyedCubes.Length; i++){
      Destroy(soonToBeDestroyedCubes[i]);
    }

    soonToBeDestroyedCubes = new GameObject[extraCubes.Length];
    for(int i=0; i < extraCubes.Length; i++){
      soonToBeDestroyedCubes[i] = extraCubes[i];
    }

    extraCubes = new GameObject[0];
    extraCubePositions = new Vector3[0];
    extraCubeRandomPositions = new Vector3[0];

  }

  /// <summary>
  /// Counts static cubes, cubes listed to show (pattern "." and "1" slots) and spawned extras.
  /// </summary>
  virtual public int CountCubes(){
    return staticCubes.Length+cubeNamesToShow.Length+extraCubes.Length;
  }

  /// <summary>
  /// Counts exposed faces by casting a 0.55-unit ray from each cube centre along the six
  /// directions; extras sit one unit from their neighbour, so a neighbour's collider is within
  /// reach. Table cubes and static cubes count a face unless the ray hits a shown cube or a static
  /// cube (table cubes are also blocked by extras). Hidden cubes keep their colliders, so a ray
  /// that hits one still counts. Extra cubes count a face only when the ray hits nothing.
  /// </summary>
  virtual public int CountSides(){
    int c = 0;
    RaycastHit hitInfo;
    bool hit;
    Vector3 randomVector;
    float testLength = 0;

    debugRaysFrom = new Vector3[0];
    debugRaysTo = new Vector3[0];
    debugRaysColor = new Color[0];

    // Every table cube is tested unless its name is listed to hide.
    foreach(var p in cubeTable.Keys){
      GameObject go = null;

      go = cubeTable[p] as GameObject;

      if (!IsStringInArray(go.name, cubeNamesToHide)) {
        for (int i = 0; i < directions.Length; i++) {
          hit = Physics.Raycast(go.transform.position, directions[i], out hitInfo, 0.55f);

          if(debug){
            testLength = 0.1f;
            // A small random offset keeps overlapping debug rays apart when drawn.
            randomVector = new Vector3(Random.Range(0,testLength), Random.Range(0,testLength), Random.Range(0,testLength));

            debugRaysFrom = AddArrays(debugRaysFrom, new Vector3[]{
              go.transform.position+randomVector
            });

            debugRaysTo = AddArrays(debugRaysTo, new Vector3[]{
              go.transform.position+randomVector+(directions[i]*0.55f)
            });
          }

          if (!hit || (hit && hitInfo.collider && !IsStringInArray(hitInfo.collider.name, cubeNamesToShow) && !IsGameObjectInArray(hitInfo.collider.gameObject, extraCubes) && !IsGameObjectInArray(hitInfo.collider.gameObject, staticCubes))) {
            c++;
            
            if(debug){
              debugRaysColor = AddArrays(debugRaysColor, new Color[]{
                Color.yellow
              });
            }
          }else{

            if(debug){
              debugRaysColor = AddArrays(debugRaysColor, new Color[]{
                new Color(1,0,0,0.25f)
              });
            }
          }
        }
      }
    }
    
    int e = 0;
    for (int i = 0; i < staticCubes.Length; i++) {
      for (int j = 0; j < directions.Length; j++) {
        hit = Physics.Raycast(staticCubes[i].transform.position, directions[j], out hitInfo, 0.55f);

        if(debug){
          randomVector = new Vector3(Random.Range(0,testLength), Random.Range(0,testLength), Random.Range(0,testLength));
          
          debugRaysFrom = AddArrays(debugRaysFrom, new Vector3[]{
            staticCubes[i].transform.position+randomVector
          });
          
          debugRaysTo = AddArrays(debugRaysTo, new Vector3[]{
            staticCubes[i].transform.position+randomVector+(directions[j]*0.55f)
          });
        }
        
        if (!hit || (hit && hitInfo.collider && !IsStringInArray(hitInfo.collider.name, cubeNamesToShow) && !IsGameObjectInArray(hitInfo.collider.gameObject, staticCubes))) {
          e++;
          
          if(debug){
            debugRaysColor = AddArrays(debugRaysColor, new Color[]{
              Color.yellow
            });
          }
        }else{
          
          if(debug){
            debugRaysColor = AddArrays(debugRaysColor, new Color[]{
              new Color(1,0,0,0.25f)
            });
          }
        }
      }
    }
    
    int f = 0;
    for (int i = 0; i < extraCubes.Length; i++) {
      for (int j = 0; j < directions.Length; j++) {
        hit = Physics.Raycast(extraCubes[i].transform.position, directions[j], out hitInfo, 0.55f);
        
        if(debug){
          randomVector = new Vector3(Random.Range(0,testLength), Random.Range(0,testLength), Random.Range(0,testLength));
          
          debugRaysFrom = AddArrays(debugRaysFrom, new Vector3[]{
            extraCubes[i].transform.position+randomVector
          });
          
          debugRaysTo = AddArrays(debugRaysTo, new Vector3[]{
            extraCubes[i].transform.position+randomVector+(directions[j]*0.55f)
          });
        }
        
        if (!hit) {
          f++;
          
          if(debug){
            debugRaysColor = AddArrays(debugRaysColor, new Color[]{
              Color.yellow
            });
          }
        }else{
          
          if(debug){
            debugRaysColor = AddArrays(debugRaysColor, new Color[]{
              new Color(1,0,0,0.25f)
            });
          }
        }
      }
    }

    return c+f+e;
  }

  /// <summary>
  /// For each reference slot inside the pattern, every table cube sharing that reference's rounded
  /// distance is listed by the slot's character. A cube whose distance matches no reference is in
  /// no list.
  /// </summary>
  virtual public void GetCubeNames(){
    for(int i=0; i < references.Length; i++){
      if(i < setup.Length){
        if(cubeTable[references[i].name] != null){
          foreach(var p in cubeTable.Keys){

            if(object.Equals(cubeDistancesTable[p], cubeDistancesTable[references[i].name])){
              if(IsStringAtIndex("0",setup,i)){
                
                cubeNamesToHide = AddArrays(cubeNamesToHide, new string[]{p as string});
              }else if(IsStringAtIndex("1",setup,i)){
                cubeNamesToAdd = AddArrays(cubeNamesToAdd, new string[]{p as string});
                cubeNamesToShow = AddArrays(cubeNamesToShow, new string[]{p as string});
              }else{
                cubeNamesToShow = AddArrays(cubeNamesToShow, new string[]{p as string});
              }
            }
          }
        }
      }
    }

  }

  /// <summary>
  /// Hidden cubes are made fully visible here so CubeUpdate can fade them from full alpha to zero.
  /// For each cube listed to add, every face whose ray hits no collider gets a clone of
  /// extraCubeReference one unit out, starting at alpha 0 and recorded with a far random start 10
  /// to 20 units along the same direction.
  /// </summary>
  virtual public void SetCubeVisibility(){
    GameObject go = null;
    
    int i = 0;
    int j = 0;
    int k = 0;

    if(cubeNamesToHide != null){
      for(i=0; i < cubeNamesToHide.Length; i++){
        if(cubeTable[cubeNamesToHide[i]] != null){
          go = cubeTable[cubeNamesToHide[i]] as GameObject;
          
          if(go){
            if(go.GetComponent<Renderer>()){
              go.GetComponent<Renderer>().enabled = true;
              
              for(k=0; k < go.GetComponent<Renderer>().materials.Length; k++){
                tempColor = go.GetComponent<Renderer>().materials[k].color;
                tempColor.a = MAX_ALPHA;
                go.GetComponent<Renderer>().materials[k].color = tempColor;
              }
            }
          }
        }
      }
    }

    if(cubeNamesToShow != null){
      for(i=0; i < cubeNamesToShow.Length; i++){
        if(cubeTable[cubeNamesToShow[i]] != null){
          go = cubeTable[cubeNamesToShow[i]] as GameObject;
          
          if(go){
            if(go.GetComponent<Renderer>()){
              go.GetComponent<Renderer>().enabled = true;
              
              for(k=0; k < go.GetComponent<Renderer>().materials.Length; k++){
                tempColor = go.GetComponent<Renderer>().materials[k].color;
                tempColor.a = MAX_ALPHA;
                go.GetComponent<Renderer>().materials[k].color = tempColor;
              }
            }
          }
        }
      }
    }

    for(i=0; i < cubeNamesToAdd.Length; i++){
      if(cubeTable[cubeNamesToAdd[i]] != null){
        go = cubeTable[cubeNamesToAdd[i]] as GameObject;
        
        for(j=0; j < directions.Length; j++){
          RaycastHit hitInfo;
          bool hit = Physics.Raycast(go.transform.position, directions[j], out hitInfo, 0.55f);
          
          if(!hit){
            if(extraCubeReference){
              GameObject newExtraCube = (GameObject)Instantiate(extraCubeReference);

              Vector3 newPosition = go.transform.position+directions[j];
              Vector3 newRandomPosition = go.transform.position+directions[j]*Random.Range(extraCubesRandomDistance.x, extraCubesRandomDistance.y);
              newExtraCube.GetComponent<Renderer>().enabled = true;
              newExtraCube.GetComponent<Collider>().enabled = true;

              // Clones go under the scene object named "Main Temporary" when one was found.
              if(mainTemporary){
                newExtraCube.transform.parent = mainTemporary.transform;
              }

              newExtraCube.transform.position = newPosition;
              
              extraCubes = AddArrays(extraCubes, new GameObject[]{newExtraCube});
              extraCubePositions = AddArrays(extraCubePositions, new Vector3[]{
                newPosition
              });
              extraCubeRandomPositions = AddArrays(extraCubeRandomPositions, new Vector3[]{
                newRandomPosition
              });

              for(k=0; k < newExtraCube.GetComponent<Renderer>().materials.Length; k++){
                tempColor = newExtraCube.GetComponent<Renderer>().materials[k].color;
                tempColor.a = 0;
                newExtraCube.GetComponent<Renderer>().materials[k].color = tempColor;
              }
            }
          }
        }
      }
    }

    // Holds the animation until StartCubeAnimation has moved the extras to their start points.
    cubeTransitionProgress = -1;
  }

  /// <summary>
  /// Returns difference shifted by a nonzero multiple of six, so it never equals the given
  /// difference. A zero difference is first replaced by a random nonzero multiple of six from -24
  /// to 18. Example: difference 5 gives minDiff 1 (integer division), d from -2 to 1 excluding 0,
  /// so -7, -1 or 11. A negative difference also gives minDiff 1. The result can be 0; the caller
  /// filters that.
  /// </summary>
  virtual public int GetRandomAnswer(int difference){
    int maxLoop = 100;
    int l = 0;

    if(difference == 0){
      while(difference == 0 && l < maxLoop){
        difference = Random.Range(-4,4)*6;
        l++;
      }
    }

    int minDiff = Mathf.Max(1,difference/6);

    int d = 0;
    int dx = 0;

    l=0;
    while(d==0 && l < maxLoop){
      d = Random.Range(minDiff*-2,minDiff*2);
      dx = difference+(d*6);
      l++;
    }

    return dx;
  }

  /// <summary>
  /// Question type 0 compares the cube count with 125, type 1 compares the exposed face count with
  /// 150. The correct answer is the "no change" text when equal, otherwise the increase or decrease
  /// text with the gap put in place of the token. Example: 130 cubes in type 0 gives a gap of 5 and
  /// an increase of 5; the distractors come from GetRandomAnswer(5).
  /// </summary>
  virtual public void GetQuestion(){

    int questionTypeCount = 2;
    int questionType = Random.Range(0,1000*questionTypeCount)%questionTypeCount;
    
    int preIndex = 125;
    int biaIndex = 150;
    
    int prePattern = CountCubes();
    int biaPattern = CountSides();
    
    int prePatternMax = ((questionType == 0) ? preIndex : biaIndex);
    int biaPatternMax = ((questionType == 0) ? prePattern : biaPattern);
    
    currentNode = (XMLNode)allNodes.children[questionType];
    if(kData.language.dataXML != null && kData.language.dataXML.children[xmlChildIndex] != null){
      XMLNode node = kData.language.dataXML.children[xmlChildIndex] as XMLNode;
      XMLNode question = node.children[questionType] as XMLNode;
      string nolangToken = node.attributes["nolang_token"] as string;

      if(question != null){
        string correctAnswer = null;
        string[] otherAnswers = new string[0];

        string megoldasString = (question.attributes["megoldas"] as string).Replace(nolangToken, biaPatternMax+string.Empty);
        string attribNo = question.attributes["valasz_no"];
        string attribInc = question.attributes["valasz_inc"];
        string attribDec = question.attributes["valasz_dec"];

        int diff = biaPatternMax-prePatternMax;
        // When the values differ, the "no change" text is always among the wrong answers.
        if(prePatternMax == biaPatternMax){
          correctAnswer = attribNo;
        }else if(prePatternMax < biaPatternMax){
          correctAnswer = attribInc.Replace(nolangToken, (biaPatternMax-prePatternMax)+string.Empty);
          otherAnswers = AddArrays(otherAnswers, new string[]{
            attribNo
          });
        }else{
          correctAnswer = attribDec.Replace(nolangToken, (prePatternMax-biaPatternMax)+string.Empty);
          otherAnswers = AddArrays(otherAnswers, new string[]{
            attribNo,
          });
        }
        
        int random = 0;
        int maxLoop = 100;
        int l = 0;
        int[] pastAnswers = new int[0];

        // Up to three wrong answers, with at most 100 draws; zero and repeated values are skipped,
        // so fewer than three can remain.
        while(otherAnswers.Length < 3 && l < maxLoop){
          random = GetRandomAnswer(diff);

          if(random != 0 && !IsIntInArray(random,pastAnswers)){

            if(random < 0){
              otherAnswers = AddArrays(otherAnswers, new string[]{
                attribDec.Replace(nolangToken, Mathf.Abs(random)+string.Empty)
              });
            }

            if(random > 0){
              otherAnswers = AddArrays(otherAnswers, new string[]{
                attribInc.Replace(nolangToken, Mathf.Abs(random)+string.Empty)
              });
            }
            pastAnswers = AddArrays(pastAnswers, new int[]{
              random
            });
          }

          l++;
        }

        DEBUG = string.Empty;
        DEBUG += question.attributes["kerdes"]+"\n";
        DEBUG += correctAnswer+"\n";
        
        string questionString = question.attributes["kerdes"];
        windowQuiz.SetQuestion(questionString);
        windowQuiz.ClearAnswers();
        
        // The correct answer goes in first so index 0 can be marked before the shuffle reorders
        // them.
        windowQuiz.AddAnswer(correctAnswer);
        windowQuiz.SetCorrectAnswer(0);
        
        foreach(var o in otherAnswers){
          DEBUG+=o+"\n";
          windowQuiz.AddAnswer(o);
        }
        
        windowQuiz.ShuffleAnswers(25);
        DoShowScore();
        windowQuiz.Show();

        DEBUG += "\n";
        DEBUG += megoldasString+"\n";
      }else{
        print("node count: "+node.children.Length+", index: "+questionType+" !");
      }
    }

  }

  virtual public bool IsIntInArray(int n, int[] array){
    for(int i=0; i < array.Length; i++){
      if(array[i] == n){
        return true;
      }
    }

    return false;
  }

  virtual public bool IsStringInArray(string str, string[] array){
    for(int i=0; i < array.Length; i++){
      if(array[i] == str){
        return true;
      }
    }
    
    return false;
  }

  virtual public bool IsGameObjectInArray(GameObject go, GameObject[] array){
    for(int i=0; i < array.Length; i++){
      if(array[i] == go){
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// Starts a round with the pattern at exampleIndex, as used by the control.start flag.
  /// </summary>
  virtual public void StartGame(){
    StartCoroutine(StartGame(exampleIndex));
  }

  /// <summary>
  /// The waits split the round over frames: the reset runs first, the grouping next, then the
  /// visibility pass with its raycasts. Index 0, the all-dot pattern, shows the cubes without
  /// asking a question.
  /// </summary>
  virtual public IEnumerator StartGame(int newIndex){
    exampleIndex = newIndex;
    
    lastExampleIndex = exampleIndex;
    lastExampleIndex = newIndex;
    setup = examples[newIndex];
    
    ResetCubeData();
    
    yield return new WaitForSeconds(0.25f);
    GetCubeNames();
    
    yield return new WaitForSeconds(0.5f);
    SetCubeVisibility();
    
    if(newIndex > 0){
      GetQuestion();
    }
    
    StartCubeAnimation();
  }

  /// <summary>
  /// Puts each extra at its far start point and sets progress to 0, which lets CubeUpdate fly the
  /// extras in.
  /// </summary>
  virtual public void StartCubeAnimation(){
    int i;
    for(i=0; i < extraCubes.Length; i++){
      extraCubes[i].transform.position = extraCubeRandomPositions[i];
    }

    extraCubeTransitionProgress = new float[extraCubes.Length];
    
    cubeTransitionProgress = 0;
  }

  virtual public void Prev(){
    exampleIndex--;
  }

  virtual public void Next(){
    exampleIndex++;
  }

  /// <summary>
  /// Each control flag acts once and is cleared. The index is clamped after Prev/Next so it stays a
  /// valid examples index.
  /// </summary>
  virtual public void CubeUpdate(){
    GameObject go = null;

    int i, j;

    if (control.start){
      StartGame();
      control.start = false;
    }
    
    if (control.reset){
      ResetCubeData();
      control.reset = false;
    }
    
    if (control.prev){
      Prev();
      control.prev = false;
    }
    
    if (control.next){
      Next();
      control.next = false;
    }

    exampleIndex = Mathf.Clamp(exampleIndex, 0, examples.Length-1);

    float curve;
    // Each extra's progress is the shared progress plus the curve value at its share i/n of the
    // list, so the curve staggers the cubes; Lerp clamps, so a cube past 1 stays put. Hidden cubes
    // fade from full alpha to 0, and shown cubes below full alpha fade in.
    if(cubeTransitionProgress <= 1.0f && cubeTransitionProgress >= 0){
      cubeTransitionProgress+= (Time.deltaTime * cubeTransitionSpeed);
      
      for(i=0; i < extraCubes.Length; i++){
        curve = (cubeTransitionProgress + extraCubeTransitionCurve.Evaluate(((float)i+0)/((float)extraCubes.Length)));
        
        if(extraCubes[i]){
          extraCubes[i].transform.position = Vector3.Lerp(extraCubeRandomPositions[i],extraCubePositions[i],curve);
          
          for(j=0; j < extraCubes[i].GetComponent<Renderer>().materials.Length; j++){
            tempColor = extraCubes[i].GetComponent<Renderer>().materials[j].color;
            tempColor.a = Mathf.Lerp(0,MAX_ALPHA,curve);
            extraCubes[i].GetComponent<Renderer>().materials[j].color = tempColor;
          }
        }
      }
      
      for(i=0; i < cubeNamesToHide.Length; i++){
        if(cubeTable[cubeNamesToHide[i]] != null){
          go = cubeTable[cubeNamesToHide[i]] as GameObject;
          
          if(go){
            if(go.GetComponent<Renderer>()){
              for(j=0; j < go.GetComponent<Renderer>().materials.Length; j++){
                tempColor = go.GetComponent<Renderer>().materials[j].color;
                tempColor.a = Mathf.Lerp(MAX_ALPHA,0,cubeTransitionProgress);
                go.GetComponent<Renderer>().materials[j].color = tempColor;
              }
            }
          }
        }
      }
      
      for(i=0; i < cubeNamesToShow.Length; i++){
        if(cubeTable[cubeNamesToShow[i]] != null){
          go = cubeTable[cubeNamesToShow[i]] as GameObject;
          
          if(go){
            if(go.GetComponent<Renderer>()){
              for(j=0; j < go.GetComponent<Renderer>().materials.Length; j++){
                if(go.GetComponent<Renderer>().materials[j].color.a < MAX_ALPHA){
                  tempColor = go.GetComponent<Renderer>().materials[j].color;
                  tempColor.a = Mathf.Lerp(0,MAX_ALPHA,cubeTransitionProgress);
                  go.GetComponent<Renderer>().materials[j].color = tempColor;
                }
              }
            }
          }
        }
      }
    }

    int soonToBeDestroyedCount = 0;
    for(i=0; i < soonToBeDestroyedCubes.Length; i++){
      if(soonToBeDestroyedCubes[i]){
        soonToBeDestroyedCount++;

        // Alpha moves toward 0 by deltaTime*speed*5 of what remains each frame (about 8% per frame
        // at 60 fps and speed 1); the object is destroyed once alpha is at or below 0.01.
        for(j=0; j < soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials.Length; j++){
          if(soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[j].color.a > 0.01f){
            tempColor = soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[j].color;
            tempColor.a = Mathf.Lerp(soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[j].color.a,0,(Time.deltaTime*cubeTransitionSpeed)*5);
            soonToBeDestroyedCubes[i].GetComponent<Renderer>().materials[j].color = tempColor;
          }else{
            Destroy(soonToBeDestroyedCubes[i]);
          }
        }
      }
    }

    // Each recorded ray is drawn in its colour (yellow for a counted face, translucent red for a
    // blocked one), with a short white vertical tick at its origin.
    if(debug){
      for(int i2=0; i2 < debugRaysTo.Length; i2++){
        if(i2 < debugRaysTo.Length && i2 < debugRaysColor.Length){
          Debug.DrawLine(debugRaysFrom[i2], debugRaysFrom[i2]+(Vector3.up*Vector3.Distance(debugRaysFrom[i2],debugRaysTo[i2])*0.1f), Color.white);
          Debug.DrawLine(debugRaysFrom[i2], debugRaysTo[i2], debugRaysColor[i2]);
        }
      }
    }
  }
}
