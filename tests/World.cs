using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes as a fresh start of the game does, each with its own saved data.</summary>
public abstract class World : IDisposable
{
	protected Host host;
	protected string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected Host Start(string scene, string saved = "")
	{
		if (!File.Exists(prefs))
			File.WriteAllText(prefs, saved);
		host = Host.Start(scene, prefs);
		return host;
	}

	/// <summary>A script's exception fails the test, though the frame went on as Unity's does.</summary>
	public void Dispose()
	{
		Assert.Empty(Engine.errors);
	}

	protected static GameObject Find(string name)
	{
		return Engine.Objects().Last(o => o.name == name);
	}

	protected static bool Shown(string name)
	{
		return Engine.Objects().Any(o => o.name == name && o.activeInHierarchy);
	}

	protected static string Label(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	protected void Click(string name)
	{
		Assert.True(host.Click(name), "no button " + name + " on screen");
	}

	/// <summary>The scripts of destroyed objects that a static event of the game still calls.</summary>
	protected static string[] DeadHandlers()
	{
		return typeof(Game).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
			.Select(f => f.GetValue(null) as Delegate).Where(d => d != null)
			.SelectMany(d => d.GetInvocationList()).Where(h => h.Target is UnityEngine.Object o && o == null)
			.Select(h => h.Method.DeclaringType.Name + "." + h.Method.Name).ToArray();
	}

	/// <summary>Destroys every object of the scene, as loading another scene does, but the one kept by DontDestroyOnLoad.</summary>
	protected void Unload()
	{
		foreach (GameObject o in Engine.Objects().Where(o => o.transform.parent == null && o.name != "AudioManager").ToArray())
			UnityEngine.Object.Destroy(o);
		host.Frames(1);
	}

	/// <summary>Holds the pointer down over a point of the screen, in world units, for some seconds.</summary>
	protected void Hold(Vector3 world, float seconds)
	{
		Input.Press(new Vector3(world.x + Screen.width / 2f, world.y + Screen.height / 2f));
		host.Wait(seconds);
	}
}
