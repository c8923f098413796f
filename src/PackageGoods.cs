/*
 * The package offer ("present") shown in the store cover's pilot, parts and upgrade views. SetPackage
 * takes the st_package indexes on offer (the list from st_constant_value, or the beginner and strong
 * upgrade packages) and the callback that opens the package store. PresentUpdate shows the first
 * package the player may still buy and hides the offer when every one is sold out.
 */
using System.Collections.Generic;
using UnityEngine;

public class PackageGoods : MonoBehaviour
{
	public delegate void OnQuickPackage(int index, List<int> indexList);

	public GameObject goods;
	public tk2dTextMesh goodsName;

	private List<int> indexList = new List<int>();
	private int currentIndex;
	private OnQuickPackage onQuickPackage;

	public void SetPackage(int beginner, int strong, List<int> indexs, OnQuickPackage quick)
	{
		onQuickPackage = quick;

		indexList.Clear();
		if (indexs != null)
		{
			indexList.AddRange(indexs);
		}
		else
		{
			indexList.Add(beginner);
			indexList.Add(strong);
		}

		PresentUpdate();
	}

	public void PresentUpdate()
	{
		DataTable.ST_PACKAGE package = null;
		for (int i = 0; i < indexList.Count && package == null; i++)
		{
			package = PackageStorePopup.FindPackage(indexList[i]);
			if (package != null && PackageStorePopup.IsSoldOut(package))
				package = null;
		}

		goods.SetActive(package != null);
		if (package == null)
			return;

		currentIndex = package.Index;
		goodsName.text = DataManager.Instance.GetString(package.NameKey);
	}

	void OnGoodsClick()
	{
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		if (onQuickPackage != null)
			onQuickPackage(currentIndex, indexList);
	}
}
