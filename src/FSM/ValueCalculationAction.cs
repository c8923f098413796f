/*
 * On begin, updates a machine-store int or float by adding or multiplying it with a constant
 * decoded from bytes.
 */
using UnityEngine;

namespace FSM
{
    public class ValueCalculationAction : BaseAction
    {
        public enum ValueType
        {
            Int,
            Float,
        }

        public enum CalculationType
        {
            Sum,
            Multiply,
        }

        public HashCodePair key;
        public ValueType valueType;
        public CalculationType calType;
        /// <summary>
        /// Read from offset 0 with BitConverter, so it needs at least 4 bytes for either type.
        /// </summary>
        public byte[] value;

        public ValueCalculationAction()
        {
            stateType = ActionType.Calculation;
        }

        /// <summary>
        /// Example: the stored int is 3 and the bytes hold 4, so Sum stores 7 and Multiply stores
        /// 12. Any calType other than Sum multiplies. Int results wrap on overflow in C#'s default
        /// unchecked context. The value is applied again each time the state begins.
        /// </summary>
        public override void BeginState()
        {
            base.BeginState();
            var group = parentState.parentGroup;
            var machine = group.parentMachine;
            switch (valueType)
            {
                case ValueType.Float:
                    {
                        float val1 = System.BitConverter.ToSingle(value, 0);
                        float val2 = machine.GetFloatValue(key.hashKey);
                        if (calType == CalculationType.Sum)
                        {
                            machine.SetFloatValue(key.hashKey, val2 + val1);
                        }
                        else
                        {
                            machine.SetFloatValue(key.hashKey, val2 * val1);
                        }
                    }
                    break;
                case ValueType.Int:
                    {
                        int val1 = System.BitConverter.ToInt32(value, 0);
                        int val2 = machine.GetIntValue(key.hashKey);

                        if (calType == CalculationType.Sum)
                        {
                            machine.SetIntValue(key.hashKey, val2 + val1);
                        }
                        else
                        {
                            machine.SetIntValue(key.hashKey, val2 * val1);
                        }
                    }
                    break;
            }
        }
    }
}
