/*
 * Connects once to the Android billing store through static handlers and turns successful
 * purchases into coin grants or a saved ads-removed flag. init attaches the purchase, consume and
 * setup handlers and then loads the store. When setup succeeds, product details are requested, and
 * once they arrive UpdateStoreData consumes any coin packs still owned and restores the ad flag.
 * purchase records the saved coin total and starts a buy; OnProductPurchased then maps the SKU to
 * a coin amount, consumes the pack and raises purchaseSuccess. State is static and shared by every
 * instance.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

/// <summary>
/// in app purcharse
/// </summary>
public class InAppPurcharse : MonoBehaviour {

	/// <summary>
	/// Static guard, so handlers are attached and the store is loaded only once per run, even if
	/// several instances wake.
	/// </summary>
	public static bool ListnersAdded = false;

	public const string COIN_PACK1 = "com.pelvetro.game.zombie.halloweenrunning.1000coin";
	public const string COIN_PACK2 = "com.pelvetro.game.zombie.halloweenrunning.2500coin";
	public const string COIN_PACK3 = "com.pelvetro.game.zombie.halloweenrunning.5000coin";
	public const string COIN_PACK4 = "com.pelvetro.game.zombie.halloweenrunning.9000coin";
	public const string COIN_PACK5 = "com.pelvetro.game.zombie.halloweenrunning.20000coin";
	public const string REMOVE_ADS = "com.pelvetro.game.zombie.halloweenrunning.removeads";

	private static Dictionary<string, int> prefDic;

	/// <summary>
	/// Reset to false when a purchase starts, set to true after AddCoin raises the event.
	/// </summary>
	public static bool purcharsedCoin=false;

	/// <summary>
	/// Saved TotalCoin captured when a purchase starts, before any coins from it are granted.
	/// </summary>
	public static int coinBeforeBuyInApp=0;

	private static Dictionary<string, int> iapGifts;

	void Awake()
	{
		init();
	}

	void OnDestroy()
	{
		// Clears every subscriber of the static event, including those added by other objects such
		// as GameController.
		purchaseSuccess = null;
	}

	public delegate void PurchaseSuccess(int coin);

	public static event PurchaseSuccess purchaseSuccess;

	public static void init()
	{
		
		if(ListnersAdded) return;
		
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		// Handlers are attached before loading, so OnBillingConnected is already subscribed when
		// setup finishes.
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
		
		ListnersAdded = true; 
	}

	//pass the ID to purchase when you click to buy an item
	public void purchase(string SKU)
	{
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Coin Shop Button","Click", "Buy Item " + SKU);

		purcharsedCoin = false;

		coinBeforeBuyInApp = ObscuredPrefs.GetInt ("TotalCoin");

		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(SKU);

		SoundManager.soundManager.MakeClickSound ();
	}
	

	public static void consume(string SKU)
	{
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume(SKU);
	}
	
	/// <summary>
	/// Coin packs are consumed and credited by fixed amounts, e.g. COIN_PACK2 grants 2500;
	/// REMOVE_ADS is not consumed and only sets and saves a flag; other SKUs do nothing.
	/// </summary>
	static void OnProcessingPurchasedProduct (GooglePurchaseTemplate purchase) {
		switch (purchase.SKU) {
		
		case COIN_PACK1:
			consume(COIN_PACK1);
			AddCoin(1000);

			break;
		
		case COIN_PACK2:
			consume(COIN_PACK2);
			AddCoin(2500);
			break;

		case COIN_PACK3:
			consume(COIN_PACK3);
			AddCoin(5000);
			break;

		case COIN_PACK4:
			consume(COIN_PACK4);
			AddCoin(9000);
			break;

		case COIN_PACK5:
			consume(COIN_PACK5);
			AddCoin(20000);
			break;

			//the remove ads pack
		case REMOVE_ADS:

			ObscuredPrefs.SetBool ("RemovedAds", true);
			ObscuredPrefs.Save();
			break;
		}
	}

	/// <summary>
	/// Every case breaks without action, so a successful consume has no further effect.
	/// </summary>
	static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase) {
		switch (purchase.SKU) {

		case COIN_PACK1:
			break;
		case COIN_PACK2:
			break;
		case COIN_PACK3:
			break;
		case COIN_PACK4:
			break;
		case COIN_PACK5:
			break;
		}

	}


	//add the coin to the total coin
	public static void AddCoin(int coin)
	{
		// Subscribers such as GameController.AddPurchasedCoin add this amount to the saved and
		// shown total.
		purchaseSuccess (coin);
		purcharsedCoin = true;
	}
	

	static void OnProductPurchased (BillingResult result) {
		if (result.isSuccess) {
			OnProcessingPurchasedProduct (result.purchase);
		} else {
			AndroidMessage.Create ("Product Purchase Failed", result.message);
		}
	}

	static void OnProductConsumed (BillingResult result) {
		if (result.isSuccess) {
			OnProcessingConsumeProduct (result.purchase);
		} else {
			AndroidMessage.Create ("Product Cousume Failed", result.message);
		}
	}


	static void OnBillingConnected (BillingResult result) {
		// Unsubscribes itself so this handler runs only once; product details are requested only
		// when setup succeeded.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if (result.isSuccess) {
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
		}
	}

	
	static void OnRetrieveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -=  OnRetrieveProductsFinised;
		
		if(result.isSuccess)  {
			// just check if user allready owns this product
			UpdateStoreData();
		}
	}
	
	
	/// <summary>
	/// Owned coin packs are consumed here without AddCoin, so no coins are credited on this path,
	/// while an owned REMOVE_ADS restores the saved flag.
	/// </summary>
	private static void UpdateStoreData() {

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(COIN_PACK1)) {
			consume(COIN_PACK1);
		}

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(COIN_PACK2)) {
			consume(COIN_PACK2);
		}

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(COIN_PACK3)) {
			consume(COIN_PACK3);
		}

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(COIN_PACK4)) {
			consume(COIN_PACK4);
		}

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(COIN_PACK5)) {
			consume(COIN_PACK5);
		}

		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.IsProductPurchased(REMOVE_ADS)) {

			ObscuredPrefs.SetBool ("RemovedAds", true);
			ObscuredPrefs.Save();

		}
	}
}
