/*
 * Holds one points pack from the store, with every price field kept as a string, and orders packs
 * by the numeric value of price, so sorting a list of them puts the cheapest first.
 */
using System;
using System.Globalization;

/// <summary>
/// A points pack sold through the store, sorted by price.
/// </summary>
public class CurrencyPack : IComparable<CurrencyPack>
{
	public string nameKey;
	public string descriptionKey;
	public string itemid;
	public string price;
	public string formattedPrice;
	public string currency;
	public bool placeHolder;

	public CurrencyPack(string nameKey, string descriptionKey, string itemid, string price, string formattedPrice, string currency, bool placeHolder)
	{
		this.nameKey = nameKey;
		this.descriptionKey = descriptionKey;
		this.itemid = itemid;
		this.price = price;
		this.formattedPrice = formattedPrice;
		this.currency = currency;
		this.placeHolder = placeHolder;
	}

	public int CompareTo(CurrencyPack other)
	{
		// Both prices are parsed with the invariant culture, so "4.99" sorts below "19.99" as a
		// number, not as text; a price that is null or not a number throws.
		return float.Parse(price, CultureInfo.InvariantCulture).CompareTo(float.Parse(other.price, CultureInfo.InvariantCulture));
	}
}
