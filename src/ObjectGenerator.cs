/*
 * Places one obstacle under this object for each groupWidth of distance the hero moves. The
 * obstacle is either loaded from Resources by name plus a random index, or picked from a
 * zone-specific prefab list that falls back to the general list. Zone-change progress from
 * ZoneManager pauses spawning during the first half of a transition. Enabling the component and
 * every Game reset destroy what was spawned and restart the group count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ObjectGenerator : MonoBehaviour {
	public List<GameObject> obstaclesGeneralPrefabsList;

	public List<GameObject> obstaclesForestPrefabsList;
	public List<GameObject> obstaclesCemeteryPrefabsList;
	public List<GameObject> obstaclesCavePrefabsList;
	public List<GameObject> obstaclesCastlePrefabsList;

	private List<GameObject> obstaclesList;
	private List<GameObject> rocketsList;
	private List<GameObject> powerUpsList;
	/// <summary>
	/// Number of width groups already handled, whether or not an obstacle was spawned for them.
	/// </summary>
	private int groupCount = 0;
	private bool stopGeneration;

	public float groupWidth = 1000f;
	public bool fromResources = true;
	public string obstaclesName = "Obstacle";
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so a count of 10 loads names Obstacle0 to
	/// Obstacle9.
	/// </summary>
	public int obstacleCount = 10;

	void OnEnable() {
		Hero.OnMove += HeroMove;
		Game.OnReset += Reset;
		ZoneManager.OnChangeZone += SetStopGeneration;
		Reset();
	}

	void OnDisable() {
		Hero.OnMove -= HeroMove;
		Game.OnReset -= Reset;
		ZoneManager.OnChangeZone -= SetStopGeneration;
	}

	private void SetStopGeneration(float _progress) {
		// Progress runs from 0 to 1 over a zone change, so spawning stops until the old zone is
		// more than half scrolled out. The final 1 re-enables it.
		stopGeneration = _progress <= 0.5f;
	}
		
	void Reset() {
		RemoveObjects(ref obstaclesList);
		RemoveObjects(ref rocketsList);
		RemoveObjects(ref powerUpsList);
		groupCount = 0;
	}

	void RemoveObjects(ref List<GameObject> list) {
		if(list != null) {
			list.ForEach(Destroy);
			list.Clear();
		}
		
		list = new List<GameObject>();
	}
	
	void HeroMove(Vector2 position) {
		if(NeedGenerate(position)) {
			Generate();
		}
	}
	
	bool NeedGenerate(Vector2 position) {
		// With groupWidth 1000 and x 2500, 2 is greater than a groupCount of 1, so a group is
		// generated. Only one group is added per move, so a jump across several widths catches up
		// over later moves.
		if((int) (position.x/groupWidth) > groupCount) {
			return true;
		}
		
		return false;
	}
	
	void Generate() {
		if(!stopGeneration) {
			GameObject obj;

			if(fromResources) {
				obj = (GameObject) Instantiate(Resources.Load(obstaclesName + UnityEngine.Random.Range(0, obstacleCount)));
			} else {
				// The int Range upper bound is exclusive, so every index is in the list.
				obj = (GameObject) Instantiate(currentObstaclesPrefabsList[UnityEngine.Random.Range(0, currentObstaclesPrefabsList.Count)]);
			}

			if(obj) {
				obj.transform.parent = this.transform;
				obj.transform.localScale = new Vector3(42, 42, 1);

				// Placed one group width ahead on local x, at y 0.
				obj.transform.localPosition = new Vector3(groupWidth, 0f, 0f);

				obj.gameObject.SetActive(true);
				
				obstaclesList.Add(obj);
			}
		}
		
		// Counted even when spawning is stopped, so groups skipped during a zone change are not
		// made up later.
		groupCount++;
	}

	/// <summary>
	/// Each zone uses its own list when it has entries, otherwise the general list.
	/// </summary>
	List<GameObject> currentObstaclesPrefabsList {
		get {

			switch(ZoneManager.currZoneType) {
				case ZoneManager.ZoneType.FOREST:
					return obstaclesForestPrefabsList.Count > 0 ? obstaclesForestPrefabsList : obstaclesGeneralPrefabsList;

				case ZoneManager.ZoneType.CEMETERY:
					return obstaclesCemeteryPrefabsList.Count > 0 ? obstaclesCemeteryPrefabsList : obstaclesGeneralPrefabsList;

				case ZoneManager.ZoneType.CAVE:
					return obstaclesCavePrefabsList.Count > 0 ? obstaclesCavePrefabsList : obstaclesGeneralPrefabsList;

				case ZoneManager.ZoneType.CASTLE:
					return obstaclesCastlePrefabsList.Count > 0 ? obstaclesCastlePrefabsList : obstaclesGeneralPrefabsList;

				default:
					return obstaclesGeneralPrefabsList;

			}

		}
	}
}
