// Stand-in for Unity IAP (UnityEngine.Purchasing): initializes at once with the products the code configures,
// every purchase answers unpaid (PaymentDeclined) and restore restores nothing. Only a test may switch
// purchases to paid, through PurchasingManager.testPaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Offline store: initialization hands the listener a controller at once, each product is
	/// priced $0.99 USD and titled by its id, and purchases fail with PaymentDeclined unless the
	/// static testPaid is set, when a Google Play style receipt is built and passed to
	/// ProcessPurchase.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { }

	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	/// <summary>Store-specific ids of a product, written as { "id", StoreName } pairs.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) storeToId[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return storeToId.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }

		public ProductMetadata(string priceString, string title, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string receipt { get; internal set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}

		public override string ToString()
		{
			return "Product(" + definition.id + ")";
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class ConfigurationBuilder
	{
		private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		internal IEnumerable<ProductDefinition> products { get { return definitions; } }

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(object)PurchasingManager.configuration;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = id;
			foreach (KeyValuePair<string, string> pair in storeIDs)
			{
				// Only the Google Play id becomes storeSpecificId, and ids given for other stores
				// are dropped.
				if (pair.Key == GooglePlay.Name) storeId = pair.Value;
			}
			definitions.Add(new ProductDefinition(id, storeId));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Initializes at once: the listener gets a controller holding the configured products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			PurchasingManager manager = new PurchasingManager(listener, builder.products);
			// Unity IAP initializes asynchronously and fetches product metadata from the store,
			// but here OnInitialized runs before Initialize returns.
			listener.OnInitialized(manager, manager);
		}
	}

	/// <summary>
	/// The store controller and its extensions. Each product is listed at one plain price, titled by its id.
	/// Purchases fail with PaymentDeclined unless a test has set testPaid.
	/// </summary>
	public class PurchasingManager : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		/// <summary>Only tests may set this: when true, every purchase is paid and ProcessPurchase receives it.</summary>
		public static bool testPaid;

		internal static readonly PurchasingManager configuration = new PurchasingManager(null, new ProductDefinition[0]);

		private readonly IStoreListener listener;
		private int transactions;

		public ProductCollection products { get; private set; }

		internal PurchasingManager(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			products = new ProductCollection(definitions
				.Select(d => new Product(d, new ProductMetadata("$0.99", d.id, "USD", 0.99m)))
				.ToArray());
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			Debug.Log("[Purchasing] purchase " + productId + (testPaid ? ": paid (test)" : ": unpaid"));
			if (product == null)
			{
				listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
			}
			else if (!testPaid)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
			else
			{
				transactions++;
				string payload = JsonConvert.SerializeObject(new { json = "{\"productId\":\"" + product.definition.storeSpecificId + "\"}", signature = "" });
				product.receipt = JsonConvert.SerializeObject(new { Store = GooglePlay.Name, TransactionID = "TEST." + transactions, Payload = payload });
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("[Purchasing] restore: nothing to restore");
			// Success is reported at once, and ProcessPurchase is never called, whereas Apple's
			// store would replay earlier purchases.
			callback(true);
		}

		/// <summary>
		/// The callback is never stored, so no deferred purchase is ever reported.
		/// </summary>
		public void RegisterPurchaseDeferredListener(Action<Product> callback)
		{
		}

		public void SetPublicKey(string key)
		{
		}
	}
}
