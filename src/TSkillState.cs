/*
 * Holds the base class for skill states driven by a generic game state machine, along with two
 * helpers that slide the main character or the current boss toward screen-centre x = 240.
 * TSkillState exposes empty virtual lifecycle hooks for subclasses, a timer setter that routes to
 * the unit control manager, and a shallow copy. Both position helpers follow the same pattern.
 * Init captures the start position and picks a direction of travel, and then the caller invokes
 * the update methods each frame until the direction becomes 0. The main character helper also
 * raises the character's visual object by 400 in Init and lowers it again in End, so the two calls
 * must be paired.
 */
using System;
using UnityEngine;

public class TSkillState<T> where T : System.IComparable, System.IConvertible, System.IFormattable
{
	public enum eBehaviourType
    {
        None,
        Overlap,
        Copy
    }

    /// <summary>
    /// Describes how this state combines with another of the same kind. This class only stores the
    /// value.
    /// </summary>
    public eBehaviourType m_behaviourType = eBehaviourType.None;
	public object[] m_arg;
	public TGameFSM<T> m_caller;
    public GameSound gameSound;

    /// <summary>
    /// Set by subclasses; read through State.
    /// </summary>
    protected T m_eState;
    public T State
    {
        get { return m_eState; }
    }

    // 스킬 State Life TIme.
    public virtual void Init() 
    { }

    public virtual void BeginState() 
    { }

    public virtual void StartState()
    { }

    public virtual void PrevUpdateState() 
    { }

    public virtual void PostUpdateState()
    { }

    public virtual void LateUpdateState()
    { }

    public virtual void EndState()
    { }

    // 해당 스킬 종료.
    public virtual void Release()
    {}

    /// <summary>
    /// Negative times are clamped to 0 before being forwarded. The call does nothing if no unit
    /// control manager instance exists.
    /// </summary>
    public void SetSkillTimer(int index, float time)
    {
        if(UnitControlManager.Instance == null)
        {
            return;
        }
        if(time < 0.0f)
        {
            time = 0.0f;
        }
        UnitControlManager.Instance.SetSkillTimer(index, time);
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so m_arg, m_caller and gameSound are shared with the
    /// original rather than duplicated.
    /// </summary>
    public TSkillState<T> Copy()
    {
        return this.MemberwiseClone() as TSkillState<T>;
    }
}

/// <summary>
/// Moves the main character from its current position to x = 240 and to its mainPosition y,
/// stopping each axis separately once it reaches its target.
/// </summary>
public class MainCharcterUpdatePosition
{
    Vector3 orignpos = Vector3.zero;
    Vector3 chaPos = Vector3.zero;
    Vector3 chaObjPos = Vector3.zero;
    int dirX;
    int dirY;
    /// <summary>
    /// Lets the blink effect play only once until the flag is cleared.
    /// </summary>
    bool bShowBlinkEffect;

    float centerX = 240f;
    public MainCharcterUpdatePosition()
    {
    }

    /// <summary>
    /// Directions are computed from the starting position before orignpos is overwritten with the
    /// target, because the comparisons need the original values. Returns false when the manager or
    /// main character is missing, and in that case nothing is moved.
    /// </summary>
    public bool Init()
    {
        if (UnitControlManager.Instance == null)
        {
            return false;
        }
        if (UnitControlManager.Instance.MainCharacter == null)
        {
            return false;
        }
        this.orignpos = UnitControlManager.Instance.MainCharacter.transform.position;
        this.chaPos = this.orignpos;
        this.chaObjPos = UnitControlManager.Instance.MainCharacter.unitObject.transform.localPosition;
        // The visual child is lifted by 400 in local space. End subtracts the same amount.
        this.chaObjPos.y += 400f;
        UnitControlManager.Instance.MainCharacter.unitObject.transform.localPosition = this.chaObjPos;
        this.centerX = 240f;
        this.dirX = 0;
        this.dirY = 0;
        if (this.orignpos.x > this.centerX)
        {
            this.dirX = -1;
        }
        else if (this.orignpos.x < this.centerX)
        {
            this.dirX = 1;
        }
        if (this.orignpos.y > UnitControlManager.Instance.MainCharacter.mainPosition.y)
        {
            this.dirY = -1;
        }
        else if (this.orignpos.y < UnitControlManager.Instance.MainCharacter.mainPosition.y)
        {
            this.dirY = 1;
        }
        this.orignpos.x = 240f;
        this.orignpos.y = UnitControlManager.Instance.MainCharacter.mainPosition.y;

        this.ShowBlinkEffect();
        // The flag is cleared right after playing, so the next ShowBlinkEffect call plays the
        // effect again.
        bShowBlinkEffect = false;
         
        return true;
    }

