// Stand-in for the in-app billing plugin: lists the asked products at fixed prices, and every purchase ends unpaid.
using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Big2.Tests")]

public class GooglePurchase
{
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

	internal static void RaiseInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}
}

public static class GoogleIAB
{
	static readonly string[] prices = { "$0.99", "$4.99", "$9.99" };

	public static void init(string publicKey)
	{
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		// Prices follow the SKU's position and repeat, so a fourth SKU gets $0.99 again; a real
		// store reports each product's own price.
		for (int i = 0; i < skus.Length; i++)
			infos.Add(new GoogleSkuInfo { productId = skus[i], price = prices[i % prices.Length], priceCurrencyCode = "USD" });
		GoogleIABManager.RaiseInventory(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		UnityEngine.Debug.Log("Purchase of " + sku + " failed: unpaid");
	}
}
