// Stand-in for the Unity engine (UnityEngine.dll): the player loop, scene loading, Instantiate,
// messages by reflection and the trigger pass of the physics engine. Host is the part the start
// and the tests call: it registers scenes and runs frames, as the engine's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static float fixedTime;

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool quit;

		public static void RegisterScene(string name, int index, Action build)
		{
			scenes[name] = new KeyValuePair<int, Action>(index, build);
		}

		/// <summary>
		/// Marks an object and its children as a prefab: never run, found or touched; its clones run.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		/// <summary>
		/// Puts the engine back to nothing: no objects, scene, time, input or loaded prefs.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			destroys.Clear();
			contacts.Clear();
			pendingLevel = null;
			quit = false;
			fixedTime = 0;
			Time.time = Time.levelLoadTime = 0;
			Input.Reset();
			PlayerPrefs.Reload();
			Screen.SetResolution(1024, 768, false);
			Random.generator = new System.Random(1);
		}

		/// <summary>
		/// Runs one frame of dt seconds: a pending level load, Start, fixed steps with triggers,
		/// Update, destroys; then time advances and the frame's input clears.
		/// </summary>
		public static void Frame(float dt = 0.02f)
		{
			if (pendingLevel != null) Load();
			Input.BeginFrame();
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.enabled && b.gameObject.Runs)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.time + dt + 0.0001f)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Triggers();
			}
			Time.deltaTime = dt;
			Each("Update");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				if (d.Key is GameObject) DestroyNow((GameObject)d.Key);
				else if (d.Key is Component) DestroyNow((Component)d.Key);
			}
			Time.time += dt;
			Input.EndFrame();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabled && b.gameObject.Runs) Call(b, method);
		}

		static void Load()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				Transform root = go.transform;
				while (root.parent != null) root = root.parent;
				if (!root.gameObject.kept) DestroyNow(go);
			}
			KeyValuePair<int, Action> scene = scenes[name];
			Application.loadedLevelName = name;
			Application.loadedLevel = scene.Key;
			Time.levelLoadTime = Time.time;
			scene.Value();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.Runs) Call(b, "OnLevelWasLoaded", scene.Key);
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyNow(c);
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		internal static void DestroyNow(Component c)
		{
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
		}

		/// <summary>
		/// OnEnable for the enabled behaviours of an object that has just become active.
		/// </summary>
		internal static void Enable(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour && ((Behaviour)c).enabled) Call(c, "OnEnable");
			foreach (Transform child in go.transform.children.ToArray()) Enable(child.gameObject);
		}

		/// <summary>
		/// Calls a script method by name, non-public and inherited ones included. A method without
		/// parameters is called without the value. False when the component has no such method.
		/// </summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			if (!(c is MonoBehaviour)) return false;
			Type type = c.GetType();
			MethodInfo m;
			if (!methods.TryGetValue(type.FullName + ":" + name, out m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				methods[type.FullName + ":" + name] = m;
			}
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject go, string method, object value, SendMessageOptions options, bool broadcast)
		{
			if (!Deliver(go, method, value, broadcast) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static bool Deliver(GameObject go, string method, object value, bool broadcast)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray()) found |= Call(c, method, value);
			if (broadcast)
				foreach (Transform child in go.transform.children.ToArray())
					if (child.gameObject.activeSelf) found |= Deliver(child.gameObject, method, value, true);
			return found;
		}

		/// <summary>
		/// Every pair of enabled colliders whose boxes overlap is a contact: Enter when new, Stay
		/// while it lasts, Exit when it ends. All are gathered before any is sent.
		/// </summary>
		static void Triggers()
		{
			List<Collider> live = new List<Collider>();
			foreach (GameObject go in objects)
				if (go.Runs)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled) live.Add((Collider)c);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<KeyValuePair<Tuple<Collider, Collider>, string>> events = new List<KeyValuePair<Tuple<Collider, Collider>, string>>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					if (!live[i].Overlaps(live[j])) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(live[i], live[j]);
					now.Add(pair);
					events.Add(new KeyValuePair<Tuple<Collider, Collider>, string>(pair, contacts.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			}
			foreach (Tuple<Collider, Collider> pair in contacts)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2)
					events.Add(new KeyValuePair<Tuple<Collider, Collider>, string>(pair, "OnTriggerExit"));
			contacts = now;
			foreach (KeyValuePair<Tuple<Collider, Collider>, string> e in events)
			{
				Send(e.Key.Item1.gameObject, e.Value, e.Key.Item2, SendMessageOptions.DontRequireReceiver, false);
				Send(e.Key.Item2.gameObject, e.Value, e.Key.Item1, SendMessageOptions.DontRequireReceiver, false);
			}
		}

		/// <summary>
		/// Instantiate: the object with its children and components, every field copied; fields
		/// pointing into the copied hierarchy point at the clone's parts; each renderer copies its
		/// material on its first read. OnEnable runs at once, Start on the next frame.
		/// </summary>
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			Enable(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = go.AddComponent(c.GetType(), false);
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
			if (from is Renderer) ((Renderer)to).instanced = false;
			if (from is MeshFilter && ((MeshFilter)from).mesh != null) ((MeshFilter)to).mesh = ((MeshFilter)from).mesh.Copy();
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			return value;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void Quit() { Host.quit = true; }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Time
	{
		internal static float levelLoadTime;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
	}

	public static class Debug
	{
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}
}
