// Stand-in for the Unity engine's Component and Behaviour: a part attached to a GameObject; Behaviour adds enabled
// (OnEnable/OnDisable of scripts follow it).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _game_object;

		public GameObject gameObject { get { return _game_object; } }
		public Transform transform { get { return (object)_game_object == null ? null : _game_object.transform; } }

		public override string name
		{
			get { return (object)_game_object == null ? base.name : _game_object.name; }
			set { if ((object)_game_object == null) base.name = value; else _game_object.name = value; }
		}

		public T GetComponent<T>() { return _game_object.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return _game_object.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>() { return _game_object.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _game_object.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _game_object.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _game_object.GetComponentsInChildren<T>(includeInactive); }

	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !mb._awoken || _destroyed || !_game_object.activeInHierarchy) return;
				if (value && !mb._on_enabled) { mb._on_enabled = true; EngineLoop.Call(mb, "OnEnable"); }
				else if (!value && mb._on_enabled) { mb._on_enabled = false; EngineLoop.Call(mb, "OnDisable"); }
			}
		}
	}
}
