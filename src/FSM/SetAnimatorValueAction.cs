/*
 * Sets one Animator parameter when the state begins, using an Animator held in the machine's
 * object store.
 */
using UnityEngine;

namespace FSM
{
    public class SetAnimatorValueAction : BaseAction
    {
        /// <summary>
        /// Picks which of intValue, floatValue or boolValue is sent; Trigger sends none of them.
        /// </summary>
        public enum ValueType
        {
            Int,
            Float,
            Bool, 
            Trigger
        }

        public HashCodePair target;
        public string animationKey;

        public ValueType valueType;
        public int intValue;
        public float floatValue;
        public bool boolValue;

        public SetAnimatorValueAction()
        {
            stateType = ActionType.SetAnimatorValue;
        }

        /// <summary>
        /// The Animator is always read from the machine store. A missing value, or one that is not
        /// an Animator, makes the action do nothing. base.BeginState is not called, so enabled is
        /// left unchanged.
        /// </summary>
        public override void BeginState()
        {
            var group = parentState.parentGroup;
            Animator animator = group.parentMachine.GetObjectValue(target.hashKey) as Animator;

            if (animator == null)
                return;

            switch (valueType)
            {
                case ValueType.Bool:
                    animator.SetBool(animationKey, boolValue);
                    break;
                case ValueType.Int:
                    animator.SetInteger(animationKey, intValue);
                    break;
                case ValueType.Float:
                    animator.SetFloat(animationKey, floatValue);
                    break;
                case ValueType.Trigger:
                    animator.SetTrigger(animationKey);
                    break;
            }
        }
    }
}
