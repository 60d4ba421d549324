// Stand-in for the Android native plug-in: in-app billing (AndroidInAppPurchaseManager) and AdMob
// interstitials (AndroidAdMobController). No store or ad network is reached. Events arrive on the
// next frame, as the device's answers do. A purchase answers unpaid unless a test's own call sets
// payForPurchases.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public string name;
	public object data;
}

public class EventDispatcher : MonoBehaviour
{
	private readonly List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();
	private readonly List<CEvent> queue = new List<CEvent>();

	public void addEventListener(string eventName, Action listener) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, listener)); }
	public void addEventListener(string eventName, Action<CEvent> listener) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, listener)); }
	public void removeEventListener(string eventName, Action listener) { listeners.Remove(new KeyValuePair<string, Delegate>(eventName, listener)); }
	public void removeEventListener(string eventName, Action<CEvent> listener) { listeners.Remove(new KeyValuePair<string, Delegate>(eventName, listener)); }

	protected void dispatch(string eventName, object data = null)
	{
		queue.Add(new CEvent { name = eventName, data = data });
	}

	private void Update()
	{
		CEvent[] events = queue.ToArray();
		queue.Clear();
		foreach (CEvent e in events)
			foreach (KeyValuePair<string, Delegate> listener in listeners.ToArray())
				if (listener.Key == e.name)
				{
					if (listener.Value is Action<CEvent> withData)
						withData(e);
					else
						((Action) listener.Value)();
				}
	}
}

public class SA_Singleton<T> : EventDispatcher where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public enum GooglePurchaseState { PURCHASED, CANCELED, REFUNDED }

public class GooglePurchaseTemplate
{
	public string SKU;
	public GooglePurchaseState state;
	public string originalJson;
}

public class BillingResult
{
	public bool isSuccess;
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(bool success, string message, GooglePurchaseTemplate purchase = null)
	{
		isSuccess = success;
		// Every failure gets response 1 in this stub, while Google Play Billing uses 1 only for a
		// user cancel and gives other failures their own codes, such as 8 for consuming an item
		// that is not owned.
		response = success ? 0 : 1;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public AndroidInventory inventory = new AndroidInventory();
	/// <summary>Off: the store answers unpaid. Only a test's own call sets it.</summary>
	public bool payForPurchases;
	private readonly List<string> products = new List<string>();

	public void addProduct(string SKU) { products.Add(SKU); }
	public void loadStore() { dispatch("on_billing_setup_finished", new BillingResult(true, "Setup successful")); }
	public void retrieveProducDetails() { dispatch("on_retrieve_produc_finished", new BillingResult(true, "Inventory refreshed")); }

	public void purchase(string SKU)
	{
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { SKU = SKU, state = GooglePurchaseState.CANCELED };
		bool paid = payForPurchases && products.Contains(SKU);
		if (paid)
		{
			p.state = GooglePurchaseState.PURCHASED;
			inventory.purchases.Add(p);
		}
		p.originalJson = "{\"productId\":\"" + SKU + "\",\"purchaseState\":" + (int) p.state + "}";
		dispatch("on_product_purchased", new BillingResult(paid, paid ? "Purchase successful" : "Payment not made", p));
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate owned = inventory.purchases.Find(p => p.SKU == SKU);
		if (owned != null)
			inventory.purchases.Remove(owned);
		dispatch("on_product_consumed", new BillingResult(owned != null, owned != null ? "Consumed" : "Item not owned", owned ?? new GooglePurchaseTemplate { SKU = SKU }));
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	/// <summary>Interstitials shown so far: the screen.</summary>
	public int interstitialsShown;
	private bool loaded;

	public void Init(string adUnitId) { }
	public void SetInterstisialsUnitID(string adUnitId) { }

	public void LoadInterstitialAd()
	{
		loaded = true;
		dispatch("on_interstitial_ad_loaded");
	}

	public void ShowInterstitialAd()
	{
		if (!loaded)
			return;
		loaded = false;
		interstitialsShown++;
		dispatch("on_interstitial_ad_opened");
		dispatch("on_interstitial_ad_closed");
	}

	public void StartInterstitialAd()
	{
		LoadInterstitialAd();
		ShowInterstitialAd();
	}
}
