/*
 * The package store popup ("PackageStore"), opened from a package offer (PackageGoods) with
 * PACKAGE_STATE.SOLO, the st_package index and the offer's list. It shows the package and sells it
 * for cash through PayControl; a paid package grants its pilot, parts, jewel, materials and items,
 * is saved, refreshes the lobby's money and the store cover's offer, and offers to equip its pilot
 * or parts.
 * myPackageStorePopup ("myPackageStore") is another popup: the Ray/jewel shop switch.
 */
using UnityEngine;

public class PackageStorePopup : BasePopup
{
	public enum PACKAGE_STATE
	{
		SOLO,
	}

	public tk2dTextMesh nameText;
	public tk2dTextMesh priceText;

	private DataTable.ST_PACKAGE package;

	public override void Init(System.Action onOkHandler, System.Action onCloseHandler, params object[] arg)
	{
		base.Init(onOkHandler, onCloseHandler, arg);

		// arg: PACKAGE_STATE.SOLO (one package on show), its st_package index, the offer's list.
		package = FindPackage((int)arg[1]);

		nameText.text = DataManager.Instance.GetString(package.NameKey);
		priceText.text = package.price.ToString();
	}

	public static DataTable.ST_PACKAGE FindPackage(int index)
	{
		return DataManager.Instance.dataTable.st_package.Find(item => item.Index == index);
	}

	/// <summary>
	/// A package sold once only stays sold: the account keeps that for packages 7 and 19.
	/// </summary>
	public static bool IsSoldOut(DataTable.ST_PACKAGE package)
	{
		AccountData.AccountDataInfo.ItemInfo itemData = DataManager.Instance.GetAccountData.itemData;

		if (!package.OnlyOnePurchase)
			return false;

		return (package.Index == 7 && itemData.PackageBox_7) || (package.Index == 19 && itemData.PackageBox_19);
	}

	void OnBuyButton()
	{
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		if (IsSoldOut(package))
			return;

		PayControl.Instance.Pay(package.PayCode.ToString(), package.price.ToString(), "1", name,
			string.Empty, string.Empty, string.Empty, SDKBuy);
	}

	void SDKBuy(bool success, string ssid, string pbid)
	{
		if (!success)
			return;

		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo account = dataManager.GetAccountData;
		GlobalData.GlobalGameData globalData = dataManager.GetGlobalGameData;

		if (package.Character != 0)
		{
			account.AddCharacterList(package.Character);
			globalData.equipableCharacter.Enqueue(package.Character);
		}
		if (package.WeaponParts != 0)
		{
			account.AddWeaponPartsList(package.WeaponParts);
			globalData.equipableWeaponParts.Enqueue(package.WeaponParts);
		}

		account.SaveJewel(package.Jewel);
		for (int i = 0; i < package.MaterialIndex.Count; i++)
		{
			int material = package.MaterialIndex[i];
			account.SetMaterial(material, account.GetMaterial(material) + package.MaterialCount[i]);
		}

		account.itemData.respawnCount.Value += (uint)package.revive;
		account.itemData.skillChargeCount.Value += (uint)package.skill;
		account.itemData.shopItem[(int)ShopItemType.MaxPower].Value += (uint)package.max;
		account.itemData.shopItem[(int)ShopItemType.Defence1].Value += (uint)package.shield;
		// The third shop item is the score bonus.
		account.itemData.shopItem[2].Value += (uint)package.scoreup;

		if (package.OnlyOnePurchase)
		{
			account.itemData.PackageBox_7 |= package.Index == 7;
			account.itemData.PackageBox_19 |= package.Index == 19;
		}

		dataManager.SaveToPlayerPrefabs();

		MainMenuScene.Instance.upperViewManager.RefrashJewelCoinTextByWeaponPartsStore();
		GameObject storeCover = PopupManager.Instance.FindSavePrefab("StoreCover");
		if (storeCover != null)
			storeCover.GetComponent<StoreCoverPopup>().PresentUpdate();

		OnOk();
		PopupManager.Instance.OpenEquipConfirmPopup();
	}
}
