/*
 * Builds preview objects for every weapon-parts row in the data table, parents them under
 * rightParts, and shows only the one matching the account's saved main weapon parts. Init drives
 * the order: DicInsert fills the single "WeaponEquip" list in table order, SetPartsViewPosition
 * parents and hides each entry, and OnRightSetting activates and enables attack on the chosen
 * entry. List positions mirror table rows, and a null is kept for any row whose preview could not
 * be created so indexes stay aligned.
 */
#region 

using System.Collections.Generic;
using UnityEngine;

#endregion

public class PartsSelect : MonoBehaviour
{
    public GameObject rightParts;
    public GameObject partsSpriteR;

    /// <summary>
    /// Only the "WeaponEquip" key is added; Dictionary.Add throws on a repeated key, so Init must
    /// run once per instance.
    /// </summary>
    private readonly Dictionary<string, List<WeaponParts>> weaponPartsDic = new Dictionary<string, List<WeaponParts>>();

    /// <summary>
    /// Local x offsets for the right and left animator children, spreading the two sides 80 units
    /// from center.
    /// </summary>
    private readonly Vector3 vecRight = new Vector3(80, 0, 0);
    private readonly Vector3 vecLeft = new Vector3(-80, 0, 0);

    public void Init()
    {
        DicInsert("WeaponEquip");

        // The loop bound comes from the same table DicInsert used, so it equals the list length.
        for (int i = DataManager.Instance.dataTable.st_weapon_parts.Count, index = 0; index < i; index++)
        {
            SetPartsViewPosition(weaponPartsDic["WeaponEquip"][index], rightParts.transform);
            // 더미데이터때문에 += i 였는데, Index + 1 이라 인덱스를 리스트의 길이를 생각해서 조정해줌
        }

        OnRightSetting();
    }

    /// <summary>
    /// Resets one entry's animator offsets: for "WeaponEquip" right moves to +80 and left to
    /// center, while any other key puts right at center and left at -80.
    /// </summary>
    private void WeaponInit(string wepon, int index)
    {
        // 리스트를 검색하면서 인덱스를 찾아서 그걸 가지고 움직임을 조정

        Animator leftAnim = weaponPartsDic[wepon][index].leftAnimController;
        Animator rightAnim = weaponPartsDic[wepon][index].rightAnimController;

        if (wepon == "WeaponEquip")
        {
            if (rightAnim != null) rightAnim.transform.localPosition = vecRight;
            if (leftAnim != null) leftAnim.transform.localPosition = Vector3.zero;
        }
        else
        {
            if (rightAnim != null) rightAnim.transform.localPosition = Vector3.zero;
            if (leftAnim != null) leftAnim.transform.localPosition = vecLeft;
        }
    }

    private void DicInsert(string strkey)
    {
        var temp = new List<WeaponParts>();

        // i counts down from Count-1 to 0 while max - i walks rows upward, so rows are appended in
        // table order; with 3 rows, i = 2,1,0 reads rows 0,1,2.
        for (int i = DataManager.Instance.dataTable.st_weapon_parts.Count - 1,
            max = DataManager.Instance.dataTable.st_weapon_parts.Count - 1; i >= 0; i--)
        {
            WeaponParts tempWeapon =
                UnitManager.Instance.CreatePreWeaponPartsList(DataManager.Instance.dataTable.st_weapon_parts[max - i].Index);

            if (tempWeapon == null)
            {
                // The null placeholder keeps each list index equal to its table row index.
                temp.Add(null);
            }
            else
            {
                if (tempWeapon.GetWeapon != null)
                {
                    // The first non-null weapon with CASTING launch type swaps the main weapon
                    // using its fourth castingTime entry, and then the search stops.
                    for (var j = 0; j < tempWeapon.GetWeapon.Length; j++)
                    {
                        if (tempWeapon.GetWeapon[j] == null)
                            continue;

                        if (tempWeapon.GetWeapon[j].weaponLaunchType != eWeaponLaunchType.CASTING)
                            continue;

                        var index = string.Empty;
                        index = tempWeapon.rightUIWeaponIndex;
                        tempWeapon.ChangeMainWeapon(index, tempWeapon.GetWeapon[j].castingTime[3]);
                        break;
                    }
                }

                // Projectile depth is taken from this component's world z.
                tempWeapon.SetProjectileDepth(transform.position.z);
                temp.Add(tempWeapon);
            }
        }

        weaponPartsDic.Add(strkey, temp);
    }

    private void SetPartsViewPosition(WeaponParts weapon, Transform obj)
    {
        if (weapon == null) return;

        if (weapon.rightAnimController != null)
            weapon.rightAnimController.transform.localPosition = vecRight;
        if (weapon.leftAnimController != null)
            weapon.leftAnimController.transform.localPosition = vecLeft;

        // The part takes the parent's scale and world position, then stays hidden until
        // OnRightSetting picks it.
        weapon.transform.parent = obj.transform;
        weapon.transform.localScale = obj.transform.localScale;
        weapon.transform.position = obj.transform.position;

        weapon.gameObject.SetActive(false);
    }

    public void SpriteShowControl(bool show)
    {
        // Inverted: passing true hides partsSpriteR.
        partsSpriteR.SetActive(!show);
    }

    public void OnRightSetting()
    {
        // A saved value of 0 returns early and leaves every part's visibility as it was.
        int serverIndex = (int) DataManager.Instance.GetAccountData.mainWeaponParts.Value;

        if (serverIndex == 0)
        {
            return;
        }

        // If no row matches serverIndex, min stays 0 and the first row is shown.
        int min = 0;

        // 지금 보여주는 미니언 인덱스와 서버의 인덱스를 비교해서 다르면 보여줄 인덱스를 바꿔준다
        for (int index = 0; index < DataManager.Instance.dataTable.st_weapon_parts.Count; index++)
        {
            if (DataManager.Instance.dataTable.st_weapon_parts[index].Index == serverIndex)
            {
                min = index;
                break;
            }
        }

        // A left animator still at negative x, such as the -80 set by SetPartsViewPosition,
        // triggers WeaponInit, which recenters the left side and moves the right to +80.
        if (weaponPartsDic["WeaponEquip"][min] != null && weaponPartsDic["WeaponEquip"][min].leftAnimController != null &&
            weaponPartsDic["WeaponEquip"][min].leftAnimController.transform.localPosition.x < 0)
        {
            WeaponInit("WeaponEquip", min);
        }

        // The min entry is activated with attack on; every other non-null entry is hidden with
        // attack off.
        for (var i = 0; i < weaponPartsDic["WeaponEquip"].Count; i++)
        {
            if (weaponPartsDic["WeaponEquip"][i] == null)
                continue;

            if (i == min)
            {
                weaponPartsDic["WeaponEquip"][i].gameObject.SetActive(true);
                weaponPartsDic["WeaponEquip"][i].SetAttack(true);
            }

            else
            {
                weaponPartsDic["WeaponEquip"][i].gameObject.SetActive(false);
                weaponPartsDic["WeaponEquip"][i].SetAttack(false);
            }
        }
    }
}
