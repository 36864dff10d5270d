// Stand-in for the Unity engine's player loop and Time: EngineLoop (an API of this stand-in, for the host and tests)
// runs one frame at a time with a fixed time step: Start, FixedUpdate, Update, coroutines, Invoke timers, LateUpdate,
// end-of-frame coroutines, deferred Destroy; scene loads are done at the start of the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameStep { get; set; } = 1f / 60f;
		public static bool IsQuit { get; private set; }

		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
		static readonly List<KeyValuePair<Object, float>> _destroy_queue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static int _defer, _asset_build, _eof_phase;
		static bool _in_frame, _quit_requested;

		public static void Frame()
		{
			if (IsQuit) return;
			_in_frame = true;
			// Game time and the real-time clock both move by a fixed FrameStep per frame, unlike
			// Unity, which measures the time that actually passed; at the default step, 60 frames
			// make one second.
			Time._delta = FrameStep * Time.timeScale;
			Time._time += Time._delta;
			Time._real += FrameStep;
			Time._frame++;
			Input.NextFrame();
			SceneManager.ProcessQueue();
			RunStarts();
			// FixedUpdate runs exactly once per frame here; Unity runs it as many times as whole
			// fixed steps have passed, which can be zero or several.
			Each("FixedUpdate");
			Each("Update");
			RunCoroutines(false);
			RunInvokes();
			Each("LateUpdate");
			_eof_phase++;
			RunCoroutines(true);
			RunDestroys();
			_in_frame = false;
			if (_quit_requested) DoQuit();
		}

		// Sends OnApplicationPause(paused) to every script, as the engine does when the app goes to or comes from the background.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (!mb._destroyed && mb._awoken) Call(mb, "OnApplicationPause", paused);
		}

		internal static void RequestQuit()
		{
			if (_in_frame) _quit_requested = true;
			else DoQuit();
		}

		static void DoQuit()
		{
			if (IsQuit) return;
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (!mb._destroyed && mb._awoken) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
			IsQuit = true;
		}

		internal static void Register(GameObject go)
		{
			if (_asset_build > 0) { go._is_asset = true; return; }
			go._scene = SceneManager._building ?? SceneManager.ActiveData();
			_objects.Add(go);
			foreach (Component c in go._components)
				if (c is MonoBehaviour) _behaviours.Add((MonoBehaviour)c);
		}

		// Awake (once) and OnEnable of the scripts of an object that is active in the hierarchy.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				Call(mb, "Awake");
			}
			if (mb._enabled && !mb._on_enabled && !mb._destroyed && mb._game_object.activeInHierarchy)
			{
				mb._on_enabled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			if (_defer > 0 || go._destroyed) return;
			foreach (Component c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed) Wake(mb);
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._active && go.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb._destroyed) continue;
				foreach (Coroutine co in _coroutines) if (co._owner == mb) co.Stop();
				if (mb._on_enabled)
				{
					mb._on_enabled = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._active) Deactivate(child.gameObject);
		}

		// The most derived method of that name (any visibility) declared below MonoBehaviour, with at most one parameter.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName)) _methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
			byName[name] = found;
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return null;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) args = new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		static bool Runs(MonoBehaviour mb) { return !mb._destroyed && mb._enabled && mb._game_object.activeInHierarchy; }

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in _behaviours.ToArray())
				{
					if (mb._started || !mb._awoken || !Runs(mb)) continue;
					mb._started = true;
					any = true;
					IEnumerator routine = Call(mb, "Start") as IEnumerator;
					if (routine != null) mb.StartRoutine(routine, null);
				}
			}
		}

		static void Each(string name)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
				if (mb._started && FindMethod(mb.GetType(), name) != null && Runs(mb)) Call(mb, name);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co._done) continue;
				if (co._owner._destroyed || !co._owner._game_object.activeInHierarchy) { co.Stop(); continue; }
				if (co.Ready(endOfFrame)) co.Step();
			}
			_coroutines.RemoveAll(c => c._done);
		}

		static void RunInvokes()
		{
			foreach (InvokeTimer t in _invokes.ToArray())
			{
				if (t._dead || t._owner._destroyed) { t._dead = true; continue; }
				if (t._due > Time.time) continue;
				if (t._rate > 0f) t._due += t._rate;
				else t._dead = true;
				Call(t._owner, t._name);
			}
			_invokes.RemoveAll(t => t._dead);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (Object.IsAlive(obj)) _destroy_queue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var pair in _destroy_queue.ToArray())
				{
					if (pair.Value > Time.time) continue;
					_destroy_queue.Remove(pair);
					any = true;
					DestroyNow(pair.Key);
				}
			}
			Purge();
		}

		internal static void Purge()
		{
			_objects.RemoveAll(o => o._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.Attach(null);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopAll(mb);
					if (mb._on_enabled) { mb._on_enabled = false; Call(mb, "OnDisable"); }
					if (mb._awoken) Call(mb, "OnDestroy");
				}
				c._destroyed = true;
				c._game_object._components.Remove(c);
			}
			else obj._destroyed = true;
		}

		static void StopAll(MonoBehaviour mb)
		{
			foreach (Coroutine co in _coroutines) if (co._owner == mb) co.Stop();
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed)
				{
					StopAll(mb);
					if (mb._awoken) Call(mb, "OnDestroy");
				}
				c._destroyed = true;
			}
			foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
			go._destroyed = true;
		}
	}

	public static class Time
	{
		internal static float _time, _delta, _real;
		internal static int _frame;

		public static float time { get { return _time; } }
		public static float deltaTime { get { return _delta; } }
		public static float realtimeSinceStartup { get { return _real; } }
		public static int frameCount { get { return _frame; } }
		public static float timeScale { get; set; } = 1f;
	}
}
