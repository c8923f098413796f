/*
 * Shows the player's life as a progress bar with current and maximum numbers. It animates heals
 * over one second and toggles an arrow on the store button when life runs low. SetGauge and
 * SetRecover only change stored values, and the bar is redrawn from them in LateUpdate.
 */
using UnityEngine;

public class LifeUI : MonoBehaviour
{
    public tk2dUIProgressBar gauge;
    public GameObject graph;
    public tk2dTextMesh curHPText;
    public tk2dTextMesh maxHPText;

    public tk2dSpriteAnimator recoverEffect;

    /// <summary>
    /// Life value shown on the bar; max is the value that fills it.
    /// </summary>
    float currentGauge;

    /// <summary>
    /// Zero, so LateUpdate redraws on every frame with positive delta time.
    /// </summary>
    readonly float updateTime = 0;
    float currentUpdateTime;

    public Animator storeBtnAnimator;
    float max = 10.0f;

    //회복연출 변수
    bool recoverAct;
    int recoverLife;
    int recoverStartLife;
    float recoverCurTime;
    float recoverActTime = 1.0f;

    private DataManager dataManagerInstance;

    public void Init(float maxGauge)
    {
        dataManagerInstance = DataManager.Instance;
        graph.gameObject.SetActive(true);
        gauge.Value = 0;
        max = maxGauge;
        currentGauge = 0;

        maxHPText.text = maxGauge.ToString();

        currentUpdateTime = 0;

        InitRecoverData();
    }

    /// <summary>
    /// Negative values are clamped to 0. Only the text updates at once, and the bar follows on the
    /// next UpdateUI.
    /// </summary>
    public void SetGauge(float gauge)
    {
        if (gauge < 0)
        {
            gauge = 0;
        }

        currentGauge = gauge;

        curHPText.text = gauge.ToString();
    }

    /// <summary>
    /// Unlike SetGauge, this redraws the bar immediately and hides the graph at zero, but it leaves
    /// the HP text unchanged.
    /// </summary>
    public void SetGaugeImmidiat(float value)
    {
        currentGauge = value;
        gauge.Value = (float)(currentGauge / max);

        if (gauge.Value <= 0)
        {
            graph.gameObject.SetActive(false);
        }
    }

    public void LateUpdate()
    {
        currentUpdateTime += GameTimer.smoothDeltaTime;
        if (updateTime < currentUpdateTime)
        {
            currentUpdateTime -= updateTime;
            UpdateUI();
        }
    }

    public void InitRecoverData()
    {
        recoverEffect.Stop();
        recoverEffect.gameObject.SetActive(false);

        recoverAct = false;
        recoverLife = 0;
        recoverStartLife = 0;
        recoverCurTime = 0;
        recoverActTime = 1;
    }

    /// <summary>
    /// The stored life jumps at once and is clamped to maxLife, while only the display is animated
    /// by Recover.
    /// </summary>
    public void SetRecover(int life)
    {
        recoverAct = true;
        recoverLife = life;

        recoverStartLife = dataManagerInstance.GetInGameData.currentLife;
        dataManagerInstance.GetInGameData.currentLife += life;
        if (dataManagerInstance.GetInGameData.currentLife >= dataManagerInstance.GetInGameData.maxLife)
        {
            dataManagerInstance.GetInGameData.currentLife = dataManagerInstance.GetInGameData.maxLife;
        }
    }

    void Recover()
    {
        if (recoverAct == false)
        {
            return;
        }

        if (!recoverEffect.gameObject.activeSelf)
        {
            recoverEffect.gameObject.SetActive(true);
            recoverEffect.Play();
        }

        recoverCurTime += GameTimer.smoothDeltaTime;

        float per = recoverCurTime / recoverActTime;
        if (per > 1) per = 1;

        // Example: starting at 40 with a heal of 30, after 0.5 of the 1 s duration it shows
        // (int)Lerp(40, 70, 0.5) = 55.
        int life = (int)Mathf.Lerp(recoverStartLife, recoverStartLife + recoverLife, per);

        if (life >= dataManagerInstance.GetInGameData.maxLife)
        {
            life = dataManagerInstance.GetInGameData.maxLife;            
        }

        SetGauge(life);
      
        // At the end, the effect is stopped and the state reset, so the next SetRecover starts
        // fresh.
        if (per >= 1)
        {
            InitRecoverData();          
        }
    }

    void UpdateUI()
    {        

        gauge.Value = currentGauge / max;

        if (storeBtnAnimator != null && storeBtnAnimator.gameObject.activeSelf)
        {
            // The arrow turns on below 0.3 and off above 0.3; at exactly 0.3 it stays as it was.
            if (gauge.Value < 0.3f && storeBtnAnimator.GetBool("Arrow") == false)
            {
                storeBtnAnimator.SetBool("Arrow", true);
            }
            else if (gauge.Value > 0.3f && storeBtnAnimator.GetBool("Arrow") == true)
            {
                storeBtnAnimator.SetBool("Arrow", false);
            }
        }

        Recover();
    }
}
