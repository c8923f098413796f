/*
 * Turns horizontal swipes and the description button on the store cover popup into index changes.
 * The index wraps within Count, and the parent StoreCoverPopup is asked to render the new
 * position. Swipes are ignored while the tutorial prefab is active. The popup sets Count and
 * CurrentIndex before swipes are meaningful.
 */
using System;
using UnityEngine;

public class StoreCoverInput : MonoBehaviour 
{
	public tk2dTextMesh description = null;
	public tk2dUIScrollableArea scroll = null;
	public GameObject descriptionBtn;
	
	private int currentIndex = 0;
	private int count = 0;
	private Action onDescripitonButton;

	public int CurrentIndex
	{
		get
		{
			return this.currentIndex;
		}
		set
		{
			this.currentIndex = value;
		}
	}

	public int Count
	{
		get
		{
			return this.count;
		}
		set
		{
			this.count = value;
		}
	}

	public StoreCoverPopup CoverPopup { get; set; }

	/// <summary>
	/// Falls back to the nearest StoreCoverPopup among the parents when none was assigned.
	/// </summary>
	void Awake()
	{

		if (CoverPopup == null)
		{
			CoverPopup = GetComponentInParent<StoreCoverPopup>();
		}
	}

	public void Init(Action action)
	{
		onDescripitonButton = action;
	}
	
	Vector3 startPos = Vector3.one;
	Vector3 lastPos = Vector3.zero;


	void OnSlideDown()
	{
		GameObject obj = PopupManager.Instance.FindSavePrefab("Tutorial");
		if (obj != null && obj.activeInHierarchy)
			return;

		startPos = Input.mousePosition;
	}
	
	void OnSlideUp()
	{
		GameObject obj = PopupManager.Instance.FindSavePrefab("Tutorial");
		if (obj != null && obj.activeInHierarchy)
			return;
		
		lastPos = Input.mousePosition;
		
		// A press and release at the same point is not a swipe. Moves that are more vertical than
		// horizontal are ignored too.
		if (startPos != lastPos)
		{
			float offY = Mathf.Abs(startPos.y - lastPos.y);
			float offX = Mathf.Abs(startPos.x - lastPos.x);
			
			if (offX > offY)
			{
				// Positions are truncated to int before comparing. Moving from x 300 to x 120
				// gives left true, which advances the index.
				bool left = (int)startPos.x > (int)lastPos.x;
				ChangeInfo(left);
			}
		}

	}

	public void ChangeInfo(bool left)
	{
		MainMenuScene.Instance.lobbySound.PlayOneShotAudio("UI_Slide", eSoundType.FX);
		
		if (left)
		{
			currentIndex++;
		}
		else
		{
			currentIndex--;
		}
		
		// The index wraps at both ends. With count 4, advancing from 3 gives 0 and going back from
		// 0 gives 3. With count 0, advancing gives 0 and going back gives -1.
		if (currentIndex >= count)
		{
			currentIndex = 0;
		}
		else if (currentIndex < 0)
		{
			currentIndex = count - 1;
		}
		
		CoverPopup.Render(currentIndex, left);
	}


	public void DescriptionRender(int index)
	{
		DataManager dataManager = DataManager.Instance;
		DataTable dataTable = dataManager.dataTable;

		string descriptionIndex = dataTable.st_upgrade_pilot[index].Description;
		description.text = dataManager.GetString(descriptionIndex);
		// The content length follows the rendered text height, and the scroll position resets to
		// the start.
		scroll.ContentLength = description.renderer.bounds.size.y;
		scroll.Value = 0.0f;
	}

	public int GetCurrentIndex()
	{
		return currentIndex;
	}

	void OnCharacterDescriptionButton()
	{
		MainMenuScene mainMenuScene = MainMenuScene.Instance;
		mainMenuScene.lobbySound.PlayOneShotAudio("Button_04", eSoundType.FX);

		if (onDescripitonButton != null)
		{
			onDescripitonButton();
		}
	}

	public void DescriptionButtonShow(bool show)
	{
		descriptionBtn.SetActive(show);
	}

}
