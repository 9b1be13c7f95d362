// Part of the stand-in for Unity's engine: Application, Time, Screen, Input, Debug, PlayerPrefs, Resources and small services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13 }
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Application
	{
		public static RuntimePlatform platform => Host.Platform;
		public static string persistentDataPath => Host.DataPath;
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>
		/// Always false here, unlike Unity, where it is true when running inside the editor.
		/// </summary>
		public static bool isEditor => false;
		public static bool isWebPlayer => Host.Platform == RuntimePlatform.OSXWebPlayer || Host.Platform == RuntimePlatform.WindowsWebPlayer;
		/// <summary>
		/// A fixed string here, whereas Unity gives the version set in the project's player
		/// settings.
		/// </summary>
		public static string version => "1.0";
		public static string loadedLevelName { get; internal set; } = "";
		public static void Quit() => Host.QuitRequested = true;
		/// <summary>
		/// Only logs the address, whereas Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) => Host.Log("OpenURL: " + url);
		public static void ExternalCall(string functionName, params object[] args) => Host.Log("ExternalCall: " + functionName);
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation();
		/// <summary>
		/// Always true without asking the user, unlike Unity, which reports whether the permission
		/// was granted.
		/// </summary>
		public static bool HasUserAuthorization(UserAuthorization mode) => true;
		public static void CaptureScreenshot(string filename) =>
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		public static void LoadLevel(string name) => Host.LoadScene(name, false);
		public static void LoadLevelAdditive(string name) => Host.LoadScene(name, true);
		public static AsyncOperation LoadLevelAsync(string name) { Host.LoadScene(name, false); return new AsyncOperation(); }
	}

	public static class Time
	{
		public static float time => Host.time;
		public static float deltaTime => Host.deltaTime;
		public static float realtimeSinceStartup => (float)Host.clock.Elapsed.TotalSeconds;
		public static int frameCount => Host.FrameCount;
	}

	public struct Resolution { public int width { get; set; } public int height { get; set; } public int refreshRate { get; set; } }
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, whereas Unity reports the actual window or display size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 } };
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
	public struct LocationInfo
	{
		public float latitude { get; internal set; }
		public float longitude { get; internal set; }
		public float altitude { get; internal set; }
		public float horizontalAccuracy { get; internal set; }
		public float verticalAccuracy { get; internal set; }
		public double timestamp { get; internal set; }
	}
	public class LocationService
	{
		public bool isEnabledByUser => true;
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData => new LocationInfo { latitude = Host.Latitude, longitude = Host.Longitude, horizontalAccuracy = 10, verticalAccuracy = 10, timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0 };
		public void Start() => status = LocationServiceStatus.Running;
		public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) => Start();
		public void Stop() => status = LocationServiceStatus.Stopped;
	}
	public static class Input
	{
		public static LocationService location { get; } = new LocationService();
		public static Vector3 acceleration => Vector3.zero;
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Host.Log("Warning: " + message);
		public static void LogError(object message) => Host.Log("Error: " + message);
		public static void LogException(Exception exception) => Host.LogException(exception);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath => Path.Combine(Host.DataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var l in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(l => l.Length == 3))
					{
						string k = Uri.UnescapeDataString(l[1]), v = Uri.UnescapeDataString(l[2]);
						prefs[k] = l[0] == "i" ? int.Parse(v) : l[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return prefs;
			}
		}
		static T Get<T>(string key, T def) => P.TryGetValue(key, out var v) && v is T t ? t : def;
		/// <summary>
		/// Each write goes to disk at once in this stub, whereas Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, object value) { P[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static bool HasKey(string key) => P.ContainsKey(key);
		public static void DeleteKey(string key) { P.Remove(key); Save(); }
		public static void DeleteAll() { P.Clear(); Save(); }
		public static void Save() => File.WriteAllLines(FilePath, P.Select(p =>
			(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
			Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
	}

	public static class Resources
	{
		public static Object Load(string path) => Host.Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance) => Host.Load(path, systemTypeInstance);
		public static T Load<T>(string path) where T : Object => Host.Load(path, typeof(T)) as T;
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) => this.data = data;
		public byte[] bytes => data;
		public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
	}

	public class AssetBundle : Object
	{
		public Object Load(string name, Type type) => Host.Load(name, type);
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				var f = Path.Combine(Host.DataPath, "deviceid");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
		public int value { get; set; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string layerName)
		{
			// An unknown name is given a new layer from 8 upward here, where Unity returns -1.
			if (!layers.TryGetValue(layerName, out var l)) layers[layerName] = l = Math.Max(8, layers.Values.Max() + 1);
			return l;
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		/// <summary>
		/// Draws nothing and never reports a click, unlike Unity's immediate-mode GUI.
		/// </summary>
		public static bool Button(Rect position, string text) => false;
		public static string TextField(Rect position, string text) => text;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	}
}
