using System;
using UnityEngine;

/// <summary>
/// Holds the persistent stock of coins and items, spends and grants them, and saves after every
/// change.
/// </summary>
public class Shop : MonoBehaviour 
{
    public enum CollectionType  // information type
    {
        COIN, // money, to buy boosts
        BOOST, // boost power
        SHIELD, // shield power
        BOMB, // kill arounded enemies
        HEART, // respawn
        [HideInInspector] AMOUNT,
        [HideInInspector] RANDOM,
        [HideInInspector] NULL,
        CURR_COINS // coins amount at current game
    };
    public delegate void ChangeHandler(CollectionType collectionType, int value); // information change event and type
    public static event ChangeHandler OnChange; // change information event
    
    public int kCoins; // coins amount at start
    public int kBoosts = 3; // boosts amount at start
    public int kShields = 3; // shields amount at start
    public int kMaxBoosts = 6; // max allowed boosts amount
    public int kMaxShields = 6; // max allowed shields amount
    public int kBombs = 3; // bombs amount at  start
    public int kHearts = 3; // hearts (respawns) amount at start

    public bool clearSave = false; // TRUE for reset to default values

    private static int _coins; // money, to buy boosts
    private static int _currCoins; // coins amount at current game
    private static int _boosts; // boosts amount
    private static int _shields; // shields amount
    private static int _maxBoosts; // max boosts amount that hero can have
    private static int _maxShields; // max shields amount that hero can have
    private static int _bombs; // bomba amount
    private static int _hearts; // hearts (respalwn) amount

    /// <summary>
    /// Unused.
    /// </summary>
    private static Game.GameHandler gi;

    public static Shop instance = null; // single game instance  

    // public getters
    public static int coins { get { return _coins; } }
    public static int currCoins { get { return _currCoins; } }
    public static int boosts { get { return _boosts; } }
    public static int shields { get { return _shields; } }
    public static int maxBoosts { get { return _maxBoosts; } }
    public static int maxShields { get { return _maxShields; } }
    public static int bombs { get { return _bombs; } }
    public static int hearts { get { return _hearts; } }

    // Create single instance and subscribe to events
    private void Awake()
    {
        // create instance
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        // subscribe
        Hero.OnGetCollection += IncreaseCollectionByOne;
        BonusManager.OnActivate += ActivateBonus;
        BillingManager.OnPurchased += OnPurchased;
        // Every change event also saves, so each increase or spend writes all counters to
        // PlayerPrefs.
        OnChange += Save;

        // reset
        Game.OnReset += () =>
        {
            // Run coins reset on every game reset, while the total coin stock persists.
            _currCoins = 0;
            SendChange(CollectionType.CURR_COINS, _currCoins);
        };
    }

