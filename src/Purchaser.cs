/*
 * Starts Unity IAP on Start with one non-consumable product and reports the outcome through
 * Initialized and Failed. BuyFullVersion keeps the caller's two callbacks until the store answers
 * through ProcessPurchase or OnPurchaseFailed. Either answer clears both callbacks and then
 * invokes one of them. HasFullVersion reads the product's receipt, and only once the store is
 * initialized. One pending purchase's callbacks are held at a time, so a second BuyFullVersion
 * replaces the first one's.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace KarmaFramework
{
    /// <summary>
    /// Wraps the store's one non-consumable product, the full version. Loaded from
    /// Resources "Prefabs/Misc/Purchaser".
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        private const string FullVersionId = "full_version";

        /// <summary>
        /// True once the store has answered the initialisation.
        /// </summary>
        public bool Initialized { get; private set; }
        /// <summary>
        /// True when the initialisation failed.
        /// </summary>
        public bool Failed { get; private set; }

        private IStoreController _controller;
        private Action _onSuccess;
        private Action _onFail;

        void Start()
        {
            InitializePurchasing();
        }

        public void InitializePurchasing()
        {
            // Once initialized, further calls do nothing; after a failure a new call resets Failed
            // and retries.
            if (Initialized)
                return;

            Failed = false;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(FullVersionId, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }

        public bool HasFullVersion()
        {
            // Before the store answers, this reports no full version even where the product was
            // bought.
            if (!Initialized)
                return false;

            Product product = _controller.products.WithID(FullVersionId);
            return product != null && product.hasReceipt;
        }

        public void BuyFullVersion(Action onSuccess, Action onFail)
        {
            // A store that is not initialized and a product it does not know both call onFail at
            // once, with no purchase started.
            Product product = Initialized ? _controller.products.WithID(FullVersionId) : null;
            if (product == null)
            {
                Debug.Log("Purchaser: full version can not be bought, store not initialized");
                onFail.InvokeIfNotNull();
                return;
            }

            _onSuccess = onSuccess;
            _onFail = onFail;
            _controller.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("Purchaser: initialized");
            _controller = controller;
            Initialized = true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Purchaser: initialization failed::" + error);
            Failed = true;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("Purchaser: purchased::" + e.purchasedProduct.definition.id);
            if (e.purchasedProduct.definition.id == FullVersionId)
            {
                // The callbacks are cleared before the call, so a callback that starts a new
                // purchase keeps that purchase's callbacks.
                Action onSuccess = _onSuccess;
                _onSuccess = null;
                _onFail = null;
                onSuccess.InvokeIfNotNull();
            }
            // Other product ids are also completed, but they invoke nothing and leave the pending
            // callbacks in place.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchaser: purchase failed::" + product.definition.id + "::" + reason);
            Action onFail = _onFail;
            _onSuccess = null;
            _onFail = null;
            onFail.InvokeIfNotNull();
        }
    }
}
