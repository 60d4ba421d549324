// Stand-in for the NGUI interface kit: labels, sprites, buttons, tweens, event delegates, the UI
// camera's pointer events and PlaySound, with the members the scripts call. Nothing is drawn.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state;
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (enabled)
			EventDelegate.Execute(onClick);
	}
}

/// <summary>Calls a public method by name on its target, or a callback.</summary>
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	private readonly Callback callback;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		if (callback != null)
			callback();
		else if (target)
			target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, new System.Type[0], null).Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list != null)
			foreach (EventDelegate d in list.ToArray())
				d.Execute();
	}
}

/// <summary>Sets lastHit to the UI collider under the pointer on press, and sends OnClick to it on release.</summary>
public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	public LayerMask eventReceiverMask = -1;
	private GameObject pressed;

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out lastHit, 1000f, eventReceiverMask);
			pressed = lastHit.collider != null ? lastHit.collider.gameObject : null;
		}
		if (Input.GetMouseButtonUp(0) && pressed != null)
		{
			GameObject target = pressed;
			pressed = null;
			if (target.activeInHierarchy)
				target.SendMessage("OnClick");
		}
	}
}

/// <summary>Moves value from from to to over duration seconds while enabled.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float factor;

	public void PlayForward()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample(0f);
	}

	protected abstract void Sample(float f);

	private void Update()
	{
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		Sample(factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 0f, value = 1f;
	protected override void Sample(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void Sample(float f) { value = from + (to - from) * Mathf.Clamp01(f); }
}

public static class NGUITools
{
	private static AudioSource source;

	/// <summary>Plays a one-shot clip on the shared UI audio source, as NGUI does; null for no clip.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null)
			return null;
		if (source == null)
			source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}
