using UnityEngine;

/// <summary>
/// Shows one shop counter in a label and hides, shows or disables it by its mode and the hero's
/// state.
/// </summary>
public class CollectionDisplayer : MonoBehaviour
{
    public enum ShowAndHideType
    {
        AlwaysAvailable, // collection indicator always enabled
        AvailableAndDisable, // collection indicator disables if there are no items of type on hero's account
        HeroFail // collection indicator enables only on fail
    }

    // Collection type to track
    public Shop.CollectionType collectionType;

    // Behaviour ShowAndHideType
    public ShowAndHideType showAndHideType = ShowAndHideType.AvailableAndDisable;

    // Label to display counter for whole items
    public UILabel label;

    // String before a counter
    public string prefix = string.Empty;

    // String after a counter
    public string postfix = string.Empty;

    // Object to buy an item
    public UIButton buyButton;

    // TweenScale on gameObject
    private TweenScale tweenScale;

    private void Awake()
    {
        if (!label)
        {
            label = GetComponent<UILabel>() ?? GetComponentInChildren<UILabel>();
        }
        // Listens in Awake, so an inactive displayer still follows the counts, until it is destroyed
        Game.OnReset += Reset;
        Shop.OnChange += ChangeCollection;
        Game.OnRespawn += Reset;

        Hero.OnFail += HeroFail;
    }

    private void OnDestroy()
    {
        Game.OnReset -= Reset;
        Shop.OnChange -= ChangeCollection;
        Game.OnRespawn -= Reset;

        Hero.OnFail -= HeroFail;
    }

    // Initializating
    private void Start()
    {
        Reset();
    }

    // Show last collection item by its type and reset some parameters
    private void Reset()
    {
        // Re-enabling before hiding puts colliders back on after a fail disabled them.
        SetEnable(true);
        if (showAndHideType != ShowAndHideType.AlwaysAvailable)
        {
            SetShow(false);
        }

        SetAnim(false);

        ChangeCollection(collectionType, Shop.GetCollectionValue(collectionType));
    }

    // Change collection count (callback)
    private void ChangeCollection(Shop.CollectionType _collectionType, int _value)
    {
        if (collectionType == _collectionType)
        {
            if (label)
            {
                label.text = prefix + _value.ToString() + postfix;
            }

            SetAnim(true);

            // HeroFail mode never appears from a count change; it shows only through HeroFail when
            // hearts remain.
            if (_value > 0)
            {
                if (showAndHideType != ShowAndHideType.HeroFail)
                {
                    SetShow(true);
                }
            }
            else if (_value <= 0 && showAndHideType != ShowAndHideType.AlwaysAvailable)
            {
                SetShow(false);
            }

            if (buyButton)
            {
                // The button reflects the item's maximum, not whether there are enough coins.
                buyButton.enabled = Shop.IsBuyCollectionEnabled(collectionType);
                buyButton.state = Shop.IsBuyCollectionEnabled(collectionType) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
            }
        }
    }

    // Hero fail
    private void HeroFail()
    {
        if (showAndHideType == ShowAndHideType.HeroFail)
        {
            if (Shop.hearts > 0) //if hero has hearts
            {
                SetShow(true);
            }
        }
        else
        {
            // Other modes stay visible on fail but stop taking clicks.
            SetEnable(false);
        }
    }

    // Enable collision
    private void SetEnable(bool value)
    {
        if (GetComponent<Collider>()) 
        {
            GetComponent<Collider>().enabled = value;
        }
        if (GetComponent<Collider2D>())
        {
            GetComponent<Collider2D>().enabled = value;
        }
    }

    // Enable visibility
    private void SetShow(bool value)
    {
        SetEnable(value);

        // An inactive object still gets static events, so a later positive count can reactivate
        // it.
        gameObject.SetActive(value);
    }

    // Set animation play forward or reset to begining
    private void SetAnim(bool value)
    {
        if (!tweenScale)
        {
            tweenScale = GetComponent<TweenScale>() ?? GetComponentInChildren<TweenScale>();
        }

        if (tweenScale)
        {
            tweenScale.enabled = value;

            if (value)
            {
                tweenScale.PlayForward();
            }
            else
            {
                tweenScale.ResetToBeginning();
            }
        }
    }
}
