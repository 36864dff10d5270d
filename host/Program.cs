// The host example: does the engine's part for the game in src/ and no more. It registers a builder for
// each scene the code loads (Scenes/<name>.txt) and each prefab it loads from Resources
// (Prefabs/<resource path>.txt), loads scene 0 and runs the frame loop in real time, while lines read
// from standard input act as the touch screen (Touch.cs).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	// Build index and name of each scene the code loads (fcE_GAMESCENE_TYPE values are build indexes).
	// A scene loaded only by name (a mission's background) gets an index past the others.
	static readonly (int index, string name)[] s_scenes =
	{
		(0, "StartScene"),
		(1, "LoginScene"),
		(2, "MainScene"),
		(3, "BattleScene"),
		(4, "Gameroom01"),
		(5, "BigWheel01"),
		(6, "Gameroom_BigWheel01"),
	};

	static int Main()
	{
		string dir = AppContext.BaseDirectory;
		foreach ((int index, string name) scene in s_scenes)
		{
			string file = Path.Combine(dir, "Scenes", scene.name + ".txt");
			if (File.Exists(file))
				SceneManager.RegisterBuilder(scene.index, scene.name, () => SceneBuilder.BuildScene(file));
		}

		string prefabs = Path.Combine(dir, "Prefabs");
		if (Directory.Exists(prefabs))
		{
			foreach (string file in Directory.GetFiles(prefabs, "*.txt", SearchOption.AllDirectories))
			{
				string path = Path.GetRelativePath(prefabs, file).Replace('\\', '/');
				string prefab_file = file;
				Resources.RegisterPrefab(path.Substring(0, path.Length - 4), () => SceneBuilder.BuildPrefab(prefab_file));
			}
		}

		Touch.StartReading();
		SceneManager.LoadScene(0);

		Stopwatch clock = Stopwatch.StartNew();
		long frames = 0;
		while (!EngineLoop.IsQuit)
		{
			Touch.Step();
			EngineLoop.Frame();
			SceneBuilder.KeepDontDestroyRoots();
			frames++;

			double ahead = frames * (double)EngineLoop.FrameStep - clock.Elapsed.TotalSeconds;
			if (ahead > 0)
				Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
		return 0;
	}
}
