// Stand-in for the Unity engine (UnityEngine): maths, input, time, screen, PlayerPrefs, Resources,
// colliders, renderers, audio and application types, with the members the scripts call. No
// rendering, physics solver or sound device: state only. World units are pixels with the origin
// at the screen centre.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size / 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Mathf
	{
		public static float Sin(float f) { return (float) Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int RoundToInt(float f) { return (int) Math.Round(f, MidpointRounding.ToEven); }
		public static float Clamp01(float f) { return Math.Max(0f, Math.Min(1f, f)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();
		/// <summary>Seeds the generator, so a run can be repeated.</summary>
		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		/// <summary>
		/// This gives a value below max, unlike Unity, whose float Range can also return max
		/// itself.
		/// </summary>
		public static float Range(float min, float max) { return min + (float) generator.NextDouble() * (max - min); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool multiTouchEnabled, simulateMouseWithTouches;
		public static Vector3 mousePosition;
		private static bool held, down, up;
		private static HashSet<string> keys = new HashSet<string>();

		/// <summary>
		/// No touches are ever reported in this stub, unlike Unity, which counts the fingers on a
		/// touch screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		/// <summary>
		/// Only the left button exists here, so buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(string name) { return keys.Contains(name); }

		/// <summary>Host's part: the pointer goes down at a screen point (pixels from the bottom left).</summary>
		public static void Press(Vector3 screenPoint)
		{
			mousePosition = screenPoint;
			held = down = true;
		}

		public static void Release()
		{
			held = false;
			up = true;
		}

		public static void PressKey(string name) { keys.Add(name); }

		internal static void EndFrame()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed in this stub, unlike Unity, which reports the real window or
		/// display size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class Application
	{
		/// <summary>
		/// The platform is whatever the host sets, unlike Unity, which reports the device it runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
		public static event Action quitting;
		/// <summary>
		/// Quit only raises quitting here, unlike Unity, which also closes the player.
		/// </summary>
		public static void Quit() { if (quitting != null) quitting(); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	/// <summary>Kept in a file, so that a second start reads what the first saved.</summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return HasKey(key) ? Values[key] : ""; }
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) && int.TryParse(Values[key], out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) && float.TryParse(Values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue; }

		/// <summary>
		/// Values reach the file only when Save is called, unlike Unity, which also writes
		/// PlayerPrefs to disk when the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	/// <summary>Finds blank placeholder files under the Resources folder beside the program.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load<Object>(path); }

		/// <summary>
		/// Only audio clips can be found in this stub, and only as named placeholders; any other
		/// asset type gives null, unlike Unity, which loads the asset itself.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (typeof(T).IsAssignableFrom(typeof(AudioClip)) && Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(file) + ".*").Length > 0)
				return (T) (Object) new AudioClip { name = Path.GetFileName(file) };
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { LogError(exception); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WWW : YieldInstruction
	{
		public readonly string url;
		public WWW(string url) { this.url = url; }
		public AudioClip audioClip { get { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }

	public class Camera : Behaviour
	{
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.objects)
					if (o.tag == "MainCamera" && o.Live && o.activeInHierarchy && o.GetComponent<Camera>() != null)
						return o.GetComponent<Camera>();
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 point)
		{
			// The ray always points straight along z from the screen point and ignores where the
			// camera is and how it is set up, unlike Unity's ScreenPointToRay.
			return new Ray(new Vector3(point.x - Screen.width / 2f, point.y - Screen.height / 2f, -1000f), Vector3.forward);
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, float maxDistance, int layerMask)
		{
			return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
		}

		/// <summary>Hits the enabled colliders under the ray, on the mask's layers; the last made is on top.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			for (int i = Engine.objects.Count - 1; i >= 0; i--)
			{
				GameObject o = Engine.objects[i];
				Collider c = o.GetComponent<Collider>();
				if (c == null || !c.enabled || !o.Live || !o.activeInHierarchy || (layerMask & (1 << o.layer)) == 0)
					continue;
				Bounds b = c.bounds;
				if (ray.origin.x >= b.min.x && ray.origin.x <= b.max.x && ray.origin.y >= b.min.y && ray.origin.y <= b.max.y)
				{
					hit.collider = c;
					hit.point = new Vector3(ray.origin.x, ray.origin.y, b.center.z);
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>A box collider for pointer hits; size in local units.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 size = new Vector3(1f, 1f, 1f);
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	/// <summary>A 2D box collider; size in local units around the transform's position.</summary>
	public class Collider2D : Component
	{
		public bool enabled = true;
		public bool isTrigger = true;
		public Vector2 size = Vector2.one;
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Shader : Object
	{
		/// <summary>
		/// A shader comes back for any name in this stub, unlike Unity, which returns null when no
		/// shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// nameID is ignored and the main texture is always returned, unlike Unity, which looks up
		/// the named texture property.
		/// </summary>
		public Texture GetTexture(int nameID) { return mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material(Shader.Find("Standard"));
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		/// <summary>The sprite's size in local units.</summary>
		public Vector2 size = Vector2.one;
		public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class AudioClip : Object
	{
		public float length;
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float) lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing: a clip counts as playing for its length, or until paused when it loops.</summary>
	public class AudioSource : Behaviour
	{
		/// <summary>Names of the clips started since the host last cleared it: the speaker.</summary>
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying;
		private float left;

		public void Play()
		{
			isPlaying = clip != null;
			left = clip != null ? clip.length : 0f;
			if (isPlaying)
				played.Add(clip.name);
		}

		/// <summary>
		/// volumeScale is ignored in this stub, unlike Unity, which scales the clip's loudness by
		/// it.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			isPlaying = true;
			left = oneShot.length;
			played.Add(oneShot.name);
		}

		public void Pause() { isPlaying = false; }

		private void Update()
		{
			if (isPlaying && !loop && (left -= Time.unscaledDeltaTime) <= 0f)
				isPlaying = false;
		}
	}

	public enum WrapMode { Default, Once, Loop }

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public List<string> queue = new List<string>();
		public void PlayQueued(string animationName) { queue.Add(animationName); }
	}
}
