/*
 * Drives the alphabet level menu. It picks the GameDataAlphabet whose id matches langId. While the
 * first entry is current, it raycasts from the mouse each frame to scale the order letters, show a
 * word count, and select a restriction level on click. Hovered or clicked letters map to a level
 * index raised to at least 6, so the smallest selectable level has seven letters.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GameDataManagerAlphabet : MonoBehaviour
{
    public LogicDragAndDropAlphabet logicDragAndDropAlphabet;

    public LogicBetuKeresoAlphabet logicBetuKeresoAlphabet;

    public LogicKezdoBetukAlphabet logicKezdoBetukAlphabet;

    public GameDataAlphabet[] gameData;

    public kText2D menuText;

    public string langId;

    public int gameDataIndex;

    public GameObject[] menus;

    public TemplateEvent[] langChangeEvents;

    protected CommonClickHandler commonClickHandler;

    private kCameraControl activeCamera;

    private RaycastHit[] hits;

    private string[] availableLangs;

    public GameDataManagerAlphabet()
    {
        gameData = new GameDataAlphabet[0];
        langId = string.Empty;
        availableLangs = new string[0];
    }

    public virtual void Awake()
    {
        commonClickHandler = new CommonClickHandler(10f, 0.025f);
    }

    public virtual void Start()
    {
        if (menuText)
        {
            menuText.textColor.a = 0;
        }
        int index = 0;
        while (index < menus.Length)
        {
            if (menus[index])
            {
                // Collects the second "_"-separated part of each menu name, e.g. "Menu_en" gives
                // "en"; null menus are skipped.
                availableLangs = (string[])RuntimeServices.AddArrays(typeof(string), availableLangs, new string[] { menus[index].name.Split(new char[] { "_"[0] })[1] });
            }
            index++;
        }
    }

    public virtual void OnReady()
    {
    }

    /// <summary>
    /// Activates menus[index] and deactivates every other non-null menu; an index outside the array
    /// deactivates them all.
    /// </summary>
    public virtual void MenuSwitch(int index)
    {
        int i = 0;
        for (; i < menus.Length; i++)
        {
            if (i != index && menus[i])
            {
                menus[i].SetActive(false);
            }
            else
            {
                if (menus[i])
                {
                    menus[i].SetActive(true);
                }
            }
        }
    }

    public virtual GameDataAlphabet GetCurrentGameData()
    {
        return GetCurrentGameData(langId);
    }

    /// <summary>
    /// On a match it also sets gameDataIndex and calls MenuSwitch, and every call repeats this,
    /// including the many per frame in SetOrderScale. With no match it returns null and leaves both
    /// unchanged.
    /// </summary>
    public virtual GameDataAlphabet GetCurrentGameData(string langId)
    {
        int i = 0;
        for (; i < gameData.Length; i++)
        {
            if (gameData[i] && gameData[i].id == langId)
            {
                gameDataIndex = i;
                MenuSwitch(i);
                return gameData[i];
            }
        }
        return null;
    }

    public virtual void Update()
    {
        if (gameDataIndex == 0)
        {
            commonClickHandler.Update();
            activeCamera = k.cameraManager.GetCurrentCamera();
            // All colliders under the mouse on the camera's culling mask, at any distance, in no
            // guaranteed order. The three calls below read this array, and Reset comes last so
            // UpdateClick still sees the click.
            hits = Physics.RaycastAll(activeCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, activeCamera.GetComponent<Camera>().cullingMask);
            SetOrderScale();
            UpdateClick();
            SetMenuText();
            commonClickHandler.Reset();
        }
    }

    public virtual void SetOrderScale()
    {
        int i;
        int j;
        RaycastHit raycastHit;
        int hoveredIndex;
        int orderIndex;
        if (GetCurrentGameData() != null)
        {
            i = 0;
            float t;
            for (; i < GetCurrentGameData().order.Length; i++)
            {
                // Scale eases toward orderScale[i] at rate 1 when shrinking and 10 when growing;
                // at deltaTime 0.02 a growing letter covers 20% of the gap per frame, a shrinking
                // one 2%.
                t = (GetCurrentGameData().order[i].transform.localScale.x >= GetCurrentGameData().orderScale[i]) ? 1 : 10;
                GetCurrentGameData().order[i].transform.localScale = Vector3.Lerp(GetCurrentGameData().order[i].transform.localScale, new Vector3(GetCurrentGameData().orderScale[i], GetCurrentGameData().orderScale[i], GetCurrentGameData().orderScale[i]), Time.deltaTime * t);
            }
            // Each hit rewrites every orderScale entry, so with several hits the last one
            // processed decides. A hit on a non-order collider leaves hoveredIndex at -1 and sets
            // all entries to 0.85.
            for (j = 0; j < hits.Length; j++)
            {
                raycastHit = hits[j];
                hoveredIndex = -1;
                orderIndex = 0;
                for (; orderIndex < GetCurrentGameData().order.Length; orderIndex++)
                {
                    if (raycastHit.collider.gameObject == GetCurrentGameData().order[orderIndex])
                    {
                        hoveredIndex = orderIndex;
                        // Hovering any of the first seven letters counts as index 6, so those
                        // seven grow together: order[2] enlarges 0 to 6, order[9] enlarges 0 to 9.
                        if (hoveredIndex <= 6) hoveredIndex = 6;
                        break;
                    }
                }
                orderIndex = 0;
                for (; orderIndex < GetCurrentGameData().order.Length; orderIndex++)
                {
                    if (orderIndex <= hoveredIndex)
                        GetCurrentGameData().orderScale[orderIndex] = 1.2f;
                    else GetCurrentGameData().orderScale[orderIndex] = 0.85f;
                }
            }
            int resetIndex;
            if (hits.Length == 0)
            {
                for (resetIndex = 0; resetIndex < GetCurrentGameData().order.Length; resetIndex++)
                {
                    GetCurrentGameData().orderScale[resetIndex] = 0.85f;
                }
            }
        }
    }

    public virtual void SetMenuText()
    {
        // Text fades in while anything is hit and out otherwise.
        if (menuText != null) menuText.textColor.a = Mathf.Lerp(menuText.textColor.a, hits.Length > 0 ? 1 : 0, Time.deltaTime);
        if (GetCurrentGameData() == null) return;
        int i = 0;
        for (; i < hits.Length; i++)
        {
            int index = -1;
            int j = 0;
            for (; j < GetCurrentGameData().order.Length; j++)
            {
                if (hits[i].collider.gameObject == GetCurrentGameData().order[j])
                {
                    index = j;
                    if (index <= 6) index = 6;
                    // Shows the hovered level's word count, e.g. "(12)"; a level with no words
                    // leaves the previous text in place.
                    int wordCount = GetCurrentGameData().restrictionList[index].words.Length;
                    if (menuText != null && wordCount > 0)
                        menuText.SetText(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", wordCount), ")"));
                    break;
                }
            }
        }
    }

    public virtual void UpdateClick()
    {
        if (gameDataIndex == 0 && GetCurrentGameData() != null)
        {
            int i = 0;
            for (; i < hits.Length; i++)
            {
                RaycastHit raycastHit = hits[i];
                int temp = -1;
                int j = 0;
                for (; j < GetCurrentGameData().order.Length; j++)
                {
                    if (raycastHit.collider.gameObject == GetCurrentGameData().order[j])
                    {
                        temp = j;
                        if (temp <= 6) temp = 6;
                        break;
                    }
                }
                // A click on an order letter selects its level and calls SetRestriction, which in
                // play mode loads that restrictionList slot and starts the drag-and-drop game.
                if (commonClickHandler.leftButton.click && temp != -1)
                {
                    GetCurrentGameData().selectedIndex = temp;
                    GetCurrentGameData().SetRestriction();
                }
            }
        }
    }

    public virtual void SetLangId(object[] @params)
    {
        string id = Convert.ToString(@params[0]);
        langId = id;
        // Called for its side effects: it sets gameDataIndex and switches menus for the new
        // langId.
        GetCurrentGameData();
        // Narration is reloaded only with internal data access, through a message to the render
        // player object found by its unique name.
        if (k.dataSource.accessMode == DataAccessMode.Internal)
        {
            GameObject renderPlayerObject = GameObject.Find(kConstants.RENDERPLAYER_UNIQUE_NAME);
            if (renderPlayerObject)
            {
                renderPlayerObject.SendMessage("LoadNarration", new object[] { langId, false });
            }
        }
        // If langId matched no entry, gameDataIndex keeps its earlier value and that entry's event
        // is started.
        langChangeEvents[gameDataIndex].StartEventSpecific(new object[0]);
        logicDragAndDropAlphabet.OnLanguageChanged();
        logicBetuKeresoAlphabet.OnLanguageChanged();
        logicKezdoBetukAlphabet.OnLanguageChanged();
    }
}
