// Stand-in for the Unity engine: Time, Input, Application, Screen, Camera, PlayerPrefs, Debug and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Advanced only by Host.Frame, by Host.FrameSeconds times timeScale per frame, and not by
		/// the wall clock as in Unity.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition, position;
	}

	// The host sets the mouse and keys (Host.SetMouse, Host.PressKey); down/up flags last one frame.
	public static class Input
	{
		internal static bool down, up, nextDown, nextUp;
		internal static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// No touches are ever reported, on any platform, unlike a touch device in Unity.
		/// </summary>
		public static bool touchSupported { get { return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// <summary>
		/// Only the "Fire1" button is known here; Unity answers for every button set up in its
		/// input settings.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && down; }
		public static bool GetButtonUp(string name) { return name == "Fire1" && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1 : 0; } }
	}

	public static class Application
	{
		static string data;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath
		{
			get { return data ?? (data = Directory.CreateTempSubdirectory("unity").FullName); }
			set { data = value; }
		}
		// The scene changes at the end of the frame (Host.Frame).
		public static void LoadLevel(string name) { Host.level = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return Host.levelOp = new AsyncOperation();
		}
		public static void Quit() { Host.QuitCalled = true; }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public class Camera : Behaviour
	{
		static Camera cam;
		public float orthographicSize = 3.2f;
		// The live camera tagged MainCamera, or a new one on "Main Camera".
		public static Camera main
		{
			get
			{
				if (cam != null) return cam;
				// Unity gives null when no camera is tagged MainCamera; this getter makes one
				// instead.
				cam = Host.Objects.Where(o => o.tag == "MainCamera").Select(o => (Camera)o.Get(typeof(Camera))).FirstOrDefault(c => c != null);
				if (cam == null)
				{
					GameObject g = new GameObject("Main Camera");
					g.tag = "MainCamera";
					cam = g.AddComponent<Camera>();
				}
				return cam;
			}
		}
		internal float ppu { get { return Screen.height / (2 * orthographicSize); } }
		public Vector3 WorldToScreenPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			return new Vector3((v.x - c.x) * ppu + Screen.width / 2f, (v.y - c.y) * ppu + Screen.height / 2f, v.z - c.z);
		}
		/// <summary>
		/// Always gives z 0, whereas Unity's ScreenToWorldPoint takes s.z as the distance from the
		/// camera.
		/// </summary>
		internal Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3((s.x - Screen.width / 2f) / ppu + c.x, (s.y - Screen.height / 2f) / ppu + c.y, 0);
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
		public static void Save() { }
	}

	// Writes to Host.Log (and to standard error when Host.EchoLog is set).
	public static class Debug
	{
		public static void Log(object message) { Host.Write("" + message); }
		public static void LogWarning(object message) { Host.Write("Warning: " + message); }
		public static void LogError(object message) { Host.Write("Error: " + message); }
		public static void LogException(Exception exception) { Host.Write("Exception: " + exception); }
	}

	// Answers as a plain Android device would.
	public class AndroidJavaObject
	{
		internal string value;
		public AndroidJavaObject(string className, params object[] args) { value = className; }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		internal T Answer<T>(string name)
		{
			object o;
			switch (name)
			{
				case "currentActivity": o = new AndroidJavaObject("android.app.Activity"); break;
				case "TELEPHONY_SERVICE": o = "phone"; break;
				case "getSystemService": o = new AndroidJavaObject("android.telephony.TelephonyManager"); break;
				case "getSubscriberId": o = "460001234567890"; break;
				case "getDeviceId": o = "860000000000000"; break;
				case "getPackageName": o = "com.studio.towerdefence"; break;
				case "getExternalStorageDirectory": o = new AndroidJavaObject(Path.Combine(Application.persistentDataPath, "sdcard")); break;
				case "toString": o = value; break;
				default: o = null; break;
			}
			return o is T ? (T)o : default(T);
		}
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
	}
}
