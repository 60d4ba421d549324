/*
 * Shows an object only while ads are enabled, and ties it to one billing product: buying that
 * product hides it when once is set, and consuming it shows it again. Handlers are added in Awake,
 * so they keep working while the object is inactive.
 */
using UnityEngine;

public class InAppDisplayer : MonoBehaviour
{
    public bool once = false;
    public BillingManager.BillingType billingType;
    // Use this for initialization
    void Start () 
    {
	
    }

    private void Awake()
    {
        BillingManager.OnPurchased += OnPurchased;
        BillingManager.OnConsumed += OnConsumed;
    }

    private void OnDestroy()
    {
        BillingManager.OnPurchased -= OnPurchased;
        BillingManager.OnConsumed -= OnConsumed;
    }

    private void OnEnable()
    {
        gameObject.SetActive(Options.adsEnabled);
    }

    private void OnPurchased(GooglePurchaseTemplate purchase)
    {
        if (once && purchase.SKU.Equals(BillingManager.GetSKU(billingType)))
        {
            gameObject.SetActive(false);
        }
    }

    private void OnConsumed(GooglePurchaseTemplate purchase)
    {
        if (purchase.SKU.Equals(BillingManager.GetSKU(billingType)))
        {
            gameObject.SetActive(true);
        }
    }
}
