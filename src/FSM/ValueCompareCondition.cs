/*
 * Compares two operands and passes the sign of A against B, with compareType, to the base Compare.
 * Each operand is a machine value, an Animator parameter, or a constant parsed from its key
 * string. InitCondition builds the operand holders and caches the machine and, when needed, its
 * Animator; CheckCondition refreshes both operands before comparing. Both operands must be the
 * same kind (int, float or bool), because each Compare casts the other side to its own class.
 */
using UnityEngine;
namespace FSM
{
	public class ValueCompareCondition : BaseCondition
	{
		public enum ValueType
		{
			StateValue_Int,
			StateValue_Float,
			StateValue_Bool,

			SystemType_Int,
			SystemType_Float,
			SystemType_Bool,

			AnimValue_Int,
			AnimValue_Float,
			AnimValue_Bool,
		}

		public class BaseValue
		{
			/// <summary>
			/// The base class always reports less-than; real operands use the three subclasses.
			/// </summary>
			public virtual int Compare( BaseValue value)
			{
				return -1;
			}
		}

		public class IntValue : BaseValue
		{
			public int value;

			public override int Compare( BaseValue v)
			{
				return value.CompareTo( ((IntValue)v).value);
			}
		}

		public class FloatValue : BaseValue
		{
			public float value;
			
			public override int Compare( BaseValue v)
			{
				return value.CompareTo(((FloatValue)v).value);
			}
		}

		public class BoolValue : BaseValue
		{
			public bool value;
			
			public override int Compare( BaseValue v)
			{
				// bool.CompareTo orders false before true, so comparing false with true gives a
				// negative result.
				return value.CompareTo(((BoolValue)v).value);
			}
		}


		
		public ValueType type_A;
		public string key_A = string.Empty;
		private BaseValue valueA;

		public CompareType compareType = CompareType.Equals;
		
		public ValueType type_B;
		public string key_B = string.Empty;
		private BaseValue valueB;

		private StateMachine machine;
		private Animator anim;

		public ValueCompareCondition():base()
		{
			conditionType = ConditionType.ValueCompare;
		}

		public override void InitCondition()
		{
			base.InitCondition();

			machine = parentState.parentGroup.parentMachine;

			if( type_A == ValueType.AnimValue_Bool ||
			    type_A == ValueType.AnimValue_Float ||
			    type_A == ValueType.AnimValue_Int ||
			    type_B == ValueType.AnimValue_Bool ||
			    type_B == ValueType.AnimValue_Float ||
			    type_B == ValueType.AnimValue_Int
			    )
			{
				// Fetched only when an operand reads an Animator, from the machine's GameObject;
				// if none is found, those operands keep their default value.
				anim = machine.GetComponent<Animator>();
			}

			// Holders are built once, so changes to type or key after the first init have no
			// effect.
			if( valueA == null)
			{
				valueA = CreateValue( type_A, key_A );
			}

			if( valueB == null)
			{
				valueB = CreateValue( type_B, key_B );
			}
		}

		private BaseValue CreateValue( ValueType t, string key)
		{
			switch( t)
			{
			case ValueType.StateValue_Int:
			case ValueType.AnimValue_Int:
				IntValue intValue = new IntValue();
				return intValue;
				
			// Constants are parsed only here, for example key "5" gives 5; text that can't be
			// parsed makes Convert throw.
			case ValueType.SystemType_Int:
				return new IntValue()
				{
					value = System.Convert.ToInt32(key)
				};
				
				
			case ValueType.StateValue_Float:
			case ValueType.AnimValue_Float:
				FloatValue floatValue = new FloatValue();
				return floatValue;
				
			case ValueType.SystemType_Float:
				return new FloatValue()
				{
					value = (float)System.Convert.ToDouble(key)
				};
				
			case ValueType.StateValue_Bool:
			case ValueType.AnimValue_Bool:
				BoolValue b = new BoolValue();
				return b;
				
			case ValueType.SystemType_Bool:
				return new BoolValue()
				{
					value = System.Convert.ToBoolean(key)
				};
				
				
			}
			
			// Enum values outside the listed cases give null.
			return null;
		}

		private void UpdateValue( ValueType type, string key, BaseValue value)
		{
			switch( type)
			{
			// Machine values are read by key.GetHashCode(), so they must be stored under the same
			// string's hash.
			case ValueType.StateValue_Int:
				((IntValue)value).value = machine.GetIntValue(key.GetHashCode());
				break;
				
			case ValueType.StateValue_Float:
				((FloatValue)value).value = machine.GetFloatValue(key.GetHashCode());
				break;
				
			case ValueType.StateValue_Bool:
				((BoolValue)value).value = machine.GetBoolValue(key.GetHashCode());
				break;

			case ValueType.AnimValue_Int:
				if( anim == null)
					break;

				((IntValue)value).value = anim.GetInteger(key);
				break;
				
			case ValueType.AnimValue_Float:
				if( anim == null)
					break;

				((FloatValue)value).value = anim.GetFloat(key);
				break;
				
			case ValueType.AnimValue_Bool:
				if( anim == null)
					break;

				((BoolValue)value).value = anim.GetBool(key);
				break;

			// Constants keep the value parsed in CreateValue.
			case ValueType.SystemType_Int:
				
				((IntValue)value).value = ((IntValue)value).value;
				break;
				
			case ValueType.SystemType_Float:
				((FloatValue)value).value = ((FloatValue)value).value;
				break;
				
			case ValueType.SystemType_Bool:
				((BoolValue)value).value = ((BoolValue)value).value;
				break;
			}
		}
		
		public override bool CheckCondition()
		{
			UpdateValue( type_A, key_A, valueA);
			UpdateValue( type_B, key_B, valueB);

			// Example: with A a machine int of 3 and B the constant "5", 3.CompareTo(5) is
			// negative, and that result goes to Compare with compareType.
			return Compare( compareType, valueA.Compare( valueB));
		}
	}
}
