// Stand-in for the Unity engine's player loop: scene loading, the Awake/OnEnable/Start/Update/
// FixedUpdate/OnDestroy messages found by name, coroutines, Invoke, Destroy, Instantiate and 2D
// trigger contacts. The host's part calls Reset, Load and Step; the scripts never call Engine
// themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal Coroutine waitFor;
		internal int startFrame;
		internal bool done;
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal float at, rate;
	}

	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		private static List<Object> toDestroy = new List<Object>();
		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		private static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool loaded;
		internal static int frame;

		/// <summary>Exceptions thrown by scripts; as in Unity they are logged and the frame goes on.</summary>
		public static List<Exception> errors = new List<Exception>();

		/// <summary>The objects of the running scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects()
		{
			return objects.Where(o => o.Live).ToArray();
		}

		/// <summary>Unloads everything, as a fresh start of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			contacts.Clear();
			errors.Clear();
			loaded = false;
			frame = 0;
		}

		/// <summary>Wakes every active object built so far, as a scene load does; Start runs on the first frame.</summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent == null && o.Live && o.active)
					ActivationChanged(o, true);
		}

		public static void Step(float seconds)
		{
			frame++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			List<Behaviour> live = LiveBehaviours();
			foreach (Behaviour b in live)
				if (!b.started && Running(b))
				{
					b.started = true;
					// A Start that returns IEnumerator is only called here, and its body never
					// runs because nothing starts the returned enumerator; Unity runs such a Start
					// as a coroutine.
					Call(b, "Start");
				}
			// FixedUpdate runs here exactly once per Step whenever timeScale is above zero,
			// whatever the step's length; Unity runs it on a fixed timestep, so one frame may get
			// several calls or none.
			if (Time.timeScale > 0f)
			{
				foreach (Behaviour b in live)
					if (b.started && Running(b))
						Call(b, "FixedUpdate");
				Contacts();
			}
			// No LateUpdate pass follows in this stub, unlike Unity, which calls LateUpdate on
			// every running script after Update.
			foreach (Behaviour b in LiveBehaviours())
				if (b.started && Running(b))
					Call(b, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
		}

		private static bool Running(Behaviour b)
		{
			return b.Alive && b.isEnabled && b.go.Live && b.go.activeInHierarchy;
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject o in objects.ToArray())
				if (o.Live && o.activeInHierarchy)
					foreach (Component c in o.components.ToArray())
						if (c is Behaviour b && b.awoken)
							list.Add(b);
			return list;
		}

		internal static void ActivationChanged(GameObject o, bool active)
		{
			if (!o.Live)
				return;
			if (active)
			{
				foreach (Component c in o.components.ToArray())
					Wake(c);
			}
			else
			{
				StopCoroutines(o);
				foreach (Component c in o.components.ToArray())
					if (c is Behaviour b && b.awoken && b.isEnabled)
						Call(b, "OnDisable");
			}
			foreach (Transform child in o.transform)
				if (child.gameObject.active)
					ActivationChanged(child.gameObject, active);
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b))
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.isEnabled && b.Alive)
				Call(b, "OnEnable");
		}

		/// <summary>Calls a message method by name: private ones and ones of a base class included.</summary>
		public static object Call(Component target, string name, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name, args.Length), out MethodInfo method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[(type, name, args.Length)] = method;
			}
			if (method == null)
				return null;
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null || !owner.Alive || !owner.go.activeInHierarchy)
				return null;
			Coroutine c = new Coroutine { owner = owner, method = method, startFrame = frame };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object) owner && (method == null || c.method == method))
					c.done = true;
		}

		private static void StopCoroutines(GameObject o)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner.go == o)
					c.done = true;
		}

		private static void Advance(Coroutine c)
		{
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					errors.Add(e);
					Debug.LogError(e);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is WaitForSeconds wait)
					c.resumeAt = Time.time + wait.seconds;
				else if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				else if (current is Coroutine other)
					c.waitFor = other;
				return;
			}
			c.done = true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.startFrame == frame || c.resumeAt > Time.time || (c.waitFor != null && !c.waitFor.done))
					continue;
				if (!c.owner.Alive || !c.owner.go.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				c.waitFor = null;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time)
					continue;
				if (!i.owner.Alive)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.rate > 0f)
					i.at += i.rate;
				else
					invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		internal static void Destroy(Object o)
		{
			if (o is null)
				return;
			if (!loaded)
				DestroyNow(o);
			else if (!toDestroy.Contains(o))
				toDestroy.Add(o);
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy)
					ActivationChanged(g, false);
				CallOnDestroy(g);
				MarkDestroyed(g);
				if (g.transform.parent != null)
					g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.awoken)
				{
					if (b.isEnabled && c.go.Live && c.go.activeInHierarchy)
						Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		// As in Unity, only scripts that woke hear OnDestroy.
		private static void CallOnDestroy(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is Behaviour b && b.awoken)
					Call(b, "OnDestroy");
			foreach (Transform child in g.transform)
				CallOnDestroy(child.gameObject);
		}

		private static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Transform child in g.transform)
				MarkDestroyed(child.gameObject);
		}

		/// <summary>Deep copy of a GameObject, its children and components; references inside point into the copy.</summary>
		internal static Object Instantiate(Object original)
		{
			if (original is Component comp)
				return ((GameObject) Instantiate(comp.go)).components[comp.go.components.IndexOf(comp)];
			GameObject source = (GameObject) original;
			if (source == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyObject(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localScale = source.transform.lossyScale;
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component) pair.Value, map);
			if (copy.Live && copy.active)
				ActivationChanged(copy, true);
			return copy;
		}

		private static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component n = (Component) Activator.CreateInstance(c.GetType(), true);
					n.go = copy;
					copy.components.Add(n);
					if (c is Behaviour b)
						((Behaviour) n).isEnabled = b.isEnabled;
					map[c] = n;
				}
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localScale = child.localScale;
			}
			return copy;
		}

		// As Unity's serialization does, only public fields and [SerializeField] ones are copied.
		private static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		private static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			if (value is Array array)
			{
				Array copy = (Array) array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList) Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (value is EventDelegate d)
				return new EventDelegate((MonoBehaviour) Remap(d.target, map), d.methodName);
			// Any other value is shared with the original here, including an instance of a
			// serializable class, even one held in a copied array; Unity's serialization gives the
			// copy its own deep copy of such an instance.
			return value;
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent here, for any two enabled colliders on different objects
		/// whose bounds overlap; Unity also sends OnTriggerStay2D and OnTriggerExit2D, tests the
		/// shapes themselves, and reports a pair only when one collider is a trigger and one of the
		/// two has a Rigidbody2D.
		/// </summary>
		private static void Contacts()
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject o in objects.ToArray())
				if (o.Live && o.activeInHierarchy)
					foreach (Collider2D c in o.GetComponents<Collider2D>())
						if (c.enabled)
							colliders.Add(c);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.go == b.go || !Overlap(a.bounds, b.bounds))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					foreach (Component c in a.go.components.ToArray())
						if (c is MonoBehaviour)
							Call(c, "OnTriggerEnter2D", b);
					foreach (Component c in b.go.components.ToArray())
						if (c is MonoBehaviour)
							Call(c, "OnTriggerEnter2D", a);
				}
			contacts = now;
		}

		internal static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}
	}
}
