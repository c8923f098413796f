/*
 * Boss warning and health bar. When enabled, it plays the warning, shows only the intro object
 * named after the current boss's prefab, writes the boss level and name, and switches to boss
 * music outside boss raids. SetHP stores the latest HP, and LateUpdate copies it into the gauge as
 * a fraction of the max set by Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossUI : MonoBehaviour
{
    public tk2dUIProgressBar gauge;

    /// <summary>
    /// Readonly and never assigned, so it stays at its default of 0.
    /// </summary>
    private readonly float updateTime;
    private float currentUpdateTime;
    private float max;
    private float currentGauge;

    public GameObject warning;
    public GameObject HpBg;

    public GameObject[] bossAppearUI;

    public tk2dTextMesh infoText;

    private GameSound gameSound = null;

    float curAction;
    bool barActionFinish = false;

    /// <summary>
    /// In the in-game scene it exits before any UI change while the scene manager or result UI is
    /// missing, or while the result UI is showing. In the tutorial it exits only when the tutorial
    /// manager is missing.
    /// </summary>
    void OnEnable()
    {
        if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
        {
            if (GameSceneManager.Instance == null || GameSceneManager.Instance.resultUI == null || GameSceneManager.Instance.resultUI.gameObject.activeSelf)
            {
                return;
            }

            gameSound = GameSceneManager.Instance.gameSound;
        }
        else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
        {
            if (TutorialGameSceneManager.Instance == null)
            {
                return;
            }

            gameSound = TutorialGameSceneManager.Instance.gameSound;
        }

        warning.SetActive(true);

        for (int i = 0; i < bossAppearUI.Length; ++i)
        {
            bossAppearUI[i].SetActive(false);

            if (UnitControlManager.Instance != null && UnitControlManager.Instance.CurrentBoss != null)
            {
                // An intro object is matched to the boss by its name, and the same name is fired
                // as a trigger on the warning animator.
                if (bossAppearUI[i].name == UnitControlManager.Instance.CurrentBoss.BossInfo.PrefabName)
                {
                    bossAppearUI[i].SetActive(true);

                    var ani = warning.GetComponent<Animator>();
                    if (ani != null)
                    {
                        ani.SetTrigger(bossAppearUI[i].name);
                    }
                }
            }
        }

        if (UnitControlManager.Instance != null && UnitControlManager.Instance.CurrentBoss != null)
        {
            // UILevel is indexed by level minus 1, so a boss at level 1 shows UILevel[0].
            infoText.text = "LV" + UnitControlManager.Instance.CurrentBoss.BossInfo.UILevel[UnitControlManager.Instance.CurrentBoss.GetGameInfo.level - 1] + " "
              + DataManager.Instance.GetString(UnitControlManager.Instance.CurrentBoss.BossInfo.StringKey, 0);
        }

        if (!DataManager.Instance.GetGlobalGameData.IsBossRaid)
        {
            StartCoroutine(BossBGMCoroutine());
        }
    }

    /// <summary>
    /// Polls each frame until a sound object is found, then fades out the in-game BGM, waits 4
    /// seconds of scaled time and starts the boss BGM.
    /// </summary>
    private IEnumerator BossBGMCoroutine()
    {
        while (gameSound == null)
        {
            if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.INGAME_SCENE)
            {
                if (GameSceneManager.Instance == null || GameSceneManager.Instance.resultUI == null || GameSceneManager.Instance.resultUI.gameObject.activeSelf)
                {
                    yield return null;
                }

                gameSound = GameSceneManager.Instance.gameSound;
            }
            else if (DataManager.Instance.GetGlobalGameData.currentSceneType == GlobalData.eSceneType.TUTORIALGAME_SCENE)
            {
                if (TutorialGameSceneManager.Instance == null)
                {
                    yield return null;
                }

                gameSound = TutorialGameSceneManager.Instance.gameSound;
            }

            yield return null;
        }

        gameSound.FadeOut("BGM_InGame", 2, eSoundPlayType.PLAYAUDIO, eSoundType.BGM);
        yield return new WaitForSeconds(4);
        gameSound.PlayAudio("BGM_Boss", true, eSoundType.BGM);
    }

    void OnDisable()
    {
        // Hiding the warning here means the next OnEnable plays it from an off state.
        Debugger.Log("OnDisable");
        if (warning != null)
        {
            warning.SetActive(false);
        }
    }

    //---------------------------------------------------------------
    // Public Methods

    /// <summary>
    /// 보스HP 초기화
    /// </summary>
    /// <param name="maxGauge">MAX HP</param>
    public void Init(float maxGauge)
    {
        gauge.Value = 0f;
        max = maxGauge;
        currentGauge = 0;
    }

    /// <summary>
    /// 보스HP 셋팅
    /// </summary>
    /// <param name="value">HP</param>
    public void SetHP(float value)
    {
        currentGauge = value;
    }

    /// <summary>
    /// Accumulates smoothed time and refreshes once it passes updateTime. With updateTime at 0,
    /// every frame with a positive delta refreshes the gauge.
    /// </summary>
    public void LateUpdate()
    {
        currentUpdateTime += GameTimer.smoothDeltaTime;

        if (updateTime < currentUpdateTime)
        {
            currentUpdateTime -= updateTime;
            UpdateUI();
        }
    }

    //---------------------------------------------------------------
    // Private

    private void UpdateUI()
    {
        // Repeats the check after the subtraction. Example: with a delta of 0.016 and updateTime
        // 0, the remainder is 0.016 and the bar updates. A max of 0 would make the float division
        // give infinity or NaN.
        if (updateTime < currentUpdateTime)
            gauge.Value = currentGauge / max;
    }
}
