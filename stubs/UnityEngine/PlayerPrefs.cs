// Stand-in for UnityEngine.PlayerPrefs: key/value store kept in memory and written by Save to
// PlayerPrefs.json in persistentDataPath (read back on first use).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> cache;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Store
		{
			get
			{
				if (cache == null)
					cache = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return cache;
			}
		}

		public static string GetString(string key) { return Store.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { Store[key] = value; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
		}
	}
}
