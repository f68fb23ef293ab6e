// Stand-in of the game's billing, misc, promotion and login web servers for the outgame screens: the special shop (its open
// events and products; buying one with rubies; a real-money product stays unpaid), the shop items switched off or new,
// the skill card ratings, the promotion progress and the daily login reward. Answers the JSON the client's ObveVik.Packet classes
// (GameToolShop.cs, SkillCardRating.cs, LoginReward.cs) read; every request carries the asking player's "account_seq".
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class OutgameRoutes
	{
		/// <summary>ObveVik.Packet.ErrorType values these answers use.</summary>
		public const int ERROR_NO_USER = 30001;
		public const int ERROR_SPECIAL_PRODUCT_CLOSED = 50002;		// BUYSPECIALPRODUCT__SPECIAL_PRODUCT_CLOSED
		public const int ERROR_NOT_ENOUGH_MONEY = 50010;
		public const int ERROR_NOT_PAID = 50011;					// the store did not take the payment (billing stand-in)
		public const int ERROR_ALREADY_RATED = 80001;				// MISCSKILLCARDRATINGANDREWARD__ALREADY_RATED_SKILL_CARD_TYPE
		public const int ERROR_NOT_RATED = 80002;					// MISCSKILLCARDRATINGUPDATE__NOT_RATED_SKILL_CARD_TYPE

		/// <summary>SpecialListID.PAY_TYPE.GEM: paid with rubies.</summary>
		const int PAY_GEM = 1;

		static JsonObject Result(int result) { return new JsonObject { ["result"] = result }; }

		/// <summary>The answer of an outgame request; null when the path is none of these.</summary>
		public static JsonObject Answer(Store store, string path, NameValueCollection q)
		{
			switch (path)
			{
				case "/billing/GetGameToolSpecialShop":
				case "/billing/BuyGameToolSpecialShop":
				case "/billing/BuyGameToolSpecialShopDradevoSkip":
				case "/misc/GetGameToolItemStatus":
				case "/misc/MiscSkillCardRatingUserPointList":
				case "/misc/MiscSkillCardRatingAndReward":
				case "/misc/MiscSkillCardRatingUpdate":
				case "/promotion/PromoUpdate":
				case "/login/CheckLoginReward":
					break;
				default:
					return null;
			}
			long seq;
			long.TryParse(q["account_seq"], out seq);
			Account account = store.Find(seq);
			if (account == null)
				return Result(ERROR_NO_USER);

			lock (store.Lock)
			{
				switch (path)
				{
					case "/billing/GetGameToolSpecialShop":
						return new JsonObject
						{
							["result"] = 0,
							["event_list"] = new JsonArray(store.SpecialEvents.Select(e => e.DeepClone()).ToArray()),
							["product_list"] = new JsonArray(store.SpecialProducts.Select(p => p.DeepClone()).ToArray()),
						};
					case "/billing/BuyGameToolSpecialShop":
					case "/billing/BuyGameToolSpecialShopDradevoSkip":
						return BuySpecial(store, account, q, path.EndsWith("DradevoSkip"));
					case "/misc/GetGameToolItemStatus":
						return new JsonObject { ["result"] = 0, ["disable_list"] = new JsonArray(), ["new_list"] = new JsonArray() };
					case "/misc/MiscSkillCardRatingUserPointList":
						{
							JsonArray list = new JsonArray();
							if (store.SkillCardRatings.TryGetValue(seq, out var ratings))
							{
								foreach (var pair in ratings)
									list.Add(new JsonObject { ["skillcard_type"] = pair.Key, ["rating"] = pair.Value });
							}
							return new JsonObject { ["result"] = 0, ["list"] = list };
						}
					case "/misc/MiscSkillCardRatingAndReward":
					case "/misc/MiscSkillCardRatingUpdate":
						return Rate(store, account, q, path.EndsWith("Update"));
					case "/login/CheckLoginReward":
						{
							// ReceiveCheckLoginReward: the login reward is given once a (UTC) day, at the first check of the day
							DateTime today = DateTime.UtcNow.Date;
							DateTime last;
							bool reward = !store.LoginRewardDays.TryGetValue(seq, out last) || last != today;
							store.LoginRewardDays[seq] = today;
							if (reward)
								Log.Write("login: today's login reward for account " + seq);
							return new JsonObject { ["result"] = 0, ["reward"] = reward ? 1 : 0 };
						}
					case "/promotion/PromoUpdate":
						{
							int[] values = new[] { "type", "level", "value1", "value2", "value3" }.Select(k => { int v; int.TryParse(q[k], out v); return v; }).ToArray();
							store.PromoProgress[seq] = values;
							return Result(0);
						}
				}
			}
			return null;
		}

		/// <summary>A special shop purchase: the event and product must be open and not sold out; a ruby product takes its
		/// price from the wallet; a real-money product needs a payment the store took, which the billing stand-in never
		/// reports, so it answers unpaid. The products go to the mailbox.</summary>
		static JsonObject BuySpecial(Store store, Account account, NameValueCollection q, bool skipStore)
		{
			int eventSeq, listSeq, payType;
			int.TryParse(q["event_seq"], out eventSeq);
			int.TryParse(q["list_seq"], out listSeq);
			int.TryParse(q["pay_type"], out payType);
			JsonObject ev = store.SpecialEvents.FirstOrDefault(e => (int?)e["seq"] == eventSeq);
			JsonObject product = store.SpecialProducts.FirstOrDefault(p => (int?)p["seq"] == listSeq);
			if (ev == null || product == null)
				return Result(ERROR_SPECIAL_PRODUCT_CLOSED);
			JsonObject purchase = ev["purchase_info"] as JsonObject;
			if (purchase == null || !purchase.ContainsKey(listSeq.ToString()))
				return Result(ERROR_SPECIAL_PRODUCT_CLOSED);
			int sold;
			int.TryParse(purchase[listSeq.ToString()]?.ToString(), out sold);
			int sellMax = (int?)product["sell_count"] ?? 0;
			long finish = (long?)ev["finish_time"] ?? 0;
			if (sold >= sellMax || (finish > 0 && finish < DateTimeOffset.UtcNow.ToUnixTimeSeconds()))
				return Result(ERROR_SPECIAL_PRODUCT_CLOSED);

			int productPayType = (int?)product["pay_type"] ?? PAY_GEM;
			if (productPayType == PAY_GEM)
			{
				long cost = (long?)product["pay_cost"] ?? 0;
				if (account.Cash < cost)
					return Result(ERROR_NOT_ENOUGH_MONEY);
				account.Cash -= cost;
			}
			else
			{
				// real money: the store's payment is never confirmed by the stand-in (and a test purchase skips the store)
				Log.Write("billing: special product " + listSeq + " for account " + account.AccountSeq + " not paid" + (skipStore ? " (store skipped)" : ""));
				return Result(ERROR_NOT_PAID);
			}
			purchase[listSeq.ToString()] = (sold + 1).ToString();
			Log.Write("billing: special product " + listSeq + " bought by account " + account.AccountSeq);
			return Result(0);
		}

		/// <summary>A skill card rating: the first one of a kind (its reward goes by mail), or a change of a rated kind.</summary>
		static JsonObject Rate(Store store, Account account, NameValueCollection q, bool update)
		{
			int type;
			float rating;
			int.TryParse(q["skillcard_type"], out type);
			float.TryParse(q["rating"], NumberStyles.Float, CultureInfo.InvariantCulture, out rating);
			if (!store.SkillCardRatings.TryGetValue(account.AccountSeq, out var ratings))
				store.SkillCardRatings[account.AccountSeq] = ratings = new System.Collections.Generic.Dictionary<int, float>();
			bool rated = ratings.ContainsKey(type);
			if (update && !rated)
				return Result(ERROR_NOT_RATED);
			if (!update && rated)
				return Result(ERROR_ALREADY_RATED);
			ratings[type] = Math.Max(0f, Math.Min(5f, rating));
			return new JsonObject { ["result"] = 0, ["item"] = new JsonObject { ["skillcard_type"] = type, ["rating"] = ratings[type] } };
		}
	}
}
