/*
 * Drives the player avatar: a virtual horizontal position advances at a speed that rises to a cap,
 * while the avatar stays at a fixed x and only moves vertically. It rises while input is held,
 * sinks otherwise, slows near the depth limits and tilts with vertical speed. Update runs speed
 * and timers in the Game, PreFinish and Finish states, but input and movement only in Game.
 * Trigger contacts collect items, start bonuses or cost a heart. Progress, speed, hearts, pickups
 * and bonus state go out through static events, each raised inside a try/catch.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hero : MonoBehaviour {

	private enum ScreenTouchType {
		LEFT,
		RIGHT,
		ALL
	}

	private enum AnimationType {
		IDLE,
		INVUL,
		DEAD,
		BOOST_START,
		BOOST_MAIN,
		BOOST_END,
		BOMB,
		BOMB_INVUL
	}

	/// <summary>
	/// A click over a collider on these layers is not taken as flight input. The value -1 selects
	/// every layer.
	/// </summary>
	public LayerMask mask = -1;

	/// <summary>
	/// Run-up length. Until heroPosition.x reaches it, the avatar is pinned at its start and input
	/// and vertical motion are ignored.
	/// </summary>
	public float startingDistance = 700f;

	public float maxVerticalUpSpeed = 600f;
	public float maxVerticalDownSpeed = 450f;

	public float kDownSpeedModifier = 0.85f;
	/// <summary>
	/// minDepth is the upper bound of localPosition.y and maxDepth the lower. depthEdge is the
	/// width of the band next to each bound where vertical speed is limited.
	/// </summary>
	public float minDepth = 125f;
	public float maxDepth = -120f;
	public float depthEdge = 20f;
	/// <summary>
	/// Tilt at full upward speed. rotationDiv = 600 / 25 = 24, so vspeed 600 gives 25 degrees.
	/// </summary>
	public float maxRotation = 25f;

	public bool useInputMngr = false;

	public int hearts = 1;

	public float kStartAvatarSpeed = 500f;
	public float kMaxAvatarSpeed = 800f;
	/// <summary>
	/// Added to hspeed per second. At 1, the speed climbs from 500 to 800 over 300 s.
	/// </summary>
	public float kAvatarSpeedIncCoef = 1;

	/// <summary>
	/// Per-frame multiplier on hspeed after a failure. Reset replaces any value of 1 or more with
	/// 0.9, so the speed still decays.
	/// </summary>
	public float kSpeedFriction = 0.7f;

	public float invulnerabilityDuration = 3f;

	public SkeletonAnimation animation;
	private Dictionary<AnimationType, string> animDictionary = new Dictionary<AnimationType, string>();

	public TweenAlpha invulnerabilityAnim;

	public GameObject activeShield;
	public GameObject activeBoost;
	public GameObject activeBombPrefab;

	public AudioClip[] jumpAudioClips;
	public AudioClip[] hitAudioClips;
	public AudioClip failAudioClip;
	public AudioClip candyAudioClip;

	private PlayerStatus playerStatus;

	/// <summary>
	/// Current hearts. Reset always restores one, and reaching zero fails the run.
	/// </summary>
	public int _hearts = 0;

	private float jumpEnergy = 0;
	private bool isFailed;

	private float hspeed;
	/// <summary>
	/// Multiplies horizontal progress. Above 1 it means a boost is active, and ControlSpeedScale
	/// counts it down.
	/// </summary>
	private float speedScale = 1;
	private float vspeed;

	private float newSpeed;
	private Vector3 newRotation;
	private float rotationDiv;
	private Vector3 tmpPos = Vector3.zero;

	private float distanceToMax;
	private float distanceToMin;

	private Vector2 startingPosition;
	/// <summary>
	/// Virtual progress along the run. Only x advances here, and it is reported through OnMove
	/// every movement frame.
	/// </summary>
	private Vector2 heroPosition;

	private bool invulnerable;
	private float invulnerabilityTimer;

	private float speedScaleTimer;

	public delegate void FailHandler();
	public static event FailHandler OnFail;
	
	public delegate void MoveHandler(Vector2 localPosition);
	public static event MoveHandler OnMove;
	
	public delegate void GetCollectionHandler(Shop.CollectionType collectionType);
	public static event GetCollectionHandler OnGetCollection;
	
	public delegate void SpeedHandler(float speed);
	public static event SpeedHandler OnSpeed;
	
	public delegate void HeartChangeHandler(int value);
	public static event HeartChangeHandler OnHeartChange;
	
	public delegate void ActivateHandler(Shop.CollectionType bonusType, bool value);
	public static event ActivateHandler OnActivateBonus;

	public static Hero instance = null;
	
	private void Start() {
		newRotation = Vector3.zero;
		playerStatus = PlayerStatus.Idle;
		rotationDiv = maxVerticalUpSpeed / maxRotation;
		Reset();
	}
	
	private void Awake() {
		// Only the first Hero survives. Later copies destroy themselves before subscribing to any
		// events.
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		
		instance = this;

		if (!invulnerabilityAnim) {
			invulnerabilityAnim = GetComponent<TweenAlpha>() ?? GetComponentInChildren<TweenAlpha>();
		}

		startingPosition = transform.localPosition;
		
		Game.OnReset += Reset;
		Game.OnRespawn += Respawn;
		BonusManager.OnActivate += ActivateBonus;

		InitAnimDictionary();
	}

	private void OnEnable() {
		if (useInputMngr) {
			InputManager.OnInput += UpdateInput;
		}
	}
	
	private void OnDisable() {
		if (useInputMngr) {
			InputManager.OnInput -= UpdateInput;
		}
	}
	
	private void OnDestroy() {
		Game.OnReset -= Reset;
		Game.OnRespawn -= Respawn;
		BonusManager.OnActivate -= ActivateBonus;
	}
	
	private void Update() {
		if (Game.instance && Game.instance.IsState(Game.GameState.Nothing)) {
			return;
		}

		if (heroPosition.x < startingDistance) {
			// During the run-up the avatar is snapped back to its start position every frame.
			transform.localPosition = startingPosition;
		}

		if (Game.instance) {
			if (Game.instance.IsState(Game.GameState.Game) || Game.instance.IsState(Game.GameState.PreFinish) || Game.instance.IsState(Game.GameState.Finish)) {
		
				CalculateHSpeed();
				ControlInvulnerability();
				ControlSpeedScale();
				
				// After a failure, speed keeps decaying by friction and the timers keep running,
				// but input and movement stop.
				if (isFailed) {
					return;
				}
				
				if (Game.instance.IsState(Game.GameState.Game)) {
					
					if (!useInputMngr) {
						// Without InputManager, the mouse is polled. A held button sends true and
						// its release frame sends false.
						if (IsTouchOn(TouchPhase.Began) || IsTouchOn(TouchPhase.Moved) || IsTouchOn(TouchPhase.Stationary)) {
							UpdateInput(true);
						}
						
						if (IsTouchOn(TouchPhase.Ended) || IsTouchOn(TouchPhase.Canceled)) {
							UpdateInput(false);		
						}	
					}
					
					
					CalculateDistances();
					CalculateMovement();
					MoveAndRotate();
				}
			}
		}
	}

	private void CalculateDistances() {
		distanceToMax = transform.localPosition.y - maxDepth;
		distanceToMin = minDepth - transform.localPosition.y;
	}
	
	private void CalculateMovement() {
	
		if (heroPosition.x < startingDistance) {
			return;
		}
		
		// Rising adds 600 units/s per second to vspeed. Near the top (distanceToMin < 20) it is
		// capped at 600·(125−y)/20. For example, y = 115 caps it at 300 and y = 125 caps it at 0,
		// so the climb stops at minDepth. Outside the edge bands vspeed is not limited here.
		if (playerStatus == PlayerStatus.MovinUp) {
			vspeed += Time.deltaTime * maxVerticalUpSpeed;
			
			if (distanceToMin < depthEdge) {
				newSpeed = maxVerticalUpSpeed * (minDepth - transform.localPosition.y)/ depthEdge;

				if (newSpeed < vspeed) {
					vspeed = newSpeed;
				}
			} else if (distanceToMax < depthEdge) {
				newSpeed = maxVerticalUpSpeed * (maxDepth - transform.localPosition.y) / depthEdge;
				if (newSpeed > vspeed) {
					vspeed = newSpeed;
				}
			}
		} else {
			// Sinking works the same way downward. For example, at y = −110 the floor is
			// 450·(−10)/20 = −225, and it reaches 0 at maxDepth.
			vspeed -= Time.deltaTime * maxVerticalDownSpeed;
			
			if (distanceToMax < depthEdge) {
				newSpeed = maxVerticalDownSpeed * (maxDepth - transform.localPosition.y)/ depthEdge;

				if (newSpeed > vspeed) {
					vspeed = newSpeed;
				}
			} else if (distanceToMin < depthEdge) {
				newSpeed = maxVerticalDownSpeed * (minDepth - transform.localPosition.y) / depthEdge;
				if (newSpeed < vspeed) {
					vspeed = newSpeed;
				}
			}

		}
	}
	
	private void MoveAndRotate() {
		
		// Progress advances at hspeed·speedScale per second even during the run-up, and OnMove is
		// raised on every call.
		heroPosition.x += Time.deltaTime * hspeed * speedScale;
		
		try {
			OnMove(heroPosition);
		} catch {}
		
		if (heroPosition.x < startingDistance) {
			return;
		}
		
		newRotation.z = vspeed / rotationDiv;
		transform.eulerAngles = newRotation;
	
		// When input calls for rising while the avatar is still falling, the downward speed
		// shrinks by 15% each frame, so the turn-around is quicker.
		if (vspeed < 0 && playerStatus == PlayerStatus.MovinUp ) {
			vspeed *= kDownSpeedModifier;
		}
		tmpPos = transform.localPosition;
		tmpPos += Vector3.up * vspeed * Time.deltaTime;
		// The x coordinate is pinned so the avatar only ever moves vertically.
		tmpPos.x = startingPosition.x;
		
		transform.localPosition = tmpPos;
	}
	
	
	/// <summary>
	/// Stands in mouse state for touch phases. Began, Moved and Stationary all return the same
	/// result: button down or held, and the ray does not hit a masked collider within 1000 units.
	/// Ended and Canceled report the release frame.
	/// </summary>
	private bool IsTouchOn(TouchPhase _phase) {

		if (_phase.Equals(TouchPhase.Began) || _phase.Equals(TouchPhase.Moved) || _phase.Equals(TouchPhase.Stationary)) {
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
		
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				return !Physics.Raycast(ray, 1000, mask);
			}
		}
		
		if (_phase.Equals(TouchPhase.Ended) || _phase.Equals(TouchPhase.Canceled)) {
			return Input.GetMouseButtonUp(0);
		}
		
		return false;
	}
	
	private void CalculateHSpeed() {
		// Once hspeed reaches kMaxAvatarSpeed, this block is skipped until a failure, OnSpeed
		// included. At coefficient 1, going from 500 to 800 takes 300 s.
		if (hspeed < kMaxAvatarSpeed || isFailed) {
			if (!isFailed) {
				hspeed += kAvatarSpeedIncCoef * Time.deltaTime;
			} else {
				// After a failure the speed decays geometrically. For example, 500 becomes 350 and
				// then 245 at 0.7 per frame.
				hspeed *= kSpeedFriction;
			}
			
			if (hspeed > kMaxAvatarSpeed) {
				hspeed = kMaxAvatarSpeed;
			}
			
			try {
				OnSpeed(hspeed * speedScale);
			} catch{}
		}
	}
	
	public void UpdateInput (bool inputActive) {
		
		if (heroPosition.x < startingDistance) {
			return;
		}
		
		if (playerStatus == PlayerStatus.Sinking || playerStatus == PlayerStatus.Crashed) {
			return;
		}

		// The condition reduces to "Idle or input held". Even a first call with false during Idle
		// starts a rise, and a release turns MovinUp into MovingDown.
		if (playerStatus == PlayerStatus.Idle || (playerStatus == PlayerStatus.MovingDown && inputActive) || inputActive) {
			playerStatus = PlayerStatus.MovinUp;
		} else if (playerStatus == PlayerStatus.MovinUp) {
			playerStatus = PlayerStatus.MovingDown;
		}
	}
	
	protected void ActivateBonus(Shop.CollectionType _bonusType) {

		Debug.Log("ActivateBonus: " + _bonusType);
		float bonusDuration = 3f;

		switch (_bonusType) {
			case Shop.CollectionType.BOOST:
				// Boost gives 5x progress for 3 s. Invulnerability lasts 4 s, so it outlasts the
				// speed-up. BOOST_START is set last, so it replaces the INVUL animation set just
				// before.
				SetSpeedScaleForSeconds(5f, bonusDuration);
				SetInvulnerabilityForSeconds(bonusDuration + 1f);

				if (activeBoost) {
					CircleProgressBar _progressBar = activeBoost.GetComponent<CircleProgressBar>() ?? activeBoost.GetComponentInChildren<CircleProgressBar>();
					if (_progressBar) {
						_progressBar.Init(bonusDuration);
					}

					activeBoost.SetActive(true);
				}
				SetAnimation(Hero.AnimationType.BOOST_START);
				break;
			case Shop.CollectionType.SHIELD:
				
				SetInvulnerabilityForSeconds(bonusDuration);
				
				// Cancelling first means a new shield restarts the 3 s countdown instead of ending
				// at the earlier schedule.
				CancelInvoke("DisableAllBonuses");
				Invoke("DisableAllBonuses", bonusDuration);
				
				if (activeShield) {
					
					ClippedProgressBar _progressBar = activeShield.GetComponent<ClippedProgressBar>() ?? activeShield.GetComponentInChildren<ClippedProgressBar>();
					if (_progressBar) {
						_progressBar.Init(bonusDuration);	
					}
					
					activeShield.SetActive(true);
				}
				
				break;
			case Shop.CollectionType.BOMB:
			
				if (activeBombPrefab) {
					// No bomb is spawned during a boost. The spawned bomb becomes a sibling of the
					// hero at its current position.
					if (IsBoostActive()) {
						return;
					}
					
					GameObject _go = Instantiate(activeBombPrefab) as GameObject;
					if (_go) {
						_go.transform.parent = transform.parent;
						_go.transform.localPosition = transform.localPosition;
						_go.transform.localScale = Vector3.one;
						_go.SetActive(true);
					}
					
					SetAnimation(invulnerable ? Hero.AnimationType.BOMB_INVUL : Hero.AnimationType.BOMB);
				}

				break;
		}
	}
	
	private void DisableAllBonuses() {
		DisableBonus(Shop.CollectionType.BOOST);
		DisableBonus(Shop.CollectionType.SHIELD);
	}
	
	private void DisableBonus(Shop.CollectionType _bonusType) {
		switch (_bonusType) {
			case Shop.CollectionType.BOOST:
				if (activeBoost) {
					activeBoost.SetActive(false);
				}
				break;
				
			case Shop.CollectionType.SHIELD:
				if (activeShield) {
					activeShield.SetActive(false);
				}
				break;
		}
	}
	
	private void Respawn() {
		// Keeps the progress already made and grants 3 s of invulnerability.
		Reset(heroPosition);
		SetInvulnerabilityForSeconds(3f);
	}
	
	private void Reset() {
		Reset(Vector2.zero);
	}
	
	private void Reset(Vector2 _heroPosition) {
		
		// isFailed is cleared first, so the SetAnimation calls below are not blocked by the death
		// lock.
		isFailed = false;
			
		jumpEnergy = 0;

		heroPosition = _heroPosition;
		hspeed = kStartAvatarSpeed;
		vspeed = 0;
		playerStatus = PlayerStatus.Idle;

		SetInvulnerability(false);
		SetSpeedScale(1f);
		
		// A factor of 1 or more would never slow the hero after a failure.
		kSpeedFriction = kSpeedFriction >= 1 ? 0.9f : kSpeedFriction;
		
		if (GetComponent<Rigidbody2D>()) {
			GetComponent<Rigidbody2D>().isKinematic = false;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().angularVelocity = 0 ;
		}

		_hearts = 1;
		try {
			OnHeartChange(_hearts);
		} catch {}
		
		DisableAllBonuses();
		
		SetAnimation(Hero.AnimationType.IDLE);
		
		transform.localPosition = startingPosition;
		transform.eulerAngles = Vector3.zero;
	}

	private void InitAnimDictionary() {
		animDictionary.Add(Hero.AnimationType.IDLE, "idle");
		animDictionary.Add(Hero.AnimationType.INVUL, "invul");
		animDictionary.Add(Hero.AnimationType.DEAD, "death");
		
		animDictionary.Add(Hero.AnimationType.BOOST_START, "boost_start");
		animDictionary.Add(Hero.AnimationType.BOOST_MAIN, "boost_main");
		animDictionary.Add(Hero.AnimationType.BOOST_END, "boost_end");
		
		animDictionary.Add(Hero.AnimationType.BOMB, "bomb");
		animDictionary.Add(Hero.AnimationType.BOMB_INVUL, "bomb_invul");
	}
	
	/// <summary>
	/// Only IDLE and INVUL loop. When a legacy Animation component exists, the follow-up clip is
	/// queued, for example BOOST_START then BOOST_MAIN. A failed hero keeps its death animation.
	/// </summary>
	private void SetAnimation(Hero.AnimationType _animationType) {
		if (isFailed && _animationType != Hero.AnimationType.DEAD) {
			return;
		}
		
		if (animDictionary == null) {
			InitAnimDictionary();
		}
		
		if (animation == null) {
			// Falls back to a SkeletonAnimation on this object or its children when none is
			// assigned.
			animation = GetComponent<SkeletonAnimation>() ?? GetComponentInChildren<SkeletonAnimation>();
		}
		if (animation != null && animDictionary != null) {
			animation.Reset();
			
			animation.loop = _animationType == Hero.AnimationType.IDLE || _animationType == Hero.AnimationType.INVUL ? true : false;
			if (animation.GetComponent<Animation>() != null) {
				animation.GetComponent<Animation>().wrapMode = _animationType == Hero.AnimationType.IDLE || _animationType == Hero.AnimationType.INVUL ? WrapMode.Loop : WrapMode.Once;
				
				switch (_animationType) {
					case Hero.AnimationType.BOMB:
						animation.GetComponent<Animation>().PlayQueued(animDictionary[Hero.AnimationType.IDLE]);
						break;
					case Hero.AnimationType.BOMB_INVUL:
						// The follow-up INVUL clip is queued only while invulnerability is still
						// active.
						if (invulnerable)
							animation.GetComponent<Animation>().PlayQueued(animDictionary[Hero.AnimationType.INVUL]);
						break;
					case Hero.AnimationType.BOOST_START:
						animation.GetComponent<Animation>().PlayQueued(animDictionary[Hero.AnimationType.BOOST_MAIN]);
						break;
					case Hero.AnimationType.BOOST_END:
						animation.GetComponent<Animation>().PlayQueued(animDictionary[Hero.AnimationType.IDLE]);
						break;
				}
			}
			
			if (animDictionary.ContainsKey(_animationType)) {
				animation.AnimationName = animDictionary[_animationType];
			}
		}
	}
	
	private void ControlInvulnerability() {
		if (invulnerable) {
			if (invulnerabilityTimer > 0) {
				invulnerabilityTimer -= Time.deltaTime;
			}
			// Once the timer reaches zero, invulnerability ends and IDLE plays. Because
			// SetInvulnerability(true) does not set the timer, calling it alone ends the state on
			// the next game frame.
			if (invulnerabilityTimer <= 0) {
				SetInvulnerability(false);
				SetAnimation(Hero.AnimationType.IDLE);
			}
		}
	}
	
	private void ControlSpeedScale() {
		if (speedScale > 1f) {
			if (speedScaleTimer > 0) {
				speedScaleTimer -= Time.deltaTime;
			}
			// When the boost timer runs out, speed returns to 1x, the boost indicator goes and the
			// boost-end animation plays.
			if (speedScaleTimer <= 0) {
				SetSpeedScale(1f);
				DisableBonus(Shop.CollectionType.BOOST);
				SetAnimation(Hero.AnimationType.BOOST_END);
			}
		}
	}
	
	protected void SetSpeedScaleForSeconds(float _speedScale, float _duration) {
		// A zero or negative duration leaves the speed and timer unchanged.
		if (_duration > 0) {
			SetSpeedScale(_speedScale);
			speedScaleTimer = _duration;
		}
	}
	
	protected void SetSpeedScale(float _speedScale) {
		// Non-positive scales fall back to 1. The event flag uses the raw argument, so 5 reports
		// true and 1 reports false.
		speedScale = _speedScale > 0 ? _speedScale : 1;

		try {
			OnActivateBonus(Shop.CollectionType.BOOST, _speedScale > 1f);
		} catch {}
	}
	
	protected bool IsBoostActive() {
		return speedScale > 1;
	}
	
	public void SetInvulnerabilityForSeconds(float _value) {
		if (_value > 0) {
			SetInvulnerability(true);
			invulnerabilityTimer = _value;
		} 
	}
	
	public void SetInvulnerability(bool _value) {
		
		if (invulnerabilityAnim) {
			invulnerabilityAnim.enabled = _value;
			// Turning invulnerability off stops the tween, resets its value and clears the timer.
			if (!_value) {
				invulnerabilityAnim.value = 255f;
				invulnerabilityTimer = 0;
			}
		}
		
		invulnerable = _value;
		// Every change replaces the current animation with INVUL or IDLE.
		SetAnimation(invulnerable ? Hero.AnimationType.INVUL : Hero.AnimationType.IDLE);
	}
	
	/// <summary>
	/// The tags are tested independently, except that Heart and Obstacle form an else-if pair. A
	/// Bomb contact only reports the pickup, and a bomb spawns only when ActivateBonus receives
	/// BOMB.
	/// </summary>
	public void OnTriggerEnter2D(Collider2D other) {
		if (isFailed) {
			return;
		}
		
		Debug.Log("Contact with " + other.tag);
		
		if (other.CompareTag("Coin")) {
			Destroy(other.gameObject);
			
			AudioManager.PlaySound("Coin");

			try {
				OnGetCollection(Shop.CollectionType.COIN);
			} catch {}
		}

		if (other.CompareTag("Boost")) {
			Destroy(other.gameObject);
			
			AudioManager.PlaySound("Boost");
			
			try {
				OnGetCollection(Shop.CollectionType.BOOST);
			} catch {}
			
			ActivateBonus(Shop.CollectionType.BOOST);
		}

		if (other.CompareTag("Shield")) {
			Destroy(other.gameObject);
			
			AudioManager.PlaySound(candyAudioClip);
			
			try {
				OnGetCollection(Shop.CollectionType.SHIELD);
			} catch {}
			ActivateBonus(Shop.CollectionType.SHIELD);
		}
		
		if (other.CompareTag("Bomb")) {
			Destroy(other.gameObject);
			
			AudioManager.PlaySound(candyAudioClip);
			
			try {
				OnGetCollection(Shop.CollectionType.BOMB);
			} catch {}
		}
		
		if (other.CompareTag("Heart")) {
			Destroy(other.gameObject);
			
			AudioManager.PlaySound(candyAudioClip);
			
			try {
				OnGetCollection(Shop.CollectionType.HEART);
			} catch {}
		} else if (other.CompareTag("Obstacle")) {
			// Obstacles are ignored while invulnerable, which includes the time after a hit, a
			// boost, a shield and a respawn.
			if (invulnerable) {
				return;
			}
			
			LoseHeart();
		}
	}
	
	private void LoseHeart() {
		
		// Each hit costs one heart and grants invulnerabilityDuration seconds. With one heart, the
		// count drops to 0 and Fail runs in the same call.
		if (_hearts > 0) {
			_hearts--;
			try {
				OnHeartChange(_hearts);
			} catch {}
			
			SetInvulnerabilityForSeconds(invulnerabilityDuration);
		}
		
		if (_hearts <= 0) {
			Fail();
		}
	}
	
	private void Fail() {
		// Set before the event so the death animation locks out any animation requested
		// afterwards.
		isFailed = true;
		
		AudioManager.PlaySound("Dead");
		
		try {
			OnFail();
		} catch {}
		
		SetAnimation(Hero.AnimationType.DEAD);
	}

	public float GetSpeed() {
		return hspeed;
	}
	
	public Vector3 GetLocalPosition() {
		return transform.localPosition; 
	}

	private void SetLocalPosition(Vector2 _pos) {
		transform.localPosition = _pos;
	}
	
	public Vector3 GetLocalScale() {
		return transform.localScale; 
	}
	
	public float GetMultiScale() {
		// Ratio of the current speed to the start speed. For example, 800 / 500 gives 1.6.
		return hspeed / kStartAvatarSpeed;
	}
}
