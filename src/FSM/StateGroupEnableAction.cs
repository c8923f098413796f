/*
 * On begin, looks up one state group by hash on the machine and sets its enabled flag; an unknown
 * key is ignored.
 */
using UnityEngine;

namespace FSM
{    
	public class StateGroupEnableAction : BaseAction {
		public HashCodePair groupID;
		public bool groupEnable;

		public StateGroupEnableAction()
		{
			stateType = ActionType.StateGroupEnable;
		}

		public override void BeginState ()
		{
			base.BeginState ();
			
			var machine = parentState.parentGroup.parentMachine;
			StateGroup group = machine.FindStateGroup(groupID.hashKey);
			if(group != null)
				group.enabled = groupEnable;			
		}
	}
}
