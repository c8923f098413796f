/*
 * Plays the star-upgrade animation for one pilot. Render shows only the selected pilot object.
 * StarUpAnimStart shows one star object per owned star and starts the main animation, then after a
 * delay triggers the animator of the highest owned star. OnStarPopup hides the stars and asks the
 * store cover's state manager to open the star-state popup. Render must run first so that
 * currentIndex names the right character row.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StarUpgradeAction : MonoBehaviour 
{
	[System.Serializable]
	public class EyeWink
	{
		public GameObject eye;
		public GameObject wink;
	}

	[System.Serializable]
	public class AnimStar
	{
		public GameObject parent;
		public Animator[] anim;
		public GameObject[] Obj;
	}

	public Animator starUpAnim;
	public GameObject[] pilot;
	public AnimStar animStar = null;

	private int currentIndex = 0;
	public EyeWink[] eyeWink = null;

	public void Render(int index)
	{
		currentIndex = index;
		for(int i = 0; i < pilot.Length; ++i)
		{
			if(i == currentIndex)
				pilot[i].SetActive(true);
			else
				pilot[i].SetActive(false);	
		}	
	}

	public void StarUpAnimStart()
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		// index ends as findStarCnt - 1, capped at anim.Length - 1. With 0 stars it stays 0, so
		// the trigger on star 0 still fires.
		int index = 0;

		int findStarCnt = dataManager.GetAccountData.GetFindCharacterStarCount(dataTable.st_character[currentIndex].Index);
	
		for(int i = 0; i < animStar.anim.Length; ++i)
		{
			if(i < findStarCnt)
			{
				index = i;
				animStar.Obj[i].gameObject.SetActive(true);
			}
			else
			{
				animStar.Obj[i].gameObject.SetActive(false);
			}
		}


		starUpAnim.SetTrigger("Start");

		StartCoroutine(StarStart(index));
	}

	IEnumerator StarStart(int index)
	{
		yield return new WaitForSeconds(1.23f);
	
		animStar.parent.gameObject.SetActive(true);	
		
		// The trigger name is built from the position, so index 2 fires "Star2" on anim[2].
		animStar.anim[index].SetTrigger("Star" + index);
	}

	void OnStarPopup()
	{
		animStar.parent.gameObject.SetActive(false);

		GameObject obj = PopupManager.Instance.FindSavePrefab("StoreCover");
		StoreCoverPopup store = obj.GetComponent<StoreCoverPopup>();
	
		StartCoroutine(store.stateMgr.CallStarStatePopupActive());
	}

	/// <summary>
	/// show true swaps every eye for its wink object, and false restores the open eyes.
	/// </summary>
	public void WinkState(bool show)
	{
		for(int i = 0; i < eyeWink.Length; ++i)
		{
			eyeWink[i].wink.SetActive(show);
			eyeWink[i].eye.SetActive(!show);
		}
	}
}
