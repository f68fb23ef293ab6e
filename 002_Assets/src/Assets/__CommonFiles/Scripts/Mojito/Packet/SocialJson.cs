// The project's readers of the social answers (namespace ObveVik.Packet, missing from the sources, written from
// the callers of the friend and guild packets): a player, a guild, a guild member and the guild season as the
// friend and guild servers write them; and the base of the requests that carry the owner's account.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>A request made for the owner: it carries his account (WebNetworkMgr sets it when sending).</summary>
	public abstract class AccountSendPacket : BaseSendPacket
	{
		public long accountSeq;

		protected AccountSendPacket(ServerType serverType, SendType sendType) : base(serverType, sendType) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			form["account_seq"] = accountSeq.ToString();
		}
	}

	public static class SocialJson
	{
		/// <summary>A player: {"userkey", "nickname", "exp", "national_flag", "guild_seq", "guild_name",
		/// "iteminfo_char_id", "picture_url", "picture_reject_flag", "sns_type", "sns_uid", "last_connect_time",
		/// "logout_time", "score", "rankpoint", "gift": {"send_cool_time", "receive_effective_time", "is_received"}}.</summary>
		public static UserInfo ReadUserInfo(JSONNode node)
		{
			UserInfo info = new UserInfo();
			info.userkey = node["userkey"].AsLong;
			info.nickname = node["nickname"].Value;
			info.exp = node["exp"].AsLong;
			info.nationalFlag = node["national_flag"].AsInt;
			info.guildseq = node["guild_seq"].AsLong;
			info.guildname = node["guild_name"].Value;
			info.iteminfo_char_ID = node["iteminfo_char_id"].AsInt;
			info.picture_url = node["picture_url"].Value;
			info.picture_reject_flag = node["picture_reject_flag"].AsBool;
			info.sns_type = (Define.SNSTYPE)node["sns_type"].AsInt;
			info.sns_uid = node["sns_uid"].Value;
			info.lastConnectTime = node["last_connect_time"].AsLong;
			info.logout_time = node["logout_time"].AsLong;
			info.score = node["score"].AsLong;
			info.rankpoint = node["rankpoint"].AsLong;
			JSONNode gift = node["gift"];
			if (gift != null)
			{
				info.giftJoyRecord.sendCoolTime = gift["send_cool_time"].AsLong;
				info.giftJoyRecord.receiveEffectiveTime = gift["receive_effective_time"].AsLong;
				info.giftJoyRecord.isReceived = gift["is_received"].AsBool;
			}
			return info;
		}

		/// <summary>Each item of a JSON array, read by read.</summary>
		public static List<T> ReadList<T>(JSONNode array, System.Func<JSONNode, T> read)
		{
			List<T> list = new List<T>();
			foreach (JSONNode node in array.Childs)
				list.Add(read(node));
			return list;
		}

		/// <summary>A guild: {"guild_seq", "guild_name", "master_nickname", "national_flag", "mcc", "user_count_cur",
		/// "user_count_max", "about", "notice", "join_flag", "rank", "week_rankpoint", "week_rankname",
		/// "invite_event_seq"}.</summary>
		public static GuildInfo ReadGuildInfo(JSONNode node)
		{
			GuildInfo info = new GuildInfo();
			info.guild_seq = node["guild_seq"].AsLong;
			info.guildname = node["guild_name"].Value;
			info.nickname = node["master_nickname"].Value;
			info.national_Flag = node["national_flag"].AsInt;
			info.mcc = node["mcc"].AsInt;
			info.user_count_cur = node["user_count_cur"].AsInt;
			info.user_count_max = node["user_count_max"].AsInt;
			info.about = node["about"].Value;
			info.notice = node["notice"].Value;
			info.join_flag = node["join_flag"].AsBool;
			info.rank = node["rank"].AsInt;
			info.week_rankpoint = node["week_rankpoint"].AsLong;
			info.week_rankname = node["week_rankname"].Value;
			info.inviteeventSeq = node["invite_event_seq"].AsLong;
			return info;
		}

		/// <summary>A guild member: {"seq", "account_seq", "guild_seq", "nickname", "exp", "national_flag", "grade",
		/// "iteminfo_char_id", "picture_url", "picture_reject_flag", "sns_type", "sns_uid", "login_time",
		/// "logout_time", "stamp_time", "rank", "rank_point", "week_rankpoint", "week_rankname",
		/// "reward_rankname" (null when he took no reward yet)}.</summary>
		public static GuildUserInfo ReadGuildUserInfo(JSONNode node)
		{
			GuildUserInfo info = new GuildUserInfo();
			info.seq = node["seq"].AsLong;
			info.account_seq = node["account_seq"].AsLong;
			info.guild_seq = node["guild_seq"].AsLong;
			info.nickname = node["nickname"].Value;
			info.exp = node["exp"].AsLong;
			info.national_Flag = node["national_flag"].AsInt;
			info.grade = (Define.GUILD_USER_GRADE)node["grade"].AsInt;
			info.iteminfo_char_ID = node["iteminfo_char_id"].AsInt;
			info.picture_url = node["picture_url"].Value;
			info.picture_reject_flag = node["picture_reject_flag"].AsBool;
			info.sns_type = (Define.SNSTYPE)node["sns_type"].AsInt;
			info.sns_uid = node["sns_uid"].Value;
			info.login_time = node["login_time"].AsLong;
			info.logout_time = node["logout_time"].AsLong;
			info.stamp_time = node["stamp_time"].AsLong;
			info.rank = node["rank"].AsInt;
			info.rank_point = node["rank_point"].AsLong;
			info.week_rankpoint = node["week_rankpoint"].AsLong;
			info.week_rankname = node["week_rankname"].Value;
			info.reward_rankname = node["reward_rankname"] == null ? null : node["reward_rankname"].Value;
			return info;
		}

		/// <summary>The week of the guild ranking: {"this_week_start_time", "this_week_end_time",
		/// "next_week_start_time", "cur_rank_name"}.</summary>
		public static GuildSeasonInfo ReadGuildSeasonInfo(JSONNode node)
		{
			GuildSeasonInfo info = new GuildSeasonInfo();
			info._thisWeekStartTime = node["this_week_start_time"].AsLong;
			info._thisWeekEndTime = node["this_week_end_time"].AsLong;
			info._nextWeekStartTime = node["next_week_start_time"].AsLong;
			info._curRankName = node["cur_rank_name"].Value;
			return info;
		}
	}
}
