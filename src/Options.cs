/*
 * Holds the music, sound, push notification and ads settings on one instance and exposes them
 * through static properties that forward to it, so the instance must have run Awake before any of
 * them is used. Each Set method stores the value and raises its change event. Except for ads, it
 * also writes the value to PlayerPrefs at once. Stored flags are loaded in Awake, and buying or
 * consuming the remove-ads product switches ads off or on.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
    #region Events
    public delegate void BoolChangedHandler(bool value);
    public static event BoolChangedHandler OnMusicChange;
    public static event BoolChangedHandler OnSoundsChange;
    public static event BoolChangedHandler OnPushNotificationsChange;
    public static event BoolChangedHandler OnSetAdsEnabled;
    #endregion

    public static Options instance;

    #region Variables
    [Range(0f, 1f)]
    public float kMusicVolume = 1f;
    [Range(0f, 1f)]
    public float kMusicVolumeOnPause = .3f;
    [Range(0f, 1f)]
    public float kSoundsVolume = 1f;

    public bool kMusicEnabled = true; // music is enabled or disabled
    public bool kSoundsEnabled = true; // sounds are enabled or disabled
    public bool kPushNotificationsEnabled = true; // push notifications are enabled or disabled
    public bool kAdsEnabled = true; // ads are enabled or disabled
    #endregion
    void Awake()
    {
        // The instance is assigned before loading, so a listener that reads the static properties
        // while the load raises change events finds it set.
        instance = this;
        LoadPrefs();

        BillingManager.OnPurchased += OnPurchased;
        BillingManager.OnConsumed += OnConsumed;
    }

    void OnDestroy()
    {
        BillingManager.OnPurchased -= OnPurchased;
        BillingManager.OnConsumed -= OnConsumed;
    }

    private void LoadPrefs()
    {
        if (PlayerPrefs.HasKey("musicVolume"))
        {
            kMusicVolume = PlayerPrefs.GetFloat("musicVolume");
        }
        if (PlayerPrefs.HasKey("soundVolume"))
        {
            kSoundsVolume = PlayerPrefs.GetFloat("soundVolume");
        }
        if (PlayerPrefs.HasKey("kPushNotificationsEnabled"))
        {
            // Flags are stored as the strings from bool.ToString, "True" or "False", which
            // bool.Parse reads back. Loading goes through the setters, so each loaded flag also
            // raises its event and is saved again.
            SetPushNotificationsEnabled(bool.Parse(PlayerPrefs.GetString("kPushNotificationsEnabled")));
        }
        if (PlayerPrefs.HasKey("kMusicEnabled"))
        {
            SetMusicEnabled(bool.Parse(PlayerPrefs.GetString("kMusicEnabled")));
        }
        if (PlayerPrefs.HasKey("kSoundsEnabled"))
        {
            SetSoundsEnabled(bool.Parse(PlayerPrefs.GetString("kSoundsEnabled")));
        }
    }

    private void OnPurchased(GooglePurchaseTemplate purchase)
    {
        if (purchase.SKU.Equals(BillingManager.REMOVE_ADS))
        {
            // Goes through the property, so OnSetAdsEnabled is raised; the ads flag is never
            // written to PlayerPrefs here.
            adsEnabled = false;
        }
    }

    private void OnConsumed(GooglePurchaseTemplate purchase)
    {
        if (purchase.SKU == BillingManager.REMOVE_ADS)
        {
            adsEnabled = true;
        }
    }

    public void SetAdsEnabled(bool _value)
    {
        kAdsEnabled = _value;
        try
        {
            // Raising an event with no listeners throws, and the empty catch swallows that as well
            // as any exception from a listener, so the stored value is kept either way.
            OnSetAdsEnabled(kAdsEnabled);
        }
        catch { }
    }

    // change music state
    public void ChangeMusicState()
    {
        // Reads the state through the static property, so it flips the value held by the instance.
        SetMusicEnabled(!musicEnabled);
    }

    // set music state
    public void SetMusicEnabled(bool _value)
    {
        kMusicEnabled = _value;
        try
        {
            OnMusicChange(kMusicEnabled);
        }
        catch { }
        PlayerPrefs.SetString("kMusicEnabled", kMusicEnabled.ToString());
        PlayerPrefs.Save();
    }

    // change sounds state
    public void ChangeSoundsState()
    {
        SetSoundsEnabled(!soundEnabled);
    }

    // set sounds state
    public void SetSoundsEnabled(bool _value)
    {
        kSoundsEnabled = _value;
        try
        {
            OnSoundsChange(kSoundsEnabled);
        }
        catch { }
        PlayerPrefs.SetString("kSoundsEnabled", kSoundsEnabled.ToString());
        PlayerPrefs.Save();
    }

    // change push notifications state
    public void ChangePushNotificationsState()
    {
        SetPushNotificationsEnabled(!pushNotificationsEnabled);
    }

    // set push notifications state
    public void SetPushNotificationsEnabled(bool _value)
    {
        kPushNotificationsEnabled = _value;
        try
        {
            OnPushNotificationsChange(kPushNotificationsEnabled);
        }
        catch { }
        PlayerPrefs.SetString("kPushNotificationsEnabled", kPushNotificationsEnabled.ToString());
        PlayerPrefs.Save();
    }

    public static bool musicEnabled
    {
        get {
            return instance.kMusicEnabled;
        }
        set {
            // Setting the property calls the instance setter, so the change event and the save
            // happen just as with SetMusicEnabled.
            instance.SetMusicEnabled(value);
        }
    }

    public static bool soundEnabled
    {
        get {
            return instance.kSoundsEnabled;
        }
        set {
            instance.SetSoundsEnabled(value);
        }
    }

    public static bool pushNotificationsEnabled
    {
        get {
            return instance.kPushNotificationsEnabled;
        }
        set {
            instance.SetPushNotificationsEnabled(value);
        }
    }

    public static float musicVolume {
        get {
            return instance.kMusicVolume;
        }
        set {
            instance.kMusicVolume = value;
            // Volume also drives the enabled flag: 0 disables music and any value above 0, such as
            // 0.5, enables it; the volume is saved after the flag.
            instance.SetMusicEnabled(value>0);
            PlayerPrefs.SetFloat("musicVolume", value);
            PlayerPrefs.Save();
        }
    }

    public static float musicVolumeOnPause {
        get {
            return instance.kMusicVolumeOnPause;
        }
        set {
            // Unlike the other volumes, this one is only kept in memory and is not saved.
            instance.kMusicVolumeOnPause = value;
        }
    }

    public static float soundVolume {
        get {
            return instance.kSoundsVolume;
        }
        set {
            instance.kSoundsVolume = value;
            instance.SetSoundsEnabled(value>0);
            PlayerPrefs.SetFloat("soundVolume", value);
            PlayerPrefs.Save();
        }
    }

    public static bool adsEnabled
    {
        get {
            return instance.kAdsEnabled;
        }
        set {
            instance.SetAdsEnabled(value);
        }
    }
}
