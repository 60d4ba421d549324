// The host's part of the Unity engine for the example: it reloads the scripts, builds a scene in
// code, turns typed commands into input, runs frames and prints what the screen would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public abstract class Host
{
	public const float FrameTime = 0.02f;
	private static List<KeyValuePair<FieldInfo, object>> statics;
	public bool quit;
	private int nextButton;

	/// <summary>Starts the game's scene, or the menu flow's with "menu"; prefs is the PlayerPrefs file.</summary>
	public static Host Start(string scene, string prefs = null, int seed = 1)
	{
		Reload();
		if (prefs != null)
			PlayerPrefs.path = prefs;
		UnityEngine.Random.InitState(seed);
		Host host = scene == "menu" ? (Host) new MenuScene() : new GameScene();
		Application.quitting += () => host.quit = true;
		host.Build();
		Engine.Load();
		host.Frames(1);
		return host;
	}

	/// <summary>
	/// As Unity reloads the scripts at each start, every static field of the game's and the
	/// stand-ins' types goes back to its value at load: no event subscription is carried over.
	/// </summary>
	private static void Reload()
	{
		Engine.Reset();
		Assembly[] assemblies = { typeof(Game).Assembly, typeof(Engine).Assembly };
		if (statics == null)
		{
			statics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
			{
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
		}
		foreach (KeyValuePair<FieldInfo, object> s in statics)
			s.Key.SetValue(null, s.Value is ICollection && !(s.Value is Array) ? Activator.CreateInstance(s.Value.GetType()) : s.Value);
	}

	protected abstract void Build();
	protected abstract void Print(StringBuilder screen);
	protected virtual bool Command(string verb, string arg) { return false; }

	public void Frames(int count)
	{
		for (int i = 0; i < count && !quit; i++)
			Engine.Step(FrameTime);
	}

	public void Wait(float seconds)
	{
		Frames(Mathf.RoundToInt(seconds / FrameTime));
	}

	/// <summary>Runs one typed command and returns what the screen shows after it.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "show", arg = words.Length > 1 ? words[1].Trim() : "";
		string note = null;
		switch (verb)
		{
			case "press":
				Input.Press(new Vector3(Screen.width / 2f, Screen.height / 2f));
				Frames(1);
				break;
			case "release":
				Input.Release();
				Frames(1);
				break;
			case "tap":
				Run("press");
				Run("release");
				break;
			case "click":
			case "button":
				note = Click(arg) ? null : "no button " + arg + " on screen";
				break;
			case "key":
				Input.PressKey(arg);
				Frames(1);
				break;
			case "wait":
				Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "show":
				break;
			default:
				if (!Command(verb, arg))
					note = "unknown command: " + line;
				break;
		}
		StringBuilder screen = new StringBuilder();
		if (note != null)
			screen.AppendLine(note);
		Print(screen);
		if (AudioSource.played.Count > 0)
			screen.AppendLine("sounds: " + string.Join(", ", AudioSource.played));
		AudioSource.played.Clear();
		return screen.ToString();
	}

	/// <summary>Presses and releases the pointer on an active button with that name.</summary>
	public bool Click(string name)
	{
		Collider button = Engine.Objects().Where(o => o.name == name && o.activeInHierarchy)
			.Select(o => o.GetComponent<Collider>()).LastOrDefault(c => c != null && c.enabled);
		if (button == null)
			return false;
		Vector3 p = button.transform.position;
		Input.Press(new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f));
		Frames(1);
		Input.Release();
		Frames(1);
		return true;
	}

	protected static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y);
		o.SetActive(active);
		return o;
	}

	protected static T Add<T>(GameObject o, Action<T> set = null) where T : Component
	{
		T c = o.AddComponent<T>();
		if (set != null)
			set(c);
		return c;
	}

	/// <summary>A UI element with a collider, laid out in rows along the top of the screen.</summary>
	protected GameObject Clickable(string name, Transform parent)
	{
		int slot = nextButton++;
		GameObject o = Make(name, parent);
		o.transform.position = new Vector3(-430 + slot % 10 * 95, 300 - slot / 10 * 40);
		Add<Collider>(o, c => c.size = new Vector3(90, 34, 1));
		return o;
	}

	protected GameObject Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		return Button(name, parent, new EventDelegate(target, method));
	}

	protected GameObject Button(string name, Transform parent, EventDelegate.Callback call)
	{
		return Button(name, parent, new EventDelegate(call));
	}

	private GameObject Button(string name, Transform parent, EventDelegate onClick)
	{
		GameObject o = Clickable(name, parent);
		Add<UIButton>(o).onClick.Add(onClick);
		return o;
	}

	protected static UILabel Label(string name, Transform parent, string text = "")
	{
		return Add<UILabel>(Make(name, parent), l => l.text = text);
	}

	protected static string Labels()
	{
		return string.Join(", ", Engine.Objects().Where(o => o.activeInHierarchy && o.GetComponent<UILabel>() != null)
			.Select(o => o.name + " " + o.GetComponent<UILabel>().text));
	}

	/// <summary>The buttons that take a click, marked when their UIButton is disabled.</summary>
	protected static string Buttons()
	{
		return string.Join(", ", Engine.Objects().Where(o => o.activeInHierarchy && o.GetComponent<Collider>() != null && o.GetComponent<Collider>().enabled)
			.Select(o => o.name + (o.GetComponent<UIButton>() != null && !o.GetComponent<UIButton>().enabled ? " (disabled)" : "")));
	}

	protected static string F(float value)
	{
		return value.ToString("0.#", CultureInfo.InvariantCulture);
	}
}
