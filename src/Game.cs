/*
 * Runs the screen flow for one scene by keeping menu windows keyed by action, a stack of shown
 * actions and a log of every state set. Awake keeps a single instance and subscribes to hero
 * failure, then Start registers the windows, hides them all and shows home. Show replaces the
 * visible window, ShowPlus layers one on top, and both push the action, while Hide pops an action
 * only when it is on top. Setting gameState appends to the log and raises OnChangeGameState, and
 * the public Show, Hide and Do methods check the top of the stack or log before acting.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single screen controller: windows are keyed by action, actionList stacks shown actions and
/// stateList records every state set.
/// </summary>
public class Game : MonoBehaviour {

	/// <summary>
	/// Numbers differ from ActionType for matching names (Shop is 5, SHOP is 8), so the two enums
	/// cannot be cast into each other.
	/// </summary>
	[System.Serializable]
	public enum GameState {

		Home = 0, Game = 1, Finish = 2, Options = 3, Pause = 4, Shop = 5, ShopInApp = 6,
		Share = 7, RespawnWindow = 8, LeaveGame = 9, Missions = 10, Rate = 11, PreFinish = 12,
		Nothing = 13
	};
	
	[System.Serializable]
	public enum ActionType {
		HOME = 0, GAME = 1, FINISH = 2, OPTIONS = 3, PAUSE = 4, UNPAUSE = 5,
		LEAVEGAME = 6, EXIT = 7, SHOP = 8, MISSIONS = 9, SHARE = 10, RATE = 11,
		RESPAWN = 12, SHOP_InApp = 13, AMOUNT = 14
		
	};

    public delegate void GameHandler();
    public static event GameHandler OnReset;
    public static event GameHandler OnRespawn;

    public GameObject homeMenu;
    public GameObject playMenu;
    public GameObject finishMenu;
    public GameObject optionsMenu;
    public GameObject realyExitWindow;
    public GameObject missionsMenu;
    public GameObject shopMenu;
    public GameObject shopInAppMenu;
    public GameObject loading;

    /// <summary>
    /// Filled once in Start; actions with no entry (such as RATE, SHARE, RESPAWN, PAUSE) still go
    /// on actionList but toggle no window.
    /// </summary>
    public Dictionary<ActionType, GameObject> windows = new Dictionary<ActionType, GameObject>();
    /// <summary>
    /// Stack of shown actions; Show and ShowPlus push, and Hide pops only the top entry.
    /// </summary>
    private List<ActionType> actionList = new List<ActionType>();
    private List<GameState> stateList = new List<GameState>();
    private GameState kGameState = GameState.Nothing;

    public delegate void ChangeGameState(GameState state);
    public static event ChangeGameState OnChangeGameState;

    static public Game instance = null;
    
    
    void  Start ()
    {
        AddWindowsToDictionary();

        Input.multiTouchEnabled = true;
        Input.simulateMouseWithTouches = true;

        HideAll();
        ShowHome();
        
    }

    /// <summary>
    /// A second copy destroys its GameObject and returns before subscribing, so only the kept
    /// instance receives Hero.OnFail.
    /// </summary>
    void Awake()
    {
        
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        Hero.OnFail += HeroFail;
    }

    void OnDestroy()
    {
        Hero.OnFail -= HeroFail;
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this must run only once.
    /// </summary>
    void AddWindowsToDictionary()
    {
        windows.Add(ActionType.HOME, homeMenu);
        windows.Add(ActionType.GAME, playMenu);
        windows.Add(ActionType.FINISH, finishMenu);
        windows.Add(ActionType.OPTIONS, optionsMenu);
        windows.Add(ActionType.LEAVEGAME, realyExitWindow);
        windows.Add(ActionType.MISSIONS, missionsMenu);
        windows.Add(ActionType.SHOP, shopMenu);
        windows.Add(ActionType.SHOP_InApp, shopInAppMenu);
    }

    /// <summary>
    /// The reset check reads the log before gameState is set to Home, so it sees the previous state
    /// and resets only when leaving Game, Pause or Finish.
    /// </summary>
    public void ShowHome()
    {
        if (loading)
            loading.SetActive(false);

        Show(ActionType.HOME);

        if (IsLastState(GameState.Game) || IsLastState(GameState.Pause)|| IsLastState(GameState.Finish))
        {
            // Invoking an event with no subscribers throws NullReferenceException; the empty catch
            // swallows that and any handler exception so the state change still happens.
            try
            {
                OnReset();
            }
            catch
            {
            }
        }
        
        gameState = GameState.Home;
    }

    /// <summary>
    /// Show hides every other registered window, including home, and OnReset is raised on every
    /// start of play.
    /// </summary>
    public void ShowGame()
    {
        Show(ActionType.GAME);
        gameState = GameState.Game;
        
        try
        {
            OnReset();
        }
        catch
        {
        }
    }

    public void ShowMissions()
    {
        ShowPlus(ActionType.MISSIONS);
        gameState = GameState.Missions;
    }

    public void ShowOptions()
    {
        ShowPlus(ActionType.OPTIONS);
        gameState = GameState.Options;
    }

    public void ShowFinish()
    {
        ShowPlus(ActionType.FINISH);
        gameState = GameState.Finish;
    }

    public void ShowRate()
    {
        ShowPlus(ActionType.RATE);
        gameState = GameState.Rate;
    }

    public void ShowShare()
    {
        ShowPlus(ActionType.SHARE);
        gameState = GameState.Share;
    }

    public void ShowShop()
    {
        ShowPlus(ActionType.SHOP);
        gameState = GameState.Shop;
    }
    public void ShowShopInApp()
    {
        ShowPlus(ActionType.SHOP_InApp);
        gameState = GameState.ShopInApp;
    }

    /// <summary>
    /// Opens only when HOME is the top action, so it cannot stack over another open window.
    /// </summary>
    public void ShowLeaveGame()
    {
        if (IsLastAction(ActionType.HOME))
        {
            ShowPlus(ActionType.LEAVEGAME);
            gameState = GameState.LeaveGame;
        }
    }

    /// <summary>
    /// RESPAWN has no window, so Show leaves the current windows as they are and only pushes the
    /// action.
    /// </summary>
    public void DoRespawn()
    {
        Show(ActionType.RESPAWN);
        gameState = GameState.RespawnWindow;
        // When Shop.Respawn returns true, coroutines on this behaviour stop, OnRespawn is raised
        // and play resumes; otherwise the state stays RespawnWindow.
        if (Shop.Respawn())
        {
            StopAllCoroutines();
            try
            {
                OnRespawn();
            }
            catch
            {
            }
            gameState = GameState.Game;
        }
    }

    public void DoPause()
    {
        if (IsLastState(GameState.Game))
        {
            // IsLastState checks stateList, but gameState can already be Finish or PreFinish
            // after a fail, so this blocks pausing then.
            if (gameState == GameState.Finish || gameState == GameState.PreFinish)
                return;

            AudioManager.PlayButtonSound();
            Pause.Set(true);
            gameState = GameState.Pause;
        }
    }
    /// <summary>
    /// Only acts when Pause is the last logged state; setting Game afterwards lets DoPause work
    /// again.
    /// </summary>
    public void DoUnPause()
    {
        if (IsLastState(GameState.Pause))
        {
            AudioManager.PlayButtonSound();
            Pause.Set(false);
            gameState = GameState.Game;
        }
    }
    
    
    public void DoQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Acts only if FINISH is the top action; ShowHome then raises OnReset because the last logged
    /// state is still Finish.
    /// </summary>
    public void HideFinish()
    {
        if (Hide(ActionType.FINISH))
        {
            ShowHome();

            RemoveLastState(GameState.Finish);
        }
    }

    public void HideOptions()
    {
        if(IsLastAction(ActionType.OPTIONS)){
            Hide(ActionType.OPTIONS);
            RemoveLastState(GameState.Options);
        }
    }
    public void HideMissions()
    {
        if (IsLastAction(ActionType.MISSIONS))
        {
            Hide(ActionType.MISSIONS);
            RemoveLastState(GameState.Missions);
        }
    }
    public void HideShop()
    {
        if (IsLastAction(ActionType.SHOP))
        {
            Hide(ActionType.SHOP);
            RemoveLastState(GameState.Shop);
        }
    }
    public void HideShopInApp()
    {
        if (IsLastAction(ActionType.SHOP_InApp))
        {
            Hide(ActionType.SHOP_InApp);
            RemoveLastState(GameState.ShopInApp);
        }
    }

    public void HideShare()
    {
        if (IsLastAction(ActionType.SHARE))
        {
            Hide(ActionType.SHARE);
            RemoveLastState(GameState.Share);
        }
    }

    public void HideRate()
    {
        if (IsLastAction(ActionType.RATE))
        {
            Hide(ActionType.RATE);
            RemoveLastState(GameState.Rate);
        }
    }
    public void HideLeaveGame()
    {
        if (IsLastAction(ActionType.LEAVEGAME))
        {
            Hide(ActionType.LEAVEGAME);
            RemoveLastState(GameState.LeaveGame);
        }
    }
    
    


    /// <summary>
    /// Nothing is only the value before the first assignment; while Home is the last logged state,
    /// a tap or click outside the UI starts play.
    /// </summary>
    void Update()
    {
        if (gameState == GameState.Nothing)
            return;
        
        if (IsLastState(GameState.Home) && AnyInput())
        {
            ShowGame();
        }
    }

    /// <summary>
    /// Only the first touch in the Began phase is checked; it counts when UICamera's last hit has
    /// no collider, meaning no UI element was hit.
    /// </summary>
    bool AnyInput()
    {
        if(Input.touchCount >= 1){
            foreach(Touch touch in Input.touches){
                if(touch.phase == TouchPhase.Began){
					return UICamera.lastHit.collider == null;
                }
            }
        }
        // Also catches touches, since Start turns on simulateMouseWithTouches.
        if(Input.GetMouseButtonDown(0)){
			return UICamera.lastHit.collider == null;
        }
        return false;
    }

    /// <summary>
    /// With no respawn possible, ShowFinish is called by name after 2 seconds; otherwise the state
    /// stays PreFinish.
    /// </summary>
    void HeroFail()
    {
        gameState = GameState.PreFinish;

        if(!Shop.CanRespawn()) 
            Invoke("ShowFinish", 2.0f);
    }


    public bool IsState(GameState _state)
    {

        return gameState == _state;
    }

    public GameState GetState()
    {
        return gameState;
    }
    

    /// <summary>
    /// Compares the last position of the action with the top index; for [HOME, OPTIONS], OPTIONS
    /// gives 1 == 1 (true) and HOME gives 0 == 1 (false).
    /// </summary>
    bool IsLastAction(ActionType _actionType)
    { return (actionList.LastIndexOf(_actionType) == actionList.Count - 1);  }

    /// <summary>
    /// The Count check makes an empty log return false; for [Home, Game, Pause], Pause is true and
    /// Game is false.
    /// </summary>
    bool IsLastState(GameState _gameState)
    {  return (stateList.Count > 0 && stateList.LastIndexOf(_gameState) == stateList.Count - 1);  }

    

    /// <summary>
    /// Pops only when the given state is the newest entry, so a mismatched call leaves the log
    /// unchanged.
    /// </summary>
    void RemoveLastState(GameState _gameState)
    {
        if(IsLastState(_gameState))
            stateList.RemoveAt(stateList.Count - 1);
    }


    void Show(ActionType _actionType)
    {
        actionList.Add(_actionType);
        Show(GetWindow(_actionType));
    }

    /// <summary>
    /// A null window skips HideAllExcept as well, so missing windows never hide the ones already
    /// shown.
    /// </summary>
    void Show(GameObject _window, bool _playButtonSound)
    {
        if (_window)
        {
            HideAllExcept(_window);
            ShowPlus(_window, _playButtonSound);
        }
    }

    void Show(GameObject _window)
    {
        Show(_window, true);
    }

    void ShowPlus(ActionType _actionType)
    { ShowPlus(_actionType, true); }
    /// <summary>
    /// Pushes the action even when no window is registered for it.
    /// </summary>
    void ShowPlus(ActionType _actionType, bool _playButtonSound)
    {
        actionList.Add(_actionType);
        ShowPlus(GetWindow(_actionType), _playButtonSound);
    }

    void ShowPlus(GameObject _window, bool _playButtonSound)
    {
        if (_window != null)
        {
            if(_playButtonSound)
                AudioManager.PlayButtonSound();

            _window.SetActive(true);
        }
    }

    /// <summary>
    /// Indexing by key gives the same object as win.Value.
    /// </summary>
    void HideAll(){
        foreach(KeyValuePair<ActionType, GameObject> win in windows)
            Hide(windows[win.Key]);
    }

    void HideAllExcept(GameObject _window)
    {
        foreach (KeyValuePair<ActionType, GameObject> win in windows)
            if (windows[win.Key] != _window)
                Hide(windows[win.Key]);
    }

    /// <summary>
    /// Returns whether the action was on top and was popped; a lower entry is left in place and its
    /// window stays shown.
    /// </summary>
    bool Hide(ActionType _actionType)
    {
        if (IsLastAction(_actionType))
        {
            Hide(GetWindow(_actionType));
            actionList.RemoveAt(actionList.Count - 1);
            return true;
        }

        return false;
    }

    void Hide(GameObject _window)
    {
        if (_window != null)
            _window.SetActive(false);
    }

    /// <summary>
    /// Returns null for actions without a registered window, which the Show and Hide overloads
    /// skip.
    /// </summary>
    GameObject GetWindow(ActionType _type)
    {
        return (windows.ContainsKey(_type) ? windows[_type] : null);
    }
    

    /// <summary>
    /// Assigning the same value again still appends a duplicate entry and raises the event.
    /// </summary>
    public GameState gameState
    {
        set
        {
            kGameState = value;
            // Every assignment appends, so stateList grows and only RemoveLastState trims it.
            stateList.Add(kGameState);
            try
            {
                OnChangeGameState(kGameState);
            }
            catch
            {
            }

        }
        get
        {
            return kGameState;
        }
    }


}
