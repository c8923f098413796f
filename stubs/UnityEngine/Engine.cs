// Stand-in for the engine's player loop (internal): live objects, component life cycle, scene loading,
// the frame (Start, Update, coroutines, LateUpdate, OnGUI, end of frame, deferred Destroy, pending level load)
// and 2D trigger checks. Driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string currentScene, pendingLevel;
		internal static List<Component> building;
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Attach(GameObject go, Component c) { c.go = go; go.components.Add(c); }

		internal static Component Raw(GameObject go, Type type)
		{
			foreach (Component c in go.components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type, bool wake)
		{
			if (type == typeof(Transform)) return go.transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && Raw(go, rc.m_Type0) == null) AddComponent(go, rc.m_Type0, wake);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (building != null) building.Add(c);
			else if (wake && c is MonoBehaviour mb && !go.isAsset && go.activeInHierarchy) Wake(mb);
			return c;
		}

		// A placeholder prefab (or a clone of one) hands out the component asked for: added, filled, then woken.
		internal static Component AddPlaceholderComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
			// a live clone keeps its kind: one carrying a sibling of T (a boss asked whether it is an enemy) is not given T
			if (!go.isAsset && type.BaseType.Assembly != typeof(Component).Assembly && Raw(go, type.BaseType) != null) return null;
			if (building != null) return AddComponent(go, type, false);
			building = new List<Component>();
			Component c = AddComponent(go, type, false);
			FinishBuild();
			return c;
		}

		internal static void Build(Action build)
		{
			building = new List<Component>();
			try { build(); }
			finally { FinishBuild(); }
		}

		static void FinishBuild()
		{
			List<Component> list = building;
			for (int i = 0; i < list.Count; i++) Filler.Fill(list[i]);
			building = null;
			Filler.depth.Clear();
			foreach (Component c in list)
				if (c is MonoBehaviour mb && !mb.destroyed && !mb.go.isAsset && mb.go.activeInHierarchy) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb._enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) { if (building != null) building.Add(mb); else Wake(mb); }
			foreach (Transform t in go.transform.children.ToArray()) WakeTree(t.gameObject);
		}

		// Runs change (SetActive or re-parenting) and sends OnEnable/OnDisable where activeInHierarchy changed.
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<(GameObject, bool)> tree = new List<(GameObject, bool)>();
			Collect(root, tree);
			change();
			foreach ((GameObject go, bool was) in tree)
			{
				bool now = go.activeInHierarchy;
				if (was == now || go.isAsset || go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed || (building != null && building.Contains(mb))) continue;
					if (now) Wake(mb);
					else
					{
						if (mb.awoken && mb._enabled) Call(mb, "OnDisable");
						Coroutines.Stop(mb, null);
					}
				}
			}
		}
		static void Collect(GameObject go, List<(GameObject, bool)> tree)
		{
			tree.Add((go, go.activeInHierarchy));
			foreach (Transform t in go.transform.children) Collect(t.gameObject, tree);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				go.transform.Detach();
				go.destroyed = go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				// A Transform is skipped without a message here, while Unity logs an error that
				// the Transform can't be destroyed and the object should be destroyed instead.
				if (c is Transform) return;
				DestroyComponent(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken && active && mb._enabled) Call(mb, "OnDisable");
				if (mb.awoken) Call(mb, "OnDestroy");
				Coroutines.Stop(mb, null);
				Coroutines.CancelInvokes(mb);
			}
			if (!(c is Transform)) c.destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			currentScene = name;
			Build(build);
		}

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
			MethodInfo exact = null, none = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && exact == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (argc < 0 || n == argc) { exact = m; break; }
					if (n == 0 && none == null) none = m;
				}
			return methods[(type, name, argc)] = exact ?? none;
		}

		internal static bool Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
				// Any message whose method returns IEnumerator is started as a coroutine here,
				// whereas Unity refuses this for messages such as Awake and Update and logs a
				// script error.
				if (r is IEnumerator e) Coroutines.Start(mb, e, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}
		internal static void LogException(Exception e) { Debug.LogError("Exception: " + e); }

		// Sends a message to every MonoBehaviour on the object that declares the method.
		internal static bool Send(GameObject go, string method, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) any |= arg == null ? Call(mb, method) : Call(mb, method, arg);
			return any;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb._enabled) list.Add(mb);
			return list;
		}
		static bool Ready(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb._enabled && mb.go.activeInHierarchy; }

		internal static void Frame()
		{
			Time.frameCount++;
			Time.unscaledNow += Time.frameLength;
			Time.now += Time.frameLength * Time.scale;
			Triggers();
			List<MonoBehaviour> list = Behaviours();
			// No FixedUpdate is ever called in this frame loop, unlike Unity, which runs it on its
			// fixed physics step.
			foreach (MonoBehaviour mb in list) if (!mb.started && Ready(mb)) { mb.started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in list) if (mb.started && Ready(mb)) Call(mb, "Update");
			Coroutines.RunFrame();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Ready(mb)) Call(mb, "LateUpdate");
			// OnGUI runs once per frame here; Unity calls it several times a frame, once for each
			// GUI event such as layout, repaint and input.
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Ready(mb)) Call(mb, "OnGUI");
			GUILayout.pressed = null;
			Coroutines.RunEndOfFrame();
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			Input.EndFrame();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		/// <summary>
		/// Trigger messages are sent once per frame, before Start and Update, for any two enabled
		/// Collider2D components that overlap; unlike Unity, neither a Rigidbody2D nor isTrigger is
		/// required, and no physics step is involved.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> cols = new List<Collider2D>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider2D col && col._enabled) cols.Add(col);
			int n = cols.Count;
			Vector2[] center = new Vector2[n], half = new Vector2[n];
			float[] radius = new float[n];
			for (int i = 0; i < n; i++)
			{
				center[i] = cols[i].Center;
				half[i] = cols[i].HalfSize;
				radius[i] = cols[i] is CircleCollider2D circle ? circle.WorldRadius : -1f;
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D, bool)> events = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					float dx = Math.Abs(center[i].x - center[j].x), dy = Math.Abs(center[i].y - center[j].y);
					// Boxes are tested as axis-aligned from centre and half size, so the
					// transform's rotation is ignored here, unlike Unity, which rotates the
					// shapes.
					if (dx > half[i].x + half[j].x || dy > half[i].y + half[j].y) continue;
					if (radius[i] >= 0f && radius[j] >= 0f) { float rr = radius[i] + radius[j]; if (dx * dx + dy * dy > rr * rr) continue; }
					else if (radius[i] >= 0f || radius[j] >= 0f)
					{
						int c = radius[i] >= 0f ? i : j, b = c == i ? j : i;
						float ox = Math.Max(dx - half[b].x, 0f), oy = Math.Max(dy - half[b].y, 0f);
						if (ox * ox + oy * oy > radius[c] * radius[c]) continue;
					}
					Collider2D a1 = cols[i], b1 = cols[j];
					if (a1.transform.IsChildOf(b1.transform) || b1.transform.IsChildOf(a1.transform)) continue;
					now.Add((a1, b1));
					events.Add((a1, b1, touching.Contains((a1, b1)) || touching.Contains((b1, a1))));
				}
			// Pairs that stop touching are only dropped from the set: this stub never sends
			// OnTriggerExit2D, unlike Unity.
			touching = now;
			foreach ((Collider2D a, Collider2D b, bool stay) in events)
			{
				string method = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				if (Live(a) && Live(b)) Send(a.go, method, b);
				if (Live(a) && Live(b)) Send(b.go, method, a);
			}
		}
		static bool Live(Collider2D c) { return !c.destroyed && c._enabled && c.go.activeInHierarchy; }
	}
}
