// Builds the objects of a scene (or a prefab) from a plain text description, as the engine does when it
// loads a scene file: the whole tree first with the roots inactive, then the components, then the
// serialized fields, then the roots that are active are switched on so Awake/OnEnable/Start run.
//
// One object a line, children indented below their parent:
//   [-]Name : Component1, Component2 {field=value, field2=value} [dontdestroy]
// or "include <file>": that file's lines at this line's indentation.
// "-" starts the object inactive; "dontdestroy" marks a root the scene file keeps across loads.
// A field value is read by the field's type: a path to another object of the same description
// (relative to the object: "Child/Grand", "../Sibling"; from a root: "/Root/Child") for GameObject,
// Transform and component fields, or "prefab:<resource path>" for a prefab; "path:Method" for an
// EventDelegate (e.g. a button's onClick); "new" for a fresh asset (e.g. a Material); values split by
// "|" for arrays and lists; for a plain object (not an engine object) a new one named by the value;
// "x y z" for a Vector3 (e.g. a Transform's localPosition where the code measures a distance);
// else a number, a string or an enum name. "a.b=value" sets member b of what member a holds; "tag=X" the
// object's tag.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class SceneBuilder
{
	class Node
	{
		public string name;
		public bool active = true, dont_destroy;
		public List<string> components = new List<string>();
		public List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Node parent;
		public List<Node> children = new List<Node>();
		public GameObject go;
		public string where;
	}

	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>Every root object built so far; the touch-screen commands look for objects below them.</summary>
	public static readonly List<GameObject> s_roots = new List<GameObject>();

	static readonly List<GameObject> s_dont_destroy = new List<GameObject>();
	static Dictionary<string, Type> s_types;
	static List<Node> s_building;

	public static void BuildScene(string file)
	{
		List<Node> roots = Create(file, false);
		foreach (Node root in roots)
			if (root.active)
				root.go.SetActive(true);
	}

	/// <summary>
	/// Marks the "dontdestroy" roots once the load that built them is done (the engine switches on only
	/// the roots that still belong to the loaded scene); called after each frame.
	/// </summary>
	public static void KeepDontDestroyRoots()
	{
		foreach (GameObject go in s_dont_destroy)
			if (go != null)
				UnityEngine.Object.DontDestroyOnLoad(go);
		s_dont_destroy.Clear();
	}

	/// <summary>Builds a prefab template (Resources.Load builds it as an inert asset): nothing of it runs until a copy is made.</summary>
	public static GameObject BuildPrefab(string file)
	{
		return Create(file, true)[0].go;
	}

	static List<Node> Create(string file, bool is_prefab)
	{
		List<Node> roots = Parse(file);
		s_building = roots;
		List<Node> all = new List<Node>();
		foreach (Node root in roots)
		{
			root.go = new GameObject(root.name);
			if (!is_prefab)
			{
				root.go.SetActive(false);
				s_roots.Add(root.go);
			}
			CreateChildren(root, all);
		}
		foreach (Node node in all)
			foreach (string name in node.components)
				if (name != "Transform")
					node.go.AddComponent(FindType(name, node));
		foreach (Node node in all)
			foreach (KeyValuePair<string, string> field in node.fields)
				SetField(node, field.Key, field.Value);
		foreach (Node root in roots)
			if (root.dont_destroy)
				s_dont_destroy.Add(root.go);
		return roots;
	}

	static void CreateChildren(Node node, List<Node> all)
	{
		all.Add(node);
		foreach (Node child in node.children)
		{
			child.go = new GameObject(child.name);
			child.go.transform.SetParent(node.go.transform);
			if (!child.active)
				child.go.SetActive(false);
			CreateChildren(child, all);
		}
	}

	// "include <file>" stands for the lines of that file (relative to this one), indented as the include line.
	static List<string> ReadLines(string file)
	{
		List<string> result = new List<string>();
		foreach (string line in File.ReadAllLines(file))
		{
			string body = line.TrimStart();
			if (!body.StartsWith("include "))
			{
				result.Add(line);
				continue;
			}
			string pad = line.Substring(0, line.Length - body.Length);
			foreach (string sub in ReadLines(Path.Combine(Path.GetDirectoryName(file), body.Substring(8).Trim())))
				result.Add(pad + sub);
		}
		return result;
	}

	static List<Node> Parse(string file)
	{
		List<Node> roots = new List<Node>();
		List<KeyValuePair<int, Node>> stack = new List<KeyValuePair<int, Node>>();
		List<string> lines = ReadLines(file);
		for (int i = 0; i < lines.Count; i++)
		{
			string body = lines[i].Trim();
			if (body.Length == 0 || body.StartsWith("#"))
				continue;
			int indent = lines[i].Length - lines[i].TrimStart().Length;
			Node node = new Node { where = Path.GetFileName(file) + ":" + (i + 1) };
			if (body.StartsWith("-"))
			{
				node.active = false;
				body = body.Substring(1);
			}
			if (body.EndsWith(" dontdestroy"))
			{
				node.dont_destroy = true;
				body = body.Substring(0, body.Length - " dontdestroy".Length).TrimEnd();
			}
			int brace = body.IndexOf('{');
			if (brace >= 0)
			{
				foreach (string field in body.Substring(brace + 1).TrimEnd('}').Split(','))
				{
					int eq = field.IndexOf('=');
					if (eq < 0)
						throw new Exception(node.where + ": field without '=': " + field);
					node.fields.Add(new KeyValuePair<string, string>(field.Substring(0, eq).Trim(), field.Substring(eq + 1).Trim()));
				}
				body = body.Substring(0, brace);
			}
			int colon = body.IndexOf(':');
			node.name = (colon >= 0 ? body.Substring(0, colon) : body).Trim();
			if (colon >= 0)
				foreach (string name in body.Substring(colon + 1).Split(','))
					if (name.Trim().Length > 0)
						node.components.Add(name.Trim());

			while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent)
				stack.RemoveAt(stack.Count - 1);
			if (stack.Count == 0)
				roots.Add(node);
			else
			{
				node.parent = stack[stack.Count - 1].Value;
				node.parent.children.Add(node);
			}
			stack.Add(new KeyValuePair<int, Node>(indent, node));
		}
		return roots;
	}

	static Type FindType(string name, Node node)
	{
		if (s_types == null)
		{
			s_types = new Dictionary<string, Type>();
			foreach (Assembly assembly in new[] { typeof(fcUIBase).Assembly, typeof(GameObject).Assembly })
				foreach (Type type in assembly.GetTypes())
					if (typeof(Component).IsAssignableFrom(type) && !s_types.ContainsKey(type.Name))
						s_types.Add(type.Name, type);
		}
		Type found;
		if (!s_types.TryGetValue(name, out found))
			throw new Exception(node.where + ": no component type " + name);
		return found;
	}

	static void SetField(Node node, string key, string value)
	{
		if (key == "tag")
		{
			node.go.tag = value;
			return;
		}
		foreach (Component component in node.go.GetComponents<Component>())
			if (SetMember(node, component, key, value))
				return;
		throw new Exception(node.where + ": no field " + key + " on " + node.name);
	}

	// "a.b" sets member b of the object that member a holds (e.g. a material's texture).
	static bool SetMember(Node node, object target, string key, string value)
	{
		int dot = key.IndexOf('.');
		string name = dot < 0 ? key : key.Substring(0, dot);
		for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, ANY);
			PropertyInfo property = field == null ? type.GetProperty(name, ANY) : null;
			if (field == null && (property == null || (dot < 0 && !property.CanWrite)))
				continue;
			if (dot >= 0)
			{
				object inner = field != null ? field.GetValue(target) : property.GetValue(target);
				return inner != null && SetMember(node, inner, key.Substring(dot + 1), value);
			}
			if (field != null)
				field.SetValue(target, Convert(node, field.FieldType, value));
			else
				property.SetValue(target, Convert(node, property.PropertyType, value));
			return true;
		}
		return false;
	}

	static object Convert(Node node, Type type, string value)
	{
		if (type == typeof(string))
			return value;
		if (type.IsEnum)
			return Enum.Parse(type, value);
		if (type.IsPrimitive)
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
		{
			Type item_type = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			string[] parts = value.Split('|');
			IList list = type.IsArray ? Array.CreateInstance(item_type, parts.Length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < parts.Length; i++)
			{
				object item = Convert(node, item_type, parts[i].Trim());
				if (type.IsArray)
					list[i] = item;
				else
					list.Add(item);
			}
			return list;
		}
		if (type == typeof(Vector3))
		{
			float[] v = Array.ConvertAll(value.Split(' '), x => float.Parse(x, CultureInfo.InvariantCulture));
			return new Vector3(v[0], v[1], v[2]);
		}
		if (type == typeof(EventDelegate))
		{
			int colon = value.LastIndexOf(':');
			GameObject target = Resolve(node, value.Substring(0, colon)).go;
			string method_name = value.Substring(colon + 1);
			foreach (Component component in target.GetComponents<Component>())
			{
				MethodInfo method = FindMethod(component.GetType(), method_name);
				if (method != null)
				{
					Component receiver = component;
					EventDelegate.Callback callback = () => method.Invoke(receiver, null);
					return new EventDelegate(callback);
				}
			}
			throw new Exception(node.where + ": no method " + value);
		}
		if (value == "new" && typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// The fewest-argument constructor, with default arguments (e.g. a Material without a shader).
			ConstructorInfo ctor = null;
			foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (ctor == null || c.GetParameters().Length < ctor.GetParameters().Length)
					ctor = c;
			return ctor.Invoke(new object[ctor.GetParameters().Length]);
		}

		if (type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// A plain object (e.g. an atlas's sprite) named by the value.
			object plain = Activator.CreateInstance(type);
			type.GetField("name").SetValue(plain, value);
			return plain;
		}

		GameObject go = value.StartsWith("prefab:") ? Resources.Load<GameObject>(value.Substring(7)) : Resolve(node, value).go;
		if (go == null)
			throw new Exception(node.where + ": no prefab " + value);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform))
			return go.transform;
		foreach (Component component in go.GetComponents<Component>())
			if (type.IsInstanceOfType(component))
				return component;
		throw new Exception(node.where + ": " + value + " has no " + type.Name);
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		for (; type != null && type != typeof(object); type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, ANY, null, Type.EmptyTypes, null);
			if (method != null)
				return method;
		}
		return null;
	}

	static Node Resolve(Node node, string path)
	{
		Node current = node;
		string[] parts = path.Split('/');
		int start = 0;
		if (path.StartsWith("/"))
		{
			current = s_building.Find(root => root.name == parts[1]);
			start = 2;
		}
		for (int i = start; i < parts.Length && current != null; i++)
		{
			if (parts[i] == "..")
				current = current.parent;
			else if (parts[i] != "." && parts[i] != "")
				current = current.children.Find(child => child.name == parts[i]);
		}
		if (current == null)
			throw new Exception(node.where + ": no object " + path);
		return current;
	}
}
