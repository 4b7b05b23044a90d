// Stand-in for Prime31's Google in-app billing plugin: billing is supported but unpaid, so a purchase fails unless test code sets GoogleIAB.paid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace Prime31
{
	public static class GoogleIAB
	{
		// Only test code (Game.Tests) may switch the billing to paid.
		internal static bool paid;

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init: " + publicKey);
			// Billing is reported supported at once whatever the key, and billingNotSupportedEvent
			// is never raised; the plugin learns this from the device.
			GoogleIABManager.BillingSupported();
		}

		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			// Each SKU comes back with only productId set and no purchases, where the plugin
			// returns Google Play's data.
			foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
			GoogleIABManager.InventoryQueried(new List<GooglePurchase>(), infos);
		}

		public static void purchaseProduct(string sku)
		{
			if (paid)
				GoogleIABManager.Purchased(new GooglePurchase { productId = sku });
			else
				GoogleIABManager.PurchaseFailed("Pagamento não autorizado: " + sku + " não foi pago.");
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void InventoryQueried(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
		internal static void Purchased(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	}

	public class GooglePurchase
	{
		public string productId;
		public override string ToString() { return "GooglePurchase " + productId; }
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public override string ToString() { return "GoogleSkuInfo " + productId; }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj is IEnumerable<object> items ? string.Join(", ", items) : obj);
		}
	}
}
