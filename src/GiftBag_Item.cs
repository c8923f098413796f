/*
 * Fills one gift bag entry: the title and icon sprites and a count shown through NumUI, with digit
 * objects and an X marker whose placement depends on how many digits the count has. AddData
 * collects the row's nonzero rewards into NumberLise in a fixed order, and ShowInFo displays the
 * element at its i argument.
 */
using UnityEngine;
using System.Collections.Generic;
public class GiftBag_Item : MonoBehaviour
{
    public tk2dSprite TitleName;
    public tk2dSprite ItemImage;
    public NumUI Number1;
    public GameObject[] Number2;
    public GameObject X;

    /// <summary>
    /// Indexed by digit count, so a count of 250 places X at V_X[3]; the array must be longer than
    /// the widest count.
    /// </summary>
    public float[] V_X;//X的位置存储

    /// <summary>
    /// Cleared only in OnEnable, while each ShowInFo call appends the row again, so entries from
    /// earlier calls stay ahead of new ones until the next enable.
    /// </summary>
    public List<int> NumberLise;
    private void OnEnable()
    {
        // Hides every digit object so that ShowInFo turns on only as many as it needs.
        for (int i = 0; i < Number2.Length; i++)
        {
            Number2[i].SetActive(false);
        }
        NumberLise.Clear();
    }
    public void ShowInFo(int index, int i)
    {
       
        DataTable myDataTable = DataManager.Instance.dataTable;
        TitleName.SetSprite(myDataTable.st_giftBag[index].TitleName[i]);
        // When the bag holds a character or weapon parts, the icon list is read one entry ahead (i
        // + 1).
        if (myDataTable.st_giftBag[index].Character != 0 || myDataTable.st_giftBag[index].WeaponParts!=0)
        {
            ItemImage.SetSprite(myDataTable.st_giftBag[index].IconName[i + 1]);
        }
        else
        {
            ItemImage.SetSprite(myDataTable.st_giftBag[index].IconName[i]);
        }
        AddData(index);
        int digit = 0;
        // A count of 1200 has four digits, so Number2[0] to Number2[3] are activated.
        while (digit < NumberLise[i].ToString().Length)
        {
            Number2[digit].SetActive(true);
            digit++;
        }
        X.transform.localPosition = new Vector3(V_X[NumberLise[i].ToString().Length], X.transform.localPosition.y, X.transform.localPosition.z);
        Number1.SetValue(NumberLise[i]);
        
    }
    /// <summary>
    /// The order is jewel, materials 1 to 4, revive, skill, max, shield, ray, and zeros are
    /// skipped, so positions shift. For example, jewel 0, revive 5 and skill 2 give [5, 2].
    /// </summary>
    void AddData(int index)
    {
        DataTable myDataTable = DataManager.Instance.dataTable;
        int jewel=myDataTable.st_giftBag[index].Jewel;
        int revive=myDataTable.st_giftBag[index].revive;
        int skill=myDataTable.st_giftBag[index].skill;
        int max = myDataTable.st_giftBag[index].max;
        int shield=myDataTable.st_giftBag[index].Shield;
        int ray = myDataTable.st_giftBag[index].Ray;

        int material1 = 0;
        int material2 = 0;
        int material3 = 0;
        int material4 = 0;
        if (jewel!=0)
        {
            NumberLise.Add(jewel);
        }
        if (myDataTable.st_giftBag[index].MaterialIndex.Count != 0)
        {
            // When a material id repeats, its later count wins; ids outside 1 to 4 are ignored.
            for (int i = 0; i < myDataTable.st_giftBag[index].MaterialIndex.Count; i++)
            {
                if (myDataTable.st_giftBag[index].MaterialIndex[i] == 1)
                {
                    material1 = myDataTable.st_giftBag[index].MaterialCount[i];
                }
                if (myDataTable.st_giftBag[index].MaterialIndex[i] == 2)
                {
                    material2 = myDataTable.st_giftBag[index].MaterialCount[i];
                }
                if (myDataTable.st_giftBag[index].MaterialIndex[i] == 3)
                {
                    material3 = myDataTable.st_giftBag[index].MaterialCount[i];
                }
                if (myDataTable.st_giftBag[index].MaterialIndex[i] == 4)
                {
                    material4 = myDataTable.st_giftBag[index].MaterialCount[i];
                }
            }
            if (material1 != 0)
            {
                NumberLise.Add(material1);
            }
            if (material2 != 0)
            {
                NumberLise.Add(material2);
            }
            if (material3 != 0)
            {
                NumberLise.Add(material3);
            }
            if (material4 != 0)
            {
                NumberLise.Add(material4);
            }
        }
        if (revive != 0)
        {
            NumberLise.Add(revive);
        }
        if (skill != 0)
        {
            NumberLise.Add(skill);
        }
        if (max != 0)
        {
            NumberLise.Add(max);
        }
        if (shield != 0)
        {
            NumberLise.Add(shield);
        }
        if (ray != 0)
        {
            NumberLise.Add(ray);
        }
    }
}
