// Definitions the packet files name that are missing from the sources (the project's own, written from the
// packet files): the size constants they write with, the top-level packet type enums that repeat
// Packet_CG's numbers (the CG/GG packet files name them unqualified), and the fixed field lengths.
using System;

/// <summary>Byte sizes of the field types, as the packets write them.</summary>
public static class TYPE_INFO
{
	public const int ByteSize = sizeof(byte);
	public const int BoolSize = sizeof(bool);
	public const int ShortSize = sizeof(short);
	public const int IntSize = sizeof(int);
	public const int LongSize = sizeof(long);
}

public enum MEM_SIZE
{
	BOOL = sizeof(bool),
	SHORT = sizeof(short),
	INT = sizeof(int),
	FLOAT = sizeof(float),
	LONG = sizeof(long),
	INT64 = sizeof(long),
}

public static class MemoryManager
{
	public const int SIZE_BOOL = sizeof(bool);
	public const int SIZE_SHORT = sizeof(short);
	public const int SIZE_INT = sizeof(int);
	public const int SIZE_LONG = sizeof(long);
}

/// <summary>The client-to-game-server packet types, under the top-level name some packet files use.</summary>
public enum PACKET_CG
{
	CG_AUTO_MATCH = (int)Packet_CG.PACKET_CG.CG_AUTO_MATCH,
	CG_AUTO_PLAY = (int)Packet_CG.PACKET_CG.CG_AUTO_PLAY,
	CG_BETTING = (int)Packet_CG.PACKET_CG.CG_BETTING,
	CG_BUYOUT = (int)Packet_CG.PACKET_CG.CG_BUYOUT,
	CG_CHEAT_COMMAND = (int)Packet_CG.PACKET_CG.CG_CHEAT_COMMAND,
	CG_CHECK_SESSION_FOR_RECONNECT = (int)Packet_CG.PACKET_CG.CG_CHECK_SESSION_FOR_RECONNECT,
	CG_CLEAR_LAST_GAME_RECORD = (int)Packet_CG.PACKET_CG.CG_CLEAR_LAST_GAME_RECORD,
	CG_CONTINUE_INGAME = (int)Packet_CG.PACKET_CG.CG_CONTINUE_INGAME,
	CG_CREATE_USER = (int)Packet_CG.PACKET_CG.CG_CREATE_USER,
	CG_DELAYED_PINGPONG = (int)Packet_CG.PACKET_CG.CG_DELAYED_PINGPONG,
	CG_DELETE_USER_MISSION = (int)Packet_CG.PACKET_CG.CG_DELETE_USER_MISSION,
	CG_DRAW_SELECT_CARD = (int)Packet_CG.PACKET_CG.CG_DRAW_SELECT_CARD,
	CG_EMOTICON = (int)Packet_CG.PACKET_CG.CG_EMOTICON,
	CG_EXIT_PLAY = (int)Packet_CG.PACKET_CG.CG_EXIT_PLAY,
	CG_FINISH_TURN = (int)Packet_CG.PACKET_CG.CG_FINISH_TURN,
	CG_GAME_EQUIP_USER_SKILLCARD = (int)Packet_CG.PACKET_CG.CG_GAME_EQUIP_USER_SKILLCARD,
	CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM = (int)Packet_CG.PACKET_CG.CG_GIVE_ME_AD_WATCH_INSTANCE_ITEM,
	CG_INGAME_CHAT = (int)Packet_CG.PACKET_CG.CG_INGAME_CHAT,
	CG_INVITE_GUEST = (int)Packet_CG.PACKET_CG.CG_INVITE_GUEST,
	CG_JOIN_HOST = (int)Packet_CG.PACKET_CG.CG_JOIN_HOST,
	CG_LEAVE_MATCH = (int)Packet_CG.PACKET_CG.CG_LEAVE_MATCH,
	CG_LOADING_SUCCESS = (int)Packet_CG.PACKET_CG.CG_LOADING_SUCCESS,
	CG_LOAN = (int)Packet_CG.PACKET_CG.CG_LOAN,
	CG_LOGIN = (int)Packet_CG.PACKET_CG.CG_LOGIN,
	CG_MINI_BATTLE_SELECT = (int)Packet_CG.PACKET_CG.CG_MINI_BATTLE_SELECT,
	CG_PACKET_LOCK_TYPE_BEGIN = (int)Packet_CG.PACKET_CG.CG_PACKET_LOCK_TYPE_BEGIN,
	CG_PACKET_LOCK_TYPE_END = (int)Packet_CG.PACKET_CG.CG_PACKET_LOCK_TYPE_END,
	CG_PASS_TURN = (int)Packet_CG.PACKET_CG.CG_PASS_TURN,
	CG_PING = (int)Packet_CG.PACKET_CG.CG_PING,
	CG_PONG = (int)Packet_CG.PACKET_CG.CG_PONG,
	CG_READY_OK = (int)Packet_CG.PACKET_CG.CG_READY_OK,
	CG_REMOVE_SKILLCARD = (int)Packet_CG.PACKET_CG.CG_REMOVE_SKILLCARD,
	CG_SELECT_PRISON_BREAK_WAY = (int)Packet_CG.PACKET_CG.CG_SELECT_PRISON_BREAK_WAY,
	CG_SERVER_TIME = (int)Packet_CG.PACKET_CG.CG_SERVER_TIME,
	CG_SHARED_STATUS = (int)Packet_CG.PACKET_CG.CG_SHARED_STATUS,
	CG_SINGLE_MATCH = (int)Packet_CG.PACKET_CG.CG_SINGLE_MATCH,
	CG_THROW_DICE = (int)Packet_CG.PACKET_CG.CG_THROW_DICE,
	CG_UPDATE_USER_INFO = (int)Packet_CG.PACKET_CG.CG_UPDATE_USER_INFO,
	CG_USER_DETAIL_INFO = (int)Packet_CG.PACKET_CG.CG_USER_DETAIL_INFO,
	CG_USER_INFO = (int)Packet_CG.PACKET_CG.CG_USER_INFO,
	CG_USER_ITEM_CHARACTER_LIST = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_CHARACTER_LIST,
	CG_USER_ITEM_DICE_LIST = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_DICE_LIST,
	CG_USER_ITEM_OTHER_LIST = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_OTHER_LIST,
	CG_USER_ITEM_SKILLCARD_LIST = (int)Packet_CG.PACKET_CG.CG_USER_ITEM_SKILLCARD_LIST,
	CG_USER_MAIL_LIST = (int)Packet_CG.PACKET_CG.CG_USER_MAIL_LIST,
	CG_USE_SKILLCARD = (int)Packet_CG.PACKET_CG.CG_USE_SKILLCARD,
	CG_USE_VIP_PRIVILEGE = (int)Packet_CG.PACKET_CG.CG_USE_VIP_PRIVILEGE,
}

public enum PACKET_GG
{
	GG_USER_DISCONNECTED = (int)Packet_CG.PACKET_CG.GG_USER_DISCONNECTED,
}

/// <summary>The length of the chat login key.</summary>
public enum MAX_CHAT_AUTHDATA
{
	MAX_CHAT_AUTHDATA_LENGTH = 65,
}

public enum PacketDef
{
	/// <summary>As the answer P_GC_INGAME_CHAT carries it.</summary>
	MAX_INGAME_CHAT_LENGTH = 129,
}

public enum CG_SharedStatus_Def
{
	/// <summary>As the answer P_GC_SHARED_STATUS carries it.</summary>
	CG_SHAREDSTATUS_LENGTH = 65,
}

public enum CG_CheatCommand_Def
{
	CG_CHEATCOMMAND_LENGTH = 256,
}

// Namespaces some files import and use nothing from.
namespace Network.PACKET.SC { }
namespace Network.PACKET.CS { }
namespace GamePacket { }
namespace Aether.Network_v2 { }
