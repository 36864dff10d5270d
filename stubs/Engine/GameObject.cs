// Stand-in for the Unity engine's GameObject: a named node with components and a Transform, activation with
// OnEnable/OnDisable through the hierarchy, component queries, SendMessage and Find by name or path.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _is_asset;
		internal SceneData _scene;
		readonly Transform _transform;

		/// <summary>
		/// Any number is kept as the layer here; Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as a tag here; Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { EngineLoop.Register(this); }

		internal GameObject(string name, bool unregistered)
		{
			this.name = name;
			tag = "Untagged";
			_transform = new Transform();
			_transform._game_object = this;
			_components.Add(_transform);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!_active || _is_asset) return false;
				Transform p = _transform._parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		internal SceneData RootScene()
		{
			Transform t = _transform;
			while (t._parent != null) t = t._parent;
			return t.gameObject._scene;
		}

		public void SetActive(bool value)
		{
			// A destroyed object silently ignores the call here; Unity throws when a destroyed
			// object is used.
			if (_active == value || _destroyed) return;
			bool was = activeInHierarchy;
			_active = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) EngineLoop.Activate(this);
			else EngineLoop.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._game_object = this;
			_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !_is_asset)
			{
				EngineLoop._behaviours.Add(mb);
				if (activeInHierarchy && EngineLoop._defer == 0) EngineLoop.Wake(mb);
			}
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in _components)
				if (!c._destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			Collect(this, list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive, false);
			return list.Count > 0 ? list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive, false);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive, bool selfOnly)
		{
			if (!selfOnly && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go._components)
				if (!c._destroyed && c is T) list.Add((T)(object)c);
			if (selfOnly) return;
			foreach (Transform child in go._transform._children) Collect(child.gameObject, list, includeInactive, false);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in _components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb._destroyed || EngineLoop.FindMethod(mb.GetType(), methodName) == null) continue;
					received = true;
					object r = EngineLoop.Call(mb, methodName, value);
					if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A name, or a path "A/B/C" matched upwards from the last name ("/A/..." starts at a root); active objects only.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop._objects)
			{
				if (go._destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go._transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t._parent;
					if (t == null || t.gameObject.name != parts[i]) break;
				}
				if (i < 0 && (!rooted || t._parent == null)) return go;
			}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
