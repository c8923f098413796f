// Host-side API of the engine stand-in (not part of Unity): the launcher and the tests register scenes,
// load them, step frames, set input, call into objects as the Java side would, and reset all state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string dataPath;

		public static bool QuitRequested { get; set; }
		public static List<string> LogLines { get; } = new List<string>();

		// Application.persistentDataPath: set here, else env GAME_DATA_PATH, else ~/.game-data.
		public static string PersistentDataPath
		{
			get
			{
				return dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
			}
			set { dataPath = value; }
		}

		// Scene index = registration order. The build action creates the scene's root objects.
		public static void RegisterScene(string name, Action build)
		{
			if (!Engine.scenes.ContainsKey(name)) Engine.sceneNames.Add(name);
			Engine.scenes[name] = build;
		}

		public static void LoadScene(string name) { Engine.LoadScene(name); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
		public static void RunSeconds(float seconds) { Step((int)Math.Ceiling(seconds * 60f - 1e-3f)); }
		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds * 60f - 1e-3f);
			for (int i = 0; i < frames; i++)
			{
				if (cond()) return true;
				Engine.Frame();
			}
			return cond();
		}

		public static void SetKey(KeyCode key, bool down) { SetKey(Input.Name(key), down); }
		public static void SetKey(string name, bool down)
		{
			if (down) Input.keys.Add(name.ToLowerInvariant());
			else Input.keys.Remove(name.ToLowerInvariant());
		}
		// A GUILayout button pressed by its label: it answers true once in the next frame's OnGUI pass.
		public static void PressButton(string label) { GUILayout.pressed = label; }
		public static void SetMouse(Vector3 position, bool button0Down) { Input.mouse = position; Input.mouse0 = button0Down; }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }

		public static void SetSeed(int seed) { Random.rng = new System.Random(seed); }

		// What UnitySendMessage does: the live active object by name, the method by reflection on its components.
		public static void SendMessage(string objectName, string methodName, object arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) { Debug.LogWarning("SendMessage: object " + objectName + " not found"); return; }
			if (!Engine.Send(go, methodName, arg)) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause on every live active script.
		public static void SetApplicationPause(bool paused)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy) Engine.Send(go, "OnApplicationPause", paused);
		}

		public static T Find<T>() where T : class
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed)
					foreach (Component c in go.components) if (c is T t && !c.destroyed) return t;
			return null;
		}

		// Destroys every object without callbacks and clears time, input, logs, caches; keeps registered scenes.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			foreach (Object asset in Resources.cache.Values) asset.destroyed = true;
			Engine.objects.Clear();
			Engine.destroyQueue.Clear();
			Engine.touching.Clear();
			Engine.currentScene = Engine.pendingLevel = null;
			Engine.building = null;
			Coroutines.running.Clear();
			Coroutines.invokes.Clear();
			Resources.cache.Clear();
			PlayerPrefs.cache = null;
			Time.now = Time.unscaledNow = 0;
			Time.scale = 1f;
			Time.frameCount = 0;
			Input.Clear();
			GUILayout.pressed = null;
			Screen.w = 720;
			Screen.h = 1280;
			SetSeed(0);
			QuitRequested = false;
			LogLines.Clear();
		}
	}
}
