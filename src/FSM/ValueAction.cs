/*
 * Writes a constant int, bool or float into the machine store on begin, decoding it from raw
 * bytes.
 */
using UnityEngine;

namespace FSM
{   
    public class ValueAction : BaseAction
    {
        public enum ValueType
        {
            Int,
            Bool,
            Float,            
        }

        public HashCodePair key;
        public ValueType valueType;

        /// <summary>
        /// Decoded from offset 0 with BitConverter in the platform's byte order. Bool needs at
        /// least 1 byte, Int and Float need 4; a shorter array makes BitConverter throw.
        /// </summary>
        public byte[] value;

        public ValueAction()
        {
            stateType = ActionType.SetMachineValueAction;
        }

        public override void BeginState()
        {
            base.BeginState();
            var machine = parentState.parentGroup.parentMachine;
            switch (valueType)
            {
                case ValueType.Bool:
                    bool b = System.BitConverter.ToBoolean(value, 0);                    
                    machine.SetBoolValue(key.hashKey, b);                    
                    break;
                case ValueType.Float:
                    float f = System.BitConverter.ToSingle(value, 0);
                    machine.SetFloatValue(key.hashKey, f);
                    break;
                case ValueType.Int:
                    int n = System.BitConverter.ToInt32(value, 0);
                    machine.SetIntValue(key.hashKey, n);
                    break;
            }
        }
    }
}
