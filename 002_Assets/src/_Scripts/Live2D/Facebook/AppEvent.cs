/*
 * Sends game analytics events to Facebook App Events. A fixed table maps each supported
 * AnalyticsHelper event type to a standard Facebook event name and, for level-ups, a Level
 * parameter. LogAppEvent looks the event up in that table and drops types the table lacks. The
 * purchase methods build a product_id parameter and send either a purchase with its price or a
 * cancelled-purchase event.
 */
using System.Collections.Generic;
using Facebook.Unity;
using GodLib;

namespace Aether.Facebook
{
    public class AppEvent
    {
        /// <summary>
        /// Event name plus optional parameters; param stays null for entries that have none, and
        /// FB.LogAppEvent receives that null.
        /// </summary>
        private class EventData
        {
            public string eventName;
            public Dictionary<string, object> param;
        }

        /// <summary>
        /// All level-up types share one event name and differ only in the Level value; for example,
        /// CharacterLevelUpWith20 sends fb_mobile_level_achieved with Level 20. Each parameter
        /// dictionary is built once and passed on every call for its type.
        /// </summary>
        private static readonly Dictionary<AnalyticsHelper.EventType, EventData> EventNameDic = new Dictionary<AnalyticsHelper.EventType, EventData>
        {
            { AnalyticsHelper.EventType.CharacterCreate, new EventData() { eventName = "fb_mobile_complete_registration" } },
            { AnalyticsHelper.EventType.TutorialComplete, new EventData() { eventName = "fb_mobile_tutorial_completion" } },
            { AnalyticsHelper.EventType.CharacterLevelUpWith2, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 2 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith3, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 3 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith4, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 4 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith5, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 5 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith6, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 6 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith7, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 7 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith8, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 8 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith9, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 9 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith10, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 10 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith20, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 20 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith30, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 30 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith40, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 40 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith50, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 50 }}}},
            { AnalyticsHelper.EventType.CharacterLevelUpWith60, new EventData() { eventName = "fb_mobile_level_achieved", param = new Dictionary<string, object>() { { "Level", 60 }}}},
        };

        public static void LogAppEvent(AnalyticsHelper.EventType eventType)
        {
            // Types missing from the table are logged as an error, and nothing is sent.
            if (false == EventNameDic.ContainsKey(eventType))
            {
                MLog.LogError("LogAppEvent: not expected EventType!");
                return;
            }

            // The value-to-sum argument is null, so only the name and the table parameters go out.
            FB.LogAppEvent(EventNameDic[eventType].eventName, null, EventNameDic[eventType].param);
        }

        public static void LogPurchase(float price, string productId)
        {
            var parameters = new Dictionary<string, object>() { { "product_id", productId } };
            // The currency argument is null, and the SDK gets a new dictionary copied from
            // parameters.
            FB.LogPurchase(price, null, new Dictionary<string, object>(parameters));
        }

        public static void LogPurchaseCancelled(float price, string productId)
        {
            var parameters = new Dictionary<string, object>() { { "product_id", productId } };
            // Sent as the named event fb_mobile_purchase_cancelled with only the product_id
            // parameter and no value to sum.
            FB.LogAppEvent("fb_mobile_purchase_cancelled", null, parameters);
        }
    }
}
