/*
 * Keeps the last awakened instance as a singleton that plays a skill-icon cooldown animation and
 * swaps the icon sprite. SkillCoolTime(true) makes each Update run IconAction. On the first frame,
 * IconAction zeroes coolTime and sets the animator's IsBool. On the next frame, given a positive
 * frame time, it finds coolTime below zero, sets the animator speed to 1.5, clears IsBool and
 * stops the run.
 */
using UnityEngine;
using FSM;

public class SkillIconAction : MonoBehaviour
{
    public Animator animator;
    public tk2dSprite skillIcon;
                 
    private static SkillIconAction instance = null;
    public static SkillIconAction Instance { get { return instance; } }

    float coolTime;
    bool isStart;
    bool isOnce;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (isStart == true)
        {
            IconAction();
        }
    }

    public void SkillCoolTime(bool start)
    {
        isStart = start;
    }

    void IconAction()
    {
        coolTime -= GameTimer.smoothDeltaTime;
        if(isOnce == false)
        {
            isOnce = true;
            coolTime = 0;
            animator.SetBool("IsBool", true);
        }
        
        if (animator.GetBool("IsBool") == true && coolTime < 0)
        {
            isStart = false;
            isOnce = false;
            animator.speed = 1.5f;
            animator.SetBool("IsBool", false);
        }
    }

    /// <summary>
    /// Indices other than 0 and 1 leave the sprite unchanged.
    /// </summary>
    public void IconSprite(int index)
    {
        switch(index)
        {
            case 0:
                skillIcon.SetSprite("skill_Icon_lionvoice");
                break;

            case 1:
                skillIcon.SetSprite("skill_Icon_gigan");
                break;
        }
    }
}
