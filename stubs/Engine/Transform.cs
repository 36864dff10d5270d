// Stand-in for the Unity engine's Transform: parent/children, local and world position, scale and euler angles
// (world values = parent values plus scaled local values; rotation is not applied to positions), Find by path.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _local_position;
		internal Vector3 _local_scale = Vector3.one;
		internal Vector3 _local_euler;

		internal Transform() { }

		public Vector3 localPosition { get { return _local_position; } set { _local_position = value; } }
		public Vector3 localScale { get { return _local_scale; } set { _local_scale = value; } }
		public Vector3 localEulerAngles { get { return Norm(_local_euler); } set { _local_euler = value; } }

		internal Vector3 lossyScale { get { return _parent == null ? _local_scale : Vector3.Scale(_parent.lossyScale, _local_scale); } }

		public Vector3 position
		{
			get { return _parent == null ? _local_position : _parent.position + Vector3.Scale(_parent.lossyScale, _local_position); }
			set { _local_position = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale); }
		}

		public Vector3 eulerAngles
		{
			// Angles are added axis by axis, while Unity multiplies the rotations, so the two
			// agree only for turns about one shared axis.
			get { return Norm(_parent == null ? _local_euler : _parent.eulerAngles + _local_euler); }
			set { _local_euler = _parent == null ? value : value - _parent.eulerAngles; }
		}

		static Vector3 Norm(Vector3 v) { return new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f)); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		public Vector3 InverseTransformPoint(Vector3 position) { return Div(position - this.position, lossyScale); }

		/// <summary>
		/// This moves along the world axes, while Unity's one-argument Translate moves along the
		/// object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position = position + translation; }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == _parent) return;
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
			SceneData scene = go.RootScene();
			Attach(parent);
			if (parent == null) go._scene = scene;
			if (worldPositionStays)
			{
				position = pos;
				_local_scale = parent == null ? scale : Div(scale, parent.lossyScale);
				eulerAngles = euler;
			}
			bool now = go.activeInHierarchy;
			if (was != now)
			{
				if (now) EngineLoop.Activate(go);
				else EngineLoop.Deactivate(go);
			}
		}

		// Moves this node under parent (null: to the root) with no other effect.
		internal void Attach(Transform parent)
		{
			if (_parent != null) _parent._children.Remove(this);
			_parent = parent;
			if (parent != null) parent._children.Add(this);
		}

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index) { return _children[index]; }

		public void DetachChildren()
		{
			foreach (Transform child in _children.ToArray()) child.SetParent(null, true);
		}

		public void SetSiblingIndex(int index)
		{
			// A root is left in place here, while Unity would reorder it among its scene's root
			// objects.
			if (_parent == null) return;
			List<Transform> list = _parent._children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		// A child name or a path "a/b/c" below this transform; inactive children are found too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t._children)
					if (child.gameObject.name == part && !child._destroyed) { found = child; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }
	}
}
