using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;


namespace CompleteProject
{
	/// <summary>
	/// Receives Unity IAP callbacks. It registers three gem packs and a no-ads item, and grants
	/// each one in ProcessPurchase.
	/// </summary>
	public class Purchaser : MonoBehaviour, IStoreListener 
	{

        /// <summary>
        /// Each ID is registered with the builder and matched exactly, with ordinal comparison, in
        /// ProcessPurchase. Both places read the same field, so keep them in step.
        /// </summary>
        public static string kProductIDConsumable_gem_1000 = "gem_1000";
        public static string kProductIDConsumable_gem_3600 = "gem_3600";
        public static string kProductIDConsumable_gem_6000 = "gem_6000";
        
        public static string kProductIDNonConsumable_noad  = "noad";

		/// <summary>
		/// These are static, so initialization is shared by every Purchaser instance. Once
		/// OnInitialized has run, Start on a later instance does not initialize again.
		/// </summary>
		private static IStoreController m_StoreController;          // The Unity Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public Stage m_stage;




		// Start is called before the first frame update
		void Start()
		{
			// If we haven't set up the Unity Purchasing reference
			if (m_StoreController == null)
			{
				// Begin to configure our connection to Purchasing
				InitializePurchasing();
			}
		}

		/// <summary>
		/// Initialization is asynchronous and completes through OnInitialized or
		/// OnInitializeFailed. Until OnInitialized arrives, IsInitialized stays false and purchases
		/// are refused.
		/// </summary>
		public void InitializePurchasing() {
			// If we have already connected to Purchasing ...
			if (IsInitialized())
			{
				// ... we are done here.
				return;

			}

			// Create a builder, first passing in a suite of Unity provided stores.
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Consumables can be bought repeatedly, and each ProcessPurchase call grants them
            // again.
            builder.AddProduct(kProductIDConsumable_gem_1000, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable_gem_3600, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable_gem_6000, ProductType.Consumable);

            // "noad" is NonConsumable, so the store keeps track of ownership and can deliver it
            // again through RestorePurchases.
            builder.AddProduct(kProductIDNonConsumable_noad, ProductType.NonConsumable);
            
            UnityPurchasing.Initialize (this, builder);
		}


        /// <summary>
        /// Both references are set together in OnInitialized, so either one alone being null means
        /// setup has not finished.
        /// </summary>
        private bool IsInitialized() {

			// Only say we are initialized if both the Purchasing references are set.
			return (m_StoreController != null && m_StoreExtensionProvider != null);

		}


		/// <summary>
		/// The product type comes from the builder registration, not from which Buy method is
		/// called. Both methods share the same path.
		/// </summary>
		public void BuyConsumable(string id)
		{
			// Buy the consumable product using its general identifier. Expect a response either 
			// through ProcessPurchase or OnPurchaseFailed asynchronously.
			BuyProductID(id);
		}
			
		public void BuyNonConsumable(string id)
		{
			// Buy the non-consumable product using its general identifier. Expect a response either 
			// through ProcessPurchase or OnPurchaseFailed asynchronously.
			BuyProductID(id);
		}


		public void BuySubscription() {
		}


		/// <summary>
		/// This only logs on failure. When it fails here, neither ProcessPurchase nor
		/// OnPurchaseFailed is called, so callers get no result.
		/// </summary>
		void BuyProductID(string productId) {
			// If Purchasing has been initialized ...
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				Product product = m_StoreController.products.WithID(productId);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase) {

					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
					// asynchronously.
					// Notice how we use the general product identifier in spite of this ID being mapped to
					// custom store-specific identifiers above.
					m_StoreController.InitiatePurchase(product);
				}
				// Otherwise ...
				else {
					// ... report the product look-up failure situation  
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else {
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}


		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
		// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
		public void RestorePurchases() {
			// If Purchasing has not yet been set up ...
			if (!IsInitialized())
			{
				// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
				Debug.Log("RestorePurchases FAIL. Not initialized.");
				// When Purchasing is not initialized, no restore callback will ever fire.
				return;
			}

			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.OSXPlayer) {
				// ... begin restoring purchases
				Debug.Log("RestorePurchases started ...");

				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions((result) => {
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			}
			// Otherwise ...
			else {
				// We are not running on an Apple device. No work is necessary to restore purchases.
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}


		//  
		// --- IStoreListener
		//

        // 초기화를 성공적으로 수행되면 호출
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			Debug.Log("OnInitialized: PASS");

			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;
		}

        // 초기화 시 실패하면 호출
		public void OnInitializeFailed (InitializationFailureReason error){
			// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		/// <summary>
		/// Dispatches on the generic product ID. Each recognised branch first grants the item and
		/// then reports the revenue to Adbrix with quantity 1 in KRW.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable_gem_1000, StringComparison.Ordinal))
			{
				Debug.Log (string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // m_stage must be assigned in the inspector, or granting gems throws before
                // Complete is returned. The gem amount comes from AppData, not from the ID string.
                m_stage.UpdateGemSumCount(AppData.GEM_1000);
            
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase (args.purchasedProduct.transactionID.ToString(),kProductIDConsumable_gem_1000, kProductIDConsumable_gem_1000, 1000.0,  1  , IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "gembuy");
            
            }
            else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_gem_3600, StringComparison.Ordinal))
			{
				Debug.Log (string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                m_stage.UpdateGemSumCount(AppData.GEM_3600);
            
                // The amount reported to Adbrix is a literal for each product. Here it is 3000.0
                // for gem_3600, and it is not derived from the ID.
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase (args.purchasedProduct.transactionID.ToString(),kProductIDConsumable_gem_3600, kProductIDConsumable_gem_3600, 3000.0, 1, IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "gembuy");
            }
			else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable_gem_6000, StringComparison.Ordinal))
			{
				Debug.Log (string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                m_stage.UpdateGemSumCount(AppData.GEM_6000);
             
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase (args.purchasedProduct.transactionID.ToString(),kProductIDConsumable_gem_6000, kProductIDConsumable_gem_6000, 6000.0, 1, IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "gembuy");
            }
            
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable_noad, StringComparison.Ordinal))
			{
                Debug.Log("NONE CUNSUME");
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

				// The "AD" flag is persisted in PlayerPrefs, so ad removal survives restarts. The
				// banner is then hidden for the current session.
				PlayerPrefs.SetInt ("AD",1);

                AppData m_appData = Singleton<AppData>.Instance;
                m_appData.AdMobBannerHide();

                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase (args.purchasedProduct.transactionID.ToString(),kProductIDNonConsumable_noad, kProductIDNonConsumable_noad, 1000.0, 1, IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "noad");
            }
			else {
				// Unknown IDs only log, and the method still falls through to Complete.
				Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}

			// Complete tells Unity IAP the transaction is finished, and the store does not deliver
			// it again. Any grant must therefore have happened above.
			return PurchaseProcessingResult.Complete;
		}

        // 에러 발생 시 호출 기본적으로 5개의 이유가 있을 수 있습니다.
        // 상품 ID가 누락되었습니다. 'productUnavailable', 'purchasingUnavailable', '이미 소유함'
        // 이전에 처리된 구매 요청이 있다. 또는 사용자가 승인을 취소했습니다. "ServerError '")

        public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
			// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
			// this reason with the user to guide their troubleshooting actions.
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}
	}
}
