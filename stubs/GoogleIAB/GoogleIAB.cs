// Stand-in for the in-app billing plugin: lists the asked products at fixed prices, and every purchase fails ("unpaid").
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Big2.Tests")]

public class GooglePurchase
{
	public string productId { get; set; }
	public string developerPayload { get; set; }
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
	public string priceCurrencyCode { get; set; }
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	internal static void RaiseInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseFailed(string message, int response)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(message, response);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}
}

public static class GoogleIAB
{
	/// <summary>Test hook only: internal, so only this library and the tests (Big2.Tests) can set it; while false
	/// (always, in the game) every purchase fails.</summary>
	internal static bool TestPurchaseSucceeds;

	static readonly string[] prices = { "$0.99", "$4.99", "$9.99" };

	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		for (int i = 0; i < skus.Length; i++)
			infos.Add(new GoogleSkuInfo { productId = skus[i], price = prices[i % prices.Length], priceCurrencyCode = "USD" });
		GoogleIABManager.RaiseInventory(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (TestPurchaseSucceeds)
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = sku, developerPayload = developerPayload });
		else
		{
			UnityEngine.Debug.Log("Purchase of " + sku + " failed: unpaid");
			GoogleIABManager.RaisePurchaseFailed("unpaid", 1);
		}
	}
}
