/*
 * Bridges game code to Google in-app billing through Prime31: Start initializes billing and
 * subscribes to purchase and inventory events, which are relayed by SendMessage to the GameObject
 * given to SetCallBack. Purchases and restores both use the single SKU disable_ad.
 */
using UnityEngine;
using Prime31;

public class StoreKitScript : MonoBehaviour {
	
	/// <summary>
	/// Receiver of relayed billing messages; while null, events are dropped.
	/// </summary>
	private GameObject _callback;

	// Use this for initialization
	void Start ()
	{
		//Your public key from the Android developer portal
		string key = "your public key from the Android developer portal here";
		key = "YOUR_ANDROID_PUBLIC_KEY";

		GoogleIAB.init( key );
		
		// Listen for purchase events
		GoogleIABManager.purchaseSucceededEvent += ( product ) =>
		{
			// Product Purchase completed!
			if (this._callback != null) {
				// Only the product ID string reaches the receiver.
				this._callback.SendMessage("ProductPurchaseSuccessful", product.productId );
			}
		};

		//queryInventorySucceededEvent
		GoogleIABManager.queryInventorySucceededEvent += ( purchases, skus ) =>
		{
			Debug.Log(("StoreKitManager.PurchasesListReceived: " + skus.Count));
			Debug.Log(("StoreKitManager.productListReceived: " + purchases.Count));

			// Owned purchases take precedence: with 0 purchases and 1 SKU, only
			// ProductListReceived is sent.
			if (purchases.Count > 0 && this._callback != null) {
				this._callback.SendMessage("PurchasesListReceived" );
			} else if (skus.Count > 0 && this._callback != null) {
				this._callback.SendMessage("ProductListReceived");
			}
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public bool CanMakePayments() {
		return true;
	}
	
	public void SetCallBack(GameObject callback) {
		this._callback = callback;
	}
	
	public void RequestProductList() {
	}
	
	public void ResetRequest() {
	}
	
	public bool PurchaseProduct(int  productNo) {
		GoogleIAB.purchaseProduct("disable_ad");
		
		return true;
	}
	
	public void RestoreProduct() {
		string[] skus = {
			"disable_ad"
		};
		
		// Results arrive through the queryInventorySucceededEvent handler added in Start.
		GoogleIAB.queryInventory( skus );
	}
}
