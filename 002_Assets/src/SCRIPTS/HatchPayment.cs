using UnityEngine;

/// <summary>The app environment a store purchase is checked in: the environment's name, the store token and the app's bundle id.</summary>
public class AppEnv
{
	public string appEnv = string.Empty;
	public string token = string.Empty;
	public string clientBundleId = string.Empty;
}

/// <summary>
/// The game's payment helper of the publisher (Hatch): the app environment that a purchase of a product is checked
/// in. The shop's test purchases (GameGlobal.IsFakeIAP) send it with the purchase instead of a store receipt.
/// </summary>
public class HatchPayment : Singleton<HatchPayment>
{
	/// <summary>The app environment of the product: a test purchase runs in the sandbox, without a store token.</summary>
	public AppEnv GetAppEnv(string productID)
	{
		AppEnv env = new AppEnv();
		env.appEnv = "sandbox";
		env.token = string.Empty;
		env.clientBundleId = Application.identifier;
		GodLib.MLog.Log("HatchPayment.GetAppEnv " + productID + " -> " + env.appEnv);
		return env;
	}
}
