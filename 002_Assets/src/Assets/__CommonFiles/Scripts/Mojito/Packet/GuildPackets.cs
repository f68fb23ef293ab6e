// The project's web packets of the guilds (namespace ObveVik.Packet, missing from the sources, written from
// GuildManager, the caller): guild look-ups and searches, the owner's membership and the members, the board,
// the news, the guild's texts and settings, invitations and banishment, grades, attendance (stamps), and the
// weekly guild ranking. The server finds the owner's guild from his account.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>The answers that carry only their result.</summary>
	public class PacketReceiveGuildResult : BaseReceivePacket
	{
	}

	/// <summary>The answers that are a list of guilds ("guilds").</summary>
	public class PacketReceiveGuildList : BaseReceivePacket
	{
		public List<GuildInfo> lstItem = new List<GuildInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstItem = SocialJson.ReadList(root["guilds"], SocialJson.ReadGuildInfo);
		}
	}

	/// <summary>The requests that name a player (a member, or one to invite).</summary>
	public abstract class PacketSendGuildTarget : AccountSendPacket
	{
		public long targetSeq;

		protected PacketSendGuildTarget(SendType sendType) : base(ServerType.GuildServer, sendType) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["target_seq"] = targetSeq.ToString();
		}
	}

	/// <summary>The requests that write a text of the guild.</summary>
	public abstract class PacketSendGuildText : AccountSendPacket
	{
		public string text;

		protected PacketSendGuildText(SendType sendType) : base(ServerType.GuildServer, sendType) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["text"] = text ?? string.Empty;
		}
	}

	// ---------------------------------------------------------------------------------------------------------
	// guilds

	/// <summary>One guild by its number: a list of it, empty when there is none.</summary>
	public class PacketSendGuildInfo : AccountSendPacket
	{
		public long guildSeq;

		public PacketSendGuildInfo() : base(ServerType.GuildServer, SendType.GuildInfo) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["guild_seq"] = guildSeq.ToString();
		}
	}

	public class PacketReceiveGuildInfo : PacketReceiveGuildList
	{
	}

	public class PacketSendGuildRecommendList : AccountSendPacket
	{
		public PacketSendGuildRecommendList() : base(ServerType.GuildServer, SendType.GuildRecommendList) { }
	}

	public class PacketReceiveGuildRecommendList : PacketReceiveGuildList
	{
	}

	public class PacketSendGuildSearchByMasterName : PacketSendGuildText
	{
		public PacketSendGuildSearchByMasterName() : base(SendType.GuildSearchByMasterName) { }
	}

	public class PacketReceiveGuildSearchByMasterName : PacketReceiveGuildList
	{
	}

	public class PacketSendGuildSearchByGuildName : PacketSendGuildText
	{
		public PacketSendGuildSearchByGuildName() : base(SendType.GuildSearchByGuildName) { }
	}

	public class PacketReceiveGuildSearchByGuildName : PacketReceiveGuildList
	{
	}

	// ---------------------------------------------------------------------------------------------------------
	// members

	/// <summary>The owner as a member of his guild ("member"; none when he has no guild).</summary>
	public class PacketSendGuildUserInfo : AccountSendPacket
	{
		public PacketSendGuildUserInfo() : base(ServerType.GuildServer, SendType.GuildUserInfo) { }
	}

	public class PacketReceiveGuildUserInfo : BaseReceivePacket
	{
		public GuildUserInfo item;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			item = root["member"] == null ? null : SocialJson.ReadGuildUserInfo(root["member"]);
		}
	}

	public class PacketSendGuildUserInfoList : AccountSendPacket
	{
		public PacketSendGuildUserInfoList() : base(ServerType.GuildServer, SendType.GuildUserInfoList) { }
	}

	public class PacketReceiveGuildUserInfoList : BaseReceivePacket
	{
		public List<GuildUserInfo> lstItem = new List<GuildUserInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstItem = SocialJson.ReadList(root["members"], SocialJson.ReadGuildUserInfo);
		}
	}

	public class PacketSendGuildInvite : PacketSendGuildTarget
	{
		public PacketSendGuildInvite() : base(SendType.GuildInvite) { }
	}

	public class PacketSendGuildBanish : PacketSendGuildTarget
	{
		public PacketSendGuildBanish() : base(SendType.GuildBanish) { }
	}

	public class PacketSendGuildUpdateUserGrade : PacketSendGuildTarget
	{
		public Define.GUILD_USER_GRADE grade;

		public PacketSendGuildUpdateUserGrade() : base(SendType.GuildUpdateUserGrade) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["grade"] = ((int)grade).ToString();
		}
	}

	public class PacketSendGuildChangeMaster : PacketSendGuildTarget
	{
		public PacketSendGuildChangeMaster() : base(SendType.GuildChangeMaster) { }
	}

	// ---------------------------------------------------------------------------------------------------------
	// board, news and settings

	public class PacketSendGuildBoardList : AccountSendPacket
	{
		public PacketSendGuildBoardList() : base(ServerType.GuildServer, SendType.GuildBoardList) { }
	}

	/// <summary>The board, newest first ("board": the items GuildBoardInfo.ParseJson reads).</summary>
	public class PacketReceiveGuildBoardList : BaseReceivePacket
	{
		public List<GuildBoardInfo> lstItem = new List<GuildBoardInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstItem = new List<GuildBoardInfo>();
			foreach (JSONNode node in root["board"].Childs)
			{
				GuildBoardInfo info = new GuildBoardInfo();
				info.ParseJson(node);
				lstItem.Add(info);
			}
		}
	}

	public class PacketSendGuildBoardWrite : PacketSendGuildText
	{
		public PacketSendGuildBoardWrite() : base(SendType.GuildBoardWrite) { }
	}

	public class PacketSendGuildHistory : AccountSendPacket
	{
		public PacketSendGuildHistory() : base(ServerType.GuildServer, SendType.GuildHistory) { }
	}

	/// <summary>The guild's news, newest first ("history": the items GuildHistoryInfo.ParseJson reads).</summary>
	public class PacketReceiveGuildHistory : BaseReceivePacket
	{
		public List<GuildHistoryInfo> lstItem = new List<GuildHistoryInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstItem = new List<GuildHistoryInfo>();
			foreach (JSONNode node in root["history"].Childs)
			{
				GuildHistoryInfo info = new GuildHistoryInfo();
				info.ParseJson(node);
				lstItem.Add(info);
			}
		}
	}

	public class PacketSendGuildNoticeWrite : PacketSendGuildText
	{
		public PacketSendGuildNoticeWrite() : base(SendType.GuildNoticeWrite) { }
	}

	public class PacketSendGuildAboutWrite : PacketSendGuildText
	{
		public PacketSendGuildAboutWrite() : base(SendType.GuildAboutWrite) { }
	}

	public class PacketSendGuildUpdateJoinFlag : AccountSendPacket
	{
		public bool joinFlag;

		public PacketSendGuildUpdateJoinFlag() : base(ServerType.GuildServer, SendType.GuildUpdateJoinFlag) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["join_flag"] = joinFlag ? "1" : "0";
		}
	}

	/// <summary>The guild's flag (a national flag id).</summary>
	public class PacketSendGuildChangeFlag : AccountSendPacket
	{
		public int flagID;

		public PacketSendGuildChangeFlag() : base(ServerType.GuildServer, SendType.GuildChangeFlag) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["flag_id"] = flagID.ToString();
		}
	}

	// ---------------------------------------------------------------------------------------------------------
	// attendance

	public class PacketSendGuildStampInfo : AccountSendPacket
	{
		public PacketSendGuildStampInfo() : base(ServerType.GuildServer, SendType.GuildStampInfo) { }
	}

	/// <summary>The guild's attendance of the last days ("stamps").</summary>
	public class PacketReceiveGuildStampInfo : BaseReceivePacket
	{
		public List<GuildStampInfo> lstItem = new List<GuildStampInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstItem = new List<GuildStampInfo>();
			foreach (JSONNode node in root["stamps"].Childs)
				lstItem.Add(GuildStampInfo.FromJson(node));
		}
	}

	public class PacketSendGuildStamp : AccountSendPacket
	{
		public PacketSendGuildStamp() : base(ServerType.GuildServer, SendType.GuildStamp) { }
	}

	public class PacketSendGuildStampReward : AccountSendPacket
	{
		public PacketSendGuildStampReward() : base(ServerType.GuildServer, SendType.GuildStampReward) { }
	}

	// ---------------------------------------------------------------------------------------------------------
	// ranking

	public class PacketSendGuildRankInfo : AccountSendPacket
	{
		public PacketSendGuildRankInfo() : base(ServerType.GuildServer, SendType.GuildRankInfo) { }
	}

	/// <summary>This week's ranking: "total_ranker_count", "top_rank" and "my_rank_around" (guild lists).</summary>
	public class PacketReceiveGuildRankInfo : BaseReceivePacket
	{
		public GuildRankInfo info = new GuildRankInfo();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			info = new GuildRankInfo();
			info._totalRankerCount = root["total_ranker_count"].AsInt;
			info._lstTopRank = SocialJson.ReadList(root["top_rank"], SocialJson.ReadGuildInfo);
			info._lstMyRankAround = SocialJson.ReadList(root["my_rank_around"], SocialJson.ReadGuildInfo);
		}
	}

	public class PacketSendGuildLastWeekRanker : AccountSendPacket
	{
		public PacketSendGuildLastWeekRanker() : base(ServerType.GuildServer, SendType.GuildLastWeekRanker) { }
	}

	public class PacketReceiveGuildLastWeekRanker : BaseReceivePacket
	{
		public List<GuildInfo> lstGuildInfo = new List<GuildInfo>();

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			lstGuildInfo = SocialJson.ReadList(root["guilds"], SocialJson.ReadGuildInfo);
		}
	}

	public class PacketSendGuildSeasonInfo : AccountSendPacket
	{
		public PacketSendGuildSeasonInfo() : base(ServerType.GuildServer, SendType.GuildSeasonInfo) { }
	}

	/// <summary>This week's guild season ("season").</summary>
	public class PacketReceiveGuildSeasonInfo : BaseReceivePacket
	{
		public GuildSeasonInfo item;

		public override void JsonToPacket(JSONNode root)
		{
			base.JsonToPacket(root);
			item = root["season"] == null ? null : SocialJson.ReadGuildSeasonInfo(root["season"]);
		}
	}
}
