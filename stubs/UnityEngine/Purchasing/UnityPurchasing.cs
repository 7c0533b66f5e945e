// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize with a
// ConfigurationBuilder over the StandardPurchasingModule, the IStoreListener callbacks, the
// IStoreController with its products, and the enums the listener is answered with.
// As DESIGN.md fixes, billing answers unpaid: the store owns nothing and every purchase fails with
// PaymentDeclined, unless the host (a test's own call) sets UnityPurchasing.Paid; then a purchase
// goes through and the product is owned from then on. Without network the store is unavailable:
// Initialize answers OnInitializeFailed(PurchasingUnavailable). Every answer comes on the next frame
// (a coroutine on the store's object), as the store answers asynchronously.
// Host-facing: UnityPurchasing.Paid; Simulation.Reset makes the store unpaid and owning nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable = 1
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined = 5
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }

        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }

        /// <summary>True while the store holds a receipt for it: owned.</summary>
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> All = new List<Product>();

        /// <summary>The product of that id, or null when the store was not configured with it.</summary>
        public Product WithID(string id)
        {
            return All.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Host-facing: whether the player pays; false (unpaid) makes every purchase fail.</summary>
        public static bool Paid;

        private static readonly HashSet<string> _owned = new HashSet<string>();
        private static StoreAnswers _answers;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing: initialize " + builder.Products.Count + " product(s)");
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                NextFrame(() => listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable));
                return;
            }
            Controller controller = new Controller(listener);
            foreach (ProductDefinition definition in builder.Products)
            {
                controller.products.All.Add(new Product { definition = definition, hasReceipt = _owned.Contains(definition.id) });
            }
            NextFrame(() => listener.OnInitialized(controller, new Extensions()));
        }

        internal static void Clear()
        {
            Paid = false;
            _owned.Clear();
        }

        private static void NextFrame(Action answer)
        {
            if (_answers == null)
            {
                GameObject holder = new GameObject("UnityPurchasing");
                Object.DontDestroyOnLoad(holder);
                _answers = holder.AddComponent<StoreAnswers>();
            }
            _answers.StartCoroutine(AnswerNextFrame(answer));
        }

        private static IEnumerator AnswerNextFrame(Action answer)
        {
            yield return null;
            answer();
        }

        private sealed class StoreAnswers : MonoBehaviour
        {
        }

        private sealed class Extensions : IExtensionProvider
        {
        }

        private sealed class Controller : IStoreController
        {
            private readonly IStoreListener _listener;
            private readonly ProductCollection _products = new ProductCollection();

            public Controller(IStoreListener listener)
            {
                _listener = listener;
            }

            public ProductCollection products
            {
                get
                {
                    return _products;
                }
            }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("UnityPurchasing: purchase " + product.definition.id + (Paid ? " (paid)" : " (unpaid)"));
                NextFrame(() =>
                {
                    if (!Paid)
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    _owned.Add(product.definition.id);
                    product.hasReceipt = true;
                    _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }
        }
    }
}
