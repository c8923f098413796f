/*
 * One state in a group: a delay timer, a list of conditions that must all pass, and a list of
 * actions to run. Init must run first, because it gives every action and condition its
 * parentState. When CheckCondition passes, the owner calls BeginState, then Update and LateUpdate
 * each frame, and EndState when leaving. The finish bit field, set through SetFinish by actions,
 * tells the owner whether the state has finished.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FSM
{    
    [System.Serializable]
    public class BaseState
    {
        public enum BehaviourType
        {
            SINGLE,
            MULTY,
            ChoiceOnlyOne = SINGLE  // only the first child whose condition passes begins
        }
        
        /// <summary>
        /// True between BeginState and EndState; Update and LateUpdate do nothing while it is
        /// false.
        /// </summary>
        bool enable;

        public int ID;
        /// <summary>
        /// Needed by CheckCondition for timeMode and startTime, and by every action for reaching
        /// the value stores.
        /// </summary>
        public StateGroup parentGroup;

        public BehaviourType behaviourType;

        //state 진행 시간 관련
        public float time;

        public bool waitToFinish;

        public bool ignoreFinish;

        //State Action 종료를 체크하기 위한 행동 판단 비트 필드
        int finish;

        /// <summary>
        /// A positive value means the start delay is still running; -1 means no delay is pending.
        /// </summary>
        float currentTime;
        
        //조건 체크 딜레이 시간
        public float conditionDelayTime;
        float currentDelayTime;

        public List<BaseAction> actionList = new List<BaseAction>();
        public List<BaseCondition> conditionList = new List<BaseCondition>();

        public List<int> childIndex = new List<int>();

        public bool Enable { get { return enable; } }

        /// <summary>
        /// Action 판단 비트 필드 체크
        /// </summary>
        public void SetFinish(int ID, bool isFinish)
        {
            if (isFinish)
            {
                finish &= ~(1 << (ID & 31));
                actionList[ID].enabled = false;
            }
            else
                finish |= (1 << (ID & 31));
        }

        /// <summary>
        /// Actions that never call SetFinish(false) leave no bit set, so a state made only of those
        /// counts as finished at once.
        /// </summary>
        public bool IsFinish()
        {
            return finish == 0;
        }

        /// <summary>
        /// Also disables every condition and action component. After it, currentDelayTime is 0, so
        /// the first delay-throttled check passes.
        /// </summary>
        public void Init()
        {
            currentTime = -1;
            enable = false;
            int count = conditionList.Count;            

            for (int i = 0; i < count; i++)
            {
                conditionList[i].InitCondition();
                conditionList[i].parentState = this;
                conditionList[i].enabled = false;
            }

            count = actionList.Count;

            for (int i = 0; i < count; i++)
            {
                actionList[i].parentState = this;
                actionList[i].enabled = false;
            }

            currentDelayTime = 0;
        }

        /// <summary>
        /// A time of 0 or less sets -1, so conditions are checked at once.
        /// </summary>
        public void StartTimer()
        {
            //이미 일정 시간을 지나고 있다면 재시작을 하지 않음
            if (enable || currentTime > 0)
                return;

			enable = false;
            if (time > 0)
            {                
                currentTime = time;                
            }
            else
            {                
                currentTime = -1;
            }
        }

        /// <summary>
        /// With delay d, the first call passes. After that, a check passes once each time at least
        /// d seconds of smoothDeltaTime have built up. A delay of 0 or less passes every call.
        /// </summary>
        bool ConditionTimerCheck()
        {
            if (conditionDelayTime > 0)
            {
                currentDelayTime -= GameTimer.smoothDeltaTime;
                if (currentDelayTime < 0)
                {
                    currentDelayTime = conditionDelayTime;
                    return true;
                }
            }
            else
                return true;

            return false;
        }

        /// <summary>
        /// Returns false for as long as the start delay is running, including the call that ends
        /// it. RELATIVE counts down smoothDeltaTime; any other mode compares elapsed GameTimer.time
        /// since the group's start with time. Conditions are combined with AND and stop at the
        /// first failure; an empty list passes.
        /// </summary>
        public bool CheckCondition()
        {
            if (currentTime > 0)
            {
                if (parentGroup.timeMode == StateGroup.TimeMode.RELATIVE)
                    currentTime -= GameTimer.smoothDeltaTime;                    
                else
                {
                    if ( GameTimer.time - parentGroup.startTime > time)
                    {
                        currentTime = -1;
                    }
                }

                return false;
            }

            if (!ConditionTimerCheck())
                return false;

            for (int i = 0; i < conditionList.Count; i++)
            {
                BaseCondition condition = conditionList[i];
                if (!condition.CheckCondition())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The finish bits are cleared only on first entry; beginning again while enabled keeps
        /// them but still restarts every action.
        /// </summary>
        public void BeginState()
        {
            if ( !enable )
            {
                finish = 0;
                enable = true;
            }

            int count = actionList.Count;
            for (int i = 0; i < count; i++)
            {
                actionList[i].BeginState();
            }            
        }

        public void Update()
        {
            if (!enable)
                return;            

            int count = actionList.Count;
            for (int i = 0; i < count; i++)
            {
                actionList[i].DoUpdate();
            }
        }

        /// <summary>
        /// Calls every action, whether its component is enabled or not.
        /// </summary>
        public void LateUpdate()
        {
            if (!enable)
                return;

            int count = actionList.Count;
            for (int i = 0; i < count; i++)
            {
                actionList[i].DoLateUpdate();
            }
        }       

        /// <summary>
        /// The finish bits are kept here and cleared at the next fresh BeginState.
        /// </summary>
        public void EndState()
        {
            int count = actionList.Count;
            for (int i = 0; i < count; i++)
            {
                actionList[i].EndState();
            }
            enable = false;
        }
    }
}
