/*
 * Draws the cover card of one pilot. Render shows only that pilot's object and tints it black when
 * the account does not own the pilot. It also sets the name balloon and sprite, moves the page
 * indicator, and shows one star per opened star level. Init fixes the popup type and the index
 * list used by the indicator before the first Render. OnStarStatePopupActive toggles the star
 * state popup for the index last rendered, and CallStarStatePopupActive does the same after a 0.3
 * second wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;


public class CoverStateMgr : MonoBehaviour
{
    public tk2dSlicedSprite balloon;
    public tk2dTextMesh nameText;
    public tk2dSprite qrCode;

    public tk2dTextMesh statBtnText;

    public GameObject[] pilot;
    public GameObject[] star;

    public StarStatePopup starStatePopup;
    public Transform starBtnPos;

    private int currentIndex;

    private int upgradeIndex = 0;

    /// <summary>
    /// While true, SetStar leaves the stars unchanged; Render resets it to false after its own
    /// SetStar call.
    /// </summary>
    public bool StarShow { get; set; }

    // 캐릭터 업그레이드에서 팝업 창
    private StoreCoverPopup.POPUPTYPE popupType;
    /// <summary>
    /// Read only in UPGRADE mode, where it lists the pilot indices in page order.
    /// </summary>
    List<int> pilotIndexList;

    public void Init(int index, StoreCoverPopup.POPUPTYPE type = StoreCoverPopup.POPUPTYPE.STORE, List<int> indexList = null)
    {
        popupType = type;
        pilotIndexList = indexList;
        Render(index);
    }

    public void Render(int index)
    {
        currentIndex = index;
        
        SetPilot(index);
        SetText(index);
        SetStar(index);

        StarShow = false;      
    }

    // 구매된 캐릭인지 확인
    void SetPilot(int index)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        for (int i = 0; i < pilot.Length; i ++)
        {
            // Only the pilot at index is active. All its child sprites are tinted black when the
            // pilot is not found in the account, and white otherwise.
            if (i == index)
            {
                pilot[i].gameObject.SetActive(true);

                // 구매 안된 캐릭이면
                if (!dataManager.GetAccountData.FindCharacterFromList(dataTable.st_character[i].Index))
                {
                    tk2dSprite[] tags = pilot[i].GetComponentsInChildren<tk2dSprite>();

                    for (int j = 0; j < tags.Length; j++)
                    {
                        tags[j].color = Color.black;
                    }
                }
                else
                {
                    tk2dSprite[] tags = pilot[i].GetComponentsInChildren<tk2dSprite>();

                    for (int j = 0; j < tags.Length; j++)
                    {
                        tags[j].color = Color.white;
                    }
                }
            }
            else
            {
                pilot[i].gameObject.SetActive(false);
            }
        }
    }

    // 캐릭터 이름 변경
    void SetText(int index)
    {
        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;
        string sprname = dataTable.st_character[index].SpriteName;
        qrCode.SetSprite(sprname);

        string name = dataTable.st_character[index].PilotName;
        string str = dataManager.GetString(name);
        dataManager.GetInGameData.SetTextPopup(balloon, nameText, str);

        Indigator(index);

        statBtnText.text = dataManager.GetString("ST_PIOLOT_UPGRADE_000014");
    }

    // 인디게이터 
    void Indigator(int index)
    {
        // In UPGRADE mode the indicator shows the position of index inside pilotIndexList, not
        // index itself. Example: with the list {2, 5, 7} and index 5, the indicator is set to 1.
        // If index is not in the list, the previous upgradeIndex stays.
        if (popupType == StoreCoverPopup.POPUPTYPE.UPGRADE)
        {
            for (int i = 0; i < pilotIndexList.Count; i++)
            {
                if (index == pilotIndexList[i])
                {
                    upgradeIndex = i;
                }
            }

            MainMenuScene.Instance.indigator.SetActiveBtns(upgradeIndex);
        }
        else
        {
            MainMenuScene.Instance.indigator.SetActiveBtns(index);
        }
    }

    /// <summary>
    /// 별 개수 만큼 보여주는 함수 !!
    /// </summary>
    /// <param name="index"></param>
    public void SetStar(int index)
    {
        if (StarShow == true)
        {
            return;
        }

        DataManager dataManager = DataManager.Instance;
        DataTable dataTable = dataManager.dataTable;

        int pilotIndex = dataTable.st_character[index].Index;

        int opened = DataManager.Instance.GetAccountData.GetFindCharacterStarCount(pilotIndex);
      
        // Zero opened stars hides every star. Otherwise the stars below the count are shown: with
        // 3 opened and five star objects, stars 0 to 2 show and stars 3 and 4 hide.
        if (opened == 0)
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].SetActive(false);
            }
            
            return;
        }
        
        for (int i = 0; i < star.Length; i++)
        {
            if (opened > i)
            {
                star[i].SetActive(true);
            }
            else
            {
                star[i].SetActive(false);
            }
        }
    }

    public IEnumerator CallStarStatePopupActive()
    {
        yield return new WaitForSeconds(0.3f);

        OnStarStatePopupActive();
    }

    public void OnStarStatePopupActive()
    {
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

        // Toggles the popup's visibility and renders it with currentIndex in either case.
        bool active = starStatePopup.gameObject.activeSelf;

        starStatePopup.gameObject.SetActive(!active);

        starStatePopup.Render(currentIndex);
    }
}
