// Stand-in for the Unity engine's UnityEngine.Object: name, the engine's null semantics (a destroyed object equals null),
// Instantiate (deep copy of a GameObject tree with remapped references), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static bool IsAlive(Object o) { return (object)o != null && !o._destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return a._destroyed;
			if (an) return b._destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { EngineLoop.QueueDestroy(obj, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if (!IsAlive(go)) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go._scene = SceneManagement.SceneManager._dont_destroy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineLoop._objects)
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go._components)
					if (c is T && !c._destroyed) return (T)(Object)c;
			}
			return null;
		}
	}

	// Instantiate: copies the GameObject tree, clones each component and remaps references that point inside the tree.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			if ((object)src == null)
			{
				Object copy = (Object)original.MemberwiseCloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			GameObject root = CopyTree(src, map, created);
			var copies = new List<object>();
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) copies.Add(pair.Value);
			foreach (object copy in copies) Remap(copy, map);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform, st = src.transform;
			if (parent != null) rt.Attach(parent);
			else
			{
				rt._local_position = st.position;
				rt._local_scale = st.lossyScale;
				rt._local_euler = st.eulerAngles;
			}
			foreach (GameObject go in created) EngineLoop.Register(go);
			if (root.activeInHierarchy) EngineLoop.Activate(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name, true);
			created.Add(go);
			map[src] = go;
			go._active = src._active;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t._local_position = st._local_position;
			t._local_scale = st._local_scale;
			t._local_euler = st._local_euler;
			foreach (Component c in src._components)
			{
				if (c is Transform || c._destroyed) continue;
				// MemberwiseClone copies every field of the component, private and non-serialized
				// ones included. Unity's Instantiate carries over only serialized fields, and the
				// rest take what their field initializers make.
				Component cc = (Component)c.MemberwiseCloneObject();
				cc._game_object = go;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) { mb._awoken = false; mb._started = false; mb._on_enabled = false; }
				go._components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st._children)
			{
				if (child.gameObject._destroyed) continue;
				GameObject cg = CopyTree(child.gameObject, map, created);
				cg.transform._parent = t;
				t._children.Add(cg.transform);
			}
			return go;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fs;
			if (_fields.TryGetValue(type, out fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string)) list.Add(f);
			fs = list.ToArray();
			_fields[type] = fs;
			return fs;
		}

		// Rewrites the fields of a cloned component (or copied plain object) in place.
		static void Remap(object target, Dictionary<object, object> map)
		{
			object fresh = null;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				object v = f.GetValue(target);
				if (v == null) continue;
				Type t = v.GetType();
				// a plain object of the game that the engine does not serialize: the copy holds what its field initializer makes
				bool plain = t.Assembly == target.GetType().Assembly && t.Assembly != typeof(Object).Assembly && t.IsClass && !(v is Object) && !(v is Delegate) && !t.IsDefined(typeof(SerializableAttribute), false);
				object nv = plain ? f.GetValue(fresh ?? (fresh = Activator.CreateInstance(target.GetType(), true))) : Map(v, map);
				if (!ReferenceEquals(nv, v)) f.SetValue(target, nv);
			}
		}

		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v) l.Add(Map(e, map));
				return l;
			}
			// Other generic collections, such as Dictionary, HashSet or Queue, are copied through
			// their copy constructor, and their entries are not remapped. Unity does not serialize
			// these collections, so in Unity the copy holds whatever its field initializer makes.
			if (t.Namespace == "System.Collections.Generic" && v is IEnumerable)
			{
				try { object c = Activator.CreateInstance(t, v); map[v] = c; return c; }
				catch (Exception) { return v; }
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object c = v.MemberwiseCloneObject();
				map[v] = c;
				Remap(c, map);
				return c;
			}
			return v;
		}

		static readonly MethodInfo _mwc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static object MemberwiseCloneObject(this object o) { return _mwc.Invoke(o, null); }
	}
}
