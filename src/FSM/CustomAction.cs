/*
 * Placeholder action that only tags itself as CustomAction; it adds no behaviour.
 */
using UnityEngine;

namespace FSM
{
    public class CustomAction : BaseAction
    {
        BaseAction action;

        public CustomAction()
        {
            stateType = ActionType.CustomAction;
        }
    }
}
