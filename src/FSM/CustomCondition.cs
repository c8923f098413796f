/*
 * Placeholder condition that only tags its type; it uses the base CheckCondition, which always
 * returns false.
 */
using UnityEngine;

namespace FSM
{
    public class CustomCondition : BaseCondition
    {
        BaseCondition condition;

        public CustomCondition()
        {
            conditionType = ConditionType.CustomCondition;
        }
    }
}
