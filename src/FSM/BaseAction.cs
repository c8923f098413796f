/*
 * Base component for every state action. BaseState wires parentState, then drives BeginState,
 * DoUpdate, DoLateUpdate and EndState on each action in order. The typed get/set helpers reach the
 * shared value stores through parentState.parentGroup, and EnemyType picks either the whole
 * machine's store or the owning group's own store. Subclasses set stateType in their constructors.
 * An action that calls SetFinish(false) keeps its state from finishing until it calls
 * SetFinish(true).
 */
using UnityEngine;

namespace FSM
{
    public class BaseAction : MonoBehaviour
    {
        /// <summary>
        /// Picks which store a helper uses: MACHINE is the machine-wide store, GROUP is the parent
        /// group's own store.
        /// </summary>
        public enum EnemyType { MACHINE, GROUP }

        /// <summary>
        /// Must equal this action's index in parentState.actionList, because SetFinish indexes that
        /// list with it. Its low five bits also pick the action's bit in the finish field, so IDs
        /// 32 apart share a bit.
        /// </summary>
        public int ID;
        /// <summary>
        /// Set by BaseState.Init, so every helper below throws until that has run.
        /// </summary>
        [HideInInspector] public BaseState parentState;
        [SerializeField] public ActionType stateType = ActionType.Base;

        /// <summary>
        /// Enables the component; overrides that skip the base call leave enabled unchanged.
        /// </summary>
        public virtual void BeginState()
        {            
            enabled = true;
        }
        public virtual void DoUpdate()
		{
		}
        public virtual void DoLateUpdate()
        {
        }
		public virtual void EndState()
        {            
            enabled = false;
        }       

        /// <summary>
        /// Same routing as every helper below; a GROUP value with the same hashKey as a MACHINE
        /// value is a separate entry.
        /// </summary>
        public void SetIntValue(EnemyType type, int hashKey, int n) 
        {
            if (type == EnemyType.MACHINE)
                parentState.parentGroup.parentMachine.SetIntValue(hashKey, n);
            else
                parentState.parentGroup.SetIntValue(hashKey, n);
        }
        public int GetIntValue(EnemyType type, int hashKey)
        {
            if (type == EnemyType.MACHINE)
                return parentState.parentGroup.parentMachine.GetIntValue(hashKey); 
            else
                return parentState.parentGroup.GetIntValue(hashKey);
        }

        public void SetFloatValue(EnemyType type, int hashKey, float f)
        {
            if (type == EnemyType.MACHINE)
                parentState.parentGroup.parentMachine.SetFloatValue(hashKey, f);
            else
                parentState.parentGroup.SetFloatValue(hashKey, f);
        }
        public float GetFloatValue(EnemyType type, int hashKey)
        {
            if (type == EnemyType.MACHINE)
                return parentState.parentGroup.parentMachine.GetFloatValue(hashKey);
            else
                return parentState.parentGroup.GetFloatValue(hashKey);
        }

        public void SetBoolValue(EnemyType type, int hashKey, bool b)
        {
            if (type == EnemyType.MACHINE)
                parentState.parentGroup.parentMachine.SetBoolValue(hashKey, b);
            else
                parentState.parentGroup.SetBoolValue(hashKey, b);
        }

        public bool GetBoolValue(EnemyType type, int hashKey)
        {
            if (type == EnemyType.MACHINE)
                return parentState.parentGroup.parentMachine.GetBoolValue(hashKey);
            else
                return parentState.parentGroup.GetBoolValue(hashKey);
        }

        public void SetMonoValue(EnemyType type, int hashKey, MonoBehaviour mono)
        {
            if (type == EnemyType.MACHINE)
                parentState.parentGroup.parentMachine.SetMonoValue(hashKey, mono);
            else
                parentState.parentGroup.SetMonoValue(hashKey, mono);
        }

        public MonoBehaviour GetMonoValue(EnemyType type, int hashKey)
        {
            if (type == EnemyType.MACHINE)
                return parentState.parentGroup.parentMachine.GetMonoValue(hashKey);
            else
                return parentState.parentGroup.GetMonoValue(hashKey);
        }

        public void SetObjectValue(EnemyType type, int hashKey, object o)
        {
            if (type == EnemyType.MACHINE)
                parentState.parentGroup.parentMachine.SetObjectValue(hashKey, o);
            else
                parentState.parentGroup.SetObjectValue(hashKey, o);
        }

        public object GetObjectValue(EnemyType type, int hashKey)
        {
            if (type == EnemyType.MACHINE)
                return parentState.parentGroup.parentMachine.GetObjectValue(hashKey);
            else
                return parentState.parentGroup.GetObjectValue(hashKey);
        }

        /// <summary>
        /// Passing false marks this action as still running. Passing true clears its bit and
        /// disables this component.
        /// </summary>
        public void SetFinish(bool isFinish)
        {
            parentState.SetFinish(ID, isFinish);
        }
    }
}
