// Stand-in of the publisher SDK's billing (global namespace, as the game's files call it): no store can
// be reached, so every purchase ends unpaid (its success callback is never called), there is nothing to
// restore, and there are no promotion codes. JoypleBillingController is the SDK's former name of it.
using System;
using UnityEngine;

public class DradevoBillingController
{
	/// <summary>Restore result: 0 restored, 1 nothing to restore, other values errors.</summary>
	public delegate void CallbackRestore(int result);

	const int RestoreNotNeeded = 1;

	static DradevoBillingController s_instance;
	public static DradevoBillingController instance { get { return s_instance ?? (s_instance = new DradevoBillingController()); } }

	protected DradevoBillingController() { }

	/// <summary>Whether the next purchase's receipt goes straight to the game server (set by the shop).</summary>
	public bool _isDirectReceipt;

	static void Unpaid(string what, string productId)
	{
		Debug.Log("[DradevoBilling] " + what + " " + productId + ": no store here, the purchase is not paid");
	}

	public void BuyItem(string productId, int price, string itemName, string subscriptionId, bool isSubscription, Action onSuccess)
	{
		Unpaid("BuyItem", productId);
	}

	public void BuySpecialItem(string productId, int price, string itemName, string subscriptionId, bool isSubscription)
	{
		Unpaid("BuySpecialItem", productId);
	}

	/// <summary>The store-skipping test purchase also needs the publisher's billing server: unpaid.</summary>
	public void GiveMeInAppItemDradevoSkip(string itemName, int price, int consumable, string productId, int count, Action onSuccess, string appEnv, string token, string clientBundleId)
	{
		Unpaid("GiveMeInAppItemDradevoSkip", productId);
	}

	public void GiveMeInAppItemJoypleSkip(string itemName, int price, int consumable, string productId, int count, Action onSuccess, string appEnv, string token, string clientBundleId)
	{
		Unpaid("GiveMeInAppItemJoypleSkip", productId);
	}

	public void RestoreItem(CallbackRestore callback)
	{
		callback?.Invoke(RestoreNotNeeded);
	}

	/// <summary>Asks the publisher for promotion codes: there are none; answers at once.</summary>
	public void GetPromoCode(Action onReceived)
	{
		onReceived?.Invoke();
	}

	public void SetPromotionItems() { }
}

/// <summary>The SDK's former name of <see cref="DradevoBillingController"/>: the same controller.</summary>
public class JoypleBillingController : DradevoBillingController
{
	protected JoypleBillingController() { }
}
