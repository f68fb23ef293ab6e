using GodLib;

namespace Aether
{
	/// <summary>
	/// The game's analytics events (character created, tutorial completed, purchases) for the analytics
	/// services. No analytics service is joined here: each event is written to the log and goes no further.
	/// </summary>
	public static partial class AnalyticsHelper
	{
		/// <summary>An event of the game for the target services.</summary>
		public static void TrackEvent(AnalyticsType type, EventType eventType)
		{
			MLog.Log(string.Format("[Analytics] {0} event {1}", type, eventType));
		}

		/// <summary>A purchase of a product for the price (in dollars) for the target services.</summary>
		public static void TrackPurchase(AnalyticsType type, float price, string productID)
		{
			MLog.Log(string.Format("[Analytics] {0} purchase {1} price {2}", type, productID, price));
		}
	}
}
