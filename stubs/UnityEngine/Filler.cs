// Stand-in for the scene/prefab wiring of serialized fields (internal): still-null public and [SerializeField]
// fields of project and tk2d components are filled as a scene would have them: strings "", arrays and lists empty,
// [Serializable] classes new (filled), GameObject/Transform a blank child named after the field, a component the
// one on the same object, else (project types) a live one, else a new blank child named after the field carrying it
// (each field its own, as each serialized field of a scene names its own object);
// a ScriptableObject the shipped Resources/<TypeName>.json asset, other assets a blank one.
#pragma warning disable SYSLIB0050 // Unity's [Serializable]/[NonSerialized] rules are read from these flags
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Filler
	{
		const int MaxDepth = 3;
		internal static readonly Dictionary<Component, int> depth = new Dictionary<Component, int>();
		internal static readonly Assembly engine = typeof(Object).Assembly;

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				&& !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		internal static void Fill(Component c)
		{
			if (c.destroyed || c.GetType().Namespace == "UnityEngine") return;
			depth.TryGetValue(c, out int d);
			FillFields(c, c.GetType(), c.go, d);
		}

		static void FillFields(object target, Type type, GameObject go, int d)
		{
			for (Type t = type; t != null && t.Namespace != "UnityEngine" && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && !f.FieldType.IsValueType && f.GetValue(target) == null)
					{
						object v = Make(f.FieldType, f.Name, go, d);
						if (v != null) f.SetValue(target, v);
					}
		}

		static object Make(Type type, string name, GameObject go, int d)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (type == typeof(GameObject)) return Child(go, name);
			if (type == typeof(Transform)) return Child(go, name).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				Component found = Engine.Raw(go, type);
				if (found != null) return found;
				if (type.Assembly != engine)
					foreach (GameObject o in Engine.objects)
						if (!o.destroyed && Engine.Raw(o, type) is Component live) return live;
				if (d >= MaxDepth) return null;
				Component added = Engine.AddComponent(Child(go, name), type, false);
				depth[added] = d + 1;
				return added;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return Resources.Load(type.Name, type) ?? Activator.CreateInstance(type, true);
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			if (type.IsClass && !type.IsAbstract && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly && d < MaxDepth && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object plain = Activator.CreateInstance(type);
				FillFields(plain, type, go, d + 1);
				return plain;
			}
			return null;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, parent.isAsset) { isPlaceholder = true };
			child.transform.Link(parent.transform);
			return child;
		}
	}
}
