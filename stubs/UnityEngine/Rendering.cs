// Stand-in for the Unity engine (UnityEngine.dll): what the renderer, the physics engine and the
// asset loader offer the game's scripts. Nothing is drawn; each member keeps the state the scripts
// set and read.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureScale = Vector2.one;
		public Vector2 mainTextureOffset;

		public Material() { colors["_Color"] = Color.white; }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			mainTextureScale = source.mainTextureScale;
			mainTextureOffset = source.mainTextureOffset;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { Texture t; textures.TryGetValue("_MainTex", out t); return t; } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		Material shared = new Material();
		internal bool instanced;

		/// <summary>
		/// The renderer's own material: the first read after an assignment (or after Instantiate)
		/// copies the assigned one, which stays as it is.
		/// </summary>
		public Material material
		{
			get { if (!instanced) { shared = new Material(shared); instanced = true; } return shared; }
			set { shared = value; instanced = false; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color32[] colors32 = new Color32[0];

		internal Mesh Copy() { return new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), colors32 = (Color32[])colors32.Clone() }; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public float fieldOfView = 60;

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// The enabled cameras of active objects, in the order they were made.
		/// </summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in Host.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (go.Runs && c != null && c.enabled) cameras.Add(c);
				}
				return cameras.ToArray();
			}
		}

		/// <summary>
		/// Pixel position (z: distance in front) of a world point seen through a perspective camera
		/// at the transform's position and angles (yaw y, then pitch x).
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			double yaw = transform.eulerAngles.y * Math.PI / 180, pitch = transform.eulerAngles.x * Math.PI / 180;
			double x = d.x * Math.Cos(yaw) - d.z * Math.Sin(yaw);
			double z1 = d.x * Math.Sin(yaw) + d.z * Math.Cos(yaw);
			double y = d.y * Math.Cos(pitch) - z1 * Math.Sin(pitch);
			double z = d.y * Math.Sin(pitch) + z1 * Math.Cos(pitch);
			double scale = Screen.height / 2.0 / Math.Tan(fieldOfView * Math.PI / 360) / z;
			return new Vector3((float)(Screen.width / 2.0 + x * scale), (float)(Screen.height / 2.0 + y * scale), (float)z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>
		/// Strict overlap of the two boxes: touching faces are not a contact.
		/// </summary>
		internal bool Overlaps(Collider other)
		{
			Vector3 a = Extents(), b = other.Extents();
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) < a.x + b.x && Math.Abs(d.y) < a.y + b.y && Math.Abs(d.z) < a.z + b.z;
		}

		internal virtual Vector3 Extents() { return Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Extents()
		{
			Vector3 s = transform.localScale;
			return new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The file at that path, with any extension, under Resources/ beside the build; null when
		/// there is none.
		/// </summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
					return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
			return null;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; private set; }

		/// <summary>
		/// Stands in for the display's list of modes.
		/// </summary>
		public static Resolution[] resolutions
		{
			get
			{
				return new Resolution[] {
					new Resolution { width = 800, height = 600 }, new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 800 }, new Resolution { width = 1280, height = 1024 },
					new Resolution { width = 1920, height = 1080 } };
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
