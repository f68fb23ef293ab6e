// The project's web packets of the game tool (namespace ObveVik.Packet, missing from the sources, written from
// GameToolManager and the special shop popups, the callers): the special shop's events and products, buying
// one of its products, and the shop items the server switches off or marks new.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>The special shop's open events and their products.</summary>
	public class SendGetGameToolSpecialShop : AccountSendPacket
	{
		public SendGetGameToolSpecialShop() : base(ServerType.BillingServer, SendType.GetGameToolSpecialShop) { }
	}

	/// <summary>"event_list": the events (SpecialEventID's JSON), "product_list": the products (SpecialListID's JSON).</summary>
	public class ReceiveGetGameToolSpecialShop : BaseReceivePacket
	{
		public List<SpecialEventID> lstEvent = new List<SpecialEventID>();
		public List<SpecialListID> lstList = new List<SpecialListID>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			foreach (JSONNode node in root["event_list"].Childs)
			{
				SpecialEventID eventID = new SpecialEventID();
				eventID.ParseJson(node);
				lstEvent.Add(eventID);
			}
			foreach (JSONNode node in root["product_list"].Childs)
			{
				SpecialListID listID = new SpecialListID();
				listID.ParseJson(node);
				lstList.Add(listID);
			}
		}
	}

	/// <summary>Buys a special shop product: with rubies, or with the store's payment (its receipt address and key).</summary>
	public class SendBuyGameToolSpecialShop : AccountSendPacket
	{
		public int eventSeq;
		public int listSeq;
		public int payType;
		public string receiptUrl;
		public string paymentKey;
		public int doNotifyToHatch;
		public string appEnv;
		public string accessToken;
		public string clientBundleId;

		public SendBuyGameToolSpecialShop() : base(ServerType.BillingServer, SendType.BuyGameToolSpecialShop) { }

		protected SendBuyGameToolSpecialShop(SendType sendType) : base(ServerType.BillingServer, sendType) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["event_seq"] = eventSeq.ToString();
			form["list_seq"] = listSeq.ToString();
			form["pay_type"] = payType.ToString();
			form["receipt_url"] = receiptUrl ?? string.Empty;
			form["payment_key"] = paymentKey ?? string.Empty;
			form["do_notify_to_hatch"] = doNotifyToHatch.ToString();
			form["app_env"] = appEnv ?? string.Empty;
			form["access_token"] = accessToken ?? string.Empty;
			form["client_bundle_id"] = clientBundleId ?? string.Empty;
		}
	}

	/// <summary>The same purchase without the store (test purchases, GameGlobal.IsFakeIAP); the market it names.</summary>
	public class SendBuyGameToolSpecialShopDradevoSkip : SendBuyGameToolSpecialShop
	{
		public int marketCode;

		public SendBuyGameToolSpecialShopDradevoSkip() : base(SendType.BuyGameToolSpecialShopDradevoSkip) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["market_code"] = marketCode.ToString();
		}
	}

	/// <summary>The products go to the mailbox; the answer only says whether the purchase went through.</summary>
	public class ReceiveBuyGameToolSpecialShop : BaseReceivePacket
	{
	}

	/// <summary>The shop items the server switches off and the ones it marks new.</summary>
	public class SendGetGameToolItemStatus : AccountSendPacket
	{
		public SendGetGameToolItemStatus() : base(ServerType.MiscServer, SendType.GetGameToolItemStatus) { }
	}

	/// <summary>"disable_list" and "new_list": items as {"type": GAMETOOL_ITEM_TYPE, "id": item id}.</summary>
	public class ReceiveGetGameToolItemStatus : BaseReceivePacket
	{
		public List<DisableItem> lstDisable = new List<DisableItem>();
		public List<NewItem> lstNew = new List<NewItem>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			foreach (JSONNode node in root["disable_list"].Childs)
			{
				DisableItem item = new DisableItem();
				item.ParseJson(node);
				lstDisable.Add(item);
			}
			foreach (JSONNode node in root["new_list"].Childs)
			{
				NewItem item = new NewItem();
				item.ParseJson(node);
				lstNew.Add(item);
			}
		}
	}
}
