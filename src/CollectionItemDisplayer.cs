using UnityEngine;

/// <summary>
/// Shows the buy pack size and price of one item type, refreshed while the object is active.
/// </summary>
public class CollectionItemDisplayer : MonoBehaviour {

    public Shop.CollectionType collectionType; // collection type
    public UILabel labelCaption; // icon for collection item

    public UILabel labelCount; // counter for single collection item
    public UILabel labelCost; // cost to buy single collection item

    public string prefix; // string before the counter
    public string postfix; // string after the counter

    private void Start() 
    {
    }	

    // Subscribe and show values
    private void OnEnable() 
    {  
        UpdateValues();
        // Subscribing only while enabled keeps hidden items out of the static event and avoids
        // duplicate handlers.
        Shop.OnChange += ChangeCollection;
    }  

    // Unsubscribe
    private void OnDisable() 
    {  
        Shop.OnChange -= ChangeCollection;        
    }

    // Change collection item (callback)
    private void ChangeCollection(Shop.CollectionType _collectionType, int _value)
    {
        if (collectionType == _collectionType)
        {
            UpdateValues();
        }
    }

    // Set values to labels
    private void UpdateValues()
    {
        if (labelCount) {
            // Shows the amount one purchase grants, not the stock the player owns.
            labelCount.text = prefix + CostManager.GetCollectionBuyCount(collectionType).ToString() + postfix;
        }
        if (labelCost) {
            labelCost.text = CostManager.GetCollectionBuyCost(collectionType).ToString();
        }
    }

}
