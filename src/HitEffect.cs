/*
 * Flashes a unit's renderers to a hit color for a moment, then sets them back. The owner must be
 * set first. InitColorEffect then picks renderers by the owner's unit type and sets them to black:
 * either one child renderer, tinted through "_FillColor", or a gathered list, tinted through
 * "_HitColor". SetHitColor turns those same renderers white, or the boss's hitColor, and raises
 * the flag. LateUpdate, called each frame, counts smoothed time and calls ColorReturn once 0.1
 * seconds pass, which restores black and clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Hit 관련 효과 처리 한다.
/// </summary>
public class HitEffect
{
    /// <summary>
    /// Seconds since the flash started; it is reset to zero only when LateUpdate ends a flash.
    /// </summary>
    float currentTime;
    /// <summary>
    /// Flash length in seconds. With a smoothed delta of about 0.016 the flash lasts seven frames:
    /// six frames give 0.096, and the seventh gives 0.112 ≥ 0.1.
    /// </summary>
    float effectTime = 0.1f;
    /// <summary>
    /// True while the hit color is shown; LateUpdate does nothing while it is false.
    /// </summary>
    bool effectStart;

    /// <summary>
    /// The single renderer used only for ENEMY and ENEMY_SUMMON units, tinted through "_FillColor".
    /// </summary>
    Renderer renderer;
    /// <summary>
    /// Renderers for ENEMY_PART, BIG_ENEMY and BOSS units, tinted through "_HitColor";
    /// InitColorEffect appends to this list and never clears it.
    /// </summary>
    List<Renderer> rendererList = new List<Renderer>();

    BaseUnit owner;
    public BaseUnit Owner
    {
        set { owner = value; }
    }

    /// <summary>
    /// Flash color for bosses, copied from the Boss component in InitColorEffect; the other
    /// list-based types flash white.
    /// </summary>
    Color hitColor;

    /// <summary>
    /// 맞았을때 색상 처리 초기화
    /// </summary>
    public void InitColorEffect()
    {
        if (owner == null)
            return;

        if (owner.gameObject == null)
            return;

        // Plain enemies use only the first child renderer found, so any other child renderers
        // never flash.
        if (owner.unitType == eUnitType.ENEMY || owner.unitType == eUnitType.ENEMY_SUMMON)
        {
            renderer = owner.GetComponentInChildren<Renderer>();
            if (renderer != null)
            {
                // Black fill is the resting state, the same value ColorReturn restores.
                renderer.material.SetColor("_FillColor", Color.black);
            }
        }
        else if (owner.unitType == eUnitType.ENEMY_PART || owner.unitType == eUnitType.BIG_ENEMY)
        {
            Renderer[] rendererArr = owner.GetComponentsInChildren<Renderer>();
            if (rendererArr != null)
            {
                for (int i = 0; i < rendererArr.Length; ++i)
                {
                    if (rendererArr[i] == null)
                        continue;

                    rendererList.Add(rendererArr[i]);
                }
            }

            for (int i = 0; i < rendererList.Count; ++i)
            {
                if (rendererList[i] == null)
                    continue;

                rendererList[i].material.SetColor("_HitColor", Color.black);
            }
        }
        else if (owner.unitType == eUnitType.BOSS)
        {
            Boss boss = owner as Boss;
            if (boss != null)
            {
                hitColor = boss.hitColor;
            }

            Renderer[] rendererArr = owner.GetComponentsInChildren<Renderer>();
            if (rendererArr != null)
            {
                for (int i = 0; i < rendererArr.Length; ++i)
                {
                    if (rendererArr[i] == null)
                        continue;

                    // Renderers on objects tagged "NotHitEffect" are left out of the flash.
                    if (rendererArr[i].gameObject.tag == "NotHitEffect")
                        continue;

                    rendererList.Add(rendererArr[i]);
                }
            }

            // Boss parts are separate enemies, so their renderers are gathered here and the whole
            // boss flashes together. A part whose own object is tagged "NotHitEffect" is skipped
            // entirely, but tagged children of an untagged part are still added.
            for (int i = 0; i < boss.enemyPart.Length; ++i)
            {
                if (boss.enemyPart[i].enemy == null)
                    continue;

                if (boss.enemyPart[i].enemy.gameObject.tag == "NotHitEffect")
                    continue;

                Renderer[] bossPartRd = boss.enemyPart[i].enemy.GetComponentsInChildren<Renderer>();
                if (bossPartRd == null)
                    continue;

                for (int j = 0; j < bossPartRd.Length; ++j)
                {
                    if (bossPartRd[j] == null)
                        continue;

                    rendererList.Add(bossPartRd[j]);
                }
            }

            for (int i = 0; i < rendererList.Count; ++i)
            {
                if (rendererList[i] == null)
                    continue;

                rendererList[i].material.SetColor("_HitColor", Color.black);
            }
        }

        // Initialisation leaves no flash running.
        effectStart = false;
    }

	/// <summary>
	/// Must follow InitColorEffect, because it only recolors the renderers cached there. Calling it
	/// again during a flash does not restart the timer, so the flash still ends on the first count.
	/// </summary>
	public void SetHitColor()
	{
        if (owner == null)
            return;

        if (owner.gameObject == null)
            return;

		if(owner.unitType == eUnitType.ENEMY || owner.unitType == eUnitType.ENEMY_SUMMON)
		{
            if (renderer != null)
            {
                renderer.material.SetColor("_FillColor", Color.white);
            }
		}
		else if(owner.unitType == eUnitType.ENEMY_PART || owner.unitType == eUnitType.BIG_ENEMY)
		{
            if (rendererList != null)
            {
                for (int i = 0; i < rendererList.Count; ++i)
                {
                    if (rendererList[i] == null)
                        continue;

                    rendererList[i].material.SetColor("_HitColor", Color.white);
                }
            }
		}
        else if (owner.unitType == eUnitType.BOSS)
        {
            if (rendererList != null)
            {
                for (int i = 0; i < rendererList.Count; ++i)
                {
                    if (rendererList[i] == null)
                        continue;

                    // Bosses flash in their configured hitColor rather than white.
                    rendererList[i].material.SetColor("_HitColor", hitColor);
                }
            }
        }

        effectStart = true;
	}

    /// <summary>
    /// Sets the cached renderers back to black. Bosses share the list branch with parts because
    /// only their flash color differs.
    /// </summary>
    public void ColorReturn()
    {
        if (owner == null)
            return;

        if (owner.gameObject == null)
            return;

        if (owner.unitType == eUnitType.ENEMY || owner.unitType == eUnitType.ENEMY_SUMMON)
        {
            if (renderer != null)
            {
                renderer.material.SetColor("_FillColor", Color.black);
            }
        }
        else if (owner.unitType == eUnitType.ENEMY_PART || owner.unitType == eUnitType.BOSS || owner.unitType == eUnitType.BIG_ENEMY)
        {
            if (rendererList != null)
            {
                for (int i = 0; i < rendererList.Count; ++i)
                {
                    if (rendererList[i] == null)
                        continue;

                    rendererList[i].material.SetColor("_HitColor", Color.black);
                }
            }
        }

        effectStart = false;
    }

    // 맞은 효과 처리
    public void LateUpdate()
    {
        // 효과 없으면 리턴
        if (!effectStart || owner == null)
        {
            return;
        }

        // Time comes from GameTimer.smoothDeltaTime, so the flash is measured on that clock, not
        // on raw frame time.
        currentTime += GameTimer.smoothDeltaTime;
        if (currentTime >= effectTime)
        {
            ColorReturn();
            currentTime = 0;
        }
    }
}
