// Stand-in for the Unity engine's UnityEngine.SceneManagement: scenes are made by builders that the host registers
// (SceneManager.RegisterBuilder, an API of this stand-in); loads are queued and done at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneData
	{
		internal string _name;
		internal int _build_index;
		internal bool _loaded = true;
		internal SceneData(string name, int buildIndex) { _name = name; _build_index = buildIndex; }
	}

	public struct Scene
	{
		internal SceneData _data;

		public string name { get { return _data == null ? null : _data._name; } }
		public int buildIndex { get { return _data == null ? -1 : _data._build_index; } }
		public bool isLoaded { get { return _data != null && _data._loaded; } }

		public GameObject[] GetRootGameObjects()
		{
			if (_data == null) throw new ArgumentException("The scene is invalid.");
			if (!_data._loaded) throw new ArgumentException("The scene is not loaded.");
			var list = new List<GameObject>();
			foreach (GameObject go in EngineLoop._objects)
				if (!go._destroyed && go.transform.parent == null && go._scene == _data) list.Add(go);
			return list.ToArray();
		}
	}

	public static class SceneManager
	{
		class Request { internal int _index; internal LoadSceneMode _mode; internal bool _unload; internal AsyncOperation _op; }

		static readonly Dictionary<int, KeyValuePair<string, Action>> _builders = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<SceneData> _loaded = new List<SceneData>();
		static readonly List<Request> _queue = new List<Request>();
		internal static readonly SceneData _dont_destroy = new SceneData("DontDestroyOnLoad", -1);
		static SceneData _active;
		internal static SceneData _building;

		public static void RegisterBuilder(int buildIndex, string name, Action build)
		{
			_builders[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		internal static SceneData ActiveData()
		{
			if (_active == null) { _active = new SceneData("", -1); _loaded.Add(_active); }
			return _active;
		}

		/// <summary>
		/// Only the registered name matches here, while Unity's scene-loading calls also accept a
		/// scene's path.
		/// </summary>
		static int IndexOf(string name)
		{
			foreach (var pair in _builders) if (pair.Value.Key == name) return pair.Key;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		static AsyncOperation Queue(int index, LoadSceneMode mode, bool unload, bool async)
		{
			if (!unload && !_builders.ContainsKey(index))
			{
				if (index >= 0) Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			var r = new Request { _index = index, _mode = mode, _unload = unload, _op = async ? new AsyncOperation() : null };
			_queue.Add(r);
			return r._op;
		}

		public static void LoadScene(int sceneBuildIndex) { Queue(sceneBuildIndex, LoadSceneMode.Single, false, false); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(sceneBuildIndex, mode, false, false); }
		public static void LoadScene(string sceneName) { Queue(IndexOf(sceneName), LoadSceneMode.Single, false, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(IndexOf(sceneName), mode, false, false); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(sceneBuildIndex, LoadSceneMode.Single, false, true); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(sceneBuildIndex, mode, false, true); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(IndexOf(sceneName), LoadSceneMode.Single, false, true); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(IndexOf(sceneName), mode, false, true); }
		/// <summary>
		/// A request is always queued and an operation returned, even when no loaded scene has this
		/// index or it is the only loaded scene; in those cases Unity returns null and unloads
		/// nothing.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Queue(sceneBuildIndex, LoadSceneMode.Additive, true, true); }

		public static Scene GetSceneByName(string name)
		{
			for (int i = _loaded.Count - 1; i >= 0; i--)
				if (_loaded[i]._loaded && _loaded[i]._name == name) return new Scene { _data = _loaded[i] };
			return new Scene();
		}

		internal static void ProcessQueue()
		{
			while (_queue.Count > 0)
			{
				Request r = _queue[0];
				_queue.RemoveAt(0);
				if (r._unload)
				{
					foreach (SceneData s in _loaded.ToArray()) if (s._build_index == r._index) Unload(s);
				}
				else Load(r._index, r._mode);
				if (r._op != null) r._op._done = true;
			}
		}

		static void Unload(SceneData s)
		{
			foreach (GameObject go in new Scene { _data = s }.GetRootGameObjects()) EngineLoop.DestroyNow(go);
			s._loaded = false;
			_loaded.Remove(s);
			if (_active == s) _active = _loaded.Count > 0 ? _loaded[0] : null;
			EngineLoop.Purge();
		}

		static void Load(int index, LoadSceneMode mode)
		{
			var builder = _builders[index];
			if (mode == LoadSceneMode.Single)
				foreach (SceneData old in _loaded.ToArray()) Unload(old);
			var s = new SceneData(builder.Key, index);
			_loaded.Add(s);
			if (mode == LoadSceneMode.Single || _active == null) _active = s;
			SceneData prev = _building;
			_building = s;
			EngineLoop._defer++;
			try { builder.Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EngineLoop._defer--; _building = prev; }
			foreach (GameObject root in new Scene { _data = s }.GetRootGameObjects())
				if (root.activeInHierarchy) EngineLoop.Activate(root);
		}
	}
}
