// Stand-in for the in-app purchase plugin: the store answers unpaid; no product is available, every purchase fails and a restore restores nothing. Only a test's own call makes a purchase succeed.
using System.Collections.Generic;

public delegate void IAPPurchaseConsumableSuccessHandler(string productId);
public delegate void IAPPurchaseConsumableFailHandler();
public delegate void IAPPurchaseNonconsumableSuccessHandler(string productId);
public delegate void IAPPurchaseRestoreHandler(string productId);

public static class TPIAPManager
{
	public static event IAPPurchaseConsumableSuccessHandler iapPurchaseConsumableSuccessEvent;
	public static event IAPPurchaseConsumableFailHandler iapPurchaseConsumableFailEvent;
	public static event IAPPurchaseNonconsumableSuccessHandler iapPurchaseNonconsumableSuccessEvent;
	public static event IAPPurchaseRestoreHandler iapPurchaseRestoreEvent;

	public static IAPRequestState requestState = IAPRequestState.NotAvailable;

	public static string coin1xStr = "coin1x";
	public static string coin2xStr = "coin2x";
	public static string coin3xStr = "coin3x";
	public static string coin4xStr = "coin4x";
	public static string coin5xStr = "coin5x";
	public static string gem1xStr = "gem1x";
	public static string gem2xStr = "gem2x";
	public static string gem3xStr = "gem3x";
	public static string gem4xStr = "gem4x";
	public static string gem5xStr = "gem5x";
	public static string removeadsStr = "removeads";
	public static string doublecoinsStr = "doublecoins";
	public static string starterkitStr = "starterkit";
	public static string plane1Str = "plane1";
	public static string plane2Str = "plane2";
	public static string plane3Str = "plane3";

	public static bool coin1xIsAvailable;
	public static bool coin2xIsAvailable;
	public static bool coin3xIsAvailable;
	public static bool coin4xIsAvailable;
	public static bool coin5xIsAvailable;
	public static bool gem1xIsAvailable;
	public static bool gem2xIsAvailable;
	public static bool gem3xIsAvailable;
	public static bool gem4xIsAvailable;
	public static bool gem5xIsAvailable;
	public static bool doublecoinsIsAvailable;
	public static bool starterkitIsAvailable;
	public static bool plane1IsAvailable;
	public static bool plane2IsAvailable;
	public static bool plane3IsAvailable;

	public static string coin1xPrice = "";
	public static string coin2xPrice = "";
	public static string coin3xPrice = "";
	public static string coin4xPrice = "";
	public static string coin5xPrice = "";
	public static string gem1xPrice = "";
	public static string gem2xPrice = "";
	public static string gem3xPrice = "";
	public static string gem4xPrice = "";
	public static string gem5xPrice = "";
	public static string removeadsPrice = "";
	public static string doublecoinsPrice = "";
	public static string starterkitPrice = "";
	public static string plane1Price = "";
	public static string plane2Price = "";
	public static string plane3Price = "";

	public static void ClearAllEvents()
	{
		iapPurchaseConsumableSuccessEvent = null;
		iapPurchaseConsumableFailEvent = null;
		iapPurchaseNonconsumableSuccessEvent = null;
		iapPurchaseRestoreEvent = null;
	}

	/// <summary>The store is asked and, a second later, answers that no product is available.</summary>
	public static void RequestProductData()
	{
		requestState = IAPRequestState.RequestWaiting;
		TPPluginCallbacks.Later(1f, () => { requestState = IAPRequestState.NotAvailable; });
	}

	// Purchases waiting for the store's answer; a test's TestPurchaseSucceeds answers one paid.
	private static List<string> pendingPurchases = new List<string>();

	/// <summary>The purchase is not paid: the fail event follows a moment later, unless a test's
	/// own call has answered it paid by then.</summary>
	public static void PurchaseConsumableProduct(string productId)
	{
		pendingPurchases.Add(productId);
		TPPluginCallbacks.Later(0.5f, () =>
		{
			if (pendingPurchases.Remove(productId) && iapPurchaseConsumableFailEvent != null)
			{
				iapPurchaseConsumableFailEvent();
			}
		});
	}

	/// <summary>The purchase is not paid. The game listens to no non-consumable fail event, so
	/// the consumable one is raised, as the store does for any failed purchase.</summary>
	public static void PurchaseNonconsumableProduct(string productId)
	{
		PurchaseConsumableProduct(productId);
	}

	/// <summary>Nothing was ever bought, so nothing is restored.</summary>
	public static void RestoreCompletedTransactions()
	{
	}

	/// <summary>Test only: the store reports that productId was paid for, raising its success event;
	/// a pending purchase of it then gets no fail answer.</summary>
	public static void TestPurchaseSucceeds(string productId)
	{
		pendingPurchases.Remove(productId);
		bool isConsumable = productId.StartsWith("coin") || productId.StartsWith("gem");
		if (isConsumable)
		{
			if (iapPurchaseConsumableSuccessEvent != null)
			{
				iapPurchaseConsumableSuccessEvent(productId);
			}
		}
		else if (iapPurchaseNonconsumableSuccessEvent != null)
		{
			iapPurchaseNonconsumableSuccessEvent(productId);
		}
	}

	/// <summary>Test only: the store reports that productId was bought earlier, raising the restore event.</summary>
	public static void TestRestoreSucceeds(string productId)
	{
		if (iapPurchaseRestoreEvent != null)
		{
			iapPurchaseRestoreEvent(productId);
		}
	}
}
