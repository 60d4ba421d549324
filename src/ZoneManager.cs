/*
 * Cycles zone backgrounds as the score grows. When the score divided by changeZoneEveryDistance
 * passes currZoneIndex, the next zone is placed at x zoneWidth and both zones scroll left at
 * percentSpeed percent of the hero's speed. Scrolling stops when the current zone reaches
 * -zoneWidth or the next reaches 0. Meanwhile OnChangeZone reports progress from 0 to 1, and
 * OnModifierSpeedChange reports percentSpeed at the start and 0 at the end. Reset returns to the
 * first zone.
 */
using UnityEngine;
using System;

public class ZoneManager : MonoBehaviour {

	public delegate void ModifierSpeedHandler(float _percent);
	/// <summary>
	/// Empty default delegates keep the events safe to raise unsubscribed.
	/// </summary>
	public static event ModifierSpeedHandler OnModifierSpeedChange = delegate {};

	public delegate void ChangeZoneHandler(float _progress);
	public static event ChangeZoneHandler OnChangeZone = delegate {};

	public static ZoneManager instance;

	public GameObject[] zones;
	/// <summary>
	/// Score per zone: with 1000, a score of 1000 starts the change from index 0, and 2000 starts
	/// it from index 1.
	/// </summary>
	public int changeZoneEveryDistance = 1000;
	public int zoneWidth = 1024;

	/// <summary>
	/// Scroll speed as a percentage of hero speed, and the value sent as the speed modifier during
	/// a change.
	/// </summary>
	public float percentSpeed = 50f;


	public enum ZoneType {
		FOREST,
		CEMETERY,
		CAVE,
		CASTLE,
		AMOUNT
	}

	private int currZoneIndex = 0;

	/// <summary>
	/// Static so ObjectGenerator can choose prefabs by zone.
	/// </summary>
	public static ZoneType currZoneType = ZoneType.FOREST;
	private float speed = 0f;

	private bool changing = false;

	private GameObject currZone = null;
	private GameObject nextZone = null;

	private float _modifiersSpeed = 0f;

	private Vector3 offsetPosition;

	void Awake() {
		Score.OnChange += OnChange;
		Game.OnReset += Reset;
		instance = this;
	}

	void OnDestroy() {
		Score.OnChange -= OnChange;
		Game.OnReset -= Reset;
	}

	void OnEnable() {
		Hero.OnSpeed += OnSpeed;
		Reset();
	}

	void OnDisable() {
		Hero.OnSpeed -= OnSpeed;
	}

	void Update() {

		// nextZone is null except during a change, so nothing scrolls between changes.
		if(currZone == null || nextZone == null) {
			return;
		}

		if(Game.instance.IsState(Game.GameState.Game) || 
			Game.instance.IsState(Game.GameState.PreFinish) ||
			Game.instance.IsState(Game.GameState.Finish))  {



			if(changing) {
				OffsetZone(currZone, -speed * Time.deltaTime);
				OffsetZone(nextZone, -speed * Time.deltaTime);

				// Either condition ends the change, so drift from frame steps cannot carry the
				// zones past their targets.
				if( currZone.transform.localPosition.x <= -zoneWidth || 
					nextZone.transform.localPosition.x <= 0 ) {
					StopChangeZones();
				} else {
					try {
						// The current zone at -256 with zoneWidth 1024 gives progress 0.25.
						OnChangeZone(Mathf.Abs(currZone.transform.localPosition.x / zoneWidth));
					} catch(Exception e) {}
				}
			}
		}
	}

	private void OffsetZone(GameObject _zone, float _offset) {
		if( _zone ) {
			offsetPosition = _zone.transform.localPosition;
			offsetPosition.x += _offset;
			_zone.transform.localPosition = offsetPosition;
		}
	}

	private void SetZonePositionX(GameObject _zone, float _x) {
		if( _zone ) {
			offsetPosition = _zone.transform.localPosition;
			offsetPosition.x = _x;
			_zone.transform.localPosition = offsetPosition;
		}
	}

	private void OnSpeed(float heroSpeed) {
		speed = heroSpeed;
		// A hero speed of 8 at 50 percent gives a scroll speed of 4.
		speed *= percentSpeed / 100f; 
	}

	private void OnChange(Score.InfoType type, int value) {
		// With one zone or none there is nothing to change to.
		if(zones.Length <= 1) {
			return;
		}

		// The !changing check stops a restart mid-scroll. currZoneIndex only grows in
		// StopChangeZones, so the threshold holds until the scroll ends.
		if(type == Score.InfoType.SCORE && !changing && value / changeZoneEveryDistance > currZoneIndex) {
			StartChangeZones();
		}
	}

	private void StartChangeZones() {
		changing = true;
		nextZone = GetNextZone();
		

		if( nextZone ) {
			// Zones are assumed to be in ZoneType order; with four zones, the type after CASTLE
			// wraps to FOREST.
			currZoneType = (ZoneType) ((currZoneIndex + 1) % zones.Length);
			Vector3 zonePosition = nextZone.transform.localPosition;
			zonePosition.x = zoneWidth;
			nextZone.transform.localPosition = zonePosition;
			nextZone.SetActive(true);
		}

		SetModifierSpeed(percentSpeed);
		try {
			OnChangeZone(0);
		} catch(Exception e) { }
	}

	private void StopChangeZones() {
		changing = false;
		currZoneIndex++;
		// The old zone is hidden, and both zones return to x 0 so the new current zone sits
		// exactly in place.
		currZone.SetActive(false);
		SetZonePositionX(currZone, 0);
		SetZonePositionX(nextZone, 0);
		currZone = nextZone;
		nextZone = null;
		SetModifierSpeed(0f);

		try {
			OnChangeZone(1);
		} catch(Exception e) { }
	}

	public void SetModifierSpeed(float _value) {
		_modifiersSpeed = _value;

		try {
			OnModifierSpeedChange(_modifiersSpeed);
		} catch(Exception e) { }
	}
	
	public float modifierSpeed {
		get {
			return _modifiersSpeed;
		}
	}
	
	private void SetNextZone() {
		currZoneIndex++;
		SetZone(currZoneIndex);
		Debug.Log("NextLocation " + currZoneIndex);
	}

	private void SetZone(GameObject _zone) {
		foreach(GameObject zone in zones) {
			if( zone ) {
				zone.SetActive(false);
			}
		}

		if( _zone ) {
			_zone.SetActive(true);
		}
	}

	private void SetZone(int _index) {
		SetZone(GetZone(_index));
		currZoneType = (ZoneType) _index;
	}

	private GameObject GetZone(int _index) {
		// The index wraps modulo the zone count, and an empty array gives null.
		return zones.Length > 0 ? zones[_index % zones.Length] : null;
	}

	private GameObject GetNextZone() {
		return GetZone(currZoneIndex + 1);
	}

	/// <summary>
	/// Returns to the first zone, back at x 0, with no change in progress. SetZone hides every other
	/// zone.
	/// </summary>
	private void Reset() {
		speed = 0f;
		changing = false;
		_modifiersSpeed = 0;
		nextZone = null;

		currZoneType = ZoneType.FOREST;
		currZoneIndex = 0;
		currZone = GetZone(currZoneIndex);
		SetZonePositionX(currZone, 0);
		SetZone(currZoneIndex);
	}

	public static float GetModifierSpeed() {
		// Returns 0 when no instance exists.
		return instance ? instance.modifierSpeed : 0;
	}
}
