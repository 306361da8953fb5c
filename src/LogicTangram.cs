/*
 * Runs a tangram quiz round. Showing a question appends a goal combination to combinationData and
 * starts the stage editor's DoShoot coroutine to render it. The goal is a nine-character digit
 * string taken from the current XML node or generated at random. SendCombinationExample puts the
 * rendered image in the tangram window. Player combinations arrive through SetCurrentCombination,
 * which checks them against the newest goal with CombinationIsValid and calls DoRight a second
 * later. It accepts exact matches and mirrored or shifted forms, depending on gameType.
 * receiveClicks blocks further answers until ResetTable sets it again.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class LogicTangram : LogicQuiz
{
    public LogicTangramType gameType = LogicTangramType.Quad;
    public LogicTangramRenderAlign renderAlign = LogicTangramRenderAlign.Normal;
    public LogicTangramCombinationData[] combinationData = new LogicTangramCombinationData[0];
    public int incompleteness;
    private TangramStageEditor stageEditor;
    
    /// <summary>
    /// Gate for SetCurrentCombination. The first accepted answer clears it, so the one-second wait
    /// cannot start twice, and ResetTable sets it again.
    /// </summary>
    public bool receiveClicks;

    public LogicTangram() {
        this.gameType = LogicTangramType.Quad;
        this.renderAlign = LogicTangramRenderAlign.Normal;
        this.combinationData = new LogicTangramCombinationData[0];
    }

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        ResetTable();
    }

    public override void DoExitLogic(bool needReset)
    {
        isActive = false;

        if (needReset)
        {
			if(windowQuiz) windowQuiz.SetButtonState(QuizButtonState.None);
            ResetLogic();
        }
    }
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
		ResetTable();
    }

    public override void DoGetQuestions()
    {
        if (kData.language.dataXML != null)
        {
			// Only the child at xmlChildIndex is kept, and gotNodes must be true before
			// DoShowQuestion builds anything.
			allNodes = kData.language.dataXML.children[xmlChildIndex];
			gotNodes = true;
        }
        else Debug.LogWarning("(" + this.GetType() + ") No k.data.language.dataXML ");
    }

    public override void Awake()
    {
        base.Awake();
        // The stage editor is looked up once, here. If none exists at Awake, ResetTable and
        // AddCombinationData skip their editor calls.
        GetReferences();
    }
    public override void Start() {
        base.Start();
    }

    
	public virtual void ResetTable()
	{
        if (stageEditor) stageEditor.ResetTable();
        receiveClicks = true;
	}

	public virtual void SendCombinationExample(object[] @params)
	{
        string id = System.Convert.ToString(@params[0]);
        Texture2D currentImage = @params[1] as Texture2D;

        if (windowQuiz)
		{
            (windowQuiz as WindowTangram).SetImage(currentImage);
            // Reopens the window only when it is disabled or fading out, so an already visible
            // window is left as it is.
            if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
        }
    }
    
    
    public virtual IEnumerator SetCurrentCombination(object[] @params)
    {
        if (isActive && receiveClicks)
        {
            string currentCombination = System.Convert.ToString(@params[0]);

            // A non-null image means the goal picture has been set. Length > 0 keeps
            // CombinationIsValid from indexing combinationData at -1.
            if (windowQuiz != null && (windowQuiz as WindowTangram).image != null && combinationData.Length > 0 && CombinationIsValid(currentCombination))
            {
                // Cleared before the wait, so clicks during the one-second delay are ignored and
                // DoRight runs once per goal.
                receiveClicks = false;
                yield return new WaitForSeconds(1.0f);
                DoRight();
            }
        }
    }
    
	public virtual bool CombinationIsValid(string currentCombination) {
		bool retVal = false;
        // The goal is always the newest entry. Both strings are read as nine characters by the
        // Substring calls below.
        string goalCombination = combinationData[combinationData.Length - 1].name;
        
		if(goalCombination == currentCombination)
			retVal = true;
		else if(gameType == LogicTangramType.Double)
		{
            // Double mode, goal starting with "000": it is accepted when the player's first six
            // characters equal the goal's last six. For example, goal 000123451 accepts 123451000.
            if (goalCombination.Substring(0, 3) == "000") 
			{
				if(goalCombination.Substring(3, 6) == currentCombination.Substring(0, 6))
					retVal = true;
			}
			else if (goalCombination.Substring(6, 3) == "000") 
			{
				// The opposite shift: goal 123451000 accepts any combination whose last six
				// characters are 123451, such as 000123451.
				if(goalCombination.Substring(0, 6) == currentCombination.Substring(3, 6))
					retVal = true;
			} 
			else if(goalCombination == DoubleMirror(currentCombination))
				retVal = true;
        }
        else if (gameType == LogicTangramType.Quad)
        { 
            // In Quad mode the goal also matches the player's combination reflected by QuadMirror.
            if(goalCombination == QuadMirror(currentCombination))
				retVal = true;
		}
	
		return retVal;
	}
	
	/// <summary>
	/// Moves each character to GetQuadMirrorIndex(i) and recodes it with GetQuadMirrorValue. For
	/// example, 123450000 becomes 120450300: position 1's '2' goes to 3 as '4', position 3's '4'
	/// goes to 1 as '2', and position 2's '3' goes to 6.
	/// </summary>
	public virtual string QuadMirror(string combination) 
	{
		string[] quadMirror = new string[combination.Length];
		
		for(int i = 0; i < combination.Length; i++)
		{
			int mirrorIndex = GetQuadMirrorIndex(i);
			quadMirror[mirrorIndex] = GetQuadMirrorValue(combination, i);
		}
		
		for(int i = 0; i < quadMirror.Length; i++)
		{
			// Any slot that no index was mapped to keeps the original character at that position.
			if (string.IsNullOrEmpty(quadMirror[i]) || quadMirror[i].Length == 0) 
				quadMirror[i] = combination.Substring(i, 1);
		}
		
		string quadMirrorCombination = string.Empty;
        for (int i = 0; i < quadMirror.Length; i++) 
		{
			quadMirrorCombination += quadMirror[i];
		}
		
		return quadMirrorCombination;
	}
	
	/// <summary>
	/// Swaps codes 2 and 4 and keeps 1, 3 and 5. Any other character, including digits 6 to 9,
	/// becomes "0".
	/// </summary>
	public virtual string GetQuadMirrorValue(string combination, int i)
	{
        if(combination[i] == "1"[0])
            return "1";
        else if(combination[i] == "2"[0])
			return "4";
        else if(combination[i] == "3"[0])
			return "3";
        else if(combination[i] == "4"[0])
			return "2";
        else if(combination[i] == "5"[0])
			return "5";
        else 
			return "0";
    }
    
    /// <summary>
    /// Read as a 3x3 grid row by row, the swaps 1-3, 2-6 and 5-7 reflect over the diagonal through
    /// 0, 4 and 8. Every other index maps to itself.
    /// </summary>
    public virtual int GetQuadMirrorIndex(int index)
    {
        if(index == 1)
            index = 3;
        else if(index == 3)
            index = 1;
        else if(index == 2)
            index = 6;
        else if(index == 6)
            index = 2;
        else if(index == 5)
            index = 7;
        else if(index == 7)
            index = 5;
        
        return index;
    }
    
    /// <summary>
    /// Swaps code 1 with 4 and code 2 with 3, and keeps 5. Anything else becomes "0".
    /// </summary>
    public virtual string GetDoubleMirrorValue(string combination, int i)
    {
        if(combination[i] == "5"[0])
            return "5";
        else if(combination[i] == "1"[0])
            return "4";
        else if(combination[i] == "4"[0])
            return "1";
        else if(combination[i] == "2"[0])
            return "3";
        else if(combination[i] == "3"[0])
            return "2";
        else 
            return "0";
    }
    
    /// <summary>
    /// Swaps positions 0-6, 1-7 and 2-8, which exchanges the first and last three characters.
    /// Positions 3 to 5 and any others stay put.
    /// </summary>
    public virtual int GetDoubleMirrorIndex(int index)
	{
        if(index == 0)
            index = 6;
        else if(index == 6)
            index = 0;
        else if(index == 1)
            index = 7;
        else if(index == 7)
            index = 1;
        else if(index == 2)
            index = 8;
        else if(index == 8)
            index = 2;
			
		return index;
	}
	
	public override void Update() {
		base.Update();
	}
	
	public virtual void GetReferences() {
		stageEditor = (TangramStageEditor)GameObject.FindObjectOfType(typeof(TangramStageEditor));
	}
	
	public virtual void AddCombinationData(string id) {
        LogicTangramCombinationData newData = new LogicTangramCombinationData();
        newData.name = id;
        // Appends by building a new array, so combinationData grows by one per shown question
        // until ResetData empties it.
        combinationData = (LogicTangramCombinationData[])RuntimeServices.AddArrays(typeof(LogicTangramCombinationData), combinationData, new LogicTangramCombinationData[]{newData});
        
        if (stageEditor)
        {
            LogicTangramRenderAlign useRenderAlign = renderAlign;
			// A 50/50 draw picks Normal or Slanted for each render, whatever renderAlign holds.
			float randomizedAlign = Random.Range(0, 1.0f);
            if (randomizedAlign < 0.5f) useRenderAlign = LogicTangramRenderAlign.Normal;
			else useRenderAlign = LogicTangramRenderAlign.Slanted;
			// Runs as a coroutine on this component, so it stops if this object is disabled or
			// destroyed.
			StartCoroutine(stageEditor.DoShoot(id, useRenderAlign, gameType));
		}
	}
	
	public override void ResetLogic() {
        base.ResetLogic();
	}
	
	public override void ResetData() {
        base.ResetData();
        // Clears the goal history. SetCurrentCombination then accepts nothing until a new goal is
        // added, because it checks Length.
        combinationData = new LogicTangramCombinationData[0];
    }
	
	public override void ResetWindows() {
        base.ResetWindows();
		ResetWindowQuiz();
	}
	
	public override void ResetWindowQuiz() {
		if (windowQuiz)
		{
            windowQuiz.SetQuestion(string.Empty);
            windowQuiz.ClearAnswers();
            // Zeroes all four score fields before hiding the window.
            windowQuiz.SetScores(0, 0, 0, 0);
            windowQuiz.Hide();
        }
    }
	
	public override void DoGetCurrentQuestion() {
		
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
		DoShowQuestion();
	}

    public override void DoShowQuestion()
    {
		// Show question
        if (windowQuiz && gotNodes)
        {
            string question = string.Empty;
			// The question text is an attribute of allNodes, not of currentNode, so it is the same
			// for every question. A missing attribute gives empty text.
			if(allNodes.HasAttribute("kerdes")) question += allNodes.attributes["kerdes"];
            windowQuiz.SetQuestion(question);
            (windowQuiz as WindowTangram).SetImage((Texture2D)null);
            windowQuiz.ClearAnswers();
		
            // With a current node, the goal id is its nolang_id attribute, and no goal is added if
            // that attribute is absent. Without a current node, a random combination is used.
            if (currentNode != null)
            {
				if(currentNode.HasAttribute("nolang_id")) AddCombinationData(currentNode.attributes["nolang_id"]);

                if (currentNode.HasAttribute("nolang_difficulty"))
                { 
				}
            }
            else AddCombinationData(GetRandomCombination());
			
		
            DoShowScore();
        }

        if (feedback) feedback.PrepareFeedback();

	}

    public override void DoShowScore()
    {
        if (windowQuiz)
        {
            // Scores are floored to ints in the order right, wrong, current, max.
            windowQuiz.SetScores((int)Mathf.FloorToInt((float)logicControl.scores.scoreRight),
                                 (int)Mathf.FloorToInt((float)logicControl.scores.scoreWrong),
                                 (int)Mathf.FloorToInt((float)logicControl.scores.current),
                                 (int)Mathf.FloorToInt((float)logicControl.scores.maxQuestion));
        }
	}
	
	public override void OnLanguageChanged() {
        base.OnLanguageChanged();
		// Re-showing the question also appends and renders a fresh goal combination.
		if(isActive && windowQuiz && windowQuiz.enabled) DoShowQuestion();
	}
	
	public virtual string GetRandomCombination() {
		string randomiCombination = "000000000";
		// Retries while the string contains "000" anywhere, up to 100 times. The all-zero start
		// forces at least one pass. After 100 failures the last string is kept, even with "000" in
		// it.
		for(int i = 0; randomiCombination.IndexOf("000") > -1 && i < 100; i++) 
		{
			randomiCombination = string.Empty;
			for(int k = 0; k < 9; k++) 
			{
				// The integer overload excludes the upper bound, so each digit is 0 to 5.
				int x = Random.Range(0, 6);
				randomiCombination += x;
			}
		}

        return randomiCombination;
    }

    public virtual void Main()
    {

    }
}
