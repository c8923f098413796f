/*
 * Shows one upgrade row: a progress bar, a price and up to two material icons for the current
 * level. When the upgrade button is pressed, it hands the row's material needs to a handler. Init
 * stores the indices and the handler. Render sets the bar and calls SetSlot, which fills
 * materialSlot and starts SetIcon for each material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeSlot : MonoBehaviour 
{
	public delegate void OnHandler(MaterialSlot materialSlot);

	[System.Serializable]
	public class Material
	{
		public tk2dTextMesh count;
		public tk2dSprite item;
	}

	/// <summary>
	/// slot1Index and slot2Index hold positions in st_upgrade_material, not its Index values.
	/// </summary>
	public class MaterialSlot
	{
		public int Index;
		public int slot1Index;
		public int slot1Cnt;
		public int slot2Index;
		public int slot2Cnt;
	}

	private OnHandler onHandler;

	public tk2dTextMesh valueText;
	public tk2dUIProgressBar bar;
	public tk2dTextMesh price;

	public Material material_1;
	public Material material_2;

	public Animation upgradeSlot;
	public Animation shortageAnim1;
	public Animation shortageAnim2;

	public GameObject maxIcon;
	
	private int currentIndex;
	private MaterialSlot materialSlot = new MaterialSlot();
	//--------------------------------------Public------------------------------------------
	public void Init(int index1, int index2, OnHandler handler)
	{
		materialSlot.Index = index1;
		currentIndex = index2;
		onHandler = handler;
	}

	/// <summary>
	/// Passes the same MaterialSlot instance every time, holding whatever the last SetSlot wrote.
	/// </summary>
	private void OnUpgradeButton()
	{
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04",eSoundType.FX);
		if(onHandler != null)
		{
			onHandler(materialSlot);
		}
	}

	public void Render(int charIndex, UpgradeInfo info, int dataValue, bool click = false)
	{
		List<UnityEngine.DataTable.ST_UPGRADE_PILOT> upgradePilot = DataManager.Instance.dataTable.st_upgrade_pilot;
	
		currentIndex = charIndex;

		float temp1 = 0;
		
		// A click animates the bar and delays the icon refresh by 2 seconds. Otherwise the bar
		// jumps to dataValue * 0.1, so level 4 gives 0.4.
		if(click == true)
		{
			temp1 = 2;
			StartCoroutine(MoveBar(0, 0.02f));
		}
		else	
		{
			temp1 = 0;
			bar.Value = (dataValue) * 0.1f;
		}

		for(int index = 0; index < upgradePilot.Count; index++)
		{
			if(currentIndex == upgradePilot[index].Index)
			{
				break;
			}
		}
		
		SetSlot(info, dataValue, temp1);
	}
	
	private IEnumerator MoveBar(int index, float value)
	{
		float temp = 0;
			
		// With step 0.02 the loop runs five frames (0.02 up to 0.10), so the bar rises by 0.1, one
		// level.
		while(temp < 0.09f)
		{
			temp += value;
			bar.Value += value;
			yield return 0;	
		}
	}
	
	private void SetSlot(UpgradeInfo info, int value, float time)
	{
		List<UnityEngine.DataTable.ST_UPGRADE_MATERIAL> upgradeMaterialList = DataManager.Instance.dataTable.st_upgrade_material;
		
		// Past the last level the row keeps its previous price and icons.
		if(info.Price.Length <= value)
		{
			return;
		}
		
		price.text = info.Price[value].ToString();
		for(int index = 0; index < upgradeMaterialList.Count; index++)
		{
		    int dummyIndex = upgradeMaterialList[index].Index;
		    // This is an else-if, so when both materials share an ID only slot1Index is set. With
		    // no match, the old positions stay.
		    if(dummyIndex == info.Material1[value])
            {
                materialSlot.slot1Index = index;
            }
            else if(dummyIndex == info.Material2[value])
            {
                materialSlot.slot2Index = index;
            }
		}
        materialSlot.slot1Cnt = info.Material1Count[value];
        materialSlot.slot2Cnt = info.Material2Count[value];
        
        StartCoroutine(SetIcon(material_1, info.Material1[value], info.Material1Count[value], time));
		StartCoroutine(SetIcon(material_2, info.Material2[value], info.Material2Count[value], time));
	}
	
	private IEnumerator SetIcon(Material material, int materialIndex, int cnt, float time)
	{
		yield return new WaitForSeconds(time);
		
		List<UnityEngine.DataTable.ST_UPGRADE_MATERIAL> upgradeMaterialList = DataManager.Instance.dataTable.st_upgrade_material;
		
		// Material ID 0 means no material and hides both the icon and the count.
		if(materialIndex == 0)
		{
			material.item.gameObject.SetActive(false);
			material.count.gameObject.SetActive(false);
			yield break;
		}
		
		// A nonzero ID with a count of zero or less leaves the icon and count as they were.
		if(cnt > 0)
		{
            for(int i = 0; i < upgradeMaterialList.Count; i++)
            {
                if(materialIndex == upgradeMaterialList[i].Index)
                {
                    string spritename = upgradeMaterialList[i].Icon;
                    material.item.gameObject.SetActive(true);
                    material.item.SetSprite(spritename);
                    break;
                }
            }
            // The number is shown only for amounts above one.
            if(cnt > 1)
			{
				material.count.gameObject.SetActive(true);
				material.count.text = cnt.ToString();
			}
			else
			{
				material.count.gameObject.SetActive(false);
			}
		}
	}
}
