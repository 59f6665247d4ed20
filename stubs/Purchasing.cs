// Stand-in for Unity IAP (Google Play billing): purchases end unpaid unless a test has approved them with ApprovePurchasesForTest.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Runs without a store: Initialize calls OnInitialized before it returns, where Unity IAP
	/// reports back later, and every added product is marked available.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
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
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase;
		public string transactionID;
	}

	public class ProductCollection
	{
		internal List<Product> m_all = new List<Product>();

		public Product WithID(string id)
		{
			return m_all.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal ProductCollection m_products = new ProductCollection();

		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			ProductDefinition definition = new ProductDefinition { id = id, storeSpecificId = id, type = type };
			m_products.m_all.Add(new Product { definition = definition, availableToPurchase = true });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static bool s_pay;

		public static void ApprovePurchasesForTest(bool pay)
		{
			s_pay = pay;
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("[Store] connected, " + builder.m_products.m_all.Count + " products available");
			Store store = new Store { m_listener = listener, m_products = builder.m_products };
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener m_listener;
			public ProductCollection m_products;

			public ProductCollection products { get { return m_products; } }

			public void InitiatePurchase(Product product)
			{
				// Unless ApprovePurchasesForTest(true) was called, each purchase fails as
				// UserCancelled. An approved purchase gets a new GUID as its transaction ID and
				// reaches ProcessPurchase before InitiatePurchase returns.
				if (!s_pay)
				{
					Debug.Log("[Store] purchase sheet for " + product.definition.id + " closed without paying");
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString();
				Debug.Log("[Store] " + product.definition.id + " paid, transaction " + product.transactionID);
				m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T extension ? extension : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				Debug.Log("[Store] restore finished, no purchases to restore");
				callback(true);
			}
		}
	}
}
