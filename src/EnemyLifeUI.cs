/*
 * Enemy health bar. Init hides it and stores the max HP. SetHP stores the latest value, and while
 * the object is shown, LateUpdate writes the value as a fraction of that max into the gauge.
 */
using UnityEngine;

public class EnemyLifeUI : MonoBehaviour
{
    public tk2dUIProgressBar gauge;

    /// <summary>
    /// Readonly and never assigned, so it stays at its default of 0 and any frame with a positive
    /// delta refreshes the bar.
    /// </summary>
    private readonly float updateTime;
    private float currentUpdateTime;
    private float max;
    private float currentGauge;

    //---------------------------------------------------------------
    // Public Methods

    /// <summary>
    /// 적 HP 초기화
    /// </summary>
    /// <param name="maxGauge">MAX HP</param>
    public void Init(float maxGauge)
    {
        Show(false);
        gauge.Value = 0f;
        max = maxGauge;
        currentGauge = 0;
    }

    /// <summary>
    /// 적 HP UI on/off
    /// </summary>
    public void Show(bool show)
    {
        // Deactivating the object also stops Unity from calling LateUpdate, so the bar does not
        // refresh while hidden.
        gameObject.SetActive(show);
    }

    /// <summary>
    /// 적 HP 셋팅
    /// </summary>
    /// <param name="value">HP</param>
    public void SetHP(float value)
    {
        currentGauge = value;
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

    //---------------------------------------------------------------
    // Private

    private void UpdateUI()
    {
        // A max of 0 would make the float division give infinity or NaN.
        gauge.Value = currentGauge / max;
    }
}
