/*
 * Scrolls the container's children left at startingSpeed times a multiplier. Any sprite whose
 * right edge passes leftX wraps to just right of the last one placed, forming an endless strip.
 * LevelGenerator speed and start events and GUIManager pause events drive it, and Reset lays the
 * elements out in a row and pauses.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingTogetherLayer : MonoBehaviour 
{
	public Transform container;
	public float startingSpeed;
	public float leftX = -10f;

	protected float speedMultiplier;
	protected bool paused;
	protected List<Transform> activeElements = new List<Transform>();

	protected SpriteRenderer lastItem;

	//initialization
	public virtual void Start()
	{
		// Children are collected in hierarchy order, so Reset lays them out in that order.
		foreach (Transform item in container)
		{
			activeElements.Add(item);
		}
		Reset();
	}

	//delegate subscription
	public virtual void Awake()
	{
		LevelGenerator.OnSpeedMultiplier += OnSpeedMultiplier;
		LevelGenerator.OnStartGenerate += OnStartGenerate;
		GUIManager.OnPause += OnPause;
	}

	//delegate unsubscription
	private void OnDestroy()
	{
		LevelGenerator.OnSpeedMultiplier -= OnSpeedMultiplier;
		LevelGenerator.OnStartGenerate -= OnStartGenerate;
		GUIManager.OnPause -= OnPause;
	}

	//update the position of active elements
	private void Update()
	{
		if(!paused)
		{
			foreach(Transform item in activeElements)
			{
				item.position -= Vector3.right*startingSpeed*speedMultiplier*Time.deltaTime;
			
				SpriteRenderer r = item.GetComponent<SpriteRenderer>();
				if(r != null)
				{
					// Wrapping only happens once the whole sprite is past leftX.
					if(r.bounds.max.x < leftX)
					{
						SwitchElement(item);
					}
				}
			}
		}
	}

	//switch an item when it reaches left border
	private void SwitchElement(Transform item)
	{
		SpriteRenderer r = item.GetComponent<SpriteRenderer>();
		// Elements without a SpriteRenderer keep their place, as they never wrap.
		if(r == null)
			return;
		// Example: if the last placed sprite ends at x = 12 and this one is 4 wide, it moves to x
		// = 14. The first element placed after Reset has no last item and goes to 0.
		item.position = new Vector3((lastItem ? lastItem.bounds.max.x+r.bounds.size.x/2f : 0f), item.position.y, item.position.z);
		
		lastItem = r;
		item.gameObject.SetActive(true);
	}

	//reset values
	public virtual void Reset()
	{
		// Starts paused; OnStartGenerate(true) unpauses.
		paused = true;
		speedMultiplier = 1f;
		lastItem = null;
		activeElements.ForEach(SwitchElement);
	}

	public void OnPause(bool value)
	{
		paused = value;
	}

	public void OnStartGenerate(bool value)
	{
		OnPause(!value);
	}

	public void OnSpeedMultiplier(float n)
	{
		speedMultiplier = n;
	}
}
