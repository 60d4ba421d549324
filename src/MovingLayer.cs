using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the children of this object as inactive elements, spawns one at startAt every few
/// seconds while the level generates, scrolls the active ones left and returns each one that
/// passes leftX to the pool.
/// </summary>
public class MovingLayer : MonoBehaviour 
{
	public float startingSpeed;
	public float startAt = 10f;
	public float leftX = -10f;
	public float minSpawnTime = 2f;
	public float maxSpawnTime = 5f;

	protected float speedMultiplier = 1f;
	protected bool paused = true;
	protected bool canSpawn;
	protected float spawnTimer;
	protected List<Transform> inactive = new List<Transform>();
	protected List<Transform> activeElements = new List<Transform>();

	//initialization
	public virtual void Start()
	{
		foreach (Transform item in transform)
		{
			item.gameObject.SetActive(false);
			inactive.Add(item);
		}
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

	//move active elements and spawn new ones
	private void Update()
	{
		if(paused)
			return;

		foreach(Transform item in activeElements.ToArray())
		{
			item.position -= Vector3.right*startingSpeed*speedMultiplier*Time.deltaTime;

			if(item.position.x < leftX)
			{
				item.gameObject.SetActive(false);
				activeElements.Remove(item);
				inactive.Add(item);
			}
		}

		spawnTimer -= Time.deltaTime;
		if(spawnTimer <= 0f && inactive.Count > 0)
		{
			SpawnElement(false);
			spawnTimer = Random.Range(minSpawnTime, maxSpawnTime);
		}
	}

	//spawn the first pooled element at startAt, or halfway to leftX
	protected virtual void SpawnElement(bool inMiddle)
	{
		if(!canSpawn)
			return;

		Transform element = inactive[0];
		element.position = new Vector3(inMiddle ? (startAt + leftX) / 2f : startAt, element.position.y, element.position.z);
		element.gameObject.SetActive(true);

		inactive.Remove(element);
		activeElements.Add(element);
	}

	public void OnPause(bool value)
	{
		paused = value;
	}

	public void OnStartGenerate(bool value)
	{
		canSpawn = value;
		OnPause(!value);
	}

	public void OnSpeedMultiplier(float n)
	{
		speedMultiplier = n;
	}
}
