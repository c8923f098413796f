/*
 * Static upgrade helpers. As written, GetLevel always reports level 1, star 1 and exp 1,
 * CheckUpgrade always returns false, and SetUpgrade only looks up the material and character rows
 * and returns. TryUpgrade therefore returns true only when perfect is set, after calling
 * SetUpgrade.
 */
using static UnityEngine.DataTable;

public class UpgradeSystem
{
	public static void GetLevel(AccountData.AccountDataInfo.ChracterData characterData, out int level, out int star, out float exp)
	{
		star = 1;
		level = 1;
		exp = 1f;
	}

	public static bool CheckUpgrade(int level)
	{
		return false;
	}

	public static void SetUpgrade(AccountData.AccountDataInfo.ChracterData characterData, int materialIndex)
	{
		DataManager dataManager = DataManager.Instance;
		// Matches the material by its Index field, not by list position.
		ST_UPGRADE_MATERIAL item = dataManager.dataTable.st_upgrade_material.Find(material => material.Index == materialIndex);
		ST_CHARACTER characterTable = dataManager.GetCharacterUnitData((int)characterData.index.Value);
		if (item == null || characterTable == null)
		{
			return;
		}
	}

	public static bool TryUpgrade(AccountData.AccountDataInfo.ChracterData characterData, int materialIndex, bool perfect = false)
	{
		int level, star;
		float exp;
		GetLevel(characterData, out level, out star, out exp);

		if (perfect)
		{
			SetUpgrade(characterData, materialIndex);
			return true;
		}
		if (CheckUpgrade(level))
		{
			SetUpgrade(characterData, materialIndex);
			return true;
		}
		return false;
	}
}
