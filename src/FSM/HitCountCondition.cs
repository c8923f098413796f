/*
 * Holds a layer, count and comparison, but CheckCondition always returns false, so any state
 * listing it never passes its conditions.
 */
using UnityEngine;

namespace FSM
{
    public class HitCountCondition : BaseCondition
    {
        public int layerType;
        public int count;
        public CompareType compareType = CompareType.Equals;

        public HitCountCondition()
        {
            conditionType = ConditionType.HitCountCompare;
        }

        public override bool CheckCondition()
        {
            return false;
        }
    }
}
