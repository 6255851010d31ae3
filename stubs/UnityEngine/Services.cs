// Stand-in for the Unity engine's services: time, input, screen, application, saved preferences,
// logging, random numbers, web requests and scene management. A plain replacement; the host in
// host/ sets the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 60f;
		static int frames;

		public static float time { get { return frames * Step; } }
		public static float deltaTime { get { return Step; } }
		public static float realtimeSinceStartup { get { return time; } }

		internal static void Reset() { frames = 0; }
		internal static void Advance() { frames++; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Input for the current frame, as the host sets it.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool[] buttonDown = new bool[3], buttonHeld = new bool[3], buttonUp = new bool[3];
		internal static List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition;

		internal static void Reset()
		{
			ClearFrame();
			Array.Clear(buttonHeld, 0, 3);
			mousePosition = Vector3.zero;
		}

		/// <summary>Forgets what happened only in the last frame: key and button edges, touches.</summary>
		internal static void ClearFrame()
		{
			keysDown.Clear();
			Array.Clear(buttonDown, 0, 3);
			Array.Clear(buttonUp, 0, 3);
			touches.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }
		public static bool GetMouseButton(int button) { return buttonHeld[button]; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Application
	{
		static string dataPath;

		/// <summary>Where saved data lives; the caller may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LinePuzzle");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		/// <summary>The platform can check the build, and this build is not known to be genuine.</summary>
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool genuine = false;

		public static void Quit()
		{
			Engine.Print("quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Print("url: " + url);
		}
	}

	/// <summary>Integer preferences kept in a file in the persistent data path.</summary>
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, int> Load()
		{
			Dictionary<string, int> values = new Dictionary<string, int>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int eq = line.LastIndexOf('=');
					int value;
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out value))
						values[line.Substring(0, eq)] = value;
				}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Load().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> values = Load();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines.ToArray());
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogException(Exception e) { Engine.Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public static class Random
	{
		static System.Random random = new System.Random(0);

		public static void InitState(int seed) { random = new System.Random(seed); }
		public static float value { get { return (float)random.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	/// <summary>A web request whose GET runs when it is created, so it is done before it is yielded.</summary>
	public class WWW
	{
		public string url;
		public string text = "";
		public string error;
		public byte[] bytes = new byte[0];
		public bool isDone { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = 10000;
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (MemoryStream memory = new MemoryStream())
				{
					response.GetResponseStream().CopyTo(memory);
					bytes = memory.ToArray();
					text = System.Text.Encoding.UTF8.GetString(bytes);
				}
			}
			catch (WebException e)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}

	public class AsyncOperation
	{
		internal string scene;
		internal bool done;

		public bool allowSceneActivation = true;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0.9f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>The scenes of the build, by name; the host registers a builder for each.</summary>
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string current;

		/// <summary>Loads at the end of the frame; Single mode keeps only persistent objects.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			op.scene = sceneName;
			Engine.pendingAsync = op;
			return op;
		}
	}
}

namespace UnityEngine.UI
{
	/// <summary>The engine's uGUI namespace; the project names it but uses nothing in it.</summary>
	internal static class Namespace { }
}
