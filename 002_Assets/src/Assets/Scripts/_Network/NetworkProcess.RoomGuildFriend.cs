// The project's packet hub, room, guild joining and friend gift part (missing from the sources, written from the
// room, match, guild creation and friend screens, the callers): inviting a friend into the host's room, joining a
// host's room, leaving the match, creating or joining a guild, deleting guild events, friend joy gifts and the
// game record update.
using System;
using System.Text;

public partial class NetworkProcess
{
	/// <summary>The host invites the account into the slot that the room screen picked (GameGlobal.roomInviteIndex).</summary>
	public void Send_CG_INVITE_GUEST(long accountSeq)
	{
		GameGlobal global = GameGlobal.Instance();
		P_CG_INVITE_GUEST packet = new P_CG_INVITE_GUEST();
		packet.pt = global.RoomInfo.playType;
		packet.mapID = global.RoomInfo.mapID;
		packet.accountSeq = accountSeq;
		packet.slot = global.roomInviteIndex;
		Post(packet);
	}

	/// <summary>The guest joins the host's room that he accepted (GameGlobal.joinRoomInfo) into his slot.</summary>
	public void Send_CG_JOIN_HOST()
	{
		GameGlobal global = GameGlobal.Instance();
		JOIN_ROOM room = global.joinRoomInfo;
		P_CG_JOIN_HOST packet = new P_CG_JOIN_HOST();
		packet.pt = room.pt;
		packet.mapID = room.mapId;
		packet.hostGS = room.hostServerId;
		packet.hostID = room.hostId;
		packet.slot = global.myRoomIndex;
		Post(packet);
	}

	/// <summary>Leaves the match (the waiting room or the matching queue).</summary>
	public void Send_CG_LEAVE_MATCH()
	{
		GameGlobal.Instance().isInGameReady = false;
		Post(new P_CG_LEAVE_MATCH());
	}

	/// <summary>Creates a guild of that name and national flag.</summary>
	public void Send_CG_CREATE_GUILD(string guildName, int nationalFlag)
	{
		P_CG_CREATE_GUILD packet = new P_CG_CREATE_GUILD();
		packet.nationalFlag = nationalFlag;
		byte[] name = Encoding.UTF8.GetBytes(guildName ?? string.Empty);
		Buffer.BlockCopy(name, 0, packet.guildName, 0, Math.Min(name.Length, packet.guildName.Length - 1));
		Post(packet);
	}

	/// <summary>Joins the guild; bypass when the guild invited the user (its invitation event guildEventSeq).</summary>
	public void Send_CG_JOIN_GUILD(long guildSeq, bool bypass, long guildEventSeq)
	{
		P_CG_JOIN_GUILD packet = new P_CG_JOIN_GUILD();
		packet.guildSeq = guildSeq;
		packet.bypass = bypass;
		packet.guildeventSeq = guildEventSeq;
		Post(packet);
	}

	/// <summary>Deletes the user's guild event of that seq (-1: all of them).</summary>
	public void Send_CG_DELETE_USER_GUILD_EVENT(long seq)
	{
		P_CG_DELETE_USER_GUILD_EVENT packet = new P_CG_DELETE_USER_GUILD_EVENT();
		packet.seq = seq;
		Post(packet);
	}

	/// <summary>Sends a joy gift to the friend.</summary>
	public void Send_CG_SEND_FRIEND_GIFT_JOY(long friendAccountSeq)
	{
		P_CG_SEND_FRIEND_GIFT_JOY packet = new P_CG_SEND_FRIEND_GIFT_JOY();
		packet.friend_accountSeq = friendAccountSeq;
		Post(packet);
	}

	/// <summary>Takes the joy gift that the friend sent.</summary>
	public void Send_CG_RECEIVE_FRIEND_GIFT_JOY(long friendAccountSeq)
	{
		P_CG_RECEIVE_FRIEND_GIFT_JOY packet = new P_CG_RECEIVE_FRIEND_GIFT_JOY();
		packet.friend_accountSeq = friendAccountSeq;
		Post(packet);
	}

	/// <summary>Takes the joy gifts of all friends (receiveGiftCount: the number of friends who sent one).</summary>
	public void Send_CG_RECEIVE_FRIEND_GIFT_JOY_ALL(int receiveGiftCount)
	{
		P_CG_RECEIVE_FRIEND_GIFT_JOY_ALL packet = new P_CG_RECEIVE_FRIEND_GIFT_JOY_ALL();
		packet.receiveGiftCount = receiveGiftCount;
		Post(packet);
	}

	/// <summary>Asks the server to bring the player's game record up to date.</summary>
	public void Send_CG_UPDATE_GAME_RECORD_INFO()
	{
		Post(new P_CG_UPDATE_GAME_RECORD_INFO());
	}
}
