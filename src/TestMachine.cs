/*
 * Debug buttons: one seeds "TestValue" with 10 on the machine and adds the "StateTest" group, one
 * removes that group, one releases the machine.
 */
using UnityEngine;
public class TestMachine : MonoBehaviour
{
    public FSM.StateMachine machine;

    void OnGUI()
    {
        if (GUILayout.Button("State Start"))
        {            
            machine.SetIntValue("TestValue".GetHashCode(), 10);
            machine.AddGroup("StateTest");
        }

        if (GUILayout.Button("Remove"))
            machine.RemoveGroup("StateTest");

        if (GUILayout.Button("Release"))
            machine.Release();
    }
}
