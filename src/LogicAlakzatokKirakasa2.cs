/*
 * Runs a Unity cube-building puzzle. The learner picks cubes and places them on a 3×3 floor grid
 * or stacks them up to three high, and every move is mirrored into a 3×3×3 string array. That
 * array is compared with one of 21 target arrays, directly and after each quarter-turn about the
 * vertical axis. Awake gathers the scene's cubes and floor positions into two Hashtables and fills
 * the targets; DoStartGame shuffles the 21 puzzle numbers, and DoShowCurrentQuestion resets the
 * board for the current one. CubeClick, PositionClick and FloorClick turn clicks into Select,
 * AddTo and Remove, and each AddTo or Remove re-runs the match. A match goes through
 * DoCurrentQuestionDone and DoWhatNext to a next button, which OnGUI draws and Update also presses
 * by itself after autoContinueTime, leading to DoNextQuestion.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LogicAlakzatokKirakasa2 : LogicAlakzatokKirakasa
{
	/// <summary>
	/// Seconds the next button stays up before Update moves on by itself. The constructor's default
	/// is 2, and serialized scene values can replace it.
	/// </summary>
	public float autoContinueTime;

	/// <summary>
	/// Optional symbol that Update moves toward the current camera. When it is not assigned, Update
	/// returns at once, so neither the auto-advance nor the doStartGame request is handled.
	/// </summary>
	public GameObject rightSymbol;

	/// <summary>
	/// Distance in world units from the camera at which the moving symbol stops and
	/// DoStopSymbolAnimation runs.
	/// </summary>
	public float symbolFadeDistance;

	public GUISkin skin;

	/// <summary>
	/// Image for the next button, loaded by LoadButtonTextures. While it is null, OnGUI draws a
	/// plain &gt;&gt;&gt; button instead.
	/// </summary>
	public Texture2D textureNextButton;

	/// <summary>
	/// Inspector switch. When it is set, the next Update starts a new game and clears it again, so
	/// each setting starts one game.
	/// </summary>
	public bool doStartGame;

	/// <summary>
	/// Time.time when the next button appeared; Update measures the auto-advance delay from it.
	/// </summary>
	private float startTimeContinue;

	/// <summary>
	/// ResetButton always sets this to true, so every solved puzzle moves on by itself after
	/// autoContinueTime unless the button is clicked first.
	/// </summary>
	private bool autoContinue;

	/// <summary>
	/// Backdrop object found by path in CreateReferences. Only its handler's occlusion flag is set
	/// here, and every use checks it for null first.
	/// </summary>
	private GameObject floor;

	/// <summary>
	/// Maps each scene cube GameObject to its CubeLogicAlakzatokKirakasa, which holds the built
	/// flag, the grid index, the starting colour and the starting position. Lookups with
	/// cubes[cube] need one of the exact objects that CreateReferences stored.
	/// </summary>
	private Hashtable cubes;

	/// <summary>
	/// Maps each floor position GameObject to its PositionLogicAlakzatokKirakasa. That entry holds
	/// its fixed grid index and whether a bottom-layer cube stands on it.
	/// </summary>
	private Hashtable positions;

	/// <summary>
	/// The one cube tinted with COLOR_SELECTED, or null. Select and Deselect keep this field and
	/// the tint in step.
	/// </summary>
	private GameObject selected;

	private string[,,] gameArray;

	/// <summary>
	/// Current target shape, one of the CUBE_n arrays chosen by SetTempArray, or null when no
	/// question is set. Because it is typed object, each reader coerces it back to string[,,].
	/// </summary>
	private object tempArray;

	/// <summary>
	/// Index into CUBE_QUEUE of the puzzle on screen, from 0 to maxQuestion - 1.
	/// </summary>
	private int current;

	/// <summary>
	/// Number of puzzles in a game. DoStartGame replaces the constructor's 5 with
	/// CUBE_QUEUE.Length, which is 21.
	/// </summary>
	private int maxQuestion;

	/// <summary>
	/// True while the next button is up. OnGUI draws only then, and Update times the auto-advance
	/// only then.
	/// </summary>
	private bool buttonNextVisible;

	/// <summary>
	/// Set when a press starts inside the next button, so a release counts only if the press also
	/// began there.
	/// </summary>
	private bool buttonNextMouseDown;

	/// <summary>
	/// True while Update is moving rightSymbol toward the camera.
	/// </summary>
	private bool IsRightSymbolAnimating;

	/// <summary>
	/// Local position of rightSymbol read in Awake; ResetSymbol puts the symbol back there.
	/// </summary>
	private Vector3 rightSymbolOrigPos;

	/// <summary>
	/// Value of a filled cell in every array. BuildFromArray also uses it as the stem of the cube
	/// names kocka_1, kocka_2 and so on.
	/// </summary>
	private string OBJECT_CUBE;

	private string OBJECT_BLUE;

	private string OBJECT_RED;

	private string OBJECT_YELLOW;

	private string OBJECT_POSITION;

	private string OBJECT_FLOOR;

	private string PARENT_ROOT;

	/// <summary>
	/// Scene path of the parent of the numbered cubes that BuildFromArray looks up by name.
	/// </summary>
	private string PARENT_CUBE;

	/// <summary>
	/// Scene path under which CreateReferences looks for p_0, p_1 and so on.
	/// </summary>
	private string PARENT_POSITION;

	private string PARENT_SOUND;

	private string OBJECT_CLICK;

	private string OBJECT_TAPS;

	private string OBJECT_FELRAK;

	private string TAG_CUBE;

	private string TAG_POSITION;

	private string TAG_FLOOR;

	/// <summary>
	/// Tint a selected cube wears until Deselect restores its origColor.
	/// </summary>
	private Color COLOR_SELECTED;

	private int NUM_CUBE;

	private int NUM_BLUE;

	private int NUM_RED;

	private int NUM_YELLOW;

	private int NUM_POS;

	/// <summary>
	/// Size of each grid axis. InitArray, CopyArray, RotateArray90 and ArrayEquals loop over these,
	/// and RotateArray90 relies on DIM_X and DIM_Y being equal so a quarter-turn maps the grid onto
	/// itself.
	/// </summary>
	private int DIM_X;

	private int DIM_Y;

	private int DIM_Z;

	private string IMAGE_EMPTY;

	/// <summary>
	/// Prefix of the image names looked up in images; DoShowCurrentQuestion adds the puzzle number
	/// to it.
	/// </summary>
	private string IMAGE_PREFIX;

	private string IMAGE_ELOL_POSTFIX;

	private string IMAGE_HATUL_POSTFIX;

	/// <summary>
	/// Height of one stacking layer in world units. A cube put on another sits 0.1 above it, and
	/// BuildFromArray raises layer k by k * 0.1.
	/// </summary>
	private float ZOFFSET;

	/// <summary>
	/// Grid (x, y, z) triples handed out in order to the floor positions that CreateReferences
	/// finds. All nine triples have z = 0.
	/// </summary>
	private int[] POSITION_INDEXES;

	/// <summary>
	/// CUBE_1 to CUBE_21 are the target shapes, indexed [x, y, z] with z as the height.
	/// InitCubeArrays fills them and SetTempArray picks one by its number.
	/// </summary>
	private string[,,] CUBE_1;

	private string[,,] CUBE_2;

	private string[,,] CUBE_3;

	private string[,,] CUBE_4;

	private string[,,] CUBE_5;

	private string[,,] CUBE_6;

	private string[,,] CUBE_7;

	private string[,,] CUBE_8;

	private string[,,] CUBE_9;

	private string[,,] CUBE_10;

	private string[,,] CUBE_11;

	private string[,,] CUBE_12;

	private string[,,] CUBE_13;

	private string[,,] CUBE_14;

	private string[,,] CUBE_15;

	private string[,,] CUBE_16;

	private string[,,] CUBE_17;

	private string[,,] CUBE_18;

	private string[,,] CUBE_19;

	private string[,,] CUBE_20;

	private string[,,] CUBE_21;

	private int CUBE_NUM;

	/// <summary>
	/// Puzzle numbers in play order. BlendArray shuffles this array in place at every DoStartGame,
	/// so each game starts from the order the previous game left.
	/// </summary>
	private int[] CUBE_QUEUE;

	/// <summary>
	/// Scratch colour for changing the symbol's alpha. Material.color returns a Color struct, so it
	/// has to be read, changed and written back as a whole.
	/// </summary>
	private Color tempColor;

	/// <summary>
	/// Task window for the question text, the view labels and the image. Every use here checks it
	/// for null first.
	/// </summary>
	public WindowQuizAlakzatokKirakasa windowFeladat;

	public AudioSource clickSound;

	/// <summary>
	/// Played after a placement or a removal made by a click.
	/// </summary>
	public AudioSource putSound;

	public AudioSource cheerSound;

	/// <summary>
	/// Textures searched by name in LoadResourceImage. The array is empty by default, so every
	/// lookup returns null until the scene supplies images.
	/// </summary>
	public Texture2D[] images;

	/// <summary>
	/// Sets defaults and allocates every array. The 21 target arrays are only sized here and get
	/// their contents from InitCubeArrays in Awake.
	/// </summary>
	public LogicAlakzatokKirakasa2()
	{
		autoContinueTime = 2f;
		symbolFadeDistance = 1f;
		cubes = new Hashtable();
		positions = new Hashtable();
		// The live 3×3×3 array of the learner's build, indexed [x, y, z] with z as the height
		// layer. An empty cell is string.Empty and a cube is "kocka".
		gameArray = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		maxQuestion = 5;
		rightSymbolOrigPos = new Vector3(0f, 0f, 0f);
		OBJECT_CUBE = "kocka";
		OBJECT_BLUE = "kocka_kek";
		OBJECT_RED = "kocka_piros";
		OBJECT_YELLOW = "kocka_sarga";
		OBJECT_POSITION = "p";
		OBJECT_FLOOR = "vissza";
		PARENT_ROOT = "alakzatok_kirakasa_egyszinu_ROOT";
		// Coercing a string to string gives the same text, so each of these is a plain
		// concatenation; for example, the cube parent path is PARENT_ROOT followed by /kockak.
		PARENT_CUBE = RuntimeServices.Coerce(PARENT_ROOT, typeof(string)) + "/kockak";
		PARENT_POSITION = RuntimeServices.Coerce(PARENT_ROOT, typeof(string)) + "/positions";
		PARENT_SOUND = "/hangok";
		OBJECT_CLICK = RuntimeServices.Coerce(PARENT_SOUND, typeof(string)) + "/click";
		OBJECT_TAPS = RuntimeServices.Coerce(PARENT_SOUND, typeof(string)) + "/taps";
		OBJECT_FELRAK = RuntimeServices.Coerce(PARENT_SOUND, typeof(string)) + "/felrak";
		TAG_CUBE = "cube";
		TAG_POSITION = "position";
		TAG_FLOOR = "floor";
		COLOR_SELECTED = new Color(0.6f, 0.6f, 0.6f);
		NUM_CUBE = 27;
		NUM_BLUE = 9;
		NUM_RED = 9;
		NUM_YELLOW = 9;
		NUM_POS = 9;
		DIM_X = 3;
		DIM_Y = 3;
		DIM_Z = 3;
		IMAGE_EMPTY = "image_empty";
		IMAGE_PREFIX = "image_";
		IMAGE_ELOL_POSTFIX = "_e";
		IMAGE_HATUL_POSTFIX = "_h";
		ZOFFSET = 0.1f;
		// Read three at a time: the first triple (0,0,0) goes to the first position found, the
		// fourth (0,1,0) to the fourth, and the ninth (2,2,0) to the ninth.
		POSITION_INDEXES = new int[27]
		{
			0, 0, 0, 1, 0, 0, 2, 0, 0, 0,
			1, 0, 1, 1, 0, 2, 1, 0, 0, 2,
			0, 1, 2, 0, 2, 2, 0
		};
		CUBE_1 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_2 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_3 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_4 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_5 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_6 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_7 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_8 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_9 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_10 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_11 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_12 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_13 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_14 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_15 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_16 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_17 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_18 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_19 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_20 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_21 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		CUBE_NUM = 21;
		CUBE_QUEUE = new int[21]
		{
			1, 2, 3, 4, 5, 6, 7, 8, 9, 10,
			11, 12, 13, 14, 15, 16, 17, 18, 19, 20,
			21
		};
		// Starts empty so LoadResourceImage has an array to scan even when no images are assigned.
		images = new Texture2D[0];
	}

	/// <summary>
	/// Each entry into this logic starts a fresh game with a reshuffled queue, whatever needReset
	/// is. The flag is only passed on to the base class.
	/// </summary>
	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		DoStartGame();
	}

	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
	}

	/// <summary>
	/// The symbol's starting position is read before any reset can move it. CreateReferences then
	/// fills the cube and position tables that nearly every other method reads, and InitCubeArrays
	/// fills the targets that SetTempArray hands out.
	/// </summary>
	public override void Awake()
	{
		if ((bool)rightSymbol)
		{
			rightSymbolOrigPos = rightSymbol.transform.localPosition;
		}
		CreateReferences();
		InitCubeArrays();
	}

	/// <summary>
	/// Puts the board into an idle state with no target set, before any game has started.
	/// </summary>
	public override void Start()
	{
		DoBeforeStart();
	}

	/// <summary>
	/// Writes all 27 cells of every target, so no cell is left null and ArrayEquals can compare any
	/// target with gameArray cell by cell. A cell [x, y, z] holding kocka is a cube; in CUBE_1, for
	/// example, the column at (0,1) holds two cubes, at z 0 and z 1.
	/// </summary>
	public virtual void InitCubeArrays()
	{
		CUBE_1[0, 0, 0] = string.Empty;
		CUBE_1[0, 0, 1] = string.Empty;
		CUBE_1[0, 0, 2] = string.Empty;
		CUBE_1[0, 1, 0] = "kocka";
		CUBE_1[0, 1, 1] = "kocka";
		CUBE_1[0, 1, 2] = string.Empty;
		CUBE_1[0, 2, 0] = "kocka";
		CUBE_1[0, 2, 1] = string.Empty;
		CUBE_1[0, 2, 2] = string.Empty;
		CUBE_1[1, 0, 0] = string.Empty;
		CUBE_1[1, 0, 1] = string.Empty;
		CUBE_1[1, 0, 2] = string.Empty;
		CUBE_1[1, 1, 0] = "kocka";
		CUBE_1[1, 1, 1] = string.Empty;
		CUBE_1[1, 1, 2] = string.Empty;
		CUBE_1[1, 2, 0] = string.Empty;
		CUBE_1[1, 2, 1] = string.Empty;
		CUBE_1[1, 2, 2] = string.Empty;
		CUBE_1[2, 0, 0] = string.Empty;
		CUBE_1[2, 0, 1] = string.Empty;
		CUBE_1[2, 0, 2] = string.Empty;
		CUBE_1[2, 1, 0] = "kocka";
		CUBE_1[2, 1, 1] = string.Empty;
		CUBE_1[2, 1, 2] = string.Empty;
		CUBE_1[2, 2, 0] = string.Empty;
		CUBE_1[2, 2, 1] = string.Empty;
		CUBE_1[2, 2, 2] = string.Empty;
		CUBE_2[0, 0, 0] = string.Empty;
		CUBE_2[0, 0, 1] = string.Empty;
		CUBE_2[0, 0, 2] = string.Empty;
		CUBE_2[0, 1, 0] = "kocka";
		CUBE_2[0, 1, 1] = string.Empty;
		CUBE_2[0, 1, 2] = string.Empty;
		CUBE_2[0, 2, 0] = "kocka";
		CUBE_2[0, 2, 1] = string.Empty;
		CUBE_2[0, 2, 2] = string.Empty;
		CUBE_2[1, 0, 0] = string.Empty;
		CUBE_2[1, 0, 1] = string.Empty;
		CUBE_2[1, 0, 2] = string.Empty;
		CUBE_2[1, 1, 0] = "kocka";
		CUBE_2[1, 1, 1] = "kocka";
		CUBE_2[1, 1, 2] = string.Empty;
		CUBE_2[1, 2, 0] = string.Empty;
		CUBE_2[1, 2, 1] = string.Empty;
		CUBE_2[1, 2, 2] = string.Empty;
		CUBE_2[2, 0, 0] = string.Empty;
		CUBE_2[2, 0, 1] = string.Empty;
		CUBE_2[2, 0, 2] = string.Empty;
		CUBE_2[2, 1, 0] = "kocka";
		CUBE_2[2, 1, 1] = string.Empty;
		CUBE_2[2, 1, 2] = string.Empty;
		CUBE_2[2, 2, 0] = string.Empty;
		CUBE_2[2, 2, 1] = string.Empty;
		CUBE_2[2, 2, 2] = string.Empty;
		CUBE_3[0, 0, 0] = string.Empty;
		CUBE_3[0, 0, 1] = string.Empty;
		CUBE_3[0, 0, 2] = string.Empty;
		CUBE_3[0, 1, 0] = "kocka";
		CUBE_3[0, 1, 1] = string.Empty;
		CUBE_3[0, 1, 2] = string.Empty;
		CUBE_3[0, 2, 0] = "kocka";
		CUBE_3[0, 2, 1] = string.Empty;
		CUBE_3[0, 2, 2] = string.Empty;
		CUBE_3[1, 0, 0] = string.Empty;
		CUBE_3[1, 0, 1] = string.Empty;
		CUBE_3[1, 0, 2] = string.Empty;
		CUBE_3[1, 1, 0] = "kocka";
		CUBE_3[1, 1, 1] = string.Empty;
		CUBE_3[1, 1, 2] = string.Empty;
		CUBE_3[1, 2, 0] = string.Empty;
		CUBE_3[1, 2, 1] = string.Empty;
		CUBE_3[1, 2, 2] = string.Empty;
		CUBE_3[2, 0, 0] = string.Empty;
		CUBE_3[2, 0, 1] = string.Empty;
		CUBE_3[2, 0, 2] = string.Empty;
		CUBE_3[2, 1, 0] = "kocka";
		CUBE_3[2, 1, 1] = "kocka";
		CUBE_3[2, 1, 2] = string.Empty;
		CUBE_3[2, 2, 0] = string.Empty;
		CUBE_3[2, 2, 1] = string.Empty;
		CUBE_3[2, 2, 2] = string.Empty;
		CUBE_4[0, 0, 0] = "kocka";
		CUBE_4[0, 0, 1] = string.Empty;
		CUBE_4[0, 0, 2] = string.Empty;
		CUBE_4[0, 1, 0] = "kocka";
		CUBE_4[0, 1, 1] = string.Empty;
		CUBE_4[0, 1, 2] = string.Empty;
		CUBE_4[0, 2, 0] = string.Empty;
		CUBE_4[0, 2, 1] = string.Empty;
		CUBE_4[0, 2, 2] = string.Empty;
		CUBE_4[1, 0, 0] = "kocka";
		CUBE_4[1, 0, 1] = "kocka";
		CUBE_4[1, 0, 2] = "kocka";
		CUBE_4[1, 1, 0] = "kocka";
		CUBE_4[1, 1, 1] = string.Empty;
		CUBE_4[1, 1, 2] = string.Empty;
		CUBE_4[1, 2, 0] = "kocka";
		CUBE_4[1, 2, 1] = string.Empty;
		CUBE_4[1, 2, 2] = string.Empty;
		CUBE_4[2, 0, 0] = "kocka";
		CUBE_4[2, 0, 1] = "kocka";
		CUBE_4[2, 0, 2] = "kocka";
		CUBE_4[2, 1, 0] = "kocka";
		CUBE_4[2, 1, 1] = "kocka";
		CUBE_4[2, 1, 2] = string.Empty;
		CUBE_4[2, 2, 0] = string.Empty;
		CUBE_4[2, 2, 1] = string.Empty;
		CUBE_4[2, 2, 2] = string.Empty;
		CUBE_5[0, 0, 0] = "kocka";
		CUBE_5[0, 0, 1] = "kocka";
		CUBE_5[0, 0, 2] = "kocka";
		CUBE_5[0, 1, 0] = "kocka";
		CUBE_5[0, 1, 1] = "kocka";
		CUBE_5[0, 1, 2] = string.Empty;
		CUBE_5[0, 2, 0] = string.Empty;
		CUBE_5[0, 2, 1] = string.Empty;
		CUBE_5[0, 2, 2] = string.Empty;
		CUBE_5[1, 0, 0] = "kocka";
		CUBE_5[1, 0, 1] = "kocka";
		CUBE_5[1, 0, 2] = "kocka";
		CUBE_5[1, 1, 0] = "kocka";
		CUBE_5[1, 1, 1] = "kocka";
		CUBE_5[1, 1, 2] = string.Empty;
		CUBE_5[1, 2, 0] = "kocka";
		CUBE_5[1, 2, 1] = string.Empty;
		CUBE_5[1, 2, 2] = string.Empty;
		CUBE_5[2, 0, 0] = "kocka";
		CUBE_5[2, 0, 1] = string.Empty;
		CUBE_5[2, 0, 2] = string.Empty;
		CUBE_5[2, 1, 0] = "kocka";
		CUBE_5[2, 1, 1] = string.Empty;
		CUBE_5[2, 1, 2] = string.Empty;
		CUBE_5[2, 2, 0] = string.Empty;
		CUBE_5[2, 2, 1] = string.Empty;
		CUBE_5[2, 2, 2] = string.Empty;
		CUBE_6[0, 0, 0] = "kocka";
		CUBE_6[0, 0, 1] = "kocka";
		CUBE_6[0, 0, 2] = string.Empty;
		CUBE_6[0, 1, 0] = "kocka";
		CUBE_6[0, 1, 1] = "kocka";
		CUBE_6[0, 1, 2] = string.Empty;
		CUBE_6[0, 2, 0] = string.Empty;
		CUBE_6[0, 2, 1] = string.Empty;
		CUBE_6[0, 2, 2] = string.Empty;
		CUBE_6[1, 0, 0] = "kocka";
		CUBE_6[1, 0, 1] = "kocka";
		CUBE_6[1, 0, 2] = "kocka";
		CUBE_6[1, 1, 0] = "kocka";
		CUBE_6[1, 1, 1] = "kocka";
		CUBE_6[1, 1, 2] = "kocka";
		CUBE_6[1, 2, 0] = "kocka";
		CUBE_6[1, 2, 1] = string.Empty;
		CUBE_6[1, 2, 2] = string.Empty;
		CUBE_6[2, 0, 0] = "kocka";
		CUBE_6[2, 0, 1] = string.Empty;
		CUBE_6[2, 0, 2] = string.Empty;
		CUBE_6[2, 1, 0] = "kocka";
		CUBE_6[2, 1, 1] = string.Empty;
		CUBE_6[2, 1, 2] = string.Empty;
		CUBE_6[2, 2, 0] = string.Empty;
		CUBE_6[2, 2, 1] = string.Empty;
		CUBE_6[2, 2, 2] = string.Empty;
		CUBE_7[0, 0, 0] = "kocka";
		CUBE_7[0, 0, 1] = string.Empty;
		CUBE_7[0, 0, 2] = string.Empty;
		CUBE_7[0, 1, 0] = string.Empty;
		CUBE_7[0, 1, 1] = string.Empty;
		CUBE_7[0, 1, 2] = string.Empty;
		CUBE_7[0, 2, 0] = string.Empty;
		CUBE_7[0, 2, 1] = string.Empty;
		CUBE_7[0, 2, 2] = string.Empty;
		CUBE_7[1, 0, 0] = "kocka";
		CUBE_7[1, 0, 1] = "kocka";
		CUBE_7[1, 0, 2] = string.Empty;
		CUBE_7[1, 1, 0] = string.Empty;
		CUBE_7[1, 1, 1] = string.Empty;
		CUBE_7[1, 1, 2] = string.Empty;
		CUBE_7[1, 2, 0] = string.Empty;
		CUBE_7[1, 2, 1] = string.Empty;
		CUBE_7[1, 2, 2] = string.Empty;
		CUBE_7[2, 0, 0] = "kocka";
		CUBE_7[2, 0, 1] = "kocka";
		CUBE_7[2, 0, 2] = "kocka";
		CUBE_7[2, 1, 0] = "kocka";
		CUBE_7[2, 1, 1] = "kocka";
		CUBE_7[2, 1, 2] = string.Empty;
		CUBE_7[2, 2, 0] = "kocka";
		CUBE_7[2, 2, 1] = string.Empty;
		CUBE_7[2, 2, 2] = string.Empty;
		CUBE_8[0, 0, 0] = "kocka";
		CUBE_8[0, 0, 1] = string.Empty;
		CUBE_8[0, 0, 2] = string.Empty;
		CUBE_8[0, 1, 0] = string.Empty;
		CUBE_8[0, 1, 1] = string.Empty;
		CUBE_8[0, 1, 2] = string.Empty;
		CUBE_8[0, 2, 0] = string.Empty;
		CUBE_8[0, 2, 1] = string.Empty;
		CUBE_8[0, 2, 2] = string.Empty;
		CUBE_8[1, 0, 0] = "kocka";
		CUBE_8[1, 0, 1] = "kocka";
		CUBE_8[1, 0, 2] = string.Empty;
		CUBE_8[1, 1, 0] = "kocka";
		CUBE_8[1, 1, 1] = string.Empty;
		CUBE_8[1, 1, 2] = string.Empty;
		CUBE_8[1, 2, 0] = string.Empty;
		CUBE_8[1, 2, 1] = string.Empty;
		CUBE_8[1, 2, 2] = string.Empty;
		CUBE_8[2, 0, 0] = "kocka";
		CUBE_8[2, 0, 1] = "kocka";
		CUBE_8[2, 0, 2] = "kocka";
		CUBE_8[2, 1, 0] = "kocka";
		CUBE_8[2, 1, 1] = string.Empty;
		CUBE_8[2, 1, 2] = string.Empty;
		CUBE_8[2, 2, 0] = "kocka";
		CUBE_8[2, 2, 1] = string.Empty;
		CUBE_8[2, 2, 2] = string.Empty;
		CUBE_9[0, 0, 0] = "kocka";
		CUBE_9[0, 0, 1] = string.Empty;
		CUBE_9[0, 0, 2] = string.Empty;
		CUBE_9[0, 1, 0] = string.Empty;
		CUBE_9[0, 1, 1] = string.Empty;
		CUBE_9[0, 1, 2] = string.Empty;
		CUBE_9[0, 2, 0] = string.Empty;
		CUBE_9[0, 2, 1] = string.Empty;
		CUBE_9[0, 2, 2] = string.Empty;
		CUBE_9[1, 0, 0] = "kocka";
		CUBE_9[1, 0, 1] = string.Empty;
		CUBE_9[1, 0, 2] = string.Empty;
		CUBE_9[1, 1, 0] = "kocka";
		CUBE_9[1, 1, 1] = string.Empty;
		CUBE_9[1, 1, 2] = string.Empty;
		CUBE_9[1, 2, 0] = string.Empty;
		CUBE_9[1, 2, 1] = string.Empty;
		CUBE_9[1, 2, 2] = string.Empty;
		CUBE_9[2, 0, 0] = "kocka";
		CUBE_9[2, 0, 1] = "kocka";
		CUBE_9[2, 0, 2] = "kocka";
		CUBE_9[2, 1, 0] = "kocka";
		CUBE_9[2, 1, 1] = "kocka";
		CUBE_9[2, 1, 2] = string.Empty;
		CUBE_9[2, 2, 0] = "kocka";
		CUBE_9[2, 2, 1] = string.Empty;
		CUBE_9[2, 2, 2] = string.Empty;
		CUBE_10[0, 0, 0] = string.Empty;
		CUBE_10[0, 0, 1] = string.Empty;
		CUBE_10[0, 0, 2] = string.Empty;
		CUBE_10[0, 1, 0] = "kocka";
		CUBE_10[0, 1, 1] = "kocka";
		CUBE_10[0, 1, 2] = string.Empty;
		CUBE_10[0, 2, 0] = string.Empty;
		CUBE_10[0, 2, 1] = string.Empty;
		CUBE_10[0, 2, 2] = string.Empty;
		CUBE_10[1, 0, 0] = "kocka";
		CUBE_10[1, 0, 1] = string.Empty;
		CUBE_10[1, 0, 2] = string.Empty;
		CUBE_10[1, 1, 0] = "kocka";
		CUBE_10[1, 1, 1] = "kocka";
		CUBE_10[1, 1, 2] = "kocka";
		CUBE_10[1, 2, 0] = "kocka";
		CUBE_10[1, 2, 1] = string.Empty;
		CUBE_10[1, 2, 2] = string.Empty;
		CUBE_10[2, 0, 0] = string.Empty;
		CUBE_10[2, 0, 1] = string.Empty;
		CUBE_10[2, 0, 2] = string.Empty;
		CUBE_10[2, 1, 0] = "kocka";
		CUBE_10[2, 1, 1] = "kocka";
		CUBE_10[2, 1, 2] = string.Empty;
		CUBE_10[2, 2, 0] = string.Empty;
		CUBE_10[2, 2, 1] = string.Empty;
		CUBE_10[2, 2, 2] = string.Empty;
		CUBE_11[0, 0, 0] = string.Empty;
		CUBE_11[0, 0, 1] = string.Empty;
		CUBE_11[0, 0, 2] = string.Empty;
		CUBE_11[0, 1, 0] = "kocka";
		CUBE_11[0, 1, 1] = string.Empty;
		CUBE_11[0, 1, 2] = string.Empty;
		CUBE_11[0, 2, 0] = string.Empty;
		CUBE_11[0, 2, 1] = string.Empty;
		CUBE_11[0, 2, 2] = string.Empty;
		CUBE_11[1, 0, 0] = "kocka";
		CUBE_11[1, 0, 1] = "kocka";
		CUBE_11[1, 0, 2] = string.Empty;
		CUBE_11[1, 1, 0] = "kocka";
		CUBE_11[1, 1, 1] = "kocka";
		CUBE_11[1, 1, 2] = "kocka";
		CUBE_11[1, 2, 0] = "kocka";
		CUBE_11[1, 2, 1] = "kocka";
		CUBE_11[1, 2, 2] = string.Empty;
		CUBE_11[2, 0, 0] = string.Empty;
		CUBE_11[2, 0, 1] = string.Empty;
		CUBE_11[2, 0, 2] = string.Empty;
		CUBE_11[2, 1, 0] = "kocka";
		CUBE_11[2, 1, 1] = string.Empty;
		CUBE_11[2, 1, 2] = string.Empty;
		CUBE_11[2, 2, 0] = string.Empty;
		CUBE_11[2, 2, 1] = string.Empty;
		CUBE_11[2, 2, 2] = string.Empty;
		CUBE_12[0, 0, 0] = string.Empty;
		CUBE_12[0, 0, 1] = string.Empty;
		CUBE_12[0, 0, 2] = string.Empty;
		CUBE_12[0, 1, 0] = "kocka";
		CUBE_12[0, 1, 1] = string.Empty;
		CUBE_12[0, 1, 2] = string.Empty;
		CUBE_12[0, 2, 0] = string.Empty;
		CUBE_12[0, 2, 1] = string.Empty;
		CUBE_12[0, 2, 2] = string.Empty;
		CUBE_12[1, 0, 0] = "kocka";
		CUBE_12[1, 0, 1] = "kocka";
		CUBE_12[1, 0, 2] = "kocka";
		CUBE_12[1, 1, 0] = "kocka";
		CUBE_12[1, 1, 1] = "kocka";
		CUBE_12[1, 1, 2] = string.Empty;
		CUBE_12[1, 2, 0] = "kocka";
		CUBE_12[1, 2, 1] = string.Empty;
		CUBE_12[1, 2, 2] = string.Empty;
		CUBE_12[2, 0, 0] = string.Empty;
		CUBE_12[2, 0, 1] = string.Empty;
		CUBE_12[2, 0, 2] = string.Empty;
		CUBE_12[2, 1, 0] = "kocka";
		CUBE_12[2, 1, 1] = string.Empty;
		CUBE_12[2, 1, 2] = string.Empty;
		CUBE_12[2, 2, 0] = string.Empty;
		CUBE_12[2, 2, 1] = string.Empty;
		CUBE_12[2, 2, 2] = string.Empty;
		CUBE_13[0, 0, 0] = "kocka";
		CUBE_13[0, 0, 1] = "kocka";
		CUBE_13[0, 0, 2] = string.Empty;
		CUBE_13[0, 1, 0] = string.Empty;
		CUBE_13[0, 1, 1] = string.Empty;
		CUBE_13[0, 1, 2] = string.Empty;
		CUBE_13[0, 2, 0] = "kocka";
		CUBE_13[0, 2, 1] = "kocka";
		CUBE_13[0, 2, 2] = string.Empty;
		CUBE_13[1, 0, 0] = string.Empty;
		CUBE_13[1, 0, 1] = string.Empty;
		CUBE_13[1, 0, 2] = string.Empty;
		CUBE_13[1, 1, 0] = "kocka";
		CUBE_13[1, 1, 1] = "kocka";
		CUBE_13[1, 1, 2] = "kocka";
		CUBE_13[1, 2, 0] = string.Empty;
		CUBE_13[1, 2, 1] = string.Empty;
		CUBE_13[1, 2, 2] = string.Empty;
		CUBE_13[2, 0, 0] = "kocka";
		CUBE_13[2, 0, 1] = "kocka";
		CUBE_13[2, 0, 2] = string.Empty;
		CUBE_13[2, 1, 0] = string.Empty;
		CUBE_13[2, 1, 1] = string.Empty;
		CUBE_13[2, 1, 2] = string.Empty;
		CUBE_13[2, 2, 0] = "kocka";
		CUBE_13[2, 2, 1] = "kocka";
		CUBE_13[2, 2, 2] = string.Empty;
		CUBE_14[0, 0, 0] = "kocka";
		CUBE_14[0, 0, 1] = "kocka";
		CUBE_14[0, 0, 2] = "kocka";
		CUBE_14[0, 1, 0] = string.Empty;
		CUBE_14[0, 1, 1] = string.Empty;
		CUBE_14[0, 1, 2] = string.Empty;
		CUBE_14[0, 2, 0] = "kocka";
		CUBE_14[0, 2, 1] = "kocka";
		CUBE_14[0, 2, 2] = "kocka";
		CUBE_14[1, 0, 0] = string.Empty;
		CUBE_14[1, 0, 1] = string.Empty;
		CUBE_14[1, 0, 2] = string.Empty;
		CUBE_14[1, 1, 0] = "kocka";
		CUBE_14[1, 1, 1] = string.Empty;
		CUBE_14[1, 1, 2] = string.Empty;
		CUBE_14[1, 2, 0] = string.Empty;
		CUBE_14[1, 2, 1] = string.Empty;
		CUBE_14[1, 2, 2] = string.Empty;
		CUBE_14[2, 0, 0] = "kocka";
		CUBE_14[2, 0, 1] = "kocka";
		CUBE_14[2, 0, 2] = string.Empty;
		CUBE_14[2, 1, 0] = string.Empty;
		CUBE_14[2, 1, 1] = string.Empty;
		CUBE_14[2, 1, 2] = string.Empty;
		CUBE_14[2, 2, 0] = "kocka";
		CUBE_14[2, 2, 1] = "kocka";
		CUBE_14[2, 2, 2] = string.Empty;
		CUBE_15[0, 0, 0] = "kocka";
		CUBE_15[0, 0, 1] = "kocka";
		CUBE_15[0, 0, 2] = "kocka";
		CUBE_15[0, 1, 0] = string.Empty;
		CUBE_15[0, 1, 1] = string.Empty;
		CUBE_15[0, 1, 2] = string.Empty;
		CUBE_15[0, 2, 0] = "kocka";
		CUBE_15[0, 2, 1] = "kocka";
		CUBE_15[0, 2, 2] = "kocka";
		CUBE_15[1, 0, 0] = string.Empty;
		CUBE_15[1, 0, 1] = string.Empty;
		CUBE_15[1, 0, 2] = string.Empty;
		CUBE_15[1, 1, 0] = "kocka";
		CUBE_15[1, 1, 1] = "kocka";
		CUBE_15[1, 1, 2] = "kocka";
		CUBE_15[1, 2, 0] = string.Empty;
		CUBE_15[1, 2, 1] = string.Empty;
		CUBE_15[1, 2, 2] = string.Empty;
		CUBE_15[2, 0, 0] = "kocka";
		CUBE_15[2, 0, 1] = string.Empty;
		CUBE_15[2, 0, 2] = string.Empty;
		CUBE_15[2, 1, 0] = string.Empty;
		CUBE_15[2, 1, 1] = string.Empty;
		CUBE_15[2, 1, 2] = string.Empty;
		CUBE_15[2, 2, 0] = "kocka";
		CUBE_15[2, 2, 1] = string.Empty;
		CUBE_15[2, 2, 2] = string.Empty;
		CUBE_16[0, 0, 0] = string.Empty;
		CUBE_16[0, 0, 1] = string.Empty;
		CUBE_16[0, 0, 2] = string.Empty;
		CUBE_16[0, 1, 0] = string.Empty;
		CUBE_16[0, 1, 1] = string.Empty;
		CUBE_16[0, 1, 2] = string.Empty;
		CUBE_16[0, 2, 0] = "kocka";
		CUBE_16[0, 2, 1] = string.Empty;
		CUBE_16[0, 2, 2] = string.Empty;
		CUBE_16[1, 0, 0] = "kocka";
		CUBE_16[1, 0, 1] = "kocka";
		CUBE_16[1, 0, 2] = string.Empty;
		CUBE_16[1, 1, 0] = "kocka";
		CUBE_16[1, 1, 1] = "kocka";
		CUBE_16[1, 1, 2] = "kocka";
		CUBE_16[1, 2, 0] = "kocka";
		CUBE_16[1, 2, 1] = "kocka";
		CUBE_16[1, 2, 2] = string.Empty;
		CUBE_16[2, 0, 0] = "kocka";
		CUBE_16[2, 0, 1] = string.Empty;
		CUBE_16[2, 0, 2] = string.Empty;
		CUBE_16[2, 1, 0] = string.Empty;
		CUBE_16[2, 1, 1] = string.Empty;
		CUBE_16[2, 1, 2] = string.Empty;
		CUBE_16[2, 2, 0] = string.Empty;
		CUBE_16[2, 2, 1] = string.Empty;
		CUBE_16[2, 2, 2] = string.Empty;
		CUBE_17[0, 0, 0] = string.Empty;
		CUBE_17[0, 0, 1] = string.Empty;
		CUBE_17[0, 0, 2] = string.Empty;
		CUBE_17[0, 1, 0] = string.Empty;
		CUBE_17[0, 1, 1] = string.Empty;
		CUBE_17[0, 1, 2] = string.Empty;
		CUBE_17[0, 2, 0] = "kocka";
		CUBE_17[0, 2, 1] = string.Empty;
		CUBE_17[0, 2, 2] = string.Empty;
		CUBE_17[1, 0, 0] = "kocka";
		CUBE_17[1, 0, 1] = "kocka";
		CUBE_17[1, 0, 2] = "kocka";
		CUBE_17[1, 1, 0] = "kocka";
		CUBE_17[1, 1, 1] = "kocka";
		CUBE_17[1, 1, 2] = "kocka";
		CUBE_17[1, 2, 0] = "kocka";
		CUBE_17[1, 2, 1] = string.Empty;
		CUBE_17[1, 2, 2] = string.Empty;
		CUBE_17[2, 0, 0] = "kocka";
		CUBE_17[2, 0, 1] = string.Empty;
		CUBE_17[2, 0, 2] = string.Empty;
		CUBE_17[2, 1, 0] = string.Empty;
		CUBE_17[2, 1, 1] = string.Empty;
		CUBE_17[2, 1, 2] = string.Empty;
		CUBE_17[2, 2, 0] = string.Empty;
		CUBE_17[2, 2, 1] = string.Empty;
		CUBE_17[2, 2, 2] = string.Empty;
		CUBE_18[0, 0, 0] = string.Empty;
		CUBE_18[0, 0, 1] = string.Empty;
		CUBE_18[0, 0, 2] = string.Empty;
		CUBE_18[0, 1, 0] = string.Empty;
		CUBE_18[0, 1, 1] = string.Empty;
		CUBE_18[0, 1, 2] = string.Empty;
		CUBE_18[0, 2, 0] = "kocka";
		CUBE_18[0, 2, 1] = "kocka";
		CUBE_18[0, 2, 2] = "kocka";
		CUBE_18[1, 0, 0] = "kocka";
		CUBE_18[1, 0, 1] = string.Empty;
		CUBE_18[1, 0, 2] = string.Empty;
		CUBE_18[1, 1, 0] = "kocka";
		CUBE_18[1, 1, 1] = string.Empty;
		CUBE_18[1, 1, 2] = string.Empty;
		CUBE_18[1, 2, 0] = "kocka";
		CUBE_18[1, 2, 1] = string.Empty;
		CUBE_18[1, 2, 2] = string.Empty;
		CUBE_18[2, 0, 0] = "kocka";
		CUBE_18[2, 0, 1] = "kocka";
		CUBE_18[2, 0, 2] = "kocka";
		CUBE_18[2, 1, 0] = string.Empty;
		CUBE_18[2, 1, 1] = string.Empty;
		CUBE_18[2, 1, 2] = string.Empty;
		CUBE_18[2, 2, 0] = string.Empty;
		CUBE_18[2, 2, 1] = string.Empty;
		CUBE_18[2, 2, 2] = string.Empty;
		CUBE_19[0, 0, 0] = "kocka";
		CUBE_19[0, 0, 1] = string.Empty;
		CUBE_19[0, 0, 2] = string.Empty;
		CUBE_19[0, 1, 0] = string.Empty;
		CUBE_19[0, 1, 1] = string.Empty;
		CUBE_19[0, 1, 2] = string.Empty;
		CUBE_19[0, 2, 0] = string.Empty;
		CUBE_19[0, 2, 1] = string.Empty;
		CUBE_19[0, 2, 2] = string.Empty;
		CUBE_19[1, 0, 0] = "kocka";
		CUBE_19[1, 0, 1] = "kocka";
		CUBE_19[1, 0, 2] = "kocka";
		CUBE_19[1, 1, 0] = "kocka";
		CUBE_19[1, 1, 1] = "kocka";
		CUBE_19[1, 1, 2] = string.Empty;
		CUBE_19[1, 2, 0] = "kocka";
		CUBE_19[1, 2, 1] = "kocka";
		CUBE_19[1, 2, 2] = string.Empty;
		CUBE_19[2, 0, 0] = "kocka";
		CUBE_19[2, 0, 1] = "kocka";
		CUBE_19[2, 0, 2] = string.Empty;
		CUBE_19[2, 1, 0] = string.Empty;
		CUBE_19[2, 1, 1] = string.Empty;
		CUBE_19[2, 1, 2] = string.Empty;
		CUBE_19[2, 2, 0] = string.Empty;
		CUBE_19[2, 2, 1] = string.Empty;
		CUBE_19[2, 2, 2] = string.Empty;
		CUBE_20[0, 0, 0] = "kocka";
		CUBE_20[0, 0, 1] = string.Empty;
		CUBE_20[0, 0, 2] = string.Empty;
		CUBE_20[0, 1, 0] = string.Empty;
		CUBE_20[0, 1, 1] = string.Empty;
		CUBE_20[0, 1, 2] = string.Empty;
		CUBE_20[0, 2, 0] = string.Empty;
		CUBE_20[0, 2, 1] = string.Empty;
		CUBE_20[0, 2, 2] = string.Empty;
		CUBE_20[1, 0, 0] = "kocka";
		CUBE_20[1, 0, 1] = "kocka";
		CUBE_20[1, 0, 2] = "kocka";
		CUBE_20[1, 1, 0] = "kocka";
		CUBE_20[1, 1, 1] = "kocka";
		CUBE_20[1, 1, 2] = string.Empty;
		CUBE_20[1, 2, 0] = "kocka";
		CUBE_20[1, 2, 1] = string.Empty;
		CUBE_20[1, 2, 2] = string.Empty;
		CUBE_20[2, 0, 0] = "kocka";
		CUBE_20[2, 0, 1] = "kocka";
		CUBE_20[2, 0, 2] = "kocka";
		CUBE_20[2, 1, 0] = string.Empty;
		CUBE_20[2, 1, 1] = string.Empty;
		CUBE_20[2, 1, 2] = string.Empty;
		CUBE_20[2, 2, 0] = string.Empty;
		CUBE_20[2, 2, 1] = string.Empty;
		CUBE_20[2, 2, 2] = string.Empty;
		CUBE_21[0, 0, 0] = "kocka";
		CUBE_21[0, 0, 1] = "kocka";
		CUBE_21[0, 0, 2] = "kocka";
		CUBE_21[0, 1, 0] = string.Empty;
		CUBE_21[0, 1, 1] = string.Empty;
		CUBE_21[0, 1, 2] = string.Empty;
		CUBE_21[0, 2, 0] = string.Empty;
		CUBE_21[0, 2, 1] = string.Empty;
		CUBE_21[0, 2, 2] = string.Empty;
		CUBE_21[1, 0, 0] = "kocka";
		CUBE_21[1, 0, 1] = "kocka";
		CUBE_21[1, 0, 2] = "kocka";
		CUBE_21[1, 1, 0] = "kocka";
		CUBE_21[1, 1, 1] = string.Empty;
		CUBE_21[1, 1, 2] = string.Empty;
		CUBE_21[1, 2, 0] = "kocka";
		CUBE_21[1, 2, 1] = string.Empty;
		CUBE_21[1, 2, 2] = string.Empty;
		CUBE_21[2, 0, 0] = "kocka";
		CUBE_21[2, 0, 1] = "kocka";
		CUBE_21[2, 0, 2] = string.Empty;
		CUBE_21[2, 1, 0] = string.Empty;
		CUBE_21[2, 1, 1] = string.Empty;
		CUBE_21[2, 1, 2] = string.Empty;
		CUBE_21[2, 2, 0] = string.Empty;
		CUBE_21[2, 2, 1] = string.Empty;
		CUBE_21[2, 2, 2] = string.Empty;
	}

	/// <summary>
	/// Builds the lookup tables. Each object found with a CubeHandlerAlakzatokKirakasa becomes a
	/// cube entry that is unbuilt, has a reset index, and records the colour and world position it
	/// starts with, so that ResetCubes, Deselect and Remove can restore them.
	/// </summary>
	public virtual void CreateReferences()
	{
		int i = default(int);
		CubeHandlerAlakzatokKirakasa[] handlers = (CubeHandlerAlakzatokKirakasa[])UnityEngine.Object.FindObjectsOfType(typeof(CubeHandlerAlakzatokKirakasa));
		for (i = 0; i < handlers.Length; i++)
		{
			CubeLogicAlakzatokKirakasa cubeLogicAlakzatokKirakasa = new CubeLogicAlakzatokKirakasa();
			cubeLogicAlakzatokKirakasa.@object = handlers[i].gameObject;
			cubeLogicAlakzatokKirakasa.built = false;
			cubeLogicAlakzatokKirakasa.index.ResetIndex();
			// The colour is read from the renderer's material now, while the cube is still
			// untinted, so it is the colour Deselect and ResetCubes restore.
			cubeLogicAlakzatokKirakasa.origColor = handlers[i].gameObject.GetComponent<Renderer>().material.color;
			cubeLogicAlakzatokKirakasa.origPosition = handlers[i].gameObject.transform.position;
			cubes.Add(handlers[i].gameObject, cubeLogicAlakzatokKirakasa);
		}
		int indexCursor = 0;
		// The loop runs from p_0 to p_NUM_POS, which is 10 names, but indexCursor only moves forward when
		// an object is found. POSITION_INDEXES therefore pairs with the found positions in order,
		// not with the number in their name. If more than 9 are found, reading indexCursor + 2 runs past
		// the 27 entries.
		for (i = 0; i <= NUM_POS; i++)
		{
			GameObject positionObject = GameObject.Find(PARENT_POSITION + "/" + OBJECT_POSITION + "_" + i);
			if ((bool)positionObject)
			{
				PositionLogicAlakzatokKirakasa positionLogicAlakzatokKirakasa = new PositionLogicAlakzatokKirakasa();
				positionLogicAlakzatokKirakasa.@object = positionObject;
				positionLogicAlakzatokKirakasa.empty = true;
				// Each found position takes the next triple, so its grid index comes from the
				// order in which it was found.
				positionLogicAlakzatokKirakasa.index.x = Convert.ToInt32(POSITION_INDEXES[indexCursor]);
				positionLogicAlakzatokKirakasa.index.y = Convert.ToInt32(POSITION_INDEXES[indexCursor + 1]);
				positionLogicAlakzatokKirakasa.index.z = Convert.ToInt32(POSITION_INDEXES[indexCursor + 2]);
				positions.Add(positionObject, positionLogicAlakzatokKirakasa);
				indexCursor += 3;
			}
		}
		// The backdrop is found at PARENT_ROOT followed by /vissza. If it is missing, floor stays
		// null and SetFloorOcclusion skips it.
		floor = GameObject.Find(RuntimeServices.Coerce(RuntimeServices.Coerce(PARENT_ROOT, typeof(string)) + "/", typeof(string)) + OBJECT_FLOOR);
	}

	/// <summary>
	/// Returns every cube to unbuilt, resets its index, and restores its starting colour and
	/// position. gameArray and the positions' empty flags are left alone, so callers pair this with
	/// InitArray or CopyArray and with ResetPositions.
	/// </summary>
	public virtual void ResetCubes()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject cube = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			(cubes[cube] as CubeLogicAlakzatokKirakasa).built = false;
			UnityRuntimeServices.Update(enumerator, cube);
			(cubes[cube] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
			UnityRuntimeServices.Update(enumerator, cube);
			cube.GetComponent<Renderer>().material.color = (cubes[cube] as CubeLogicAlakzatokKirakasa).origColor;
			UnityRuntimeServices.Update(enumerator, cube);
			cube.transform.position = (cubes[cube] as CubeLogicAlakzatokKirakasa).origPosition;
			UnityRuntimeServices.Update(enumerator, cube);
		}
	}

	/// <summary>
	/// Marks every floor position as free. The cubes and gameArray are left to the caller.
	/// </summary>
	public virtual void ResetPositions()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject position = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			(positions[position] as PositionLogicAlakzatokKirakasa).empty = true;
			UnityRuntimeServices.Update(enumerator, position);
		}
	}

	/// <summary>
	/// Clears the task text, gives the window two image_empty images and hides it. Those images are
	/// null when images holds no texture with that name.
	/// </summary>
	public virtual void ResetWindow()
	{
		if ((bool)windowFeladat)
		{
			windowFeladat.SetQuestion(string.Empty);
			windowFeladat.SetImages(new Texture2D[2]
			{
				LoadResourceImage(IMAGE_EMPTY),
				LoadResourceImage(IMAGE_EMPTY)
			});
			windowFeladat.Hide();
		}
	}

	/// <summary>
	/// Hides the next button, drops any half-made press, clears the timer and turns the
	/// auto-advance back on.
	/// </summary>
	public virtual void ResetButton()
	{
		buttonNextVisible = false;
		buttonNextMouseDown = false;
		startTimeContinue = 0f;
		autoContinue = true;
	}

	/// <summary>
	/// Hides the symbol, sets its alpha back to 1 and returns it to its starting position. The
	/// animating flag is cleared even when no symbol is assigned.
	/// </summary>
	public virtual void ResetSymbol()
	{
		if ((bool)rightSymbol)
		{
			rightSymbol.GetComponent<Renderer>().enabled = false;
			tempColor = rightSymbol.GetComponent<Renderer>().material.color;
			tempColor.a = 1f;
			rightSymbol.GetComponent<Renderer>().material.color = tempColor;
			rightSymbol.transform.localPosition = rightSymbolOrigPos;
		}
		IsRightSymbolAnimating = false;
	}

	public virtual void ResetSounds()
	{
	}

	/// <summary>
	/// Sets the occlusion flag on each cube's handler and skips cubes that have no handler. The
	/// flag is set true at the end of DoShowCurrentQuestion and false before start, on DoStartGame,
	/// after a solve and when a solution is shown.
	/// </summary>
	public virtual void SetCubesOcclusion(bool occlusion)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject cube = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			CubeHandlerAlakzatokKirakasa cubeHandlerAlakzatokKirakasa = (CubeHandlerAlakzatokKirakasa)cube.GetComponent(typeof(CubeHandlerAlakzatokKirakasa));
			UnityRuntimeServices.Update(enumerator, cube);
			if ((bool)cubeHandlerAlakzatokKirakasa)
			{
				cubeHandlerAlakzatokKirakasa.occlusion = occlusion;
			}
		}
	}

	/// <summary>
	/// Shows or hides cube renderers and skips cubes that have no renderer. With unbuiltOnly set,
	/// built cubes keep their state; for example, SetCubesVisible(false, true) hides only the cubes
	/// left off the build.
	/// </summary>
	public virtual void SetCubesVisible(bool visible, bool unbuiltOnly)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject cube = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			if (!cube.GetComponent<Renderer>() || (unbuiltOnly && (cubes[cube] as CubeLogicAlakzatokKirakasa).built))
			{
				continue;
			}
			cube.GetComponent<Renderer>().enabled = visible;
			UnityRuntimeServices.Update(enumerator, cube);
		}
	}

	/// <summary>
	/// Same as SetCubesOcclusion, applied to the floor position handlers.
	/// </summary>
	public virtual void SetPositionsOcclusion(bool occlusion)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject position = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			PositionHandlerAlakzatokKirakasa positionHandlerAlakzatokKirakasa = (PositionHandlerAlakzatokKirakasa)position.GetComponent(typeof(PositionHandlerAlakzatokKirakasa));
			UnityRuntimeServices.Update(enumerator, position);
			if ((bool)positionHandlerAlakzatokKirakasa)
			{
				positionHandlerAlakzatokKirakasa.occlusion = occlusion;
			}
		}
	}

	/// <summary>
	/// Sets the backdrop handler's occlusion flag when both the floor object and its handler exist.
	/// </summary>
	public virtual void SetFloorOcclusion(bool occlusion)
	{
		if ((bool)floor)
		{
			FloorHandlerAlakzatokKirakasa floorHandlerAlakzatokKirakasa = (FloorHandlerAlakzatokKirakasa)floor.GetComponent(typeof(FloorHandlerAlakzatokKirakasa));
			if ((bool)floorHandlerAlakzatokKirakasa)
			{
				floorHandlerAlakzatokKirakasa.occlusion = occlusion;
			}
		}
	}

	/// <summary>
	/// Clears the given array in place to string.Empty, so the caller's array is the one changed.
	/// </summary>
	public virtual void InitArray(string[,,] array)
	{
		for (int i = 0; i < DIM_X; i++)
		{
			for (int j = 0; j < DIM_Y; j++)
			{
				for (int k = 0; k < DIM_Z; k++)
				{
					array[i, j, k] = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Clears the destination and then copies all 27 cells from the source. Both arrays must be at
	/// least 3×3×3.
	/// </summary>
	public virtual void CopyArray(string[,,] source, string[,,] destination)
	{
		InitArray(destination);
		for (int i = 0; i < DIM_X; i++)
		{
			for (int j = 0; j < DIM_Y; j++)
			{
				for (int k = 0; k < DIM_Z; k++)
				{
					destination[i, j, k] = source[i, j, k];
				}
			}
		}
	}

	/// <summary>
	/// Turns the source a quarter about the k axis: cell [i, j, k] goes to [2 - j, i, k], so
	/// [0,0,k] lands on [2,0,k], [2,0,k] on [2,2,k] and [0,2,k] on [0,0,k]. Heights are kept.
	/// Source and destination must be different arrays, because cells are written while the source
	/// is still being read.
	/// </summary>
	public virtual void RotateArray90(string[,,] source, string[,,] destination)
	{
		InitArray(destination);
		for (int i = 0; i < DIM_X; i++)
		{
			for (int j = 0; j < DIM_Y; j++)
			{
				for (int k = 0; k < DIM_Z; k++)
				{
					destination[DIM_X - j - 1, i, k] = source[i, j, k];
				}
			}
		}
	}

	/// <summary>
	/// Compares all 27 cells as strings, so string.Empty and null count as different. On a mismatch
	/// the break leaves only the innermost loop; the outer loops keep running, but result can no
	/// longer turn back to true.
	/// </summary>
	public virtual bool ArrayEquals(string[,,] array1, string[,,] array2)
	{
		bool result = true;
		for (int i = 0; i < DIM_X; i++)
		{
			for (int j = 0; j < DIM_Y; j++)
			{
				for (int k = 0; k < DIM_Z; k++)
				{
					if (array1[i, j, k] != array2[i, j, k])
					{
						result = false;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Treats the build as correct if it matches the target directly or after one, two or three
	/// quarter-turns about the vertical axis. Each rotation feeds the previous result, so rotated90,
	/// rotated180 and rotated270 hold 90, 180 and 270 degrees. The first match stops the later rotations.
	/// The tower axis k is never rotated, so flipped or tilted builds never match.
	/// </summary>
	public virtual bool ArrayEqualsWithRotate(string[,,] array1, string[,,] array2)
	{
		// The three rotated copies are new for each call, so neither argument is ever changed.
		string[,,] rotated90 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		string[,,] rotated180 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		string[,,] rotated270 = (string[,,])Array.CreateInstance(typeof(string), new int[3] { 3, 3, 3 });
		bool matches = ArrayEquals(array1, array2);
		if (!matches)
		{
			RotateArray90(array1, rotated90);
			matches = ArrayEquals(rotated90, array2);
		}
		if (!matches)
		{
			RotateArray90(rotated90, rotated180);
			matches = ArrayEquals(rotated180, array2);
		}
		if (!matches)
		{
			RotateArray90(rotated180, rotated270);
			matches = ArrayEquals(rotated270, array2);
		}
		return matches;
	}

	/// <summary>
	/// Shuffles in place with count random swaps of two indexes from 0 to Length - 1, since the int
	/// overload of Random.Range leaves out its upper bound. A draw that picks the same index twice
	/// is skipped, so fewer than count swaps can happen; DoStartGame asks for 50 swaps over 21
	/// entries.
	/// </summary>
	public virtual void BlendArray(int[] array, int count)
	{
		for (int i = 0; i < count; i++)
		{
			int first = UnityEngine.Random.Range(0, array.Length);
			int second = UnityEngine.Random.Range(0, array.Length);
			if (first != second)
			{
				object temp = array[first];
				array[first] = array[second];
				array[second] = RuntimeServices.UnboxInt32(temp);
			}
		}
	}

	/// <summary>
	/// Picks which target array a question uses. Only 1 to 21 match a array. Any other value sets
	/// tempArray to null, which is how DoBeforeStart clears it with -1.
	/// </summary>
	public virtual void SetTempArray(int num)
	{
		switch (num)
		{
		case 1:
			tempArray = CUBE_1;
			break;
		case 2:
			tempArray = CUBE_2;
			break;
		case 3:
			tempArray = CUBE_3;
			break;
		case 4:
			tempArray = CUBE_4;
			break;
		case 5:
			tempArray = CUBE_5;
			break;
		case 6:
			tempArray = CUBE_6;
			break;
		case 7:
			tempArray = CUBE_7;
			break;
		case 8:
			tempArray = CUBE_8;
			break;
		case 9:
			tempArray = CUBE_9;
			break;
		case 10:
			tempArray = CUBE_10;
			break;
		case 11:
			tempArray = CUBE_11;
			break;
		case 12:
			tempArray = CUBE_12;
			break;
		case 13:
			tempArray = CUBE_13;
			break;
		case 14:
			tempArray = CUBE_14;
			break;
		case 15:
			tempArray = CUBE_15;
			break;
		case 16:
			tempArray = CUBE_16;
			break;
		case 17:
			tempArray = CUBE_17;
			break;
		case 18:
			tempArray = CUBE_18;
			break;
		case 19:
			tempArray = CUBE_19;
			break;
		case 20:
			tempArray = CUBE_20;
			break;
		case 21:
			tempArray = CUBE_21;
			break;
		default:
			tempArray = null;
			break;
		}
	}

	/// <summary>
	/// Scans the cube keys with Unity's GameObject equality and returns true on the first match. An
	/// object that is not in cubes, or null, gives false.
	/// </summary>
	public virtual bool IsCube(GameObject _object)
	{
		bool result = false;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject cube = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			if (_object == cube)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same scan as IsCube over the floor positions, so a click target can be classed as a floor
	/// cell.
	/// </summary>
	public virtual bool IsPosition(GameObject _object)
	{
		bool result = false;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject position = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			if (_object == position)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True when the cube sits on the bottom layer. Only bottom-layer cubes mark a floor position
	/// as taken, so callers use this before freeing one.
	/// </summary>
	public virtual bool FirstOnPosition(GameObject cube)
	{
		return (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 0;
	}

	/// <summary>
	/// A cube on the top layer, z = 2, can have nothing above it. Otherwise any cube in the same x,
	/// y column with a larger z counts, not only the one directly above.
	/// </summary>
	public virtual bool HasCubeOnTop(GameObject cube)
	{
		bool result = false;
		if ((cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 2)
		{
			result = false;
		}
		else
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cubes.Keys);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				GameObject otherCube = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
				if ((cubes[otherCube] as CubeLogicAlakzatokKirakasa).index.x == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.x && (cubes[otherCube] as CubeLogicAlakzatokKirakasa).index.y == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.y && (cubes[otherCube] as CubeLogicAlakzatokKirakasa).index.z > (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Matches the cube's x and y only, so it returns the floor cell under the cube at any height,
	/// or null if no position has that x and y.
	/// </summary>
	public virtual GameObject GetPositionOfCube(GameObject cube)
	{
		GameObject result = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject position = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			if ((positions[position] as PositionLogicAlakzatokKirakasa).index.x == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.x && (positions[position] as PositionLogicAlakzatokKirakasa).index.y == (cubes[cube] as CubeLogicAlakzatokKirakasa).index.y)
			{
				result = position;
				UnityRuntimeServices.Update(enumerator, position);
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Forwards the index's three parts to the overload below.
	/// </summary>
	public virtual GameObject GetPositionByIndex(IndexLogicAlakzatokKirakasa index)
	{
		return GetPositionByIndex(index.x, index.y, index.z);
	}

	/// <summary>
	/// z is not compared, so (1, 2, 2) returns the floor position whose index is (1, 2, 0).
	/// BuildFromArray uses this to find the cell under each layer.
	/// </summary>
	public virtual GameObject GetPositionByIndex(int x, int y, int z)
	{
		GameObject result = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(positions.Keys);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			GameObject position = (GameObject)((!(current is GameObject)) ? RuntimeServices.Coerce(current, typeof(GameObject)) : current);
			if ((positions[position] as PositionLogicAlakzatokKirakasa).index.x == x && (positions[position] as PositionLogicAlakzatokKirakasa).index.y == y)
			{
				result = position;
				UnityRuntimeServices.Update(enumerator, position);
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Acts only when the given cube is the selected one, so passing any other cube leaves the
	/// selection and its tint alone.
	/// </summary>
	public virtual void Deselect(GameObject cube)
	{
		if (cube == selected)
		{
			cube.GetComponent<Renderer>().material.color = (cubes[cube] as CubeLogicAlakzatokKirakasa).origColor;
			selected = null;
		}
	}

	/// <summary>
	/// The previous selection is cleared first so at most one cube wears the tint. The new cube's
	/// colour is replaced, and Deselect later restores its origColor.
	/// </summary>
	public virtual void Select(GameObject cube)
	{
		if ((bool)selected)
		{
			Deselect(selected);
		}
		selected = cube;
		selected.GetComponent<Renderer>().material.color = COLOR_SELECTED;
	}

	/// <summary>
	/// whereTo can be a floor position or an existing cube. If the moving cube was already built,
	/// its old cell is cleared first, and its position is freed when it stood on the floor. Then it
	/// takes its new index, and the array, transform and completion check are updated.
	/// </summary>
	public virtual void AddTo(GameObject cube, GameObject whereTo)
	{
		GameObject floorPosition = null;
		IndexLogicAlakzatokKirakasa indexLogicAlakzatokKirakasa = null;
		// Placing on a floor cell puts the cube on the bottom layer of that cell. PositionClick
		// calls this only for a free cell.
		if (IsPosition(whereTo))
		{
			if ((cubes[cube] as CubeLogicAlakzatokKirakasa).built)
			{
				indexLogicAlakzatokKirakasa = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
				// The old cell must be cleared before the index is overwritten, or the cube would
				// stay in the array at two places.
				gameArray[indexLogicAlakzatokKirakasa.x, indexLogicAlakzatokKirakasa.y, indexLogicAlakzatokKirakasa.z] = string.Empty;
				// A built cube leaving the bottom layer frees the floor cell it stood on, so
				// another cube can be put there.
				if (FirstOnPosition(cube))
				{
					floorPosition = GetPositionOfCube(cube);
					if ((bool)floorPosition)
					{
						(positions[floorPosition] as PositionLogicAlakzatokKirakasa).empty = true;
					}
				}
			}
			(cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
			(positions[whereTo] as PositionLogicAlakzatokKirakasa).empty = false;
			(cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom((positions[whereTo] as PositionLogicAlakzatokKirakasa).index);
			indexLogicAlakzatokKirakasa = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
			// The cube's name without its number goes into the live array, so any cube object can
			// stand in any cell of a solution.
			gameArray[indexLogicAlakzatokKirakasa.x, indexLogicAlakzatokKirakasa.y, indexLogicAlakzatokKirakasa.z] = RemoveNumFromName(cube.name);
			// A bottom-layer cube takes the floor cell's world position with no height offset.
			cube.transform.position = whereTo.transform.position;
			Deselect(cube);
			// tempArray is typed object, so it is coerced back to string[,,] before the
			// comparison.
			object target = tempArray;
			if (!(target is string[,,]))
			{
				target = RuntimeServices.Coerce(target, typeof(string[,,]));
			}
			// The check runs after every placement, so the puzzle completes the moment the live
			// array matches the target in any rotation. tempArray is null before a question is
			// shown, and the check is still made here with that null.
			if (ArrayEqualsWithRotate(gameArray, (string[,,])target))
			{
				DoCurrentQuestionDone();
			}
		}
		else if (IsCube(whereTo))
		{
			// Putting a cube on another cube places it one layer above that cube in the same
			// column. CubeClick calls this only for a target below the top layer with nothing on
			// it, which keeps z + 1 within 0 to 2.
			if ((cubes[cube] as CubeLogicAlakzatokKirakasa).built)
			{
				indexLogicAlakzatokKirakasa = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
				gameArray[indexLogicAlakzatokKirakasa.x, indexLogicAlakzatokKirakasa.y, indexLogicAlakzatokKirakasa.z] = string.Empty;
				if (FirstOnPosition(cube))
				{
					floorPosition = GetPositionOfCube(cube);
					if ((bool)floorPosition)
					{
						(positions[floorPosition] as PositionLogicAlakzatokKirakasa).empty = true;
					}
				}
			}
			(cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
			(cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom((cubes[whereTo] as CubeLogicAlakzatokKirakasa).index);
			(cubes[cube] as CubeLogicAlakzatokKirakasa).index.z = (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z + 1;
			indexLogicAlakzatokKirakasa = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
			gameArray[indexLogicAlakzatokKirakasa.x, indexLogicAlakzatokKirakasa.y, indexLogicAlakzatokKirakasa.z] = RemoveNumFromName(cube.name);
			// The offset is added to the target cube's own world position, so stacking on a z = 1
			// cube, which stands 0.1 up, puts the new cube 0.2 above the floor, the same height
			// BuildFromArray gives layer 2.
			cube.transform.position = whereTo.transform.position + new Vector3(0f, ZOFFSET, 0f);
			Deselect(cube);
			object target = tempArray;
			if (!(target is string[,,]))
			{
				target = RuntimeServices.Coerce(target, typeof(string[,,]));
			}
			if (ArrayEqualsWithRotate(gameArray, (string[,,])target))
			{
				DoCurrentQuestionDone();
			}
		}
	}

	/// <summary>
	/// Sends a cube back to its starting spot and undoes its grid state. FirstOnPosition and the
	/// array cell both read the old index, so both must run before ResetIndex wipes it.
	/// </summary>
	public virtual void Remove(GameObject cube)
	{
		cube.transform.position = (cubes[cube] as CubeLogicAlakzatokKirakasa).origPosition;
		if (FirstOnPosition(cube))
		{
			GameObject floorPosition = GetPositionOfCube(cube);
			if ((bool)floorPosition)
			{
				(positions[floorPosition] as PositionLogicAlakzatokKirakasa).empty = true;
			}
		}
		(cubes[cube] as CubeLogicAlakzatokKirakasa).built = false;
		IndexLogicAlakzatokKirakasa index = (cubes[cube] as CubeLogicAlakzatokKirakasa).index;
		gameArray[index.x, index.y, index.z] = string.Empty;
		(cubes[cube] as CubeLogicAlakzatokKirakasa).index.ResetIndex();
		Deselect(cube);
		object target = tempArray;
		if (!(target is string[,,]))
		{
			target = RuntimeServices.Coerce(target, typeof(string[,,]));
		}
		// The match is checked here as well, so taking a cube away can complete a puzzle.
		if (ArrayEqualsWithRotate(gameArray, (string[,,])target))
		{
			DoCurrentQuestionDone();
		}
	}

	/// <summary>
	/// Lays out a shape directly. The source is copied into gameArray so the live array equals it
	/// at once, every cube and position is reset, and then each kocka cell, in i, j, k order, gets
	/// the next numbered cube. For CUBE_1, kocka_1 goes to (0,1,0), kocka_2 to (0,1,1) at 0.1 up,
	/// kocka_3 to (0,2,0), kocka_4 to (1,1,0) and kocka_5 to (2,1,0).
	/// </summary>
	public virtual void BuildFromArray(string[,,] source)
	{
		int cubeNumber = 1;
		CopyArray(source, gameArray);
		ResetPositions();
		ResetCubes();
		for (int i = 0; i < DIM_X; i++)
		{
			for (int j = 0; j < DIM_Y; j++)
			{
				for (int k = 0; k < DIM_Z; k++)
				{
					string cubeName = string.Empty;
					if (source[i, j, k] == OBJECT_CUBE)
					{
						cubeName = OBJECT_CUBE + "_" + cubeNumber;
						cubeNumber++;
					}
					if (cubeName != string.Empty)
					{
						GameObject cube = GameObject.Find(RuntimeServices.Coerce(RuntimeServices.Coerce(PARENT_CUBE, typeof(string)) + "/", typeof(string)) + cubeName);
						GameObject positionByIndex = GetPositionByIndex(i, j, k);
						// If the numbered cube or its floor cell cannot be found, the cell stays
						// filled in gameArray, no object moves, and the number is still used up.
						if ((bool)cube && (bool)positionByIndex)
						{
							cube.transform.position = positionByIndex.transform.position + new Vector3(0f, (float)k * ZOFFSET, 0f);
							(cubes[cube] as CubeLogicAlakzatokKirakasa).built = true;
							(cubes[cube] as CubeLogicAlakzatokKirakasa).index.CopyValueFrom(i, j, k);
							// Only bottom-layer cubes mark a floor cell as taken, which matches
							// the rule AddTo and Remove follow.
							if (k == 0)
							{
								(positions[positionByIndex] as PositionLogicAlakzatokKirakasa).empty = false;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A click on the selected cube drops the selection, and a click on an unbuilt cube selects it.
	/// A click on a built cube either receives the selected cube on top or becomes the selection
	/// itself.
	/// </summary>
	public override void CubeClick(GameObject cube)
	{
		if (cube == selected)
		{
			Deselect(cube);
			clickSound.Play();
		}
		else if (!(cubes[cube] as CubeLogicAlakzatokKirakasa).built)
		{
			Select(cube);
			clickSound.Play();
		}
		else
		{
			if (!(cubes[cube] as CubeLogicAlakzatokKirakasa).built)
			{
				return;
			}
			// Stacking needs a different cube selected and a target below the top layer with
			// nothing above it. Otherwise the clicked cube is selected only if it is the top of
			// its column, so a built cube with another cube resting on it cannot be picked up.
			if ((bool)selected && selected != cube && (cubes[cube] as CubeLogicAlakzatokKirakasa).index.z < 2 && !HasCubeOnTop(cube))
			{
				AddTo(selected, cube);
				putSound.Play();
			}
			else if ((cubes[cube] as CubeLogicAlakzatokKirakasa).index.z == 2 || !HasCubeOnTop(cube))
			{
				Select(cube);
				clickSound.Play();
			}
		}
	}

	/// <summary>
	/// Only a free floor cell accepts the selected cube. An occupied cell ignores the click, and
	/// stacking goes through CubeClick instead.
	/// </summary>
	public override void PositionClick(GameObject position)
	{
		if ((bool)selected && (positions[position] as PositionLogicAlakzatokKirakasa).empty)
		{
			AddTo(selected, position);
			putSound.Play();
		}
	}

	/// <summary>
	/// The parameter shadows the floor field. Only a built selection is sent home; an unbuilt
	/// selected cube stays selected.
	/// </summary>
	public override void FloorClick(GameObject floor)
	{
		if ((bool)selected && (cubes[selected] as CubeLogicAlakzatokKirakasa).built)
		{
			Remove(selected);
			putSound.Play();
		}
	}

	/// <summary>
	/// Cuts the name at its last underscore, so kocka_12 becomes kocka: the underscore is at index
	/// 5 and the last 3 characters are removed. The name must contain an underscore.
	/// </summary>
	public virtual string RemoveNumFromName(string objectName)
	{
		int underscoreIndex = objectName.LastIndexOf("_");
		return objectName.Remove(underscoreIndex, objectName.Length - underscoreIndex);
	}

	/// <summary>
	/// Each frame moves the symbol, fires the auto-advance when it is due, and handles the
	/// doStartGame switch.
	/// </summary>
	public override void Update()
	{
		if (!rightSymbol)
		{
			return;
		}
		Camera currentCamera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		if (IsRightSymbolAnimating)
		{
			// Lerp with a fraction of deltaTime / 1.8 covers a share of the remaining gap each
			// frame; at 60 frames per second that is about 0.93 %, so the symbol slows as it nears
			// the camera.
			rightSymbol.transform.position = Vector3.Lerp(rightSymbol.transform.position, currentCamera.transform.position, Time.deltaTime / 1.8f);
			if (!(Vector3.Distance(rightSymbol.transform.position, currentCamera.transform.position) >= symbolFadeDistance))
			{
				DoStopSymbolAnimation();
			}
		}
		// Fires once at least autoContinueTime has passed since the button appeared. With the
		// default of 2 and a solve at 10.0 s, the first frame at or after 12.0 s calls
		// DoNextQuestion.
		if (buttonNextVisible && autoContinue && !(Time.time - startTimeContinue < autoContinueTime))
		{
			buttonNextVisible = false;
			startTimeContinue = 0f;
			DoNextQuestion();
		}
		if (doStartGame)
		{
			DoStartGame();
			doStartGame = false;
		}
	}

	/// <summary>
	/// Brings the board to a neutral state: no coroutines, an empty live array, no target, all
	/// occlusion flags off, every cube visible, and the symbol, button and window reset.
	/// </summary>
	public virtual void DoBeforeStart()
	{
		StopAllCoroutines();
		InitArray(gameArray);
		SetTempArray(-1);
		SetCubesOcclusion(false);
		SetPositionsOcclusion(false);
		SetFloorOcclusion(false);
		SetCubesVisible(true, false);
		ResetSymbol();
		ResetSounds();
		ResetButton();
		ResetWindow();
	}

	/// <summary>
	/// Starts a game over all puzzles. The queue is shuffled, current returns to 0 and maxQuestion
	/// becomes the queue length, 21, before the first puzzle is shown.
	/// </summary>
	public virtual void DoStartGame()
	{
		StopAllCoroutines();
		ResetWindow();
		BlendArray(CUBE_QUEUE, 50);
		current = 0;
		maxQuestion = CUBE_QUEUE.Length;
		SetCubesOcclusion(false);
		SetPositionsOcclusion(false);
		SetFloorOcclusion(false);
		DoShowCurrentQuestion();
	}

	/// <summary>
	/// Resets the board for CUBE_QUEUE[current]: it clears the live array, sets the target, clears
	/// the selection and sends every cube home. It then shows the task text and the image named
	/// image_ followed by the puzzle number, and turns occlusion on. The texts are only set when
	/// the language data is loaded.
	/// </summary>
	public virtual void DoShowCurrentQuestion()
	{
		StopAllCoroutines();
		InitArray(gameArray);
		// CUBE_QUEUE[current] picks the target, so current must stay below the queue length of 21.
		SetTempArray(Convert.ToInt32(CUBE_QUEUE[current]));
		if ((bool)selected)
		{
			Deselect(selected);
		}
		selected = null;
		ResetSymbol();
		ResetSounds();
		ResetButton();
		ResetPositions();
		ResetCubes();
		SetCubesVisible(true, false);
		if ((bool)windowFeladat)
		{
			// The language data is read at children[0].children[1] for the task text and the three
			// labels.
			if (kData.language.dataXML != null)
			{
				windowFeladat.SetQuestion(kData.language.dataXML.children[0].children[1].attributes["feladat"]);
				windowFeladat.SetLabels(new string[3]
				{
					kData.language.dataXML.children[0].children[1].attributes["elolnezet"],
					kData.language.dataXML.children[0].children[1].attributes["oldalnezet"],
					kData.language.dataXML.children[0].children[1].attributes["felulnezet"]
				});
			}
			string resourceName = IMAGE_PREFIX + CUBE_QUEUE[current];
			windowFeladat.SetImage(LoadResourceImage(resourceName));
			windowFeladat.Show();
		}
		// Occlusion is turned on only after the board is fully reset.
		SetCubesOcclusion(true);
		SetPositionsOcclusion(true);
		SetFloorOcclusion(true);
	}

	/// <summary>
	/// current is unchanged, so this rebuilds the same puzzle from scratch.
	/// </summary>
	public virtual void DoResetCurrentQuestion()
	{
		DoShowCurrentQuestion();
	}

	/// <summary>
	/// Shows the solution built from the target array and hides the cubes that are not used. It does
	/// nothing before a question is set, while tempArray is null.
	/// </summary>
	public virtual void DoShowCurrentSolution()
	{
		// A null tempArray converts to false, so nothing happens when no target is set.
		if (RuntimeServices.ToBool(tempArray))
		{
			if ((bool)selected)
			{
				Deselect(selected);
			}
			object target = tempArray;
			if (!(target is string[,,]))
			{
				target = RuntimeServices.Coerce(target, typeof(string[,,]));
			}
			BuildFromArray((string[,,])target);
			// Cubes not used by the solution are hidden. They show again when
			// DoShowCurrentQuestion calls SetCubesVisible(true, false).
			SetCubesVisible(false, true);
			SetCubesOcclusion(false);
			SetPositionsOcclusion(false);
			SetFloorOcclusion(false);
		}
	}

	/// <summary>
	/// Freezes input by turning occlusion off, shows the finish text, arms the next step through
	/// DoWhatNext and plays the cheer.
	/// </summary>
	public virtual void DoCurrentQuestionDone()
	{
		SetCubesOcclusion(false);
		SetPositionsOcclusion(false);
		SetFloorOcclusion(false);
		string question = string.Empty;
		// With 21 puzzles, current values 0 to 19 take the kesz text and only the last puzzle,
		// current 20, takes the vege text.
		if (current < maxQuestion - 1)
		{
			question = kData.language.dataXML.children[0].children[1].attributes["kesz"];
		}
		else
		{
			question = kData.language.dataXML.children[0].children[1].attributes["vege"];
		}
		if ((bool)windowFeladat)
		{
			windowFeladat.SetQuestion(question);
			windowFeladat.Show();
		}
		DoWhatNext();
		cheerSound.Play();
	}

	/// <summary>
	/// OnGUI and Update call this only while buttonNextVisible is true, and DoWhatNext sets that
	/// only while current &lt; maxQuestion - 1, so the increment stays inside the queue.
	/// </summary>
	public virtual void DoNextQuestion()
	{
		current++;
		DoShowCurrentQuestion();
	}

	/// <summary>
	/// Starts the symbol's flight from its reset position. Update moves it and stops it near the
	/// camera.
	/// </summary>
	public virtual void DoAnimateSymbol()
	{
		if ((bool)rightSymbol)
		{
			ResetSymbol();
			rightSymbol.GetComponent<Renderer>().enabled = true;
			IsRightSymbolAnimating = true;
		}
	}

	/// <summary>
	/// Called by Update once the symbol is close enough to the camera; the flag is cleared first so
	/// Update stops moving it.
	/// </summary>
	public virtual void DoStopSymbolAnimation()
	{
		IsRightSymbolAnimating = false;
		StartCoroutine("DoFadeSymbol");
	}

	/// <summary>
	/// A finished symbol flight also runs DoWhatNext, arming the next button or ending the game.
	/// </summary>
	public virtual void DoFadeSymbol()
	{
		DoWhatNext();
	}

	/// <summary>
	/// Shows the next button and stamps its start time while more puzzles remain; on the last
	/// puzzle it calls DoEndGame instead.
	/// </summary>
	public override void DoWhatNext()
	{
		if (current < maxQuestion - 1)
		{
			buttonNextVisible = true;
			if (autoContinue)
			{
				startTimeContinue = Time.time;
			}
		}
		else
		{
			DoEndGame();
		}
	}

	/// <summary>
	/// Its body is empty here, so after the last puzzle the board simply stays as it is.
	/// </summary>
	public virtual void DoEndGame()
	{
	}

	/// <summary>
	/// Draws the next button only while it is visible. A textured button needs a press and a
	/// release inside it, and the plain button is a single GUI.Button click.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!buttonNextVisible)
		{
			return;
		}
		// With no texture, the plain >>> button is 140 by 25 pixels, 150 pixels from the right
		// edge and 35 from the bottom.
		if ((bool)textureNextButton)
		{
			// x centres the image using integer division, for example (1024 / 2) - (200 / 2) =
			// 412. y works out to kScreen.rect.bottom minus 1.125 image heights, for example 768 -
			// 72 = 696 for a 64-pixel image.
			Rect rect = new Rect(Screen.width / 2 - textureNextButton.width / 2, (float)Screen.height - (float)textureNextButton.height * 1.125f - ((float)Screen.height - kScreen.rect.bottom), textureNextButton.width, textureNextButton.height);
			GUI.DrawTexture(rect, textureNextButton);
			GUI.DrawTexture(rect, textureNextButton);
			// The press is only armed here; the question changes on the release inside the button,
			// and moving the pointer out disarms it.
			if (Event.current.type == EventType.MouseDown && rect.Contains(Event.current.mousePosition))
			{
				buttonNextMouseDown = true;
			}
			if (Event.current.type == EventType.MouseUp && buttonNextMouseDown && rect.Contains(Event.current.mousePosition))
			{
				buttonNextMouseDown = false;
				buttonNextVisible = false;
				DoNextQuestion();
			}
			if (!rect.Contains(Event.current.mousePosition))
			{
				buttonNextMouseDown = false;
			}
		}
		else if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 35, 140f, 25f), ">>>"))
		{
			buttonNextVisible = false;
			DoNextQuestion();
		}
	}

	/// <summary>
	/// Loads the button image once the view is ready.
	/// </summary>
	public virtual void OnReady()
	{
		LoadButtonTextures();
	}

	/// <summary>
	/// The image is reloaded because its left-to-right or right-to-left variant depends on the
	/// language.
	/// </summary>
	public override void OnLanguageChanged()
	{
		base.OnLanguageChanged();
		LoadButtonTextures();
	}

	/// <summary>
	/// The asset name is the skin prefix, then kConstants.BUTTON_TEXTURE_NEXT, then " LTR" or "
	/// RTL" according to IsRightToLeft. A failed load or cast leaves textureNextButton null, so
	/// OnGUI draws the plain button.
	/// </summary>
	protected virtual void LoadButtonTextures()
	{
		SkinStruct skinStruct = kSkinManager.skin;
		string baseName = RuntimeServices.Coerce(skinStruct.prefix, typeof(string)) + kConstants.BUTTON_TEXTURE_NEXT;
		textureNextButton = ((!kService.data.IsRightToLeft()) ? (k.skinManager.LoadAsset(baseName + " LTR", typeof(Texture2D)) as Texture2D) : (k.skinManager.LoadAsset(baseName + " RTL", typeof(Texture2D)) as Texture2D));
	}

	/// <summary>
	/// Returns the first texture in images whose name matches exactly, or null when none does.
	/// </summary>
	public virtual Texture2D LoadResourceImage(string resourceName)
	{
		for (int i = 0; i < images.Length; i++)
		{
			if (images[i].name == resourceName)
			{
				return images[i];
			}
		}
		return null;
	}
}
