// Stand-in for UnityEngine.GameObject: components, activation, hierarchy search and the Unity 4 shortcut properties.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Mirrors UnityEngine.GameObject, except that a placeholder loaded by Resources answers
	/// GetComponent and GetComponentInChildren for a missing type by adding that component, where
	/// Unity returns null.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, isAsset, isPlaceholder;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			Engine.Attach(this, _transform);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			Engine.ChangeActivation(this, () => active = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return isPlaceholder ? Engine.AddPlaceholderComponent(this, type) : null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			if (all.Length > 0) return all[0];
			return isPlaceholder ? (T)(object)Engine.AddPlaceholderComponent(this, typeof(T)) : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components) if (c is T r) return r;
			return default(T);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in Engine.objects)
					if (go.name == parts[0] && go.transform.parent == null && go.activeInHierarchy)
					{
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