    public void ShowBlinkEffect()
    {
        if (bShowBlinkEffect == true)
        {
            return;
        }
        // The effect always spawns at a fixed point with x 240 and y 400, no matter where the
        // character is.
        Vector3 objPos = new Vector3(240f, 400f, 50f);
        HFEffectManager.Instance.PlayEffect("FX_Blink", true, null, objPos, Vector3.zero, Vector3.one, false);
        bShowBlinkEffect = true;
    }

    /// <summary>
    /// Steps x by moveSpeed * smoothDeltaTime toward 240 and clamps on overshoot. For example, from
    /// 250 with speed 120 and a delta of 0.5 the step is 60, so x reaches 190, clamps to 240, and
    /// dirX becomes 0. After that, later calls return early.
    /// </summary>
    public void UpdataCharacterPosX()
    {
        if ((UnitControlManager.Instance == null) || (UnitControlManager.Instance.MainCharacter == null))
        {
            return;
        }
        if (this.dirX == 0)
        {
            return;
        }
        if (this.dirX != 0)
        {
            float num = this.dirX * GameTimer.smoothDeltaTime * UnitControlManager.Instance.MainCharacter.moveSpeed;
            this.chaPos.x += num;
            if (this.dirX == -1)
            {
                if (this.chaPos.x < this.centerX)
                {
                    this.chaPos.x = this.centerX;
                    this.dirX = 0;
                }
            }
            else if ((this.dirX == 1) && (this.chaPos.x > this.centerX))
            {
                this.chaPos.x = this.centerX;
                this.dirX = 0;
            }
        }
        UnitControlManager.Instance.MainCharacter.transform.position = this.chaPos;
    }

    public void UpdataCharacterPosY()
    {
        if ((UnitControlManager.Instance == null) || (UnitControlManager.Instance.MainCharacter == null))
        {
            return;
        }
        if (this.dirY == 0)
        {
            return;
        }
        if (this.dirY != 0)
        {
            float num = this.dirY * GameTimer.smoothDeltaTime * UnitControlManager.Instance.MainCharacter.moveSpeed;
            // Vertical travel moves at twice the horizontal rate.
            this.chaPos.y += num * 2f;
            if (this.dirY == -1)
            {
                if (this.chaPos.y < this.orignpos.y)
                {
                    this.chaPos.y = this.orignpos.y;
                    this.dirY = 0;
                }
            }
            else if ((this.dirY == 1) && (this.chaPos.y > this.orignpos.y))
            {
                this.chaPos.y = this.orignpos.y;
                this.dirY = 0;
            }
        }
        UnitControlManager.Instance.MainCharacter.transform.position = this.chaPos;
    }

    /// <summary>
    /// Must follow a successful Init. The stored local position is lowered by 400 and written back
    /// to the character's visual object.
    /// </summary>
    public void End()
    {
        this.chaObjPos.y -= 400f;
        if ((UnitControlManager.Instance == null) || (UnitControlManager.Instance.MainCharacter == null))
        {
            return;
        }
        UnitControlManager.Instance.MainCharacter.unitObject.transform.localPosition = this.chaObjPos;
    }
}

/// <summary>
/// Slides the current boss horizontally to x = 240, using the same clamping rule as the main
/// character helper.
/// </summary>
public class BossUpdatePosition
{
    Vector3 orignpos = Vector3.zero;
    Vector3 chaPos = Vector3.zero;
    int dirX;
    float centerX = 240f;
    public BossUpdatePosition()
    {
    }

    /// <summary>
    /// Becomes 0 once the boss has reached the centre, so callers can poll it to detect arrival.
    /// </summary>
    public int DirX
    {
        get { return dirX; }
    }

    public bool Init()
    {
        if (UnitControlManager.Instance == null)
        {
            return false;
        }
        if (UnitControlManager.Instance.CurrentBoss == null)
        {
            return false;
        }
        this.orignpos = UnitControlManager.Instance.CurrentBoss.transform.position;
        this.chaPos = this.orignpos;
        this.centerX = 240f;
        this.dirX = 0;
        
        if (this.orignpos.x > this.centerX)
        {
            this.dirX = -1;
        }
        else if (this.orignpos.x < this.centerX)
        {
            this.dirX = 1;
        }
        this.orignpos.x = 240f;
        return true;
    }

    public void UpdataCharacterPosX()
    {
        if (this.dirX == 0)
        {
            return;
        }
        if (this.dirX != 0)
        {
            // The boss moves at the main character's moveSpeed, not at a speed of its own.
            float num = this.dirX * GameTimer.smoothDeltaTime * UnitControlManager.Instance.MainCharacter.moveSpeed;
            this.chaPos.x += num;
            if (this.dirX == -1)
            {
                if (this.chaPos.x < this.centerX)
                {
                    this.chaPos.x = this.centerX;
                    this.dirX = 0;
                }
            }
            else if ((this.dirX == 1) && (this.chaPos.x > this.centerX))
            {
                this.chaPos.x = this.centerX;
                this.dirX = 0;
            }
        }
        UnitControlManager.Instance.CurrentBoss.transform.position = this.chaPos;
    }
}
