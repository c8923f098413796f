// Stand-in for the engine's Instantiate (internal): deep clone of a GameObject hierarchy into fresh instances
// (so non-serialized fields keep their initializers), serialized fields copied, and references into the
// original hierarchy pointed at the clone's counterparts.
#pragma warning disable SYSLIB0050 // Unity's [Serializable]/[NonSerialized] rules are read from these flags
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Assets other than objects and components get a MemberwiseClone here, which is
				// shallow, so their reference-typed fields stay shared with the original; Unity's
				// Instantiate gives them their own serialized copy instead.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			Engine.WakeTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { active = src.active, layer = src.layer, tag = src.tag, isPlaceholder = src.isPlaceholder };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					Engine.Attach(go, n);
					map[c] = n;
				}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, map).transform.Link(go.transform);
			return go;
		}

		// Engine-side types (stand-ins) copy all their state; project types copy their serialized fields only.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool engine = t.Assembly == Filler.engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || typeof(Delegate).IsAssignableFrom(f.FieldType) || (!engine && !(Filler.Serialized(f) && Serializable(f.FieldType)))) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, engine, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsInterface && ((t.Attributes & TypeAttributes.Serializable) != 0 || (t.IsValueType && t.Assembly == Filler.engine));
		}

		static object Copy(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == Filler.engine)) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, engine, depth), i);
				return n;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(Copy(e, map, engine, depth));
				return n;
			}
			if (v is IDictionary dict)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) n[e.Key] = e.Value;
				return n;
			}
			if (engine || depth > 8 || t.Assembly == typeof(object).Assembly) return v;
			object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || t.IsValueType
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, clone, t, map, depth + 1);
			return clone;
		}
	}
}
