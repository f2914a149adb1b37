// Stand-in for the game's server: the shop's BuyItemOperation (119). Items are paid with the account's points at the
// costs ItemManager lists; new accounts start with 0 points.
using System.Collections.Generic;

public static partial class Server
{
	/// Points cost of each item, by its ItemID.
	static readonly int[] ItemCosts = { 10, 30, 100, 10, 30, 100, 10, 30, 100, 10, 30, 100 };

	static partial void RegisterShop()
	{
		Ops[119] = BuyItem;
	}

	/// BuyItemID (115) and BuyItemQuantity (116) in; CurrentPoints (131), BuyItemID (132) and BuyItemQty (133) out.
	static void BuyItem(Session s, Dictionary<byte, object> p)
	{
		int id = (int)p[115], qty = (int)p[116];
		Account a = s.Account;
		if (a == null || id < 0 || id >= ItemCosts.Length || qty < 0)
			s.Respond(119, new Dictionary<byte, object>(), 1, "Cannot buy this item");
		else if (a.Points < ItemCosts[id] * qty)
			s.Respond(119, new Dictionary<byte, object> { { 131, a.Points } }, 2, "Not enough points");
		else
		{
			a.Points -= ItemCosts[id] * qty;
			a.Inventory[id] += qty;
			s.Respond(119, new Dictionary<byte, object> { { 131, a.Points }, { 132, id }, { 133, qty } });
		}
	}
}
