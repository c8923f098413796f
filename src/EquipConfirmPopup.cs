/*
 * Asks for confirmation before equipping a pilot or a weapon part. Init needs at least two
 * arguments, an equip type (1 for a character, 2 for parts) and an index; with fewer it returns
 * early, before base.Init. OnOk applies the choice. In the main menu it hands a pilot to the upper
 * and lower view managers, and elsewhere it saves the main slot directly. For parts it saves the
 * slot, persists the data and refreshes the parts view when one exists.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class EquipConfirmPopup : BasePopup
{

    public tk2dTextMesh titleText;
    public tk2dTextMesh ok;
    public tk2dTextMesh cancel;
    public tk2dTextMesh descText;

    private DataManager dataManager;
    private int equipType = 0;
    private int equipIndex = 0;

    public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params System.Object[] arg)
    {
        if (arg.Length < 2)
        {
            UnityEngine.Debug.Log("arg.Length < 2 !!!!!!!");
            return;
        }

        base.Init(onOkHandler, onCloseHandler, arg);

        dataManager = DataManager.Instance;

        titleText.text = dataManager.GetString("ST_WEAPON_PARTS_SHOP_000003");
        ok.text              = dataManager.GetString("ST_PURCHASE_JEWEL_000003");
        cancel.text          = dataManager.GetString("ST_PURCHASE_JEWEL_000004");
        equipType = (int)arg[0];
        equipIndex = (int)arg[1];

        //유니크 1 : 캐릭터, 2 : 파츠
        if (equipType == 1)
        {
            descText.text = dataManager.GetString("ST_EQUIP_0000001");
        }
        else if (equipType == 2)
        {
            descText.text = dataManager.GetString("ST_EQUIP_0000002");
        }
    }

    public override void OnOk()
    {
        base.OnOk();

        if (equipType == 1)
        {
            // 여기는 정비실 인경우
            if (MainMenuScene.Instance != null && MainMenuScene.Instance.upperViewManager != null)
            {
                if (MainMenuScene.Instance.lowerViewManager != null)
                {
                    MainMenuScene.Instance.lowerViewManager.CharBuy = true;
                    // The lower view gets equipIndex minus one, while the save call outside the
                    // menu gets equipIndex unchanged.
                    MainMenuScene.Instance.lowerViewManager.MainChar = equipIndex - 1;
                }

                MainMenuScene.Instance.upperViewManager.OnMainCharacterSelectBtn();
                MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
            }
            else
            {
                DataManager.Instance.GetAccountData.SaveMainCharacterSlot(equipIndex);

                if (GameSceneManager.Instance != null)
                {
                    GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
                }
            }
        }
        else if (equipType == 2)
        {
            dataManager.GetAccountData.SaveSlotMainWeaponParts(equipIndex);

            // Parts are persisted right here; the character path outside the menu calls only
            // SaveMainCharacterSlot.
            dataManager.SaveToPlayerPrefabs();

            // The sound plays through whichever scene exists, checking the lobby first; with
            // neither scene present, the save still happens without a sound.
            if (MainMenuScene.Instance != null && MainMenuScene.Instance.lowerViewManager != null)
            {
                MainMenuScene.Instance.lowerViewManager.partsSelect.OnRightSetting();

                MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
            }
            else if (GameSceneManager.Instance != null)
            {
                GameSceneManager.Instance.gameSound.PlayOneShotAudio("UI_Purchase", eSoundType.FX);
            }
        }
    }

    public override void OnCancel()
    {
        base.OnCancel();
    }
}
