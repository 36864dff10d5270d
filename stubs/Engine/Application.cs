// Stand-in for the Unity engine's Application, PlayerPrefs, Debug, Input, Screen and device settings: values come
// from environment settings (UNITY_APP_VERSION, UNITY_PERSISTENT_PATH, UNITY_SYSTEM_LANGUAGE) or are plain holders;
// Debug prints to standard output; Input.PressKey and Input.Tap (APIs of this stand-in) let the host press a key
// or tap an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
	/// <summary>
	/// Only some languages are listed, and in an order unlike Unity's, so casting a language to int
	/// gives other numbers than Unity does.
	/// </summary>
	public enum SystemLanguage { Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Thai, Turkish, ChineseSimplified, ChineseTraditional }
	public enum ScreenOrientation { AutoRotation = 5 }
	public enum KeyCode { Tab = 9, Escape = 27 }

	public static class Application
	{
		static string _persistent;

		public static string version
		{
			get { string v = Environment.GetEnvironmentVariable("UNITY_APP_VERSION"); return string.IsNullOrEmpty(v) ? "1.0.0" : v; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (_persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
					Directory.CreateDirectory(p);
					_persistent = p;
				}
				return _persistent;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				// An unset or unknown name gives English here; Unity reports the device's own
				// language, or Unknown when it cannot tell.
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out l) ? l : SystemLanguage.English;
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>
		/// Always reports a local network here; Unity reports the device's actual connection,
		/// including NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static void Quit() { EngineLoop.RequestQuit(); }

		/// <summary>
		/// Only prints the URL here; Unity opens it with the system's default handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Kept in <persistentDataPath>/PlayerPrefs.txt: one "type<TAB>key<TAB>value" line per key (\\, \t, \n escaped).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return _values;
				foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Unescape(f[1]), v = Unescape(f[2]);
					if (f[0] == "i") _values[key] = int.Parse(v, CultureInfo.InvariantCulture);
					else if (f[0] == "f") _values[key] = float.Parse(v, CultureInfo.InvariantCulture);
					else _values[key] = v;
				}
				return _values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			if (_values == null) return;
			var sb = new StringBuilder();
			foreach (var pair in _values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		internal static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public static class Input
	{
		static readonly List<KeyCode> _pressed = new List<KeyCode>();
		static readonly List<KeyCode> _down = new List<KeyCode>();
		static readonly List<KeyCode> _up = new List<KeyCode>();

		// The key is down during the next frame and released (GetKeyUp) in the frame after.
		public static void PressKey(KeyCode key) { lock (_pressed) _pressed.Add(key); }

		static GameObject _tap, _tapped;

		// The touch screen taps an object: the button is up until the end of the next frame, and a ray then hits
		// that object (there is no projection).
		public static void Tap(GameObject go) { lock (_pressed) _tap = go; }
		internal static GameObject tapped { get { lock (_pressed) return _tap ?? _tapped; } }

		internal static void NextFrame()
		{
			lock (_pressed) { _tapped = _tap; _tap = null; }
			_up.Clear();
			_up.AddRange(_down);
			_down.Clear();
			lock (_pressed) { _down.AddRange(_pressed); _pressed.Clear(); }
		}

		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		/// <summary>
		/// A button is never reported down here, and up only for button 0 in a frame with a tap;
		/// Unity reports real presses of any button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && tapped != null; }
		/// <summary>
		/// The pointer is always at zero and there are never touches here, unlike Unity, which
		/// reports the real pointer and touches.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 size is reported whatever the display; Unity gives the real screen
		/// or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.AutoRotation;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Gives the machine's network name here; Unity gives the device model.
		/// </summary>
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class QualitySettings
	{
		internal static int _level;
		/// <summary>
		/// Only stores the index here; Unity applies that level's quality settings.
		/// </summary>
		public static void SetQualityLevel(int index) { _level = index; }
	}

	public static class RenderSettings
	{
		public static Color ambientGroundColor { get; set; }
	}
}
