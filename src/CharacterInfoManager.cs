/*
 * Drives the pilot info panel. Init caches the scene's unit managers and wires the property button
 * to toggle compareTag. Render fills the texts, builds the 3D preview, compares HP and power
 * against the equipped main or sub pilot, and records the shown index in the account. Init has to
 * run before Render, because Render works through unitControlManager's preview character.
 * CompareBtn flips which equipped pilot is the comparison target and re-renders the index last
 * kept in currentIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class CharacterInfoManager:MonoBehaviour
{

	private UnitManager unitManager;
	private UnitControlManager unitControlManager;

	public PropertyButton      propertyButton;
	public GameObject          parent;
	public tk2dTextMesh        characterName;
	public tk2dSprite          propertySprite;
	public tk2dTextMesh        title;
	public tk2dTextMesh        contentText;
	public tk2dTextMesh        mainHpText;
	public tk2dTextMesh        mainPwText;
	public PackageGoods        packageGoods;
	public GameObject myTagEffect;
	public tk2dSprite Color;
	
	public myUpgradeSlotMgr myUpgradeSlotMgr2;
	public GameObject _CharacterEquipBtn2;
	public tk2dSprite MainCharacterImage;
	public tk2dSprite SubCharacterImage;
    /// <summary>
    /// When true, the stats compare with the main pilot, otherwise with the sub pilot. It is passed
    /// by ref to the property button and flipped by CompareBtn.
    /// </summary>
    private bool compareTag = false;
    /// <summary>
    /// Index last passed to CompareTag, so that CompareBtn can redraw the same pilot.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// When true, SetPreView shows the tag effect. SetPreView resets it to true after each use, so
    /// setting it false hides the effect for one preview only.
    /// </summary>
    public bool ShowmyTagEffect=true;

	public GameObject[] myPilotManager;

	
	void Start()
	{
		
	}
	
	public void Init(int index)
	{

        // The managers are cached once and only when the main menu scene exists; Render needs
        // unitControlManager.
        if (MainMenuScene.Instance != null)
		{
			if (unitManager == null)
			{
				unitManager = MainMenuScene.Instance.unitManager;
			}

			if (unitControlManager == null)
			{
				unitControlManager	= MainMenuScene.Instance.unitControlManager;
			}

		}

        propertyButton.Init(index, CompareBtn, ref compareTag);

    }

	
	public void Render(int index)
	{
		SetOther(index);
		
		SetPreView(index);
		
		// Projectiles of the preview's main and sub weapons are placed 35 units below parent's
		// local z, which sets their draw depth against the panel.
		unitControlManager.PreViewCharacter.MainWeapon.SetProjectileDepth(parent.transform.localPosition.z - 35);
		unitControlManager.PreViewCharacter.SubWeaponSetAttact(true);
		
		for (int i = 0; i < unitControlManager.PreViewCharacter.SubWeapon.Length; i++)
		{
			unitControlManager.PreViewCharacter.SubWeapon[i].SetProjectileDepth(parent.transform.localPosition.z - 35);
		}
        unitControlManager.PreViewCharacter.ShowFXStarWing(false);
       
		// The tag pair images appear only when both a main and a sub pilot are equipped, since
		// index 0 is treated as an empty slot here.
		if(DataManager.Instance.GetAccountData.mainCharacterIndex.Value != 0 && DataManager.Instance.GetAccountData.subCharacterIndex.Value != 0)
		{
			_CharacterEquipBtn2.SetActive(true);

			string mainS = null;
			string SubS =  null;
            mainS = "Tag_" + DataManager.Instance.GetAccountData.mainCharacterIndex.Value;
            SubS = "Tag_" + DataManager.Instance.GetAccountData.subCharacterIndex.Value;
            MainCharacterImage.SetSprite(mainS);
            SubCharacterImage.SetSprite(SubS);
           
		}
		else
		{
			_CharacterEquipBtn2.SetActive(false);
		}
		
		AccountData.AccountDataInfo accountData = DataManager.Instance.GetAccountData;
		// Stored one-based: list position 0 is saved as 1.
		accountData.SaveMyIndex (index + 1);

    }

	private void SetOther(int index)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable.ST_CHARACTER character = dataManager.dataTable.st_character[index];

		characterName.text = dataManager.GetString(character.CharacterName);
		title.text = dataManager.GetString(character.PilotName);
		contentText.text = dataManager.GetString(character.Description);
		propertySprite.SetSprite(character.PropertyName);
		packageGoods.PresentUpdate();

		CompareTag(index);
	}
	
	/// <summary>
	/// 비교 여부 체크 해주고 스테이트 변경
	/// </summary>
	/// <param name="index"></param>
	void CompareTag (int index)
    {
        DataManager dataManager         = DataManager.Instance;
        DataTable dataTable             = dataManager.dataTable;
        int main                        = (int) dataManager.GetAccountData.mainCharacterIndex.Value;
		int sub                         = (int) dataManager.GetAccountData.subCharacterIndex.Value;

		

		// 데이터 셋어서 인덱스즈 초기화.. 0, 1, 2, 3, 4, 5
		for (int i = 0; i < dataTable.st_character.Count; i++)
		{
			if (main == dataTable.st_character[i].Index)
			{
				main = i;
			}
			else if (sub == dataTable.st_character[i].Index)
			{
				sub = i;
			}
		}
		
        int compareIndex                    = 0;

        if (compareTag == true)
        {
            compareIndex                    = main;
        }
        else
        {
            compareIndex                    = sub;
        }
        
        currentIndex = index;

        // Uses the first UI value of the fuel and power upgrade rows. Example: a shown pilot with
        // HP 120 and a compared pilot with HP 100 give myHp 20, which is shown with an up arrow
        // and 20.
        int hp = dataTable.st_upgrade_pilot[index].Fuel.UI[0];
        int compareHp = dataTable.st_upgrade_pilot[compareIndex].Fuel.UI[0];
        int myHp = hp - compareHp;
        HpPW(mainHpText, "ST_PIOLOT_UPGRADE_000012", hp, myHp);

        int pw = dataTable.st_upgrade_pilot[index].Power.UI[0];
        int comparePw = dataTable.st_upgrade_pilot[compareIndex].Power.UI[0];
        int myPw = pw - comparePw;
        HpPW(mainPwText, "ST_PIOLOT_UPGRADE_000013", pw, myPw);
       
    }

    // 비교한거 표시 해주는 함수
   void HpPW(tk2dTextMesh textMesh, string str, int compareValue, int myValue)
    {
        // The sign of myValue picks the colour code and the arrow, and the number in brackets is
        // always its absolute size. Example: myValue -15 prints the value, then the ^cf00f code
        // and (15▼).
        if (myValue == 0)
        {
            textMesh.text = DataManager.Instance.GetString(str) + " : " + compareValue + " ("+ Mathf.Abs(myValue) +")";
        }
        else if (myValue > 0)
        {
            textMesh.text = DataManager.Instance.GetString(str) + " : " + compareValue + "^cff0f (" + Mathf.Abs(myValue) + "▲)";
        }
        else
        {
            textMesh.text = DataManager.Instance.GetString(str) + " : " + compareValue + "^cf00f (" + Mathf.Abs(myValue) + "▼)";
        }
    }

	public void ReleaseProjectile()
	{
    }
	
	/// <summary>
	/// 캐릭터 해당 프리뷰 생성
	/// </summary>
	/// <param name="index"></param>
	public void SetPreView (int index)
	{
        // The effect is turned off first, so it shows again only when ShowmyTagEffect is still
        // true.
        myTagEffect.SetActive(false);
        if (ShowmyTagEffect == true)
        {
            myTagEffect.SetActive(true);
        }
        ShowmyTagEffect = true;
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Change_team", eSoundType.FX);

		DataTable dataTable = DataManager.Instance.dataTable;
		
		int size = dataTable.st_character.Count;
		
		// Creates a preview for every pilot in the table, places each one under parent's parent at
		// the same spot and scale, and hides it, so that only the selected pilot is brought up
		// afterwards.
		for (int i = 0; i < size; i++)
		{
			unitControlManager.SetPreViewCharacter(dataTable.st_character[i].Index);
			unitControlManager.PreViewCharacter.transform.parent = parent.transform.parent;
			unitControlManager.PreViewCharacter.transform.position = parent.transform.position;
			unitControlManager.PreViewCharacter.transform.localScale = new Vector3(1.3f, 1.3f, 0.8f);
			unitControlManager.PreViewCharacter.transform.localPosition = new Vector3(0f, -200, 0);

			unitControlManager.PreViewCharacter.ShowFXStarWing(false);
			unitControlManager.PreViewCharacter.gameObject.SetActive(false);
		}
		
		ReleaseProjectile();
		
		int numChar = dataTable.st_character[index].Index;
		
		// 투사체 그려주기
		unitControlManager.SetPreViewCharacter(numChar);
		
		myUpgradeSlotMgr2.ShowFPP(index);
		ShowMyPilotManager(index);
	

		// List positions 1, 2 and 4 get the shuxing_lan badge; every other position gets
		// shuxing_hong.
		if (index == 1 || index == 2 || index == 4)
		{
			Color.SetSprite("shuxing_lan");
		}
		else
		{
			Color.SetSprite("shuxing_hong");
		}
	}

	
	/// <summary>
	/// 캐릭터 이펙트 테스트
	/// </summary>
	/// <returns>The upgrade.</returns>
	IEnumerator CharacterUpgrade()
	{
		// Raises the preview's upgrade level once per second from 2 up to MaxLevel, then waits 2.1
		// more seconds and resets to level 1. The loop never ends on its own.
		int index = 1;
		
		while (true)
		{
			yield return new WaitForSeconds(1.0f);
			
			index++;
			
			unitControlManager.PreViewCharacterUpgrade(index);
			
			if (index >= DataManager.Instance.GetConstantValue().MaxLevel)
			{
				yield return new WaitForSeconds(2.1f);
				
				index = 1;
				
				unitControlManager.PreViewCharacterUpgrade(index);
			}
		}
	}
    void CompareBtn()
    {
        UnityEngine.Debug.Log("这里77");
        // Flipping the flag and re-rendering swaps the comparison between the main and the sub
        // pilot.
        compareTag = !compareTag;
        Render(currentIndex);
    }

	void ShowMyPilotManager(int index)
	{
		// Hides every pilot manager and then shows the one at index, so myPilotManager needs an
		// entry for each list position that is passed in.
		for (int i = 0; i < myPilotManager.Length; i++)
		{
			myPilotManager[i].SetActive(false);
		}
		myPilotManager[index].SetActive(true);
	}
}
