// Stand-in for the Unity engine (UnityEngine.dll): input and saved preferences. Keys and clicks
// come from the host (the start or a test) for the next frame; there are no touches here.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, A, D, P, R, S, W, Z, UpArrow, DownArrow, RightArrow, LeftArrow, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static GameObject pendingClick;
		internal static GameObject clicked;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0 || clicked != null; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>
		/// The host presses a key for the next frame.
		/// </summary>
		public static void PressKey(KeyCode key) { pending.Add(key); }

		/// <summary>
		/// The host clicks an object in the next frame: it gets OnMouseDown, and UI cameras see it.
		/// </summary>
		public static void Click(GameObject target) { pendingClick = target; }

		internal static void BeginFrame()
		{
			HashSet<KeyCode> frame = down;
			down = pending;
			pending = frame;
			clicked = pendingClick;
			pendingClick = null;
			if (clicked) clicked.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}

		internal static void EndFrame()
		{
			down.Clear();
			clicked = null;
		}

		internal static void Reset()
		{
			EndFrame();
			pending.Clear();
			pendingClick = null;
		}
	}

	/// <summary>
	/// Kept in the file at path (set by the host), so they survive a restart of the program.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path;
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, int>();
				if (path != null && File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static int GetInt(string key) { int v; return Values.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
