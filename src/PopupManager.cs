/*
 * Opens popups by key. Each one is instantiated from prefabList under parentObj on its first
 * request, and the instance is cached in prefabSaveList so later opens reuse it. OpenPopup shows
 * the block box, activates the instance and calls its Init: DefaultPopup gets the button type,
 * while others go through BasePopup. ShowBlockBox toggles a shared blocking child and the popup
 * camera based on ShowPopupCount and whether CameraManager is active. RemovePopup and Release
 * destroy instances and drop their cache entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	[Serializable]
	public class KeyPair
	{
		public string key;

		public GameObject prefab;
	}

	public enum POPUPTYPE
	{
		NONE,
		EXCEIPTION
	}

	public enum POPUP_STATE
	{
		NONE,
		TUTORIAL
	}

	/// <summary>
	/// Toggled only while the CameraManager object is inactive.
	/// </summary>
	public tk2dCamera camera;

	private static PopupManager instance;

	public GameObject parentObj;

	/// <summary>
	/// First child of this object, captured in Awake, which must run before ShowBlockBox.
	/// </summary>
	private GameObject blockBox;

	public List<KeyPair> prefabList = new List<KeyPair>();

	/// <summary>
	/// Live instances by key; lookups return the first match.
	/// </summary>
	private List<KeyPair> prefabSaveList = new List<KeyPair>();

	public GameObject myblockBox;

	public static PopupManager Instance
	{
		get
		{
			return instance;
		}
	}

	public List<KeyPair> PrefabSaveList
	{
		get
		{
			return prefabSaveList;
		}
	}

	public int ShowPopupCount { get; set; }

	private void Awake()
	{
		instance = this;
		ShowPopupCount = 0;
		blockBox = base.gameObject.transform.GetChild(0).gameObject;
		myblockBox = blockBox;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// With CameraManager inactive, show turns the camera on, and hide turns it off only when
	/// ShowPopupCount is below 1. The EXCEIPTION type always applies show to the block box; other
	/// types apply it only when ShowPopupCount is below 1.
	/// </summary>
	public void ShowBlockBox(bool show, POPUPTYPE type = POPUPTYPE.NONE)
	{
		if (!CameraManager.Instance.gameObject.activeSelf && ShowPopupCount < 1 && !show)
		{
			camera.gameObject.SetActive(false);
		}
		else if (!CameraManager.Instance.gameObject.activeSelf && show)
		{
			camera.gameObject.SetActive(true);
		}
		if (type == POPUPTYPE.EXCEIPTION)
		{
			blockBox.SetActive(show);
		}
		else if (ShowPopupCount < 1)
		{
			blockBox.SetActive(show);
		}
	}

	public bool BlockBoxActiveState()
	{
		return blockBox.activeSelf;
	}

	/// <summary>
	/// The key must exist in prefabList; otherwise GetPopup logs it and returns null. Keys other
	/// than "Default" need a BasePopup component.
	/// </summary>
	public GameObject OpenPopup(string key, int btnType = 0, Action onOk = null, Action onClose = null, params object[] arg)
	{
		ShowBlockBox(true);
		GameObject popup = GetPopup(key);
		popup.SetActive(true);
		if (key == "Default")
		{
			DefaultPopup defaultPopup = popup.GetComponent<DefaultPopup>();
			if (defaultPopup != null)
			{
				defaultPopup.Init(btnType, onOk, onClose, arg);
			}
		}
		else
		{
			BasePopup basePopup = popup.GetComponent<BasePopup>();
			basePopup.Init(onOk, onClose, arg);
		}
		return popup;
	}

	/// <summary>
	/// A popup that has not been created yet is created here and then deactivated.
	/// </summary>
	public void RefreshItemShopTotalMoney()
	{
		GameObject gameObject = FindSavePrefab("ItemShop");
		UnityEngine.Debug.Log("点击关卡。。。");
		if (gameObject == null)
		{
			gameObject = GetPopup("ItemShop");
			SubRefreshItemShopTotalMoney(gameObject);
			gameObject.SetActive(false);
		}
		else
		{
			SubRefreshItemShopTotalMoney(gameObject);
		}
	}

	/// <summary>
	/// Only an active ItemControl has its balance reset to the account jewels.
	/// </summary>
	private void SubRefreshItemShopTotalMoney(GameObject obj)
	{
		ItemControl component = obj.GetComponent<ItemControl>();
		if (!(component == null) && component.gameObject.activeSelf)
		{
			component.TotalMoney = (int)DataManager.Instance.GetAccountData.jewel.Value;
		}
	}

	private GameObject GetPopup(string key)
	{
		GameObject gameObject = FindPrefab(key);
		if (gameObject != null)
		{
			GameObject savedPopup = FindSavePrefab(key);
			if (savedPopup != null)
			{
				return savedPopup;
			}
			return CreatePopup(gameObject, key);
		}
		UnityEngine.Debug.LogError(key);
		return null;
	}

	/// <summary>
	/// Centres the copy in x and y while keeping its z, then caches it under the key.
	/// </summary>
	private GameObject CreatePopup(GameObject popup, string key)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(popup) as GameObject;
		gameObject.transform.parent = parentObj.transform;
		gameObject.transform.localPosition = new Vector3(0f, 0f, gameObject.transform.localPosition.z);
		KeyPair keyPair = new KeyPair();
		keyPair.key = key;
		keyPair.prefab = gameObject;
		prefabSaveList.Add(keyPair);
		return gameObject;
	}

	private GameObject FindPrefab(string key)
	{
		KeyPair keyPair = prefabList.Find((KeyPair item) => item.key == key);
		if (keyPair != null)
		{
			return keyPair.prefab;
		}
		return null;
	}

	/// <summary>
	/// True only when an instance exists and is active.
	/// </summary>
	public bool IsOpenPopup(string key)
	{
		KeyPair keyPair = prefabSaveList.Find((KeyPair item) => item.key == key);
		if (keyPair != null)
		{
			return keyPair.prefab.gameObject.activeSelf;
		}
		return false;
	}

	public GameObject FindSavePrefab(string key)
	{
		KeyPair keyPair = prefabSaveList.Find((KeyPair item) => item.key == key);
		if (keyPair != null)
		{
			return keyPair.prefab;
		}
		return null;
	}

	/// <summary>
	/// Destroys and uncaches the instance, so the next open instantiates a new one.
	/// </summary>
	public void RemovePopup(string key)
	{
		KeyPair keyPair = prefabSaveList.Find((KeyPair item) => item.key == key);
		if (keyPair != null)
		{
			UnityEngine.Object.Destroy(keyPair.prefab);
			prefabSaveList.Remove(keyPair);
		}
	}

	/// <summary>
	/// A tutorialComplete value of 0 resets the temporary account data before the static ExitGame
	/// call goes to the Java class.
	/// </summary>
	public void OnQuitGame()
	{
		if (DataManager.Instance.GetAccountData.tutorialComplete.Value == 0)
		{
			DataManager.Instance.TempAccountDataInit();
		}
		UnityEngine.Debug.Log("11");
		UnityEngine.Debug.Log("调用安卓。。。。");
		PayControl.Instance.instance_JClass.CallStatic("ExitGame");
	}

	/// <summary>
	/// Logs every active popup while the block box is shown and the CameraManager camera object is
	/// inactive.
	/// </summary>
	public void IsWarringCheck()
	{
		if (blockBox.activeSelf && !CameraManager.Instance.camera.activeSelf)
		{
			for (int i = 0; i < prefabSaveList.Count; i++)
			{
				UnityEngine.Debug.Log(prefabSaveList[i].prefab.activeSelf);
				if (prefabSaveList[i].prefab.activeSelf)
				{
					UnityEngine.Debug.Log("Warring : " + prefabSaveList[i].prefab.name);
				}
			}
		}
	}

	/// <summary>
	/// While the Tutorial popup is open, equip data is reset instead of asking for confirmation.
	/// </summary>
	public void OpenPurchaseConfirmPopup(string iconName, string desc, Action cbOk = null, Action cbClose = null)
	{
		if (IsOpenPopup("Tutorial"))
		{
			DataManager.Instance.GetGlobalGameData.InitEquipData();
			return;
		}
		OpenPopup("PurchaseConfirm", 0, cbOk, cbClose, iconName, desc);
	}

	/// <summary>
	/// One entry per call: queued characters go first with argument 1, then weapon parts with
	/// argument 2.
	/// </summary>
	public void OpenEquipConfirmPopup()
	{
		UnityEngine.Debug.Log("买飞机或武器");
		if (IsOpenPopup("Tutorial"))
		{
			DataManager.Instance.GetGlobalGameData.InitEquipData();
		}
		else if (DataManager.Instance.GetGlobalGameData.equipableCharacter.Count > 0)
		{
			OpenPopup("EquipConfirm", 0, null, null, 1, DataManager.Instance.GetGlobalGameData.equipableCharacter.Dequeue());
		}
		else if (DataManager.Instance.GetGlobalGameData.equipableWeaponParts.Count > 0)
		{
			OpenPopup("EquipConfirm", 0, null, null, 2, DataManager.Instance.GetGlobalGameData.equipableWeaponParts.Dequeue());
		}
	}

	/// <summary>
	/// Hides cached popups, destroys every child of parentObj, clears the cache, then requests the
	/// block box off, which still depends on ShowPopupCount.
	/// </summary>
	public void Release()
	{
		for (int i = 0; i < prefabSaveList.Count; i++)
		{
			if (prefabSaveList[i].prefab.activeSelf)
			{
				prefabSaveList[i].prefab.SetActive(false);
			}
		}
		while (parentObj.transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(parentObj.transform.GetChild(0).gameObject);
		}
		prefabSaveList.Clear();
		Instance.ShowBlockBox(false);
	}

	/// <summary>
	/// Only TUTORIAL is handled, and only in the main menu scene.
	/// </summary>
	public void OpenPopupState(POPUP_STATE state)
	{
		switch (state)
		{
		case POPUP_STATE.TUTORIAL:
			if (MainMenuScene.Instance != null)
			{
				MainMenuScene.Instance.OpenPopupState(state);
			}
			break;
		}
	}
}
