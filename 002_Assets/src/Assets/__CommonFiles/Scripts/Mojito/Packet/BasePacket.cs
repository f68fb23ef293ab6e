// The project's web packet bases (namespace ObveVik.Packet, missing from the sources, written from their
// callers: Mojito/Util.cs, PacketWrapper, WebNetworkMgr): a request names its server and its command and
// carries its fields as form values; an answer is a JSON object whose "result" is 0 on success.
using System.Collections.Generic;
using SimpleJSON;

namespace ObveVik.Packet
{
	/// <summary>The web servers a request can go to; WebDefineURL gives their addresses.</summary>
	public enum ServerType
	{
		LoginServer,
		FriendServer,
		GuildServer,
		BillingServer,
		PromotionServer,
		MiscServer,
		AtomServer,
		MissionServer,
		TranslationServer,
	}

	/// <summary>The command of a request: its name is the last part of the request's address.</summary>
	public enum SendType
	{
		LoginProcess,
		RollbackWithdraw,
		GetChatServerInfo,
		GetGameToolSpecialShop, BuyGameToolSpecialShop, BuyGameToolSpecialShopDradevoSkip, GetGameToolItemStatus,
		MiscSkillCardRatingUserPointList, MiscSkillCardRatingAndReward, MiscSkillCardRatingUpdate, PromoUpdate, FriendInviteAchievement,
		// friends, players and the weekly ranking (WebNetworkMgr.Social.cs)
		GetAllFriendList, GetFriendRecommendList, GetFriendRequestList, GetUsersInfo, GetUsersInfoByNickName, GetSnsFriendList,
		GetOverlappedUserInfo, GetMyAccrueJoyRankInfo, GetMyAccrueJoyLastRankInfo, GetAccrueJoyRankList,
		// guilds (WebNetworkMgr.Social.cs)
		GuildInfo, GuildRecommendList, GuildSearchByMasterName, GuildSearchByGuildName, GuildUserInfo, GuildUserInfoList,
		GuildBoardList, GuildBoardWrite, GuildHistory, GuildNoticeWrite, GuildAboutWrite, GuildUpdateJoinFlag, GuildInvite,
		GuildBanish, GuildUpdateUserGrade, GuildChangeMaster, GuildChangeFlag, GuildStampInfo, GuildStamp, GuildStampReward,
		GuildRankInfo, GuildLastWeekRanker, GuildSeasonInfo,
		// friend requests and SNS achievements (WebNetworkMgr.Friends.cs)
		RequestFriend, AcceptFriend, DenyFriend, DeleteFriend, GetFacebookAchievementList, CompleteSnsAchievement,
		// the daily login reward (WebNetworkMgr.LoginReward.cs)
		CheckLoginReward,
		// a guild member's weekly rank, friend joy gifts, the match waiting time (WebNetworkMgr.GiftsRanks.cs)
		GetMyRank, GetSendGiftJoyCount, GetFriendGiftJoyRecords, MatchWaitingTimeExpectation,
		// the winning streaks schedule (WebNetworkMgr.Options.cs)
		GetWinningStreaksInfo,
	}

	/// <summary>The answer codes of the web servers (ErrorServerType gives each server's range).</summary>
	public enum ErrorType
	{
		SUCCESS = 0,

		ERROR_NO_USER = (int)ErrorServerType.ServerCommon + 1,
		ERROR_INVALID_SESSION = (int)ErrorServerType.ServerCommon + 10,
		ERROR_DUPLICATE_LOGIN = (int)ErrorServerType.ServerCommon + 14,

		ACCEPTFRIEND__MAX_FRIEND_COUNT_MINE = (int)ErrorServerType.FriendServer + 1,
		ACCEPTFRIEND__MAX_FRIEND_COUNT_YOURS,
		REQUESTFRIEND__TARGET_MAX_FRIEND_COUNT,
		REQUESTFREIND__REQUEST_TO_ALREADY_FRIEND,

		ERROR_NOT_GUILD_MEMBER = (int)ErrorServerType.GuildServer + 1,
		ERROR_ALREADY_HAS_GUILD,
		ERROR_INVALID_GUILD_GRADE,
		ERROR_INVALID_GUILDKEY,
		GUILDSTAMP__ALREADY_GUILD_STAMP,
		GUIDLSTAMP__INVALID_GUILD_STAMP_TIME,
		GUILDSTAMPREWARD__NOT_STAMP_YESTERDAY,

		GIVEMEINAPPITEM__ALREADY_BOUGHT_DAYPASS_ITEM = (int)ErrorServerType.BillingServer + 1,
		BUYSPECIALPRODUCT__SPECIAL_PRODUCT_CLOSED,

		MISCSKILLCARDRATINGANDREWARD__ALREADY_RATED_SKILL_CARD_TYPE = (int)ErrorServerType.MiscServer + 1,
		MISCSKILLCARDRATINGUPDATE__NOT_RATED_SKILL_CARD_TYPE,
	}

	/// <summary>A web request: where it goes and the form values it carries.</summary>
	public abstract class BaseSendPacket
	{
		public ServerType _ServerType;
		public SendType _SendType;
		/// <summary>The command part of the address when it is not the SendType's name.</summary>
		public string _ForceUrl;
		/// <summary>Answered in the client without a request (Util.ExtractPacket counts it a success).</summary>
		public bool _UseFakeServer;

		protected BaseSendPacket(ServerType serverType, SendType sendType)
		{
			_ServerType = serverType;
			_SendType = sendType;
		}

		/// <summary>The request's fields, as the server reads them.</summary>
		public abstract void PacketToForm(Dictionary<string, string> form);
	}

	/// <summary>A web answer: "result" (0 is success) and the fields of the answer.</summary>
	public class BaseReceivePacket
	{
		public int result;

		public virtual void JsonToPacket(JSONNode root)
		{
			result = root["result"].AsInt;
		}
	}
}
