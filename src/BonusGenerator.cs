/*
 * Spawns a random bonus pickup every repeatRate seconds while the game is in the Game state, and
 * keeps each one in a list so a Game reset can destroy it. Awake copies the inspector prefabs and
 * weights into static fields, so the static CreateCollection overloads and GetRandomCollectionType
 * work without a reference to the generator. A random type is picked by weighted draw, then the
 * matching prefab is instantiated and placed under a parent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BonusGenerator : MonoBehaviour {

	/// <summary>
	/// Whichever instance ran Awake last.
	/// </summary>
	static BonusGenerator _instance;

	public GameObject kBoostPrefab;
	public GameObject kShieldPrefab;
	public GameObject kBombPrefab;
	public GameObject kHeartPrefab;
	
	/// <summary>
	/// Seconds between Generate calls. It is read once in Start, so later changes do not alter the
	/// schedule.
	/// </summary>
	public float repeatRate = 10f;

	/// <summary>
	/// Relative weights, not percentages; only their ratio to the total matters.
	/// </summary>
	public float kBoostChance = 3f;
	public float kShieldChance = 2f;
	public float kBombChance = 3f;
	public float kHeartChance = 1f;

	public static GameObject boostPrefab;
	public static GameObject shieldPrefab;
	public static GameObject bombPrefab;
	public static GameObject heartPrefab;

	public static float boostChance;
	public static float shieldChance;
	public static float bombChance;
	public static float heartChance;



	/// <summary>
	/// Rebuilt by RemoveObjects on every Game reset, so the next reset can destroy what was
	/// spawned.
	/// </summary>
	private List<GameObject> bonusList;
	


	private float timer = 0f;

	public static BonusGenerator instance {
		get {
			return _instance;
		}
	}
	
	void Awake() {
		_instance = this;

		boostPrefab = kBoostPrefab;
		shieldPrefab = kShieldPrefab;
		heartPrefab = kHeartPrefab;
		bombPrefab = kBombPrefab;


		shieldChance = kShieldChance;
		bombChance = kBombChance;
		boostChance = kBoostChance;
		heartChance = kHeartChance;
	
		// Subscribed in Awake and removed in OnDestroy, so a disabled generator still clears its
		// pickups on reset.
		Game.OnReset += Reset;
	}

	void OnDestroy() {
		Game.OnReset -= Reset;
	}
	
	void Start() {
		// The first call happens immediately, at time 0.
		InvokeRepeating("Generate", 0f, repeatRate);
	}
	
	void Reset() {
		timer = 0f;
		RemoveObjects(ref bonusList);
	}
	
	/// <summary>
	/// Taken by ref so the field itself is replaced with a fresh list. Each object is destroyed
	/// before the list is cleared; a null list just gets a new one.
	/// </summary>
	void RemoveObjects(ref List<GameObject> list) {
		if(list != null) {
			list.ForEach(Destroy);
			list.Clear();
		}
		
		list = new List<GameObject>();
	}
	
	protected void Generate() {

		if(Game.instance && Game.instance.IsState(Game.GameState.Game)) {
			
			// The y range keeps a 50-unit margin: with Settings.height 800, y falls between -350
			// and 350.
			bonusList.Add(CreateCollection(Shop.CollectionType.RANDOM, transform, new Vector3(500, UnityEngine.Random.Range(-Settings.height/2f + 50f, Settings.height/2f - 50f), 0)));
		}
	}

	public static GameObject CreateCollection(Shop.CollectionType type, Transform parent, Vector3 localPosition) {
		return CreateCollection(type, parent, localPosition, Vector3.one);
	}


	public static GameObject CreateCollection(Shop.CollectionType type, Transform parent, Vector3 localPosition, Vector3 localScale) {
		GameObject o = CreateCollection(type);

		// Skips placement when the type has no prefab case and null comes back.
		if(o) {
			o.transform.parent = parent;
			o.transform.localPosition = localPosition;
			o.transform.localScale = localScale;
		}
		
		return o;
	}

	public static GameObject CreateCollection(Shop.CollectionType type, Transform parent) {
		GameObject o = CreateCollection(type);

		if(o) {
			o.transform.parent = parent;
		}

		return o;
	}



	/// <summary>
	/// RANDOM draws a concrete type and recurses. Types with no case, such as NULL, give null.
	/// </summary>
	public static GameObject CreateCollection(Shop.CollectionType type) {

		switch(type) {
			case Shop.CollectionType.BOOST:
				return (GameObject) Instantiate(boostPrefab);

			case Shop.CollectionType.SHIELD:
				return (GameObject) Instantiate(shieldPrefab);

			case Shop.CollectionType.BOMB:
				return (GameObject) Instantiate(bombPrefab);

			case Shop.CollectionType.HEART:
				return (GameObject) Instantiate(heartPrefab);

			case Shop.CollectionType.RANDOM:
				return CreateCollection(GetRandomCollectionType());

		}

		return null;
	}

	/// <summary>
	/// The chances are weights: with chances 3, 2, 3, 1, a boost comes 3 times in 9 and a heart once
	/// in 9. NULL only when no chance is above 0.
	/// </summary>
	public static Shop.CollectionType GetRandomCollectionType() {
		// Types are walked in enum order, subtracting each weight until the draw falls below one.
		// For example, if the first type weighs 3 and the draw is 4, 4 is not below 3, so 1
		// carries on to the next type.
		float chance = UnityEngine.Random.Range(0f, boostChance + shieldChance + bombChance + heartChance);

		// Types in this range with no GetChance case weigh 0 and can never be picked, since the
		// draw never goes below 0.
		for(int i = (int) Shop.CollectionType.BOOST; i < (int) Shop.CollectionType.AMOUNT; i++) {
			float ch = GetChance((Shop.CollectionType) i);

			if(chance < ch) {
				return (Shop.CollectionType) i;
			}

			chance -= ch;
		}

		return Shop.CollectionType.NULL;
	}

	/// <summary>
	/// Any type other than the four bonus types weighs 0.
	/// </summary>
	public static float GetChance(Shop.CollectionType type) {
		switch(type) {
			case Shop.CollectionType.BOOST:
				return boostChance;

			case Shop.CollectionType.SHIELD:
				return shieldChance;

			case Shop.CollectionType.BOMB:
				return bombChance;

			case Shop.CollectionType.HEART:
				return heartChance;

		}

		return 0;
	}
}
