/*
 * Turns bonus requests into static OnActivate and OnDeactivate events for listeners. Activation is
 * refused when the matching Shop count is 0 or less, while deactivation always fires. The static
 * Activate and Deactivate route through the last instance to run Awake, and a heart calls Game's
 * respawn instead of raising an event. Pressing space tries to activate a bomb.
 */
using UnityEngine;

public class BonusManager : MonoBehaviour {

	public static BonusManager instance;
	
	public delegate void ActivateHandler(Shop.CollectionType bonusType);
	/// <summary>
	/// Empty default delegates keep the events safe to raise with no subscribers.
	/// </summary>
	public static event ActivateHandler OnActivate = delegate {};
	public static event ActivateHandler OnDeactivate = delegate {};

	void Awake() {
		instance = this;
	}


	

	void Update() {
		if(Input.GetKeyDown("space")) {
			ActivateBomb();
		}
	}

	public void ActivateBomb() {

		// The count is only checked here, never decremented; that is left to listeners.
		if(Shop.bombs <= 0) {
			return;
		}

		try {
			OnActivate(Shop.CollectionType.BOMB);
		} catch(System.Exception e) { }
	}

	public void ActivateShield() {

		if(Shop.shields <= 0) {
			return;
		}


		try {
			OnActivate(Shop.CollectionType.SHIELD);
		} catch(System.Exception e) { }
	}

	public void ActivateBoost() {

		if(Shop.boosts <= 0) {
			return;
		}


		try {
			OnActivate(Shop.CollectionType.BOOST);
		} catch(System.Exception e) { }
	}

	public void DeactivateBomb() {
		
		// No count check, unlike activation.
		try {
			OnDeactivate(Shop.CollectionType.BOMB);
		} catch(System.Exception e) { }
	}
	
	public void DeactivateShield() {
		
		
		try {
			OnDeactivate(Shop.CollectionType.SHIELD);
		} catch(System.Exception e) { }
	}
	
	public void DeactivateBoost() {
		
		
		try {
			OnDeactivate(Shop.CollectionType.BOOST);
		} catch(System.Exception e) { }
	}

	public void Respawn() {
		Game.instance.DoRespawn();
	}

	public static void Activate(Shop.CollectionType bonusType) {
		// Without a live instance, the request is dropped.
		if(instance) {

			switch(bonusType) {
				case Shop.CollectionType.BOOST:
					instance.ActivateBoost();
					break;

				case Shop.CollectionType.SHIELD:
					instance.ActivateShield();
					break;

				case Shop.CollectionType.BOMB:
					instance.ActivateBomb();
					break;

				// A heart triggers a respawn directly. Deactivate has no heart case.
				case Shop.CollectionType.HEART:
					instance.Respawn();
					break;
			}
		}
	}

	public static void Deactivate(Shop.CollectionType bonusType) {
		if(instance) {

			switch(bonusType) {
				case Shop.CollectionType.BOOST:
					instance.DeactivateBoost();
					break;
					
				case Shop.CollectionType.SHIELD:
					instance.DeactivateShield();
					break;
					
				case Shop.CollectionType.BOMB:
					instance.DeactivateBomb();
					break;
			}
		}
	}
}
