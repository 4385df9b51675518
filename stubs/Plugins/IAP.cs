/*
 * Stand-in of the billing plugin: it lists its catalogue for product-data requests, owns no
 * purchases, and answers every purchase unpaid. Only a test may set paidForTests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string price;
	public override string ToString() { return productId + " " + price; }
}

public class GooglePurchase
{
	public string packageName;
	public string productId;
	public override string ToString() { return productId; }
}

public class IAP
{
	static Dictionary<string, string> catalogue = new Dictionary<string, string>
	{
		{ GameConstants.HINT_PACK_10, "$0.99" },
		{ GameConstants.HINT_PACK_40, "$2.99" },
		{ GameConstants.ALL_LEVELS, "$3.99" },
		{ GameConstants.REMOVE_ADS, "$1.99" }
	};

	public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();

	/// <summary>Set by tests alone, to follow what a paid purchase does.</summary>
	public static bool paidForTests;

	public static void requestProductData( string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler )
	{
		completionHandler( androidSkus.Where( catalogue.ContainsKey ).Select( id => new IAPProduct { productId = id, price = catalogue[id] } ).ToList() );
	}

	public static void purchaseConsumableProduct( string productId, Action<bool, string> completionHandler )
	{
		Purchase( productId, false, completionHandler );
	}

	public static void purchaseNonconsumableProduct( string productId, Action<bool, string> completionHandler )
	{
		Purchase( productId, true, completionHandler );
	}

	static void Purchase( string productId, bool owned, Action<bool, string> completionHandler )
	{
		// A purchase succeeds only when paidForTests is set and the id is in the catalogue; the
		// real plugin would go through the store's checkout.
		bool paid = paidForTests && catalogue.ContainsKey( productId );
		Host.Print( "[store] purchase of " + productId + ( paid ? ": paid" : ": not paid" ) );
		if( paid && owned )
			androidPurchasedItems.Add( new GooglePurchase { productId = productId, packageName = productId } );
		completionHandler( paid, paid ? "receipt " + productId : "unpaid" );
	}
}

namespace Prime31
{
	public static class ObjectExtensions
	{
		public static void logObject( this object obj )
		{
			var list = obj as System.Collections.IEnumerable;
			Debug.Log( list == null ? obj : string.Join( ", ", list.Cast<object>() ) );
		}
	}
}
