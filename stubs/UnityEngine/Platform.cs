// Stand-in for the Unity engine (UnityEngine): application, player prefs, log, screen, device, input and Android bridges.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		static string s_DataDir;
		/// <summary>The run's folder: GAME_DATA_DIR, or a temp folder of this process.</summary>
		internal static string DataDir
		{
			get
			{
				if (s_DataDir == null)
				{
					var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-run-" + Environment.ProcessId);
					Directory.CreateDirectory(dir);
					s_DataDir = dir;
				}
				return s_DataDir;
			}
		}
		public static string persistentDataPath => DataDir;
		public static string temporaryCachePath { get { var d = Path.Combine(DataDir, "cache"); Directory.CreateDirectory(d); return d; } }
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static string bundleIdentifier { get; set; } = "com.example.game";
		public static string version { get; set; } = "1.0.0";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The URLs asked to open (nothing opens them).</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static bool QuitRequested { get; internal set; }
		public static void Quit() => QuitRequested = true;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_Values;
		static string FilePath => Path.Combine(Application.DataDir, "PlayerPrefs.json");
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_Values == null)
					s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return s_Values;
			}
		}
		/// <summary>
		/// Each set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
		public static void Save() { if (s_Values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values)); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		/// <summary>
		/// A stored non-integer number makes GetInt32 throw here, where Unity returns the default
		/// for a key of another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		/// <summary>Every message logged, for the player to show.</summary>
		public static event Action<LogType, string> Logged;
		/// <summary>Whether messages also go to standard error (on by default).</summary>
		public static bool WriteToStandardError = true;
		static void Write(LogType type, object message)
		{
			var text = message?.ToString() ?? "Null";
			if (WriteToStandardError) Console.Error.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
			Logged?.Invoke(type, text);
		}
		public static void Log(object message) => Write(LogType.Log, message);
		/// <summary>
		/// The context is ignored; in Unity it lets the Editor console select that object.
		/// </summary>
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "Stand-in device";
		public static string operatingSystem => Environment.OSVersion.ToString();
		public static string deviceUniqueIdentifier => "stand-in-" + Environment.MachineName;
	}

	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input holds no device; tests and the player may set what it reports.</summary>
	public static class Input
	{
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> MouseButtonsDown = new HashSet<int>();
		public static Vector3 mousePosition { get; set; }
		public static int touchCount => Touches.Count;
		public static Touch GetTouch(int index) => Touches[index];
		/// <summary>
		/// A key counts as down for as long as it stays in KeysDown, unlike Unity, where GetKeyDown
		/// is true only in the frame of the press; mouse buttons work the same way.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => MouseButtonsDown.Contains(button);
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public string ClassName { get; }
		public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
		public void Call(string methodName, params object[] args) { }
		/// <summary>
		/// Calls reach no Java code and return default, unlike Unity, which calls into Java through
		/// JNI on Android.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) => default;
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) => default;
		public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(ClassName + "." + fieldName) : default;
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
