// Stand-in for Unity IAP (billing): ready at once, products in USD; each purchase declined unless a test sets paysForTests.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { Consumable }
public enum PurchaseProcessingResult { Complete }
public enum PurchaseFailureReason { PaymentDeclined }
public enum InitializationFailureReason { PurchasingUnavailable }
public class ProductDefinition { public string id; }
public class ProductMetadata { public string isoCurrencyCode; public decimal localizedPrice; }
public class Product { public ProductDefinition definition; public ProductMetadata metadata; public bool availableToPurchase = true; }
public class PurchaseEventArgs { public Product purchasedProduct; }
public interface IExtensionProvider { }

public class ProductCollection {
	public readonly List<Product> all = new();
	public Product WithID(string id) => all.Find(p => p.definition.id == id);
}

public interface IStoreController {
	ProductCollection products { get; }
	void InitiatePurchase(Product product);
}

public interface IStoreListener {
	void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	void OnInitializeFailed(InitializationFailureReason error);
	PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
}

public class StandardPurchasingModule {
	// Set only by a test: purchases are then paid.
	public static bool paysForTests;
	public static StandardPurchasingModule Instance() => new();
}

public class ConfigurationBuilder {
	// Price by position in the catalog; later products take the last one.
	public static readonly decimal[] prices = { 0.99m, 4.99m, 9.99m };
	internal readonly ProductCollection products = new();
	public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new();
	public ConfigurationBuilder AddProduct(string id, ProductType type) {
		var price = prices[System.Math.Min(products.all.Count, prices.Length - 1)];
		products.all.Add(new() { definition = new() { id = id }, metadata = new() { isoCurrencyCode = "USD", localizedPrice = price } });
		return this;
	}
}

public static class UnityPurchasing {
	public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
		listener.OnInitialized(new Store { listener = listener, products = builder.products }, null);
	class Store : IStoreController {
		public IStoreListener listener;
		public ProductCollection products { get; set; }
		public void InitiatePurchase(Product product) {
			bool pays = StandardPurchasingModule.paysForTests;
			Console.WriteLine("[IAP] purchase " + product.definition.id + (pays ? ": paid" : ": payment declined"));
			// Payment is declined unless paysForTests is set, and ProcessPurchase's result is
			// ignored; Unity IAP would keep a Pending purchase and deliver it again.
			if (pays) listener.ProcessPurchase(new() { purchasedProduct = product });
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
