/*
 * On begin, asks the machine to enable or disable every state group under the given layer hash.
 */
using UnityEngine;
using FSM;

public class StateGroupEnableToLayerAction : BaseAction {
	public HashCodePair groupLayer;
	public bool groupEnable;
	
	public StateGroupEnableToLayerAction()
	{
		stateType = ActionType.StateGroupEnableToLayer;
	}
	
	public override void BeginState ()
	{
		base.BeginState ();
		
		var machine = parentState.parentGroup.parentMachine;
		machine.EnableStateGroupToLayer(groupLayer.hashKey, groupEnable);
	}
}
