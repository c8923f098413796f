using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Shared start-up for tests: the launcher's scene table registered once, a fresh engine per test and a save folder
// of its own (Application.persistentDataPath), as a new install of the app would have.
public static class Game
{
	static bool registered;

	// A new install: fresh engine, empty save folder.
	public static void Install()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		EngineHost.PersistentDataPath = path;
		Restart();
	}

	// The next start of the app: fresh engine and statics, same save folder.
	public static void Restart()
	{
		if (!registered)
		{
			Scenes.Register();
			registered = true;
		}
		EngineHost.Reset();
		AndroidBilling.AnswerPaid = false;
		typeof(GlobalData.GiftConfig).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// Starts the app at its first scene and steps until the title has run its Start.
	public static TitleScene StartToTitle()
	{
		EngineHost.LoadScene("InitScene");
		EngineHost.RunUntil(() => EngineHost.Find<TitleScene>() != null, 1f);
		EngineHost.Step();
		return EngineHost.Find<TitleScene>();
	}

	// Starts behind the package check, which refuses here (it is never made to pass). InitScene issues the title's
	// load first thing, so its scene ends before its own Init; the title keeps the DataManager across loads and loads
	// the saved account only once the check passes (TitleScene.Init). That keeping and loading is done here through
	// DataManager's own calls; then the test goes on from the scene or handler that the title's button reaches.
	public static DataManager StartBehindTitle()
	{
		StartToTitle();
		DataManager dataManager = DataManager.Instance;
		UnityEngine.Object.DontDestroyOnLoad(dataManager.gameObject);
		dataManager.LoadToPlayerPrefabs();
		return dataManager;
	}
}
