// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the members the scripts call. Engine.cs runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// As in Unity, a destroyed object, or a component made with new, compares equal to null.
		internal virtual bool Alive { get { return !destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		/// <summary>
		/// DontDestroyOnLoad does nothing in this stub, unlike Unity, which keeps the object alive
		/// when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		/// <summary>Host's part: a prefab is an asset, kept out of the running scene.</summary>
		public bool isPrefab;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !destroyed && Engine.loaded && !transform.root.gameObject.isPrefab; } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActivationChanged(this, !was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					list.Add(t);
			return list.ToArray();
		}

		// As in Unity, inactive objects are skipped.
		public T GetComponentInChildren<T>() where T : class
		{
			if (!activeInHierarchy)
				return null;
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (Live && activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		internal override bool Alive { get { return !destroyed && go != null && !go.destroyed; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name { get { return go == null ? "" : go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && go != null && go.Live && go.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object routine = Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
			return Engine.StartCoroutine(this, routine as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object) this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object) this && i.method == methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 eulerAngles;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// As in Unity, the world position and scale stay the same.
				Vector3 world = position, scale = lossyScale;
				bool wasActive = go.activeInHierarchy;
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
				position = world;
				localScale = _parent == null ? scale : Vector3.Divide(scale, _parent.lossyScale);
				if (go.Live && wasActive != go.activeInHierarchy)
					Engine.ActivationChanged(go, !wasActive);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			// World position here ignores the parents' rotation, unlike Unity, where a parent's
			// rotation also turns the child's local position.
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set { localPosition = _parent == null ? value : Vector3.Divide(value - _parent.position, _parent.lossyScale); }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children whose name matches exactly are found in this stub, unlike Unity's
		/// Find, which also follows a slash-separated path down the hierarchy.
		/// </summary>
		public Transform FindChild(string childName)
		{
			return children.Find(c => c.name == childName);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
