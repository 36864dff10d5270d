// Lines from standard input act as the touch screen; one line is applied between two frames:
//   click <object path>        taps the active object: sends OnClick, as NGUI's UICamera does, and the
//                              game's own raycasts hit it (none when its collider is off)
//   type <object path> <text>  sets the UIInput's value and submits it
//   key <KeyCode>              a key pressed and released (Escape is the back key)
//   drag <object path>         presses the object and drags it: OnDragStart, the next frame OnDragEnd where the touch is
//                              (nothing is laid out, so every object stands at the origin)
//   wait <seconds>             keeps running frames that long before the next line
//   show                       prints the active screens and message boxes with their labels' texts (and a
//                              playing tutorial's)
//   quit                       ends the loop as Application.Quit does
// A path runs from a root ("StartSceneRoot/S_Scene_Start/btn_admin") or is the end of one ("btn_admin")
// when that is unique among the active objects; "<path>#n" is the n-th active object on that path (e.g. one
// of several copies of a prefab).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Touch
{
	static readonly ConcurrentQueue<string> s_lines = new ConcurrentQueue<string>();
	static int s_wait_frames;
	static GameObject s_dragged;

	public static void StartReading()
	{
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				s_lines.Enqueue(line);
		});
		reader.IsBackground = true;
		reader.Start();
	}

	public static void Step()
	{
		if (s_wait_frames > 0)
		{
			s_wait_frames--;
			return;
		}
		if (s_dragged != null)
		{
			s_dragged.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			s_dragged = null;
			return;
		}
		string line;
		if (!s_lines.TryDequeue(out line))
			return;
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;

		Console.WriteLine("> " + line);
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		try
		{
			switch (command)
			{
				case "click": Click(arg); break;
				case "type": Type(arg); break;
				case "drag": Drag(arg); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
				case "wait": s_wait_frames = (int)Math.Ceiling(double.Parse(arg, CultureInfo.InvariantCulture) / EngineLoop.FrameStep); break;
				case "show": Show(); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("error: unknown command: " + command); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + (e.InnerException ?? e));
		}
	}

	static void Click(string path)
	{
		string error;
		GameObject go = Find(path, out error);
		if (go == null)
			Console.WriteLine("error: " + error);
		else if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
			Console.WriteLine("error: " + path + " takes no touch (its collider is off)");
		else
		{
			Input.Tap(go);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Drag(string path)
	{
		string error;
		s_dragged = Find(path, out error);
		if (s_dragged == null)
			Console.WriteLine("error: " + error);
		else
			s_dragged.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
	}

	static void Type(string arg)
	{
		// The path may hold spaces: the shortest leading part that names an active input is the path.
		string[] words = arg.Split(' ');
		string error = "no path given";
		for (int i = 1; i <= words.Length; i++)
		{
			GameObject go = Find(string.Join(" ", words, 0, i), out error);
			UIInput input = go != null ? go.GetComponent<UIInput>() : null;
			if (input != null)
			{
				input.value = string.Join(" ", words, i, words.Length - i);
				input.Submit();
				return;
			}
		}
		Console.WriteLine("error: " + error);
	}

	static void Show()
	{
		foreach (GameObject go in ActiveObjects())
		{
			Component ui = go.GetComponent<fcUIBase>();
			if (ui == null && fcTutorialManager.GetInst() != null && fcTutorialManager.GetInst().IsPlaying())
				ui = go.GetComponent<fcTutorialManager>();	// the tutorial's tip and what it lifts above its dim block
			if (ui == null || HasUIAbove(go.transform))
				continue;
			Console.WriteLine("[screen] " + PathOf(go.transform) + " (" + ui.GetType().Name + ")");
			foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
			{
				string text = (label.text ?? string.Empty).Replace("\n", "\\n");
				Console.WriteLine("  " + RelativePath(label.transform, go.transform) + ": " + text);
			}
		}
	}

	static bool HasUIAbove(Transform t)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
			if (p.GetComponent<fcUIBase>() != null)
				return true;
		return false;
	}

	static GameObject Find(string path, out string error)
	{
		int n = 0, hash = path.LastIndexOf('#');
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
			path = path.Substring(0, hash);
		List<GameObject> hits = new List<GameObject>();
		foreach (GameObject go in ActiveObjects())
		{
			string full = PathOf(go.transform);
			if (full == path && n == 0)
			{
				error = null;
				return go;
			}
			if (full == path || full.EndsWith("/" + path))
				hits.Add(go);
		}
		if (n > 0)
		{
			error = hits.Count >= n ? null : "not found: " + path + "#" + n;
			return hits.Count >= n ? hits[n - 1] : null;
		}
		error = hits.Count == 0 ? "not found: " + path : "not unique: " + path + " (" + hits.Count + " objects, e.g. " + PathOf(hits[0].transform) + ")";
		return hits.Count == 1 ? hits[0] : null;
	}

	static List<GameObject> ActiveObjects()
	{
		List<GameObject> list = new List<GameObject>();
		SceneBuilder.s_roots.RemoveAll(root => root == null);
		foreach (GameObject root in SceneBuilder.s_roots)
			if (root.transform.parent == null && root.activeSelf)
				AddActive(root.transform, list);
		return list;
	}

	static void AddActive(Transform t, List<GameObject> list)
	{
		list.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				AddActive(t.GetChild(i), list);
	}

	static string RelativePath(Transform t, Transform top)
	{
		return t == top ? "." : t.parent == top ? t.name : RelativePath(t.parent, top) + "/" + t.name;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
