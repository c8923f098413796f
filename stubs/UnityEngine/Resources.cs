// Stand-in for UnityEngine.Resources: ScriptableObject assets from Resources/<path>.json beside the program
// (System.Text.Json, fields included, path matched case-insensitively); any other asset is a blank placeholder
// prefab named after the last path segment, whose GetComponent<T> adds T on first ask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object found)) return found;
			Object asset;
			// Only ScriptableObject paths can come back null. A missing prefab becomes a blank
			// placeholder and any other type a new instance, where Unity returns null for a
			// missing asset.
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string file = FindFile(path + ".json");
				if (file == null) return null;
				asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
			}
			else if (type == typeof(GameObject) || type == typeof(Object))
				asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true) { isPlaceholder = true };
			else
				asset = (Object)Activator.CreateInstance(type);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return cache[key] = asset;
		}

		static string FindFile(string relative)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = relative.Split('/');
			for (int i = 0; i < parts.Length && dir != null; i++)
			{
				string match = null;
				if (Directory.Exists(dir))
					foreach (string entry in Directory.EnumerateFileSystemEntries(dir))
						if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase)) { match = entry; break; }
				dir = match;
			}
			return dir != null && File.Exists(dir) ? dir : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
