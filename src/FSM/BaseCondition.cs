/*
 * Base component for state conditions; BaseState.CheckCondition requires every condition in its
 * list to return true.
 */
using UnityEngine;
namespace FSM
{   
    public class BaseCondition : MonoBehaviour
    {
		public BaseState parentState;
        public ConditionType conditionType;

        public enum CompareType
        {
            Greater,
            Less,
            Equals,
            NotEqual
        }

        /// <summary>
        /// The base returns false, so a plain BaseCondition in a list blocks the state for good.
        /// </summary>
        public virtual bool CheckCondition() 
		{
			return false; 
		}
		public virtual void InitCondition()
		{
		}

        /// <summary>
        /// Reads result as a sign: 1 passes Greater and NotEqual, 0 passes only Equals, -1 passes
        /// Less and NotEqual.
        /// </summary>
        public static bool Compare(CompareType compareType, int result)
        {
            switch (compareType)
            {
                case CompareType.Equals:
                    return result == 0;

                case CompareType.NotEqual:
                    return result != 0;

                case CompareType.Greater:
                    return result > 0;

                case CompareType.Less:
                    return result < 0;
                default:
                    return false;
            }
        }
    }
}
