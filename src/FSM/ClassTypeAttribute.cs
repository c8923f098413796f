/*
 * Marks a field with a Type, stored at construction and returned unchanged by GetClassType.
 */
using UnityEngine;

using System;

namespace FSM
{
	[AttributeUsage(AttributeTargets.Field)]
	public class ClassTypeAttribute : Attribute
	{
		readonly Type classType;

		public ClassTypeAttribute( Type type)
		{
			classType = type;
		}

		public Type GetClassType()
		{
			return classType;
		}
	}
}
