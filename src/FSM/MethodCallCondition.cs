/*
 * Looks up a bool-returning delegate in the owning machine's object store by key and reports its
 * result as the condition.
 */
using UnityEngine;


namespace FSM
{
	public class MethodCallCondition : BaseCondition
	{
		public delegate bool OnMethodHandler();

		public HashCodePair key;

		public MethodCallCondition():base()
		{
			conditionType = ConditionType.MethodCall;
		}
		
		public override bool CheckCondition()
		{
			StateMachine machine = parentState.parentGroup.parentMachine;
			OnMethodHandler handler = machine.GetObjectValue( key.hashKey) as OnMethodHandler;

			// A missing key or a stored value of another type both give null here, so the
			// condition logs and fails.
			if( handler == null)
			{
				Debug.LogError("MethodCallCondition - Value not found");
				return false;
			}

			return handler();
		}
	}
}
