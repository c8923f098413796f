/*
 * Wraps the stage map for the main menu. Init caches the background's planet animation and sets
 * the title. SpriteShowControl forwards to StageStep and replays the end/flash triggers on each
 * passed stage, then runs the warning check. OnStageStep and OnQuickPackageClose accept the
 * selected stage when it is at or below the cleared index. They block input for a second, play the
 * line effect and store the 1-based stage number for the game. OnScroll cycles the planet clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageStepManager : MonoBehaviour
{
	#region Variables

    public StageStep stageStep;

    public LineEffect lineEffect;

	Animation planetAnim;
	
	// Stage title show obj.
	public GameObject titleObj;
	public tk2dTextMesh title;

    #endregion // Variables

    #region Method

    /// <summary>
    /// planetAnim is looked up only once. OnScroll needs Init to have run first.
    /// </summary>
    public void Init()
    {
		if (planetAnim == null)
		{
			planetAnim = MainMenuScene.Instance.upperViewManager.backGroundMove.anim;
		}

		title.text = DataManager.Instance.GetString("ST_STAGE_SCENE_000001");
    }

    public void StageCreate()
	{
		stageStep.StageCreate();
	}

	public void StepToggleIndex(int value)
	{
		stageStep.toggleButton.SelectedIndex = value;
	}

	public void SpriteShowControl(bool show)
	{
		stageStep.SpriteShowControl(show);

		if (show == false)
		{
			return;
		}

		List<StepControl> childStepList = stageStep.StepControlList;
		for (int i = 0; i < childStepList.Count; i++)
		{
			// Only steps before StageIndex, the already cleared ones, get the triggers, and only
			// on the variant that is active.
			if (i < stageStep.StageIndex)
			{
				if (childStepList[i].normalStep.step.activeSelf == true)
				{
					childStepList[i].normalStep.rotation.SetTrigger("End");
					childStepList[i].normalStep.flash.SetTrigger("Start");
				}
				if (childStepList[i].boss.activeSelf == true)
				{
					childStepList[i].bossStep.rotation.SetTrigger("End");
					childStepList[i].bossStep.flash.SetTrigger("Start");
				}
				if (childStepList[i].middleStep.step.activeSelf == true)
				{
					childStepList[i].middleStep.rotation.SetTrigger("End");
					childStepList[i].middleStep.flash.SetTrigger("Start");
				}
			}
		}

        // 경고창 체크
        PopupManager.Instance.IsWarringCheck();
	}

	void OnStageStep()
	{
        int index = this.stageStep.toggleButton.SelectedIndex;

        if(index == -1)
        {            
            return ;
        }

		DataManager dataManager = DataManager.Instance;
		AccountData.AccountDataInfo accountData = dataManager.GetAccountData;

		int ttt = index + 1;
		int value = (int)accountData.clearStageIndex.Value;

		// Stages up to and including the cleared index are enterable. For example, a cleared index
		// of 3 allows indices 0–3, and index 2 stores stage 3.
		if (value >= index)
		{
            // 애니메이션중에는 스테이지 입장 막기
            StartCoroutine(NotClickAcitive());

			LineEffect("Start", true);

			dataManager.GetInGameData.stageSelectIndex = ttt;
		}
	}

    /// <summary>
    /// The block box stays up for one second to cover the entry animation, then is released.
    /// </summary>
    IEnumerator NotClickAcitive()
    {
        this.stageStep.blockBox.SetActive(true);
        MainMenuScene.Instance.lobbySound.PlayOneShotAudio("Button_02");
        yield return new WaitForSeconds(1.0f);
        this.stageStep.blockBox.SetActive(false);
    }

    void LineEffect(string strAnim, bool active)
    {
        this.lineEffect.gameObject.SetActive(active);

        // The effect moves to the selected toggle only on a frame where the mouse button is
        // released. Otherwise it keeps its last position. Z is fixed at 240.
        if(Input.GetMouseButtonUp(0))
        {
            Vector3 triggeringVector3 = this.stageStep.toggleButton.ToggleBtns[this.stageStep.toggleButton.SelectedIndex].transform.position;
            this.lineEffect.gameObject.transform.position = new Vector3(triggeringVector3.x, triggeringVector3.y, 240.0f);
        }

        this.lineEffect.animset.SetTrigger(strAnim);
    }

    void OnQuickPackageClose()
    {
        // Unlike OnStageStep, there is no -1 check, so an empty selection gives index -1 and stage
        // number 0.
        int index = this.stageStep.toggleButton.SelectedIndex;

        int ttt = index + 1;

        DataManager dataManager = DataManager.Instance;
        AccountData.AccountDataInfo accountData = dataManager.GetAccountData;

        int value = (int)accountData.clearStageIndex.Value;

        if (value >= index)
        {
            // 애니메이션중에는 스테이지 입장 막기
            StartCoroutine(NotClickAcitive());
            LineEffect("Start", true);

            dataManager.GetInGameData.stageSelectIndex = ttt;
        }
    }

    /// <summary>
    /// 스테이지 이름 출력 타이틀 활성/비활성 체크
    /// </summary>
    public void StageTitleActive(bool show)
    {
        if (titleObj != null)
        {
            titleObj.SetActive(show);
        }
    }

	string clipName = string.Empty;
	
	void OnScroll()
	{		
		if (planetAnim.isPlaying == true)
		{
			return;
		}
		
		// The first call only primes the clip name without playing. Later calls play the stored
		// clip and advance Planet1 → Planet2 → Planet3 → Planet1, and are ignored while a clip is
		// still playing.
		if (clipName == string.Empty)
		{
			clipName = "Planet1";
			return;
		}
		
		switch (clipName)
		{
		case "Planet1":
			clipName = "Planet2";
			planetAnim.Play("Planet1");
			break;
		case "Planet2":
			clipName = "Planet3";
			planetAnim.Play("Planet2");
			break;
		case "Planet3":
			clipName = "Planet1";
			planetAnim.Play("Planet3");
			break;
		}
	}

    #endregion // Method
}
