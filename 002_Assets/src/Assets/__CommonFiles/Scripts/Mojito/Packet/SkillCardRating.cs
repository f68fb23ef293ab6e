// The project's web packets of the skill card ratings and the promotion progress (namespace ObveVik.Packet,
// missing from the sources, written from the skill card book and rating popups and the option popup, the callers):
// the owner's ratings of the skill card kinds, rating a kind (the first rating gives a reward) and changing a
// rating; and the progress the promotion server keeps.
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

namespace ObveVik.Packet
{
	public class PacketSendMiscSkillCardRatingUserPointList : AccountSendPacket
	{
		public PacketSendMiscSkillCardRatingUserPointList() : base(ServerType.MiscServer, SendType.MiscSkillCardRatingUserPointList) { }
	}

	/// <summary>"list": the owner's ratings as {"skillcard_type", "rating"}.</summary>
	public class PacketReceiveMiscSkillCardRatingUserPointList : BaseReceivePacket
	{
		public List<SkillCardRatingItem> list = new List<SkillCardRatingItem>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			foreach (JSONNode node in root["list"].Childs)
				list.Add(SkillCardRatingJson.Read(node));
		}
	}

	/// <summary>Rates a skill card kind for the first time (0.5 to 5 stars).</summary>
	public class PacketSendMiscSkillCardRatingAndReward : AccountSendPacket
	{
		public int skillcardType;
		public float rating;

		public PacketSendMiscSkillCardRatingAndReward() : base(ServerType.MiscServer, SendType.MiscSkillCardRatingAndReward) { }

		protected PacketSendMiscSkillCardRatingAndReward(SendType sendType) : base(ServerType.MiscServer, sendType) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["skillcard_type"] = skillcardType.ToString();
			form["rating"] = rating.ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>"item": the rating as the server keeps it.</summary>
	public class PacketReceiveMiscSkillCardRatingAndReward : BaseReceivePacket
	{
		public SkillCardRatingItem item = new SkillCardRatingItem();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			item = SkillCardRatingJson.Read(root["item"]);
		}
	}

	/// <summary>Changes the owner's rating of a kind he rated before.</summary>
	public class PacketSendMiscSkillCardRatingUpdate : PacketSendMiscSkillCardRatingAndReward
	{
		public PacketSendMiscSkillCardRatingUpdate() : base(SendType.MiscSkillCardRatingUpdate) { }
	}

	public class PacketReceiveMiscSkillCardRatingUpdate : PacketReceiveMiscSkillCardRatingAndReward
	{
	}

	public static class SkillCardRatingJson
	{
		public static SkillCardRatingItem Read(JSONNode node)
		{
			SkillCardRatingItem item = new SkillCardRatingItem();
			item.skillcardType = node["skillcard_type"].AsInt;
			item.rating = node["rating"].AsFloat;
			return item;
		}
	}

	/// <summary>The owner's progress for the promotion server: a type, his level and three values.</summary>
	public class PacketSendPromoUpdate : AccountSendPacket
	{
		public int type;
		public int level;
		public int value1;
		public int value2;
		public int value3;

		public PacketSendPromoUpdate() : base(ServerType.PromotionServer, SendType.PromoUpdate) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["type"] = type.ToString();
			form["level"] = level.ToString();
			form["value1"] = value1.ToString();
			form["value2"] = value2.ToString();
			form["value3"] = value3.ToString();
		}
	}

	public class PacketReceivePromoUpdate : BaseReceivePacket
	{
	}
}
