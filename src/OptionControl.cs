/*
 * Toggles the music, sound or push notification option chosen by infoType when clicked, and shows
 * spriteOn or spriteOff to match the current value. The sprites follow both its own clicks and
 * changes that Options raises for the same setting.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour 
{
    public enum InfoType
    {
        MUSIC,
        SOUND,
        PUSH
    }

    public InfoType infoType;

    public UISprite spriteOn, spriteOff;

	void Awake () 
    {
        // Only the event matching infoType is joined, and infoType is read just here, so changing
        // it later leaves the control listening to the old setting.
        switch (infoType)
        {
            case InfoType.MUSIC:
                Options.OnMusicChange += SetState;
                break;
            case InfoType.SOUND:
                Options.OnSoundsChange += SetState;
                break;
            case InfoType.PUSH:
                Options.OnPushNotificationsChange += SetState;
                break;
        }
	}

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so all three are removed without
        // checking infoType.
        Options.OnMusicChange -= SetState;
        Options.OnSoundsChange -= SetState;
        Options.OnPushNotificationsChange -= SetState;
    }

    void OnClick()
    {
        switch (infoType)
        {
            case InfoType.MUSIC:
                Options.musicEnabled = !Options.musicEnabled;
                break;
            case InfoType.SOUND:
                Options.soundEnabled = !Options.soundEnabled;
                break;
            case InfoType.PUSH:
                Options.pushNotificationsEnabled = !Options.pushNotificationsEnabled;
                break;
        }
        UpdateState();
    }

    void OnEnable()
    {
        UpdateState();
    }

    void UpdateState()
    {
        switch (infoType)
        {
            case InfoType.MUSIC:
                SetState(Options.musicEnabled);
                break;
            case InfoType.SOUND:
                SetState(Options.soundEnabled);
                break;
            case InfoType.PUSH:
                SetState(Options.pushNotificationsEnabled);
                break;
        }
    }

    void SetState(bool value)
    {
        if (spriteOn && spriteOff)
        {
            spriteOn.gameObject.SetActive(value);
            spriteOff.gameObject.SetActive(!value);
        }
    }
}
