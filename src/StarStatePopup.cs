/*
 * Fills a star-state popup for one character. The title and the per-level labels are looked up as
 * localized strings from the data table. The account's star count for that character then decides
 * which bar and star animators run. Every entry that does not match is stopped and reset to the
 * default materials.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StarStatePopup : MonoBehaviour 
{
	[System.Serializable]
	public class StarState
	{
		public int count;
		public Animator bar;
		public Animator[] star;
	}

	public tk2dTextMesh title;
	public Material defaultBar;
	public Material defaultStar;

	public tk2dTextMesh[] starState = null;
	public List<StarState> starStateList = null;

	/// <summary>
	/// index is a row position in st_character, not the character's Index value. The label loop
	/// assumes starState has at least as many elements as StarStateName has entries.
	/// </summary>
	public void Render(int index)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		title.text = dataManager.GetString("ST_PIOLOT_UPGRADE_000014");

		for(int i = 0; i < dataTable.st_character[index].StarStateName.Count; ++i)
		{
			string starState = dataManager.GetString(dataTable.st_character[index].StarStateName[i]);
			this.starState[i].text = starState;
		}

		int cnt = dataManager.GetAccountData.GetFindCharacterStarCount(dataTable.st_character[index].Index);
		SetStar(cnt);
	}

	void SetStar(int cnt)
	{	
		for (int i = 0; i < starStateList.Count; ++i)
		{
			// Only entries whose count equals the owned star count are enabled. With cnt 2, the
			// entry with count 2 animates and every other entry is disabled. If no entry matches,
			// all of them are disabled.
			if(starStateList[i].count == cnt)
			{
				starStateList[i].bar.enabled = true;
				for (int j = 0; j < starStateList[i].star.Length; ++j)
					starStateList[i].star[j].enabled = true;
			}
			else
			{
				starStateList[i].bar.enabled = false;
				starStateList[i].bar.renderer.material = defaultBar;
				for (int j = 0; j < starStateList[i].star.Length; ++j)
				{
					starStateList[i].star[j].enabled = false;
					starStateList[i].star[j].renderer.material = defaultStar;
				}
			}
		}
	}
}
