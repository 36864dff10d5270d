// Stand-in for the Unity engine's Resources and TextAsset: Load reads "<path>.<ext>" from a folder on disk
// (UNITY_RESOURCES_PATH, default <app folder>/Resources) as a TextAsset; prefabs come from builders that the host
// registers (Resources.RegisterPrefab, an API of this stand-in) and load as inert templates for Instantiate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		internal TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }

		public byte[] bytes { get { return _bytes; } }

		public string text
		{
			get { using (var reader = new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true)) return reader.ReadToEnd(); }
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Func<GameObject>> _prefab_builders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

		static string Root
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p;
			}
		}

		public static void RegisterPrefab(string path, Func<GameObject> build) { _prefab_builders[path] = build; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Replace('\\', '/');
			Func<GameObject> build;
			if (_prefab_builders.TryGetValue(path, out build))
			{
				Object prefab;
				if (!_assets.TryGetValue("prefab:" + path, out prefab))
				{
					EngineLoop._asset_build++;
					try { prefab = build(); }
					finally { EngineLoop._asset_build--; }
					_assets["prefab:" + path] = prefab;
				}
				GameObject go = (GameObject)prefab;
				if (systemTypeInstance.IsInstanceOfType(go)) return go;
				if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
			}
			// Beyond prefabs, only files loaded as TextAsset are served, so a request for a type
			// that TextAsset cannot stand for, such as a texture or an audio clip, returns null
			// here, where Unity would load that asset.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			Object asset;
			if (_assets.TryGetValue(path, out asset)) return asset;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (file.Length == 0 || !Directory.Exists(dir)) return null;
			string[] found = Directory.GetFiles(dir, file + ".*");
			Array.Sort(found, StringComparer.Ordinal);
			foreach (string f in found)
			{
				if (Path.GetFileNameWithoutExtension(f) != file || f.EndsWith(".meta")) continue;
				asset = new TextAsset(file, File.ReadAllBytes(f));
				_assets[path] = asset;
				return asset;
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in EngineLoop._objects) Add(go, type, list);
			foreach (Object a in _assets.Values)
			{
				GameObject go = a as GameObject;
				if ((object)go == null) { if (type.IsInstanceOfType(a)) list.Add(a); }
				else foreach (Component t in go.GetComponentsInChildren<Transform>(true)) Add(t.gameObject, type, list);
			}
			return list.ToArray();
		}

		static void Add(GameObject go, Type type, List<Object> list)
		{
			if (go._destroyed) return;
			if (type.IsInstanceOfType(go)) list.Add(go);
			foreach (Component c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
		}

		/// <summary>
		/// Nothing is unloaded and the returned operation is already done, whereas Unity frees
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { _done = true }; }
	}
}
