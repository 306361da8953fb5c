/*
 * Builds, in the editor, the word and letter data for an alphabet game, and narrows it to the
 * words that can be spelled from a chosen set of letters. SetWords turns translated word strings
 * into arrays of letter objects from order. SetLetters indexes each letter by the positions where
 * it occurs in those words. UpdateGame uses that index to collect the words made only of
 * restriction.letters. In edit mode, SetRestriction prepares restrictionList with growing letter
 * prefixes, and the createRestrictionDatabase pass fills each slot's words. In play,
 * SetRestriction picks a slot by selectedIndex and starts logicDragAndDropAlphabet.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One restriction level: the allowed letter objects plus the words built only from them. Setting
/// update makes UpdateGame recompute words; UpdateGame then sets ready so the later part of the
/// same call can publish the result and clear ready.
/// </summary>
[Serializable]
public class GameDataAlphabetLetterRestrictionClass
{
    public bool ready;

    public GameObject[] letters;

    public GameDataAlphabetWordClass[] words;

    /// <summary>
    /// Parallel to words. UpdateGame fills it with positions in GameDataAlphabet.words, while
    /// SetAllWordsToMaxRestriction fills it with positions of matching XML children, so its meaning
    /// depends on which ran last.
    /// </summary>
    public int[] wordIndexes;

    public bool update;
}

/// <summary>
/// Scene references and spacing for a letter table; tableGap defaults to 0.01.
/// </summary>
[Serializable]
public class GameDataAlphabetTableClass
{
    public GameObject horizontalObject;

    public GameObject verticalObject;

    public GameObject perpendicularObject;

    public GameObject cubeObject;

    public GameObject tableParent;

    public GameObject tableCenterPosition;

    public float tableGap;

    public GameDataAlphabetTableClass()
    {
        tableGap = 0.01f;
    }
}

[Serializable]
public class GameDataAlphabetEditorClass
{
    public bool update;

    public bool createTable;
}

/// <summary>
/// wordList is indexed by character position: wordList[p] collects the words that have this letter
/// at position p, so SetLetters sizes it by the longest word length.
/// </summary>
[Serializable]
public class GameDataAlphabetLetterClass
{
    public string name;

    public GameObject @object;

    public GameDataAlphabetWordListClass[] wordList;

    public GameDataAlphabetLetterClass()
    {
        wordList = new GameDataAlphabetWordListClass[0];
    }
}

/// <summary>
/// words and wordIndexes are parallel, each word paired with its position in
/// GameDataAlphabet.words. SetLetters names the list with one underscore per preceding position
/// plus the letter, for example "_a" for an "a" at position 1.
/// </summary>
[Serializable]
public class GameDataAlphabetWordListClass
{
    public string name;

    public GameDataAlphabetWordClass[] words;

    public int[] wordIndexes;

    public GameDataAlphabetWordListClass()
    {
        words = new GameDataAlphabetWordClass[0];
        wordIndexes = new int[0];
    }
}

[Serializable]
public class GameDataAlphabetWordClass
{
    public string name;

    /// <summary>
    /// One entry per character of name, holding the order object with that name, or null when no
    /// order entry matched.
    /// </summary>
    public GameObject[] letterObjects;

    public GameDataAlphabetLetterClass[] letters;
}

[Serializable]
[ExecuteInEditMode]
public class GameDataAlphabet : MonoBehaviour
{
    public string id;

    /// <summary>
    /// Serves as the restriction level (the restrictionList slot, holding selectedIndex + 1
    /// letters) and, in SetWords, as the index into the quiz window's externalSzavak array.
    /// </summary>
    public int selectedIndex;

    public bool createRestrictionDatabase;

    public bool setRestrictionEnabled;

    public bool setAllWordsToMaxRestrictionEnabled;

    public bool setWordsEnabled;

    public bool setLettersEnabled;

    /// <summary>
    /// Letter objects in display order; SetWords matches characters to them by exact object name,
    /// and the manager scales and selects them by their index here.
    /// </summary>
    public GameObject[] order;

    /// <summary>
    /// Target scale per order entry, parallel to order; the manager writes it and eases each object
    /// toward it.
    /// </summary>
    public float[] orderScale;

    public float orderGap;

    public GameDataAlphabetEditorClass editor;

    public int[] imageFlags;

    public GameDataAlphabetWordClass[] words;

    public GameDataAlphabetLetterClass[] letters;

    public GameDataAlphabetTableClass table;

    public GameDataAlphabetLetterRestrictionClass restriction;

    /// <summary>
    /// Fixed at 22 slots. Slot n holds the level with n + 1 letters, so restriction.letters can
    /// have at most 22 entries for SetRestriction and UpdateGame to index it.
    /// </summary>
    public GameDataAlphabetLetterRestrictionClass[] restrictionList;

    public LogicDragAndDropAlphabet logicDragAndDropAlphabet;

    public GameObject objectsParent;

    public GameObject[] objects;

    public int xmlChildIndex;

    public TextAsset editorXML;

    public TextAsset letterMatchXML;

    /// <summary>
    /// Length of the longest word SetWords has seen; it is only ever raised. Being private, Unity
    /// does not serialize it, so it stays 0 until SetWords runs in the current session, and
    /// SetLetters relies on it to size wordList.
    /// </summary>
    private int maximumLetterCount;

    private XMLNode editorXMLNode;

    private XMLNode letterMatchXMLNode;

    private XMLNode dataNode;

    public Hashtable wordTable;

    public GameDataAlphabet()
    {
        id = string.Empty;
        orderGap = 0.025f;
        editor = new GameDataAlphabetEditorClass();
        words = new GameDataAlphabetWordClass[0];
        letters = new GameDataAlphabetLetterClass[0];
        table = new GameDataAlphabetTableClass();
        restriction = new GameDataAlphabetLetterRestrictionClass();
        restrictionList = new GameDataAlphabetLetterRestrictionClass[22];
        wordTable = new Hashtable();
    }

    /// <summary>
    /// ExecuteInEditMode makes Awake run in the editor too; isPlaying routes to the game or editor
    /// setup.
    /// </summary>
    public virtual void Awake()
    {
        if (Application.isPlaying)
        {
            AwakeGame();
        }
        else
        {
            AwakeEditor();
        }
    }

    public virtual void Update()
    {
        if (Application.isPlaying)
        {
            UpdateGame();
        }
        else
        {
            // Rebuilds every level from selectedIndex down to 0; each pass takes that level's
            // letters, marks the restriction as dirty, then computes its words right away.
            if (createRestrictionDatabase && !Application.isPlaying)
            {
                // Fills restrictionList with growing prefixes of restriction.letters; the full
                // letter set is saved in allLetters and restored after the loop.
                SetRestriction();
                GameObject[] allLetters = restriction.letters;
                int i = selectedIndex;
                for (; i >= 0; i--)
                {
                    restriction.letters = restrictionList[i].letters;
                    restriction.update = true;
                    selectedIndex--;
                    // UpdateGame writes this pass's words into
                    // restrictionList[restriction.letters.Length - 1], which is slot i, but only
                    // when logicDragAndDropAlphabet is assigned. Each pass decrements
                    // selectedIndex, so it ends at -1.
                    UpdateGame();
                }
                restriction.letters = allLetters;
                createRestrictionDatabase = false;
            }
            if (setAllWordsToMaxRestrictionEnabled)
            {
                SetAllWordsToMaxRestriction();
                setAllWordsToMaxRestrictionEnabled = false;
            }
            // SetWords runs before SetLetters, so setting both flags at once works: SetLetters
            // needs the new words and the maximumLetterCount that SetWords computes.
            if (setWordsEnabled)
            {
                SetWords();
                setWordsEnabled = false;
            }
            if (setLettersEnabled)
            {
                SetLetters();
                setLettersEnabled = false;
            }
            UpdateEditor();
        }
    }

    public virtual void AwakeEditor()
    {
        if (editorXML) editorXMLNode = kXML.Parse(editorXML.text);
        if (editor.update || words.Length == 0)
        {
            editor.update = false;
        }
    }

    public virtual void SetLetters()
    {
        int i = 0;
        int j2;
        int i2;
        // Example: with words "cat" (index 0) and "act" (index 1), letter "a" gets wordList[1] =
        // {cat, 0} and wordList[0] = {act, 1}.
        letters = new GameDataAlphabetLetterClass[objects.Length];
        for (; i < letters.Length; i++)
        {
            letters[i] = new GameDataAlphabetLetterClass();
            // Substring(0, Length) yields the whole name.
            letters[i].name = objects[i].name.Substring(0, objects[i].name.Length);
            letters[i].@object = objects[i];
            letters[i].wordList = new GameDataAlphabetWordListClass[maximumLetterCount];
            j2 = 0;
            for (; j2 < words.Length; j2++)
            {
                string extraName = string.Empty;
                i2 = 0;
                for (; i2 < words[j2].letterObjects.Length; i2++)
                {
                    // Matches only when objects[i] is the same GameObject that SetWords placed in
                    // letterObjects from order.
                    if (words[j2].letterObjects[i2] == letters[i].@object)
                    {
                        // The first word seen at position i2 creates that position's list; later
                        // words are appended by building a combined array.
                        if (letters[i].wordList != null && letters[i].wordList[i2] != null)
                        {
                            letters[i].wordList[i2].words = (GameDataAlphabetWordClass[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), letters[i].wordList[i2].words, new GameDataAlphabetWordClass[] { words[j2] });
                            letters[i].wordList[i2].wordIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), letters[i].wordList[i2].wordIndexes, new int[] { j2 });
                        }
                        else
                        {
                            letters[i].wordList[i2] = new GameDataAlphabetWordListClass();
                            letters[i].wordList[i2].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(extraName, words[j2].letterObjects[i2].name.Substring(0, words[j2].letterObjects[i2].name.Length));
                            letters[i].wordList[i2].words = new GameDataAlphabetWordClass[1];
                            letters[i].wordList[i2].words[0] = words[j2];
                            letters[i].wordList[i2].wordIndexes = new int[1];
                            letters[i].wordList[i2].wordIndexes[0] = j2;
                        }
                    }
                    // extraName gains one underscore per position whether or not the letter
                    // matched, so at position i2 it holds i2 underscores.
                    extraName = Boo.Lang.Runtime.RuntimeServices.op_Addition(extraName, "_");
                }
            }
        }
    }

    public virtual void SetRestriction()
    {
        int j;
        int i;
        if (Application.isPlaying)
        {
            // Play mode: restriction now refers to the stored slot itself, so later edits to
            // restriction change that slot too.
            restriction = restrictionList[selectedIndex];
            logicDragAndDropAlphabet.StartGame();
        }
        else
        {
            // Edit mode: slot j receives the first j + 1 letters, so letters {a, b, c} give {a},
            // {a, b} and {a, b, c}. Only letters are set here; the update flag below asks
            // UpdateGame for the words.
            j = 0;
            for (; j < restriction.letters.Length; j++)
            {
                restrictionList[j] = new GameDataAlphabetLetterRestrictionClass();
                restrictionList[j].letters = new GameObject[j + 1];
                i = 0;
                for (; i <= j; i++)
                {
                    restrictionList[j].letters[i] = restriction.letters[i];
                }
            }
            restriction.update = true;
        }
    }

    public virtual void SetAllWordsToMaxRestriction()
    {
        int i;
        int j;
        if (!Application.isPlaying)
        {
            // The last slot receives the full words array with a zero-filled index per word, and
            // restriction.wordIndexes is resized to match.
            restrictionList[restrictionList.Length - 1].words = words;
            restrictionList[restrictionList.Length - 1].wordIndexes =
                new int[restrictionList[restrictionList.Length - 1].words.Length];
            restriction.wordIndexes =
                new int[restrictionList[restrictionList.Length - 1].words.Length];
            if (editorXML)
                editorXMLNode = kXML.Parse(editorXML.text);
            // xmlChildIndex chooses which child of the editor XML root supplies the word order.
            if (editorXMLNode != null && xmlChildIndex < editorXMLNode.children.Length)
            {
                dataNode = editorXMLNode.children[xmlChildIndex];
                if (dataNode != null)
                {
                    int l = dataNode.children.Length;
                    i = 0;
                    for (; i < l; i++)
                    {
                        j = 0;
                        for (; j <
                            restrictionList[restrictionList.Length - 1].words.Length; j++)
                        {
                            // Names compare case-insensitively with each child's nolang_obj
                            // attribute. A word receives the position of the last matching child;
                            // a word with no match keeps 0.
                            if (restrictionList[restrictionList.Length - 1]
                            .words[j].name.ToLower().Equals(dataNode.children[i]
                            .attributes["nolang_obj"].ToLower()))
                            {
                                restrictionList[restrictionList.Length - 1]
                                .wordIndexes[j] = i;
                                restriction.wordIndexes[j] = i;
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void SetWords()
    {
        int i;
        int j;
        int k;
        // words is emptied first, so the early return for selectedIndex 0 leaves no words.
        words = new GameDataAlphabetWordClass[0];
        Hashtable letterMatchHash = new Hashtable();
        if (letterMatchXML) letterMatchXMLNode = kXML.Parse(letterMatchXML.text);
        if (letterMatchXML && letterMatchXMLNode != null && letterMatchXMLNode.children != null)
        {
            // Only the first child of the letter-match root is read; each of its children maps a
            // nolang_original text to a nolang_gameobject name. Hashtable.Add throws if two
            // children share the same original.
            dataNode = letterMatchXMLNode.children[0];
            if (dataNode != null)
            {
                int count = dataNode.children.Length;
                i = 0;
                for (; i < count; i++)
                {
                    string original = dataNode.children[i].attributes["nolang_original"];
                    string gameObject = dataNode.children[i].attributes["nolang_gameobject"];
                    letterMatchHash.Add(original, gameObject);
                }
            }
        }
        // Takes the externalSzavak array from the first WindowQuizAlphabet that FindObjectsOfType
        // returns.
        GameObject[] externalSzavae = ((WindowQuizAlphabet[])(FindObjectsOfType(typeof(WindowQuizAlphabet))))[0].externalSzavak;
        if (selectedIndex == 0)
        {
            return;
        }
        string[] wordTranslates = ((MultiLanguageLoaderAlphabet)(externalSzavae[selectedIndex].GetComponentInChildren(typeof(MultiLanguageLoaderAlphabet)))).wordTranslates;
        i = 0;
        for (; i < wordTranslates.Length; i++)
        {
            // Each entry is split on ';' and only the second field is used as the word; entries
            // whose second field is empty are skipped. Example: "x;Cat" yields the word "Cat".
            string[] info = wordTranslates[i].Split(";"[0]);
            if (info[1].Length > 0)
            {
                GameDataAlphabetWordClass word = new GameDataAlphabetWordClass();
                word.name = info[1];
                if (word.name.Length > maximumLetterCount) maximumLetterCount = word.name.Length;
                word.letterObjects = new GameObject[word.name.Length];
                j = 0;
                for (; j < word.name.Length; j++)
                {
                    string wordName = word.name[j].ToString().ToLower();
                    // Each character is lowercased and, when the letter-match table has it,
                    // replaced by the mapped object name, so one character can map to a longer
                    // name.
                    if (letterMatchHash.Contains(wordName))
                        wordName = Convert.ToString(letterMatchHash[wordName]);
                    else
                        wordName = wordName.ToLower();
                    k = 0;
                    // Every order entry is checked, and the last exact name match wins; with no
                    // match the slot stays null.
                    for (; k < order.Length; k++)
                    {
                        if (order[k].name.Equals(wordName))
                        {
                            word.letterObjects[j] = order[k];
                        }
                    }
                }
                words = (GameDataAlphabetWordClass[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), words, new GameDataAlphabetWordClass[] { word }));
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first index whose GameObject equals searchFor, or -1;
    /// UpdateGame uses it as a membership test.
    /// </summary>
    public virtual int InArray(GameObject[] array, GameObject searchFor)
    {
        int i;
        i = 0;
        for (; i < array.Length; i++)
        {
            if (array[i] == searchFor)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Tries to place one random word in the first row that can hold it, starting at that row's
    /// first "_". Rows are edited in place and the array is also returned. With horizontal false,
    /// nothing is placed.
    /// </summary>
    public virtual string[] InsertWord(string[] table, bool horizontal)
    {
        int i;
        int j;
        int k;
        GameDataAlphabetWordClass randomWord = words[UnityEngine.Random.Range(0, words.Length)];
        i = 0;
        for (; i < table.Length; i++)
        {
            j = 0;
            for (; j < table[i].Length; j++)
            {
                if (horizontal && table[i].IndexOf("_") == j)
                {
                    bool doesNotFit = false;
                    // The fit test is strict: a row of length 5 takes a 4-letter word at column 0
                    // (5 > 4) but not at column 1 (5 > 5 is false).
                    if (table[i].Length > j + randomWord.letterObjects.Length)
                    {
                        k = 0;
                        for (; k < randomWord.letterObjects.Length; k++)
                        {
                            // Only the row's first "_" counts as free; every other covered cell
                            // must already hold the first character of the letter object's name.
                            if ((table[i].IndexOf("_") != (j + k)) && (table[i][(j + k)] != randomWord.letterObjects[k].name[0]))
                            {
                                doesNotFit = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("too long: ", randomWord.name));
                        doesNotFit = true;
                    }
                    if (!doesNotFit)
                    {
                        k = 0;
                        for (; k < randomWord.letterObjects.Length; k++)
                        {
                            // Each cell gets the first character of the matching letter object's
                            // name, not the word's own character.
                            table[i] = InsertCharacter(table[i], j + k, randomWord.letterObjects[k].name[0]);
                        }
                        return table;
                    }
                    else
                    {
                        MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition("BAJ ", randomWord.name));
                    }
                }
            }
        }
        return table;
    }

    /// <summary>
    /// Replaces one character: InsertCharacter("a_c", 1, 'b') gives "abc". An index at or beyond
    /// the length returns s unchanged.
    /// </summary>
    public virtual string InsertCharacter(string s, int index, char character)
    {
        return index < s.Length ? Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(s.Substring(0, index), character), s.Substring(index + 1, s.Length - (index + 1))) : s;
    }

    public virtual void UpdateEditor()
    {
    }

    /// <summary>
    /// Reads three underscore-separated integers between the first "(" and ")" and returns them
    /// rotated: "Cube (1_2_3)" gives (3, 1, 2).
    /// </summary>
    public virtual Vector3 GetIndexesFromName(string name)
    {
        int start = name.IndexOf("(", 0);
        int end = name.IndexOf(")", 0);
        string insideText = name.Substring(start + 1, end - start - 1);
        int firstIndex = insideText.IndexOf("_", 0);
        int secondIndex = insideText.IndexOf("_", firstIndex + 1);
        string firstText = insideText.Substring(0, firstIndex);
        string secondText = insideText.Substring(firstIndex + 1, secondIndex - firstIndex - 1);
        string thirdText = insideText.Substring(secondIndex + 1, insideText.Length - secondIndex - 1);
        return new Vector3(UnityScript.Lang.UnityBuiltins.parseInt(thirdText), UnityScript.Lang.UnityBuiltins.parseInt(firstText), UnityScript.Lang.UnityBuiltins.parseInt(secondText));
    }

    public virtual void AwakeGame()
    {
    }

    public virtual void UpdateGame()
    {
        int i;
        int j;
        int i2;
        int j2;
        // Recomputes only when restriction.update is set. It finds the allowed letters' positions
        // in letters, gathers every word index those letters list, and keeps the candidates whose
        // letters all lie in restriction.letters.
        if (restriction.update)
        {
            ArrayList foundWordIndexes = new ArrayList();
            int[] allowedLetterIndexes = new int[0];
            ArrayList wordLists = new ArrayList();
            i = 0;
            // allowedLetterIndexes follows restriction.letters order; a restriction letter absent
            // from letters adds nothing.
            for (; i < restriction.letters.Length; i++)
            {
                j = 0;
                for (; j < letters.Length; j++)
                {
                    if (letters[j].@object == restriction.letters[i])
                    {
                        allowedLetterIndexes = (int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), allowedLetterIndexes, new int[] { j }));
                    }
                }
            }
            i = 0;
            for (; i < allowedLetterIndexes.Length; i++)
            {
                // Concatenates the word indexes of all position lists of one letter, so a word
                // using that letter twice appears twice; the foundWordIndexes check below drops
                // the repeat.
                int[] letterWordIndexes = new int[0];
                j = 0;
                for (; j < letters[allowedLetterIndexes[i]].wordList.Length; j++)
                {
                    i2 = 0;
                    for (; i2 < letters[allowedLetterIndexes[i]].wordList[j].wordIndexes.Length; i2++)
                    {
                        letterWordIndexes = (int[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), letterWordIndexes, new int[] { letters[allowedLetterIndexes[i]].wordList[j].wordIndexes[i2] }));
                    }
                }
                // A letter with an empty wordList adds no candidate list.
                if (letters[allowedLetterIndexes[i]].wordList.Length > 0)
                {
                    wordLists.Add(letterWordIndexes);
                }
            }
            Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("wordLists.Count = ", wordLists.Count));
            if (wordLists.Count > 0)
            {
                restriction.words = new GameDataAlphabetWordClass[0];
                restriction.wordIndexes = new int[0];
                j = 0;
                for (; j < wordLists.Count; j++)
                {
                    bool hasDisallowedLetter = false;
                    int[] candidateWordIndexes = wordLists[j] as int[];
                    i2 = 0;
                    for (; i2 < candidateWordIndexes.Length; i2++)
                    {
                        hasDisallowedLetter = false;
                        j2 = 0;
                        // Example: with allowed {c, a, t}, "cat" and "act" pass while "cab" is
                        // rejected at "b". A character that SetWords left null also fails unless
                        // restriction.letters holds a null.
                        for (; j2 < words[candidateWordIndexes[i2]].letterObjects.Length; j2++)
                        {
                            if (InArray(restriction.letters, words[candidateWordIndexes[i2]].letterObjects[j2]) == -1)
                            {
                                hasDisallowedLetter = true;
                                break;
                            }
                        }
                        // foundWordIndexes makes sure a word found through several letters is added once.
                        if (!hasDisallowedLetter && !foundWordIndexes.Contains(candidateWordIndexes[i2]))
                        {
                            foundWordIndexes.Add(candidateWordIndexes[i2]);
                            restriction.words = (GameDataAlphabetWordClass[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameDataAlphabetWordClass), restriction.words, new GameDataAlphabetWordClass[] { words[candidateWordIndexes[i2]] }));
                        }
                    }
                }
            }
            // wordIndexes is rebuilt from foundWordIndexes in acceptance order, parallel to
            // restriction.words.
            restriction.wordIndexes = new int[foundWordIndexes.Count];
            j = 0;
            for (; j < foundWordIndexes.Count; j++)
            {
                restriction.wordIndexes[j] = Convert.ToInt32(foundWordIndexes[j]);
            }
            restriction.update = false;
            restriction.ready = true;
        }
        if (setRestrictionEnabled)
        {
            SetRestriction();
            setRestrictionEnabled = false;
        }
        // Publishing needs logicDragAndDropAlphabet assigned: in play it restarts the game; in the
        // editor it stores the result in the slot for this letter count.
        if (restriction.ready && logicDragAndDropAlphabet)
        {
            if (Application.isPlaying)
            {
                logicDragAndDropAlphabet.StartGame();
            }
            else
            {
                // The stored entry shares the letters, words and wordIndexes arrays with
                // restriction; the slot is letters.Length - 1, so 7 letters go to slot 6.
                restrictionList[restriction.letters.Length - 1] =
                    new GameDataAlphabetLetterRestrictionClass();
                restrictionList[restriction.letters.Length - 1].letters = restriction.letters;
                restrictionList[restriction.letters.Length - 1].words = restriction.words;
                restrictionList[restriction.letters.Length - 1]
                .wordIndexes = restriction.wordIndexes;
                Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime
                .RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(
                "create restriction database #", restriction.letters.Length), " : "),
                restriction.words.Length), " words"));
            }
            restriction.ready = false;
        }
    }

    public void Main()
    {
    }
}
