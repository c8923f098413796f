/*
 * Tracks the main and sub pilot slots of a lineup view. Init collects one pilot child object per
 * table row from each slot's first child, then turns the active markers on or off depending on
 * whether each slot index is non-negative. MainProperties and SubProperties show the chosen
 * pilot's property icon and hide the other side's icon when that side is -1. A negative index
 * means an empty slot throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class CharacterSlotState : MonoBehaviour
{
    /// <summary>
    /// Filled by SetCharacter; each Init call appends one entry per table row.
    /// </summary>
    private List<PilotObject> mainCharList = new List<PilotObject>();
    public List<PilotObject> MainCharacterList { get { return mainCharList; } }

    private List<PilotObject> subCharList = new List<PilotObject>();
    public List<PilotObject> SubCharacterList { get { return subCharList; } }

	public GameObject mainCharSlotSprite;

    public GameObject mainSlot;
    public GameObject subSlot;
    public ActiveCheck activeCheck;
    
    public class PilotObject
    {
        public int pilotIndex;
        public GameObject pilot;
    }

    [System.Serializable]
    public class ActiveCheck
    {
        public tk2dSprite mainProperty;
        public tk2dSprite subProperty;
        public GameObject mainSlotActive;
        public GameObject subSlotActive;
        public GameObject partsSlotActive;
    }
    public void Init(int main, int sub)
    {
        SetCharacter();

        MainSlotCheck(main);

        SubSlotCheck(sub);
    }

    public void MainSlotCheck(int index)
    {
        // A main pilot hides the empty-slot sprite and shows the active marker; a negative index
        // does the reverse.
        if (index >= 0)
        {
            activeCheck.mainSlotActive.SetActive(true);
			mainCharSlotSprite.SetActive(false);
        }
        else
        {
            activeCheck.mainSlotActive.SetActive(false);
			mainCharSlotSprite.SetActive(true);
        }
    }

    public void SubSlotCheck(int index)
    {
        if (index >= 0)
        {
            activeCheck.subSlotActive.SetActive(true);
        }
        else
        {
            activeCheck.subSlotActive.SetActive(false);
        }
    }

    public void MainProperties(int mainIndex, int subIndex)
    {
        if (mainIndex < 0)
        {
            return;
        }

        // mainIndex is a list position into st_character; its table Index is then used to fetch
        // the unit data that names the property sprite.
        int charIndex = DataManager.Instance.dataTable.st_character[mainIndex].Index;

        DataTable.ST_CHARACTER buffer = DataManager.Instance.GetCharacterUnitData(charIndex);

        // Only -1 hides the sub icon here; other negative values leave it as it is.
        if (subIndex == -1)
        {
            activeCheck.subProperty.gameObject.SetActive(false);
        }
        if (mainIndex >= 0)
        {
            activeCheck.mainProperty.gameObject.SetActive(true);
            activeCheck.mainProperty.SetSprite(buffer.PropertyName);
        }
    }

    public void SubProperties(int mainIndex, int subIndex)
    {
        if (subIndex < 0)
        {
            return;
        }

        int charIndex               = DataManager.Instance.dataTable.st_character[subIndex].Index;
        DataTable.ST_CHARACTER buffer = DataManager.Instance.GetCharacterUnitData(charIndex);

        if (mainIndex == -1)
        {
            activeCheck.mainProperty.gameObject.SetActive(false);
        }
        
        if (subIndex >= 0)
        {
            activeCheck.subProperty.gameObject.SetActive(true);
            activeCheck.subProperty.SetSprite(buffer.PropertyName);
        }
    }

    public void CharacterActive(bool show)
    {
        // Passing true hides both slot roots, and false shows them.
        mainSlot.SetActive(!show);
        subSlot.SetActive(!show);
    }

    private void SetCharacter()
    {
        DataManager dataManager = DataManager.Instance;

        int num = mainSlot.transform.GetChild(0).childCount ;
     
        for (int i = 0; i < dataManager.dataTable.st_character.Count; i++)
        {
			mainCharList.Add(Create(i, mainSlot));
			subCharList.Add(Create(i, subSlot));
        }
    }

    /// <summary>
    /// Takes the child at the same position as the table row under the slot's first child, so the
    /// prefab children must be in table order and at least as many as there are rows.
    /// </summary>
    private PilotObject Create(int index, GameObject obj)
    {
        Transform buffer = obj.transform.GetChild(0);
		return new PilotObject
		{
			pilotIndex = DataManager.Instance.dataTable.st_character[index].Index,
			pilot = buffer.transform.GetChild(index).gameObject
		};
    }
}