    // Unsubscribe, so that the next shop instance does not count twice
    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        Hero.OnGetCollection -= IncreaseCollectionByOne;
        BonusManager.OnActivate -= ActivateBonus;
        BillingManager.OnPurchased -= OnPurchased;
        OnChange -= Save;
    }

	// Use this for initialization
	void Start () 
    {
        // set default values
        _coins = kCoins;
        // Inspector defaults are applied first so that Load only overrides keys that already exist
        // in storage.
        _boosts = kBoosts;
        _shields = kShields;
        _maxBoosts = kMaxBoosts;
        _maxShields = kMaxShields;
        _bombs = kBombs;
        _hearts = kHearts;

        if (clearSave)
        {
            // Wipes every PlayerPrefs key, including the option settings, not only the shop
            // counters.
            PlayerPrefs.DeleteAll();
        }

        // and load
        Load();

        // and show values
        Reset();
	}

    private void OnPurchased(GooglePurchaseTemplate purchase)
    {
        if (purchase.SKU.Equals(BillingManager.COIN_PACK_1)) {
            // Unrecognised SKUs grant nothing.
            IncreaseCollection(CollectionType.COIN,(int)CostManager.GetBillingCount(BillingManager.BillingType.COIN_PACK_1));
        }
        else if (purchase.SKU.Equals(BillingManager.COIN_PACK_2)) {
            IncreaseCollection(CollectionType.COIN,(int)CostManager.GetBillingCount(BillingManager.BillingType.COIN_PACK_2));
        }
        else if (purchase.SKU.Equals(BillingManager.COIN_PACK_3)) {
            IncreaseCollection(CollectionType.COIN,(int)CostManager.GetBillingCount(BillingManager.BillingType.COIN_PACK_3));
        }
    }

    // Send a change to every listener; one that fails is logged and neither stops the others nor
    // undoes the change
    private static void SendChange(CollectionType collectionType, int value)
    {
        foreach (ChangeHandler handler in OnChange.GetInvocationList())
        {
            try
            {
                handler(collectionType, value);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // Reset state
    private void Reset()
    {
        // send events for UI
        try
        {
            SendChange(CollectionType.COIN, coins);
            SendChange(CollectionType.CURR_COINS, currCoins);
            SendChange(CollectionType.BOOST, boosts);
            SendChange(CollectionType.SHIELD, shields);
            SendChange(CollectionType.BOMB, bombs);
            SendChange(CollectionType.HEART, hearts);
        }
        catch { }
    }

    // Buy heart
    public void BuyHeart()
    {
        BuyCollection(CollectionType.HEART);
    }

    // Buy bomb
    public void BuyBomb()
    {
        BuyCollection(CollectionType.BOMB);
    }
    
    // Buy shield power
    public void BuyShieldDuration()
    {
        BuyCollection(CollectionType.SHIELD);
    }

    // Buy boost power
    public void BuyBoostDuration()
    {
        BuyCollection(CollectionType.BOOST);
    }

    // Load counters
    private static void Load()
    {
        // Max boosts and shields and the run coins are never stored, so they always come from the
        // inspector or start at zero.
        if (PlayerPrefs.HasKey("coins"))
        {
            _coins = PlayerPrefs.GetInt("coins");
        }

        if (PlayerPrefs.HasKey("boosts"))
        {
            _boosts = PlayerPrefs.GetInt("boosts");
        }

        if (PlayerPrefs.HasKey("shields"))
        {
            _shields = PlayerPrefs.GetInt("shields");
        }

        if (PlayerPrefs.HasKey("bombs"))
        {
            _bombs = PlayerPrefs.GetInt("bombs");
        }
        if (PlayerPrefs.HasKey("hearts"))
        {
            _hearts = PlayerPrefs.GetInt("hearts");
        }
    }

    // Save counters
    private static void Save(CollectionType collectionType, int value)
    {
        Save();
    }
    private static void Save()
    {
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.SetInt("boosts", boosts);
        PlayerPrefs.SetInt("shields", shields);
        PlayerPrefs.SetInt("bombs", bombs);
        PlayerPrefs.SetInt("hearts", hearts);

        PlayerPrefs.Save();
    }

    // Not enough coins for buying
    private static void NotEnoughCoins()
    {
    }

    // Activate special trigger
    public static void ActivateBonus(CollectionType bonusType)
    {
        switch (bonusType) 
        {
            case CollectionType.BOMB:
            SpendCollection(CollectionType.BOMB, 1);
            break;

            case CollectionType.HEART:
            SpendCollection(CollectionType.HEART, 1);
            break;
        }
    }


    // Buy collection item. Available for boosts and shields bying
    public static void BuyCollection(CollectionType collectionType)
    {
        // Boosts and shields stop being buyable at their maximum; all other types are always
        // allowed.
        if (!IsBuyCollectionEnabled(collectionType)) // if buy collection is not enabled
        {
            return;
        }

        int cost = CostManager.GetCollectionBuyCost(collectionType);
        // A cost exactly equal to the stock is allowed and leaves zero coins.
        if (coins >= cost) // if enough money
        {
            if (SpendCollection(CollectionType.COIN, cost)) // spend money
            {
                // The grant can push boosts or shields past the maximum when the pack count is
                // larger than one.
                IncreaseCollection(collectionType, CostManager.GetCollectionBuyCount(collectionType)); // and buy item
            }
        }
        else
        {
            NotEnoughCoins(); // not enough money
        }
    }

    // Get collection item by its type
    public static int GetCollectionValue(CollectionType collectionType)
    {
        // Unknown or hidden types such as AMOUNT, RANDOM and NULL read as 0.
        switch (collectionType)
        {
            case CollectionType.COIN:
            return coins;

            case CollectionType.CURR_COINS:
            return currCoins;

            case CollectionType.BOOST:
            return boosts;

            case CollectionType.SHIELD:
            return shields;

            case CollectionType.BOMB:
            return bombs;

            case CollectionType.HEART:
            return hearts;
        }

        return 0;
    }

    // Method for external increasing collection (like CoinScript)
    private static void IncreaseCollectionByOne(CollectionType collectionType)
    {
        try 
        {
            switch (collectionType) 
            {
                case CollectionType.COIN:
                // A picked-up coin counts toward both the run total and the saved total; boosts
                // and shields are ignored here.
                SendChange(CollectionType.CURR_COINS, ++_currCoins);
                SendChange(collectionType, ++_coins);
                break;

                case CollectionType.BOMB:
                SendChange(collectionType, ++_bombs);
                break;

                case CollectionType.HEART:
                SendChange(collectionType, ++_hearts);
                break;
            }
        }
        catch {}
    }

    // Increase collection item by its type
    public static void IncreaseCollection(CollectionType collectionType, int value)
    {
        try
        {
            switch (collectionType)
            {
                case CollectionType.COIN:
                _coins += value;
                SendChange(collectionType, _coins);
                break;

                case CollectionType.BOOST:
                _boosts += value;
                SendChange(collectionType, _boosts);
                break;

                case CollectionType.SHIELD:
                _shields += value;
                SendChange(collectionType, _shields);
                break;

                case CollectionType.BOMB:
                _bombs += value;
                SendChange(collectionType, _bombs);
                break;

                case CollectionType.HEART:
                _hearts += value;
                SendChange(collectionType, _hearts);
                break;
            }
        }
        catch {}
    }

    // Check whether given collection type is can be increased in sense of maximum boosts or shields amount
    public static bool IsBuyCollectionEnabled(CollectionType collectionType)
    {
        switch (collectionType)
        {
            case CollectionType.BOOST:
            return boosts < maxBoosts;

            case CollectionType.SHIELD:
            return shields < maxShields;
        }

        return true;
    }

    // Spend collection item by its type (is you have enough of collection items)
    public static bool SpendCollection(CollectionType collectionType, int value)
    {
        try
        {
            switch (collectionType)
            {
                case CollectionType.COIN:
                if (_coins >= value)
                {
                    _coins -= value;
                    SendChange(collectionType, _coins);
                    return true;
                }
                break;

                case CollectionType.BOMB:
                if (_bombs >= value)
                {
                    _bombs -= value;
                    SendChange(collectionType, _bombs);
                    return true;
                }
                break;

                case CollectionType.HEART:
                if (_hearts >= value)
                {
                    _hearts -= value;
                    SendChange(collectionType, _hearts);
                    return true;
                }
                break;
            }
        }
        catch {}
        return false;
    } 

    // Check if possible to respawn
    public static bool CanRespawn()
    {
        // Checks only; Respawn is what actually spends the heart.
        return hearts > 0;
    }

    // Respawn
    public static bool Respawn()
    {
        return SpendCollection(CollectionType.HEART, 1);
    }
    
}
