/*
 * Turns a collider on or off when the state begins, either this object's own collider or one found
 * through the machine store.
 */
using UnityEngine;

namespace FSM
{
    public class ColliderAction : BaseAction
    {
        public HashCodePair target;
        public bool use;

        public ColliderAction()
        {
            stateType = ActionType.Collider;
        }

        public override void BeginState()
        {
            var machine = parentState.parentGroup.parentMachine;
            base.BeginState();
            
            // hashKey 0 means this object's own collider; any other key looks up a MonoBehaviour
            // in the machine store, never the group store.
            if (target.hashKey != 0)
            {
                var obj = machine.GetMonoValue(target.hashKey);
                obj.collider.enabled = use;
            }
            else
                collider.enabled = use;
        }
    }
}
