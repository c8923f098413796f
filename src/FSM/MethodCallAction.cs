/*
 * Calls a parameterless delegate kept in the machine's object store, at the one lifecycle point
 * chosen by call.
 */
using UnityEngine;

namespace FSM
{
    public class MethodCallAction : BaseAction
    {
        /// <summary>
        /// Only the hook that matches this value calls the method; the other three hooks do
        /// nothing.
        /// </summary>
        public enum callTime
        {
            Begin,
            Update,
            LateUpdate,
            End
        }

        public delegate void OnMethodHandler();
        public HashCodePair methodName;        

        public callTime call;
        public MethodCallAction()
        {
            stateType = ActionType.MethodCall;
        }

        /// <summary>
        /// base.BeginState is not called, so the component's enabled flag is left as it was.
        /// </summary>
        public override void BeginState()
        {
            if (call == callTime.Begin)
                MethodCall();
        }

        public override void DoUpdate()
        {
            if(call == callTime.Update)
                MethodCall();
        }

        public override void DoLateUpdate()
        {
            if (call == callTime.LateUpdate) 
                MethodCall();
        }

        public override void EndState()
        {
            if(call == callTime.End)                
                MethodCall();
        }

        /// <summary>
        /// The key is looked up on every call, so a delegate replaced in the store takes effect at
        /// the next call. A missing value, or one that is not an OnMethodHandler, logs an error and
        /// skips the call.
        /// </summary>
        void MethodCall()
        {            
            var machine = parentState.parentGroup.parentMachine;
            OnMethodHandler func = machine.GetObjectValue(methodName.hashKey) as OnMethodHandler;

            if (func == null)
            {
                Debug.LogError("Value not found");
                return;
            }
            else                
                func();            
        }
    }
}
