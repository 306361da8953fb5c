using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The word game of the alphabet kit. StartGame takes the words of the chosen level (the current
/// game data's restriction), shuffles them and deals the first word: one letter cube per letter,
/// made from the cube pool of the language, with its slot on the tray. The letter cubes (not the
/// spaces) are handed to the drag-and-drop logic as its items. When a word is done the next one
/// follows after nextWordDelay seconds.
///
/// A pool child is named after a letter object (or "space"); its DragAndDropClick sits on a child
/// of the pool object, because the drag moves the click's parent.
/// </summary>
[Serializable]
public class LogicDragAndDropAlphabet : MonoBehaviour
{
	public GameDataManagerAlphabet gameDataManager;
	public LogicDragAndDrop logicDragAndDrop;
	
	// Per game data (language): the parent of the letter cube templates.
	public GameObject[] cubePoolParents = new GameObject[0];
	
	// The word's slots are laid out along the tray's right axis around its centre.
	public Transform trayCenter;
	public float cubeSize = 0.1f;
	public float cubeGap = 0.01f;
	
	public float nextWordDelay = 2f;
	public bool testMode;
	
	public GameDataAlphabetWordClass[] randomQuestionWords = new GameDataAlphabetWordClass[0];
	public int questionIndex;
	
	// The current word: the templates used, one per character, and the cubes made from them.
	public GameObject[] thisCubePoolObjects = new GameObject[0];
	public GameObject[] currentQuestionCubes = new GameObject[0];
	public int currentWordGoodCharNumber;
	public int spaceNumber;
	
	private Vector3[] slots = new Vector3[0];
	
	//-------------------------------------------
	
	/// <summary>A shuffled copy of the array.</summary>
	public virtual int[] Randomize(int[] array)
	{
		int[] result = (int[])array.Clone();
		for (int i = result.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int temp = result[i];
			result[i] = result[j];
			result[j] = temp;
		}
		return result;
	}
	
	public virtual GameDataAlphabet GetGameData()
	{
		if (gameDataManager == null || gameDataManager.gameData.Length == 0) return null;
		return gameDataManager.gameData[Mathf.Clamp(gameDataManager.gameDataIndex, 0, gameDataManager.gameData.Length - 1)];
	}
	
	/// <summary>Starts the game with the words of the current level, in random order.</summary>
	public virtual void StartGame()
	{
		GameDataAlphabet data = GetGameData();
		GameDataAlphabetWordClass[] words = new GameDataAlphabetWordClass[0];
		if (data != null)
			words = (data.restriction != null && data.restriction.words != null && data.restriction.words.Length > 0)? data.restriction.words: data.words;
		
		int[] indexes = new int[words.Length];
		for (int i = 0; i < indexes.Length; i++) indexes[i] = i;
		indexes = Randomize(indexes);
		
		randomQuestionWords = new GameDataAlphabetWordClass[words.Length];
		for (int i = 0; i < indexes.Length; i++) randomQuestionWords[i] = words[indexes[i]];
		
		questionIndex = 0;
		StopAllCoroutines();
		StartWord();
	}
	
	/// <summary>Waits for the word's sound, then deals the next word; after the last one the words are shuffled again.</summary>
	public virtual IEnumerator StartNextWordGame()
	{
		if (nextWordDelay > 0) yield return new WaitForSeconds(nextWordDelay);
		
		if (questionIndex >= randomQuestionWords.Length) StartGame();
		else StartWord();
	}
	
	/// <summary>Deals randomQuestionWords[questionIndex] and moves questionIndex past it.</summary>
	public virtual void StartWord()
	{
		DestroyCubes();
		if (questionIndex >= randomQuestionWords.Length) return;
		
		GameDataAlphabetWordClass word = randomQuestionWords[questionIndex];
		questionIndex++;
		
		int length = word.name.Length;
		thisCubePoolObjects = new GameObject[length];
		currentQuestionCubes = new GameObject[length];
		slots = new Vector3[length];
		DragAndDropClick[] items = new DragAndDropClick[length];
		currentWordGoodCharNumber = 0;
		spaceNumber = 0;
		
		Transform tray = (trayCenter != null)? trayCenter: transform;
		for (int i = 0; i < length; i++)
			slots[i] = tray.position + tray.right * ((i - (length - 1) * 0.5f) * (cubeSize + cubeGap));
		
		for (int i = 0; i < length; i++)
		{
			string letter = GetLetterName(word, i);
			GameObject template = FindPoolObject(letter);
			thisCubePoolObjects[i] = template;
			
			GameObject cube;
			if (template != null) cube = (GameObject)UnityEngine.Object.Instantiate(template, slots[i], tray.rotation);
			else cube = new GameObject();
			cube.name = letter + "_" + i;
			cube.SetActive(true);
			cube.transform.position = slots[i];
			cube.transform.rotation = tray.rotation;
			currentQuestionCubes[i] = cube;
			
			if (letter == "space")
			{
				spaceNumber++;
				continue;
			}
			
			DragAndDropClick click = cube.GetComponentInChildren<DragAndDropClick>();
			if (click == null) continue;
			// Each cube has its own name, so a target taken by one cube is taken from the other
			// cubes of the same letter.
			if (click.gameObject != cube) click.gameObject.name = cube.name;
			click.SetPositionState(DragAndDropClickPositionState.Wrong);
			click.SetOriginalRotation(tray.rotation);
			items[i] = click;
		}
		
		// A cube fits every slot of its letter.
		for (int i = 0; i < length; i++)
		{
			if (items[i] == null) continue;
			Vector3 offset = items[i].GetMovedTransform().position - currentQuestionCubes[i].transform.position;
			Vector3[] targets = new Vector3[0];
			for (int j = 0; j < length; j++)
			{
				if (GetLetterName(word, j) != GetLetterName(word, i)) continue;
				Array.Resize(ref targets, targets.Length + 1);
				targets[targets.Length - 1] = slots[j] + offset;
			}
			items[i].SetOriginalPositions(targets);
		}
		
		if (logicDragAndDrop != null)
		{
			logicDragAndDrop.items = items;
			// The cubes can only be dragged while the drag-and-drop logic runs.
			if (!logicDragAndDrop.isActive) logicDragAndDrop.DoEnterLogic(false);
			logicDragAndDrop.DoStartDragAndDrop();
		}
	}
	
	/// <summary>The letter object's name for the character, "space" for a blank.</summary>
	public virtual string GetLetterName(GameDataAlphabetWordClass word, int index)
	{
		if (char.IsWhiteSpace(word.name[index])) return "space";
		if (word.letterObjects != null && index < word.letterObjects.Length && word.letterObjects[index] != null) return word.letterObjects[index].name;
		return word.name[index].ToString().ToLower();
	}
	
	public virtual GameObject FindPoolObject(string letter)
	{
		if (gameDataManager == null || cubePoolParents.Length == 0) return null;
		GameObject pool = cubePoolParents[Mathf.Clamp(gameDataManager.gameDataIndex, 0, cubePoolParents.Length - 1)];
		if (pool == null) return null;
		Transform found = pool.transform.Find(letter);
		return (found != null)? found.gameObject: null;
	}
	
	/// <summary>Puts every cube of the word into its own slot, upright.</summary>
	public virtual void SetCubesOnTray()
	{
		for (int i = 0; i < currentQuestionCubes.Length; i++)
		{
			if (currentQuestionCubes[i] == null) continue;
			currentQuestionCubes[i].transform.position = slots[i];
			currentQuestionCubes[i].transform.rotation = (trayCenter != null)? trayCenter.rotation: transform.rotation;
			
			DragAndDropClick click = currentQuestionCubes[i].GetComponentInChildren<DragAndDropClick>();
			if (click != null)
			{
				click.SetSelection(false);
				click.SetOcclusion(false);
				click.HideXRayObject();
				click.SetMeshVisible(true);
				click.SetPositionState(DragAndDropClickPositionState.Correct);
			}
		}
	}
	
	public virtual void DestroyCubes()
	{
		for (int i = 0; i < currentQuestionCubes.Length; i++) if (currentQuestionCubes[i] != null) UnityEngine.Object.Destroy(currentQuestionCubes[i]);
		currentQuestionCubes = new GameObject[0];
		thisCubePoolObjects = new GameObject[0];
		if (logicDragAndDrop != null) logicDragAndDrop.items = new DragAndDropClick[0];
	}
	
	/// <summary>The words belong to the language: the game stops until a level is chosen in the new language's menu.</summary>
	public virtual void OnLanguageChanged()
	{
		StopAllCoroutines();
		DestroyCubes();
		randomQuestionWords = new GameDataAlphabetWordClass[0];
		questionIndex = 0;
		currentWordGoodCharNumber = 0;
		spaceNumber = 0;
	}
}
