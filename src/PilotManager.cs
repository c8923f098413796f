/*
 * Runs the lobby's pilot carousel: it wraps each PilotInfoData child in an InfoData, tracks the
 * current pilot, and keeps only that pilot and its two neighbours active. Init runs in order:
 * Create builds the list and finds the current pilot, SetSlide positions slideMove, SetCharacter
 * brightens owned pilots and hides their keys, and SlideMovePilot sets visibility. Swipes move
 * reachPos by 600 per pilot, wrap currentPilot at both ends, and notify the indicator and the
 * upper and lower views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

public class PilotManager : MonoBehaviour
{
    /// <summary>
    /// Pairs a table row's Index and PropertyIndex with its scene component; the accessors read
    /// through to that component's Data.
    /// </summary>
    public class InfoData
    {
        public int index;
        public int propertyIndex;
        public PilotInfoData infoData;

        private PilotInfoData.Data GetData()
        {
            return infoData.GetData;
        }

        public GameObject Key()
        {
            return GetData().key;
        }

        public tk2dSprite[] Head()
        {
            return GetData().head;
        }

        public tk2dSprite[] Body()
        {
            return GetData().body;
        }

        public tk2dSprite[] Hip()
        {
            return GetData().hip;
        }
    }

    private SlideMove slideMove;
    private List<InfoData> infoDataList = new List<InfoData>();
    private tk2dSpriteAnimator[] faceList;
    /// <summary>
    /// Slide target x; pilot row i sits at i * -600.
    /// </summary>
    private float reachPos;
    private int currentPilot;
    private int pilotCnt;

    public List<InfoData> InfoDataList
    {
        get { return infoDataList; }
    }

    public int CurrentPilot
    {
        get { return currentPilot; }
        set { currentPilot = value; }
    }

    private readonly float PilotDefaultValue = 600.0f; // 캐릭터 사이의 거리

    public void Init()
    {
        pilotCnt = DataManager.Instance.dataTable.st_character.Count;

        Create();
        if (slideMove == null)
        {
            slideMove = MainMenuScene.Instance.slideMove;
        }

        slideMove.Init(SlideMove.SELECTMODE.PILOT);
        PilotSpriteInit();
        SetSlide();
        SetCharacter();

        SlideMovePilot(currentPilot);
    }


    void Create()
    {
        // The array is replaced by the found components, and data[i] is paired with
        // st_character[i], so the children must appear in table order and number at least
        // pilotCnt.
        PilotInfoData[] data = new PilotInfoData[pilotCnt];
        data = gameObject.GetComponentsInChildren<PilotInfoData>();
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;
        if (faceList == null)
        {
            faceList = new tk2dSpriteAnimator[pilotCnt];
        }

        for (int i = 0; i < pilotCnt; i++)
        {
            InfoData infoData = new InfoData();

            infoData.index = dataTable.st_character[i].Index;
            // If no row matches mainCharacterIndex, currentPilot keeps its earlier value, 0 on a
            // fresh instance.
            if (infoData.index == dataManager.GetAccountData.mainCharacterIndex.Value)
            {
                currentPilot = i;
            }

            infoData.propertyIndex = dataTable.st_character[i].PropertyIndex;
            data[i].Init();
            infoData.infoData = data[i];
            infoDataList.Add(infoData);

            faceList[i] = data[i].GetEyeSpriteAnim();
        }
    }

    public void PilotSpriteInit()
    {
    }

    public void SetSlide()
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;
        AccountData.AccountDataInfo accountData = dataManager.GetAccountData;
        for (int i = 0; i < dataTable.st_character.Count; i++)
        {
            // A main index of 0 sets reachPos to 0 on the first pass; a main character at row 2
            // gives 2 * -600 = -1200; a non-zero index matching no row leaves reachPos unchanged.
            if (accountData.mainCharacterIndex.Value != 0)
            {
                if (accountData.mainCharacterIndex.Value == dataTable.st_character[i].Index)
                {
                    reachPos = i * -PilotDefaultValue;
                    break;
                }
            }
            else
            {
                reachPos = 0;
                break;
            }
        }

        slideMove.SetSlide(reachPos);
    }

    private void SetCharacter()
    {
        DataManager dataManager = DataManager.Instance;
        for (int i = 0; i < dataManager.dataTable.st_character.Count; i++)
        {
            int index = dataManager.dataTable.st_character[i].Index;
            // Only owned characters are updated; unowned ones keep their key and current sprite
            // colors.
            if (dataManager.GetAccountData.FindCharacterFromList(index))
            {
                PilotKeyUpdate(i);
            }
        }
    }

    /// <summary>
    /// Sets r, g and b of each sprite to value, leaving alpha as it was.
    /// </summary>
    private void SpriteColor(tk2dSprite[] sprite, float value)
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            PilotKeyState(sprite[i], value);
        }
    }

    private void SpriteColor(tk2dSprite[] sprite)
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            PilotKeyState(sprite[i]);
        }
    }

    public void PilotSlideMove(UITouchSlide.Direction dir)
    {
        switch (dir)
        {
            case UITouchSlide.Direction.LEFT:
                // A left swipe moves the target 600 further negative and advances to the next
                // pilot, and a right swipe does the reverse; only currentPilot is wrapped
                // afterwards, while reachPos keeps accumulating.
                slideMove.SetSlideDir(false, reachPos -= PilotDefaultValue);
                PilotSlideMove(++currentPilot);
                break;

            case UITouchSlide.Direction.RIGHT:
                slideMove.SetSlideDir(true, reachPos += PilotDefaultValue);
                PilotSlideMove(--currentPilot);
                break;
        }
    }

    /// <summary>
    /// index is the already stepped currentPilot; with 5 pilots, -1 wraps to 4 and 5 wraps to 0,
    /// and in-range values leave currentPilot as is.
    /// </summary>
    private void PilotSlideMove(int index)
    {
        MainMenuScene MainMenuScene = MainMenuScene.Instance;
        if (index < 0)
        {
            currentPilot = pilotCnt - 1;
        }
        else if (index >= pilotCnt)
        {
            currentPilot = 0;
        }

        MainMenuScene.indigator.SetActiveBtns(currentPilot);
        MainMenuScene.upperViewManager.PilotSlideMove();
        MainMenuScene.lowerViewManager.PilotSlideMove(currentPilot);

        SlideMovePilot(currentPilot);
    }

    public void PilotAni(int index)
    {
    }

    IEnumerator SpriteAni(int index)
    {
        yield return new WaitForSeconds(0.5f);
        // Waits half a second before playing the eye idle clip on that pilot.
        faceList[index].Play("EyeIdle");
    }

    private void PilotKeyState(tk2dSprite sprite, float value)
    {
        Color color = sprite.color;
        color.r = value;
        color.g = value;
        color.b = value;
        sprite.color = color;
    }

    /// <summary>
    /// Restores full brightness by setting r, g and b to 1, keeping alpha.
    /// </summary>
    private void PilotKeyState(tk2dSprite sprite)
    {
        Color color = sprite.color;
        color.r = 1;
        color.g = 1;
        color.b = 1;
        sprite.color = color;
    }

    public void PilotKeyUpdate(int index)
    {
        // Marks a pilot as owned by hiding its key and resetting its head, body and hip sprites to
        // full color.
        infoDataList[index].Key().SetActive(false);
        SpriteColor(infoDataList[index].Head());
        SpriteColor(infoDataList[index].Body());
        SpriteColor(infoDataList[index].Hip());
    }

    public void SlideMovePilot(int moveIndex)
    {
        for (int i = 0; i < infoDataList.Count; i++)
        {
            PilotActive(i, false);
        }

        // After all are hidden, the current pilot and both neighbours are shown; wrapping makes
        // the first pilot's left neighbour the last one.
        PilotActive(moveIndex, true);
        PilotActive(moveIndex - 1, true);
        PilotActive(moveIndex + 1, true);
    }

    private void PilotActive(int i, bool show)
    {
        // Wraps only one step out of range, which is enough for moveIndex plus or minus 1.
        int idx = i;
        if (idx >= infoDataList.Count)
        {
            idx = 0;
        }
        else if (idx < 0)
        {
            idx = infoDataList.Count - 1;
        }

        infoDataList[idx].infoData.gameObject.SetActive(show);
    }

    private void OnTest()
    {
    }
}
