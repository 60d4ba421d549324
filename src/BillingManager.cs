/*
 * Registers the remove-ads and coin-pack products with AndroidInAppPurchaseManager, subscribes to
 * its purchase, consume and setup events, and asks it to load the store, all once per run.
 * Purchase and Consume hand a SKU to the manager, but only once isInited is true. When setup
 * succeeds, product details are requested, and when they arrive Options.adsEnabled is set from the
 * remove-ads purchase state in the inventory. Successful purchase and consume results are passed
 * on through the static OnPurchased and OnConsumed events, and exceptions from their listeners are
 * swallowed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BillingManager : MonoBehaviour {


	/// <summary>
	/// Product ID for removing ads; GetSKU and IsProductState compare inventory SKUs against it,
	/// and unlike the pack IDs it is a static field rather than a constant.
	/// </summary>
	public static string REMOVE_ADS = "removeads";


	public const string  COIN_PACK_1 = "1st_pack";
	public const string  COIN_PACK_2 = "2nd_pack";
	public const string  COIN_PACK_3 = "3rd_pack";



	/// <summary>
	/// Google Play's reserved static-response test product IDs; init never registers them.
	/// </summary>
	public const string ANDROID_TEST_PURCHASED =  "android.test.purchased";
	public const string ANDROID_TEST_CANCELED = "android.test.canceled";
	public const string ANDROID_TEST_REFUNDED =  "android.test.refunded";
	public const string ANDROID_TEST_ITEM_UNAVALIABLE =  "android.test.item_unavailable";


	/// <summary>
	/// Set by init and again after inventory retrieval succeeds; while false, Purchase and Consume
	/// do nothing.
	/// </summary>
	private static bool _isInited = false;




	/// <summary>
	/// GetSKU maps each value to its product ID string.
	/// </summary>
	public enum BillingType {
		REMOVE_ADS,
		COIN_PACK_1,
		COIN_PACK_2,
		COIN_PACK_3

	}


	void Start()
	{
		// Calling init from every instance's Start is harmless because of the ListnersAdded guard.
		init();
	}

	public delegate void  BillingHandler(GooglePurchaseTemplate purchase);
	/// <summary>
	/// Both events start with an empty delegate, so raising them never hits a null invocation list,
	/// even with no subscribers.
	/// </summary>
	public static event BillingHandler OnPurchased = delegate {};
	public static event BillingHandler OnConsumed = delegate {};




	//--------------------------------------
	// GENERAL
	//--------------------------------------	

	private static bool ListnersAdded = false;

	public static void init() {
	


		// The flag is static, so a second BillingManager in a scene does not register products or
		// listeners twice.
		if(ListnersAdded) {
			return;
		}

		

		// Products must be added before loadStore so the manager knows which SKUs to query.
		AndroidInAppPurchaseManager.instance.addProduct(REMOVE_ADS);
		

		AndroidInAppPurchaseManager.instance.addProduct(COIN_PACK_1);
		AndroidInAppPurchaseManager.instance.addProduct(COIN_PACK_2);
		AndroidInAppPurchaseManager.instance.addProduct(COIN_PACK_3);

	

		AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
		AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);


		//Listen for connection finish event
		AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);



		//Connecting to Google Play Services and requesting an inventory
		AndroidInAppPurchaseManager.instance.loadStore();

		// Both flags are set as soon as loadStore is called, without waiting for setup, so
		// isInited is already true while the connection is pending.
		ListnersAdded = true;
		_isInited = true;


	}



	//--------------------------------------
	// PUBLIC METHODS
	//--------------------------------------

	public void PurchaseRemoveAds() {
		Purchase(REMOVE_ADS);
	}

	public void PurchasePack1() {
		Purchase(COIN_PACK_1);
	}

	public void PurchasePack2() {
		Purchase(COIN_PACK_2);
	}

	public void PurchasePack3() {
		Purchase(COIN_PACK_3);
	}

	/// <summary>
	/// Any exception from Consume is swallowed here.
	/// </summary>
	public void ConsumeRemoveAds() {
		try {
			Consume(REMOVE_ADS);
		} catch(Exception e) { }
	}

	/// <summary>
	/// Any enum value outside the four cases returns string.Empty.
	/// </summary>
	public static string GetSKU(BillingType type) {
		switch(type) {
			case BillingType.REMOVE_ADS:
				return REMOVE_ADS;


			case BillingType.COIN_PACK_1:
				return COIN_PACK_1;

			case BillingType.COIN_PACK_2:
				return COIN_PACK_2;

			case BillingType.COIN_PACK_3:
				return COIN_PACK_3;

			default:
				return string.Empty;
		}
	}



	/// <summary>
	/// Before init this returns silently and no result event follows.
	/// </summary>
	public static void Purchase (string SKU) {  
		if(isInited) {
			AndroidInAppPurchaseManager.instance.purchase (SKU);
		}
	} 

	public static void Consume (string SKU) {  
		if(isInited) {
			AndroidInAppPurchaseManager.instance.consume (SKU);
		}

	}


	/// <summary>
	/// Empty hook, run before OnPurchased is raised.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {

	}

	/// <summary>
	/// Empty hook, run before OnConsumed is raised.
	/// </summary>
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {

	}

	//--------------------------------------
	// GET / SET
	//--------------------------------------


	public static bool isInited {
		get {
			return _isInited;
		}
	}



	//--------------------------------------
	// EVENTS
	//--------------------------------------

	private static void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;

		// Only a successful result reaches subscribers; a failure is just logged below.
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);

			try {
				OnPurchased(result.purchase);
			} catch(Exception ex) { }
		



		}  else {
		

		}
		
		// Logged for both success and failure.
		Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);	
		Debug.Log(result.purchase.originalJson);
	}

	private static void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;

		if(result.isSuccess) {
			

			OnProcessingConsumeProduct(result.purchase);

			try {
				OnConsumed(result.purchase);
			} catch(Exception ex) { }
		

		}  else {
		
		}

		Debug.Log("Cousume Responce: " + result.response.ToString() + " " + result.message);
	}

	//Billing Connected
	private static void OnBillingConnected(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// The listener removes itself, so only the first setup result is handled.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
		
		//Billing check result
		if(result.isSuccess) {
		

			//Trying to update inventory
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
			// After a successful connection, product details are requested and their completion
			// drives OnRetriveProductsFinised.
			AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		}
	}

	/// <summary>
	/// Only the first inventory entry with a matching SKU is checked; later duplicates are ignored,
	/// and a SKU with no entry gives false.
	/// </summary>
	public static bool IsProductState(BillingType billingType, GooglePurchaseState state) {
		List<GooglePurchaseTemplate> purchases = AndroidInAppPurchaseManager.instance.inventory.purchases;
		string SKU = GetSKU(billingType);

		foreach(GooglePurchaseTemplate purchase in purchases) {
			if(SKU == purchase.SKU) {
				return purchase.state == state;
			}
		}

		return false;

	}


	//Inventory Recived
	private static void OnRetriveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		// One-shot listener, like OnBillingConnected.
		AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
		//Billing check result
		if(result.isSuccess) {


			
			_isInited = true;
			// Ads stay on unless the remove-ads purchase is in the PURCHASED state. On failure,
			// adsEnabled keeps its previous value.
			Options.adsEnabled = !IsProductState(BillingType.REMOVE_ADS, GooglePurchaseState.PURCHASED);

		} else {  
			
		}
		
		Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
	}



}
