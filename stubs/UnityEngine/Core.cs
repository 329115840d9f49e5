// Stand-in for the Unity engine's core services: Time, Application (an Android phone), Screen,
// SystemInfo, Debug (standard output), PlayerPrefs (kept in a file), JsonUtility (System.Text.Json)
// and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }
		internal static float unscaledTime, realtimeSinceStartup;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = realtimeSinceStartup = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>Set by the host; the phone is online unless the host says otherwise.</summary>
		public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string identifier => "com.standin.game";
		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("STANDIN_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		// The addresses opened, newest last (the phone's browser or store app is not here).
		internal static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
		public static float dpi => 420f;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "StandIn Phone";
	}

	public static class Debug
	{
		internal static readonly List<string> lines = new List<string>();
		internal static bool echo = true;

		static void Write(string kind, object message)
		{
			var line = kind + (message == null ? "Null" : message.ToString());
			lines.Add(line);
			if (echo) Console.WriteLine(line);
		}

		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		internal static void LogException(Exception exception) => Write("Exception: ", exception);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		internal static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		internal static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));

		/// <summary>Forgets what is in memory, so that the next read loads the file again (a new start of the app).</summary>
		internal static void Reload() => values = null;
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } public SpaceAttribute() { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
}
