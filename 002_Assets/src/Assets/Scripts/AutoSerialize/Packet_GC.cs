/*
 * Turns byte buffers received from the server into typed packet objects, and defines the type
 * codes those packets carry. Each packet class derives from PACKET_BASE. Its Decoding first lets
 * the base read the header at the start offset, then reads its own fields in declaration order
 * with BitConverter, and returns the offset just past its last byte so an enclosing reader can
 * continue from there. Nested structures and arrays are decoded the same way by passing the
 * running offset through their own Decoding. The two Encoding methods write the header, append the
 * body, then write the header again once the total size is known.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

public class Packet_GC
{
	public const int PACKET_VERSION_GC = 96;
	/// <summary>
	/// Type codes carried in the packet header. Values count up by one from each explicit anchor.
	/// GC_PING is 20000, GC_ERROR is 20003 and GC_PACKET_TYPE_END is 20034. The lock block runs
	/// from GC_ACCOUNT_WITHDRAWAL at 20036 to GC_GIVE_ME_AD_WATCH_INSTANCE_ITEM at 20085. The game
	/// block starts at GC_GAME_EQUIP_USER_SKILLCARD, 20088.
	/// </summary>
	public enum PACKET_GC
	{
		PACKET_CONNECT = 0,		// no game packet yet (ingame_main._latest_DeferrendRun_GamePacket_type)
		GC_PING = 20000,
		GC_PONG,
		GC_CONNECT_OK,
		GC_ERROR,
		GC_CHECK_SESSION_FOR_RECONNECT,
		GC_LOGIN,
		GC_LOGIN_USER_INFO,
		GC_USER_INFO,
		GC_USER_DETAIL_INFO,
		GC_MATCHING_NOTICE,
		GC_SUGGEST_GUEST,
		GC_FRIENDS_INFO,
		GC_AUTO_MATCH,
		GC_GAME_START,
		GC_USER_MAIL_LIST,
		GC_USER_ITEM_CHARACTER_LIST,
		GC_USER_ITEM_DICE_LIST,
		GC_USER_ITEM_SKILLCARD_LIST,
		GC_USER_ITEM_OTHER_LIST,
		GC_USER_LEVEL_UP,
		GC_UPDATE_INSTANCE_ITEM,
		GC_UPDATE_OTHER_ITEM,
		GC_UPDATE_WALLET_INFO,
		GC_SERVER_TIME,
		GC_DAY_BUFF_EVENT,
		GC_CHEAT_COMMAND,
		GC_NOTICE_CHAT,
		GC_USER_GUILD_EVENT_LIST,
		GC_USER_GAME_RECORD,
		GC_INSERT_USER_MISSION,
		GC_UPDATE_USER_MISSION,
		GC_USER_GRADUAL_GROUP_LIST,
		GC_ACHIEVEMENT_COMPLETE,
		GC_LAST_WINNING_STREAKS_INFO,
		/// <summary>
		/// GC_PACKET_TYPE_END lands at 20034, one below the fixed 20035 that follows. Adding a
		/// member above it pushes this marker onto 20035. C# accepts two enum members with the same
		/// value without any error, so range checks against these markers would quietly change
		/// meaning.
		/// </summary>
		GC_PACKET_TYPE_END,
		//Lobby Packet Of L <-> C Lock Type
		GC_PACKET_LOCK_TYPE_BEGIN = 20035,

		/// <summary>
		/// The fifty members from here through GC_GIVE_ME_AD_WATCH_INSTANCE_ITEM take 20036 to
		/// 20085, which makes the fixed end value of 20086 exactly one past the last. Inserting a
		/// member here without raising the fixed anchors makes the last member share its value with
		/// GC_PACKET_LOCK_TYPE_END.
		/// </summary>
		GC_ACCOUNT_WITHDRAWAL,
		GC_CHECK_NICKNAME,
		GC_RECEIVE_MAIL_CHARACTER,
		GC_RECEIVE_MAIL_SKILLCARD, 
		GC_RECEIVE_MAIL_RANDOMBOX,
		GC_RECEIVE_MAIL_OTHER,
		GC_RECEIVE_MAIL_WALLET,
		GC_BUY_ITEM_CHARACTER,
		GC_BUY_ITEM_SKILLCARD,
		GC_BUY_ITEM_RANDOM_BOX,
		GC_BUY_ITEM_TREASURE_BOX,
		GC_BUY_ITEM_OTHER,
		GC_BUY_ITEM_WALLET,
		GC_BUY_ITEM_CHANGE_NICKNAME,
		GC_BUY_ITEM_DICE,
		GC_BUY_JOY_MALL,
		GC_BUY_ITEM_PACKAGE,
		GC_BUY_SKILLCARD_SLOT,
		GC_EQUIP_USER_ITEM_CHARACTER,
		GC_EQUIP_USER_ITEM_DICE,
		GC_EQUIP_USER_ITEM_SKILLCARD,
		GC_EQUIP_USER_ITEM_SKILLCARD_DECK,
		GC_ENCHANT_CHARACTER,
		GC_ENCHANT_DICE,
		GC_RESELL_DICE_DUST,
		GC_USE_FREE_CHARGE,
		GC_USE_FREE_CHARGE_AD_BONUS,
		GC_USE_APP_REVIEW,
		GC_COMPLETE_TUTORIAL,
		GC_ROLLBACK_TUTORIAL,
		GC_USE_TUTORIAL,
		GC_UPDATE_IAP_INFO,
		GC_UPDATE_GAME_RECORD_INFO,
		GC_UPDATE_USER_NATIONAL_FLAG,
		GC_RECEIVE_FRIEND_GIFT_JOY, 
		GC_RECEIVE_FRIEND_GIFT_JOY_ALL,
		GC_SEND_FRIEND_GIFT_JOY,
		GC_USE_SNS_REWARD,
		GC_USE_CHAT_EVENT,
		GC_USE_NEWBE_STAMP,
		GC_USE_VIP_PRIVILEGE,
		GC_CREATE_GUILD,
		GC_JOIN_GUILD,
		GC_LEAVE_GUILD,
		GC_DELETE_GUILD,
		GC_USE_GUILD_RANK_REWARD,
		GC_DISENCHANT_SKILLCARD,
		GC_RECEIVE_USER_MISSION_REWARD,
		GC_DELETE_USER_MISSION,
		GC_GIVE_ME_AD_WATCH_INSTANCE_ITEM,
		/// <summary>
		/// Because this end value and the next block's begin are pinned explicitly, the game
		/// block's values do not move when lobby members are added or removed. Only the explicit
		/// numbers must be kept in step.
		/// </summary>
		GC_PACKET_LOCK_TYPE_END = 20086,

		//Game Packet Of C <-> R Lock Type
		GC_GAME_PACKET_TYPE_BEGIN = 20087,

		/// <summary>
		/// Sits at 20088, one past the fixed begin marker. The sixty-four members through
		/// GG_MISSING_ORIGIN take 20088 to 20151.
		/// </summary>
		GC_GAME_EQUIP_USER_SKILLCARD,
		GC_APPLY_START_ITEM,
		GC_GIVE_TURN,
		GC_PAUSE_TURN,
		GC_SKILL_STATE,
		GC_USE_CHAR_SKILL,

		GC_THROW_DICE,
		GC_MOVE_FORWARD,
		GC_MOVE_BACKWARD,
		GC_MOVE_TO_BLOCK,
		GC_GET_BLOCK,
		GC_CHANGE_BLOCK_OWNER, 
		GC_CHANGE_BLOCK_GRADE,
		GC_MOVE_MONEY,
		GC_MOVE_MONEY_SIMULTANEOUSLY,
		GC_PAY_TOLL, 
		GC_TAKE_SKILLCARD,
		GC_REMOVE_SKILLCARD,
		GC_USE_SKILLCARD,
		GC_LOTTO,
		GC_CHANGE_BUYOUT_COUNT,
		GC_PASS_START,
		GC_ON_PRISON,
		GC_SELECT_PRISON_BREAK_WAY,
		GC_ON_MINI_BATTLE,
		GC_MINI_BATTLE_SELECT,
		GC_MINI_BATTLE_RESULT,
		GC_ON_GOLD_COW,
		GC_ON_CROSS_BLOCK,
		GC_PAY_TAX,
		GC_PAY_PRISON_BREAK_CHARGE,
		GC_GET_REWARD,
		GC_BANKRUPT,
		GC_BUYOUT,
		GC_USE_BUYOUT,
		GC_BETTING,
		GC_LOAN,
		GC_LOAN_RESULT,
		GC_SHARED_STATUS,
		GC_EMOTICON,
		GC_INGAME_CHAT,
		GC_AUTO_PLAY,
		GC_ADD_BUFF_TO_BLOCK, 
		GC_REMOVE_BUFF_FROM_BLOCK,
		GC_ADD_BUFF_TO_CHAR,
		GC_REMOVE_BUFF_FROM_CHAR,
		GC_ADD_ABILITY_BUFF_TO_CHAR,
		GC_REMOVE_ABILITY_BUFF_FROM_CHAR,
		GC_SET_MAP_ABILITY_GRADE,
		GC_SHOW_POPUP,
		GC_TURN_END,
		GC_PASS_TURN_END,
		GC_EXIT_PLAY,
		GC_TURN_OVER,
		GC_DRAW,
		GC_DRAW_SELECT_CARD,
		GC_DRAW_RESULT,
		GC_GAME_END,
		GC_CONTINUE_DATA_INFO,
		GC_GHOST_CITY_INFO,
		GC_DROP_ITEM,
		GC_PACKET_LIST,
		GC_DEBUG_LOG,
		GG_MISSING_ORIGIN,
		/// <summary>
		/// Has no explicit value, so it always sits one past the last game member: 20152 as the
		/// list stands.
		/// </summary>
		GC_GAME_PACKET_TYPE_END,
	};
}

/////////////////////////////////////////////////////////////////////////////////////////////////////////

public class P_GC_PING : PACKET_BASE
{
	/// <summary>
	/// 시간
	/// </summary>
	public long time; //Length : 8

	public P_GC_PING()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		// The base header is read first, and the offset it returns is where this packet's own
		// fields begin. Without this call the header bytes would be read as time.
		offset = base.Decoding(buffer, offset);
		// A 64-bit value read straight after the header. The returned offset is startOffset plus
		// the header length plus 8.
		time = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_CONNECT_OK : PACKET_BASE
{
	public Int32 connectedGameServerID; //Length : 4

	public P_GC_CONNECT_OK()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// BitConverter reads in the machine's byte order (BitConverter.IsLittleEndian), so the
		// server has to write these four bytes in that same order.
		connectedGameServerID = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_ERROR : PACKET_BASE
{
	public Int32 errorCode; //Length : 4

	/// <summary>
	/// 에러 값 특정한 항목(캐릭터) 에러시 해당 값(캐릭터 ID) 첨부
	/// </summary>
	public Int32 errorValue; //Length : 4

	public P_GC_ERROR()
	{
		// Stamps the header type with GC_ERROR, 20003, so Encoding writes that code into the
		// header it produces.
		type = (short)(Packet_GC.PACKET_GC.GC_ERROR);
	}

	//----------------------------------------------
	public override byte[] Encoding()
	{
		// Serializes in two passes. The header is written first with whatever size is current,
		// then the two Int32 fields follow. Size is then set to the full stream length, and the
		// header is encoded again and written over the first bytes. For a header of H bytes the
		// result is H + 8 bytes long, with size equal to H + 8.
		MemoryStream ms = new MemoryStream();
		byte[] baseBytes = base.Encoding();
		ms.Write(baseBytes, 0, baseBytes.Length);
		
		ms.Write(System.BitConverter.GetBytes(errorCode), 0, sizeof(Int32));
		ms.Write(System.BitConverter.GetBytes(errorValue), 0, sizeof(Int32));
		
		size = (int)ms.Length;
		// The rewrite covers the same bytes only if base.Encoding returns the same number of bytes
		// on both calls. If it returned more, the second header would spill into errorCode.
		baseBytes = base.Encoding();
		ms.Seek(0, SeekOrigin.Begin);
		ms.Write(baseBytes, 0, baseBytes.Length);
		
		// ToArray returns the whole stream whatever the current position is, so seeking back for
		// the rewrite does not cut the result short.
		return ms.ToArray();
	}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// errorValue follows errorCode with no padding, so the body is exactly 8 bytes.
		errorCode = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		errorValue = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_CHECK_SESSION_FOR_RECONNECT : PACKET_BASE
{
	/// <summary>
	/// 게임중 재접속 체크 결과
	/// </summary>
	public Int32 result; //Length : 4

	/// <summary>
	/// Names the values the result field takes. result itself stays a raw Int32, so comparing it
	/// against these names needs a cast, and an unlisted code is stored unchanged.
	/// </summary>
	public enum Result
	{
		/// <summary>
		/// 게임중 재접속 가능 성공
		/// </summary>
		RC_SUCCESS = 0,
		/// <summary>
		/// 게임중 재접속 불가능(에러)
		/// </summary>
		RC_ERROR,
		/// <summary>
		/// 게임중 재접속 불가능 (잘못된 서비스키)
		/// </summary>
		RC_INVALID_SERVICE_KEY,
	};

	public P_GC_CHECK_SESSION_FOR_RECONNECT()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		result = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_LOGIN : PACKET_BASE
{
	/// <summary>
	/// 로그인 결과
	/// </summary>
	public Int32 result; //Length : 4

	/// <summary>
	/// 재접속 가능한 게임서버ID. 기본은 -1 이고 진행중인 게임이 있으면 해당 게임서버ID로 대체됨, 접속된 게임서버 ID로 재접속해야 함(TCP)
	/// </summary>
	public Int32 reconnectGameServerID; //Length : 4

	public enum Result
	{
		/// <summary>
		/// UDID로 유저 생성
		/// </summary>
		RC_CREATE_USER = 0,
		/// <summary>
		/// 게임 중일 때 속한 상태. 
		/// </summary>
		RC_CONTINUE_INGAME,
		/// <summary>
		/// 잘못된 서비스키
		/// </summary>
		RC_INVALID_SERVICE_KEY,
	};

	public P_GC_LOGIN()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// Raw Int32 whose expected values follow Result: 0 is RC_CREATE_USER, 1 is
		// RC_CONTINUE_INGAME, 2 is RC_INVALID_SERVICE_KEY.
		result = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		reconnectGameServerID = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_LOGIN_USER_INFO : PACKET_BASE
{
	public long serverTime; //Length : 8

	public Int32 reconnectKey; //Length : 4

	/// <summary>
	/// The Length notes on these members give each block's annotated byte size. The reads below
	/// depend on each nested Decoding consuming exactly its block and returning the offset of the
	/// next one.
	/// </summary>
	public USER_INFO userInfo = new USER_INFO(); //Length : 71

	public USER_CHARGE_INFO userChargeInfo = new USER_CHARGE_INFO(); //Length : 13

	public WALLET_INFO walletInfo = new WALLET_INFO(); //Length : 65

	public USER_EQUIP_INFO equipInfo = new USER_EQUIP_INFO(); //Length : 9

	public USER_PRIVILEGE_INFO privilegeInfo = new USER_PRIVILEGE_INFO(); //Length : 22

	public USER_TUTORIAL_INFO tutorialInfo = new USER_TUTORIAL_INFO(); //Length : 36

	public USER_GAME_RECORD gameRecordInfo = new USER_GAME_RECORD(); //Length : 64

	public USER_MONTH_STAMP_INFO monthStampInfo = new USER_MONTH_STAMP_INFO(); //Length : 15

	public USER_EQUIP_ITEM_SKILL_LIST_DECK skillDeckInfo = new USER_EQUIP_ITEM_SKILL_LIST_DECK(); //Length : 32

	public USER_TODAY_TREASURE_BOX_INFO todayTreasureBoxInfo = new USER_TODAY_TREASURE_BOX_INFO(); //Length : 6

	/// <summary>
	/// Always seven missions. The array is sized here and every slot is replaced with a newly
	/// decoded instance, giving a fixed 112-byte block, 16 bytes per mission by the annotation.
	/// </summary>
	public USER_MISSION_INFO[] missionInfo = new USER_MISSION_INFO[7]; //Length : 112

	/// <summary>
	/// 최대 스킬 슬롯 수
	/// </summary>
	public Int16 maxSkillSlotCount; //Length : 2

	/// <summary>
	/// 최고 승급 번호
	/// </summary>
	public byte highestClassNo; //Length : 1

	public long accountCreateTime; //Length : 8

	public bool isReceivedRegisterSnsReward; //Length : 1

	public bool hasBirthday; //Length : 1

	public byte subscriptionItemCount; //Length : 1

	/// <summary>
	/// 정기구독 중인 항목 리스트 (없을수도 있음)
	/// </summary>
	public USER_SUBSCRIPTION_ITEM[] subscriptionItems; //Length : 25

	public P_GC_LOGIN_USER_INFO()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		// Reads must follow the server's write order exactly. None of the blocks carries a tag or
		// length, so a single field out of place shifts every later read.
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		serverTime = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		reconnectKey = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		
		// Each nested structure is decoded in place into the instance created at field
		// initialization, and the offset it returns feeds the next read.
		offset = userInfo.Decoding(buffer, offset);
		offset = userChargeInfo.Decoding(buffer, offset);
		offset = walletInfo.Decoding(buffer, offset);
		offset = equipInfo.Decoding(buffer, offset);
		offset = privilegeInfo.Decoding(buffer, offset);
		offset = tutorialInfo.Decoding(buffer, offset);
		offset = gameRecordInfo.Decoding(buffer, offset);
		offset = monthStampInfo.Decoding(buffer, offset);
		offset = skillDeckInfo.Decoding(buffer, offset);
		offset = todayTreasureBoxInfo.Decoding(buffer, offset);
		// New mission objects are created on every decode instead of reusing the old contents. Any
		// reference kept from an earlier decode therefore keeps its old values.
		for (int i = 0; i < 7; ++i)
		{
			missionInfo[i] = new USER_MISSION_INFO();
			offset = missionInfo[i].Decoding(buffer, offset);
		}
		maxSkillSlotCount = BitConverter.ToInt16(buffer, offset); offset += sizeof(Int16);
		highestClassNo = buffer[offset]; offset += sizeof(byte);
		accountCreateTime = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		// ToBoolean treats any nonzero byte as true. Each flag takes exactly one byte.
		isReceivedRegisterSnsReward = BitConverter.ToBoolean(buffer, offset); offset += sizeof(bool);
		hasBirthday = BitConverter.ToBoolean(buffer, offset); offset += sizeof(bool);
		// The count is a single byte, so at most 255 subscription entries follow. With a count of
		// 2, two USER_SUBSCRIPTION_ITEM blocks are read back to back. With 0, nothing more is
		// read.
		subscriptionItemCount = buffer[offset]; offset += sizeof(byte);
		// On a zero count the array is not assigned, so it keeps whatever it held before. That is
		// null on a fresh instance.
		if (subscriptionItemCount > 0)
		{
			subscriptionItems = new USER_SUBSCRIPTION_ITEM[subscriptionItemCount];
			for (int i = 0; i < subscriptionItemCount; ++i)
			{
				subscriptionItems[i] = new USER_SUBSCRIPTION_ITEM();
				offset = subscriptionItems[i].Decoding(buffer, offset);
			}
		}

		// Logs the decoded tutorial block through String.Format, which calls that object's
		// ToString. It runs after all reads and leaves offset unchanged.
		GodLib.MLog.Log(String.Format("GC_LOGIN_USER_INFO.tutorialInfo : {0}", tutorialInfo));
		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_INFO : PACKET_BASE
{
	public USER_INFO userInfo = new USER_INFO(); //Length : 71

	public USER_EQUIP_INFO equipInfo = new USER_EQUIP_INFO(); //Length : 9

	public P_GC_USER_INFO()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// A USER_INFO block (71 bytes annotated) followed directly by a USER_EQUIP_INFO block (9).
		// P_GC_USER_DETAIL_INFO reads the same layout.
		offset = userInfo.Decoding(buffer, offset);
		offset = equipInfo.Decoding(buffer, offset);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_DETAIL_INFO : PACKET_BASE
{
	public USER_INFO userInfo = new USER_INFO(); //Length : 71

	public USER_EQUIP_INFO equipInfo = new USER_EQUIP_INFO(); //Length : 9

	public P_GC_USER_DETAIL_INFO()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		offset = userInfo.Decoding(buffer, offset);
		offset = equipInfo.Decoding(buffer, offset);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_MATCHING_NOTICE : PACKET_BASE
{
	public Int32 cause; //Length : 4

	public P_GC_MATCHING_NOTICE()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// cause is kept as a raw Int32 read straight after the header. No enum in this class names
		// its values.
		cause = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


/// <summary>
/// 게스트로 유저를 참가 시킨것을 권장함
/// </summary>
public class P_GC_SUGGEST_GUEST : PACKET_BASE
{
	public Int32 pt; //Length : 4

	public Int32 mapID; //Length : 4

	/// <summary>
	/// 호스트가 있는 게임 서버
	/// </summary>
	public Int32 hostServerID; //Length : 4

	public long hostID; //Length : 8

	public Int32 slot; //Length : 4

	public P_GC_SUGGEST_GUEST()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// Five fields take 24 bytes after the header: pt, mapID and hostServerID at 4 bytes each,
		// hostID at 8, then slot at 4. The 8-byte hostID sits between Int32 fields with no
		// alignment padding.
		pt = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		mapID = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		hostServerID = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		hostID = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		slot = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_FRIENDS_INFO : PACKET_BASE
{
	/// <summary>
	/// Always four 64-bit entries, 32 bytes. The existing array is overwritten element by element
	/// on each decode.
	/// </summary>
	public long[] friends = new long[4]; //Length : 32

	public P_GC_FRIENDS_INFO()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		for (int i = 0; i < 4; ++i)
		{
			friends[i] = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


/// <summary>
/// 게임 자동 매칭 처리 
/// </summary>
public class P_GC_AUTO_MATCH : PACKET_BASE
{
	/// <summary>
	/// 방에 입장한 사람의 유저 ID
	/// </summary>
	public long userId; //Length : 8

	public ROOM_INFO roomInfo = new ROOM_INFO(); //Length : 91

	public P_GC_AUTO_MATCH()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		userId = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		// The room block starts right after the 8-byte userId, and its Decoding returns the
		// packet's final offset.
		offset = roomInfo.Decoding(buffer, offset);

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


/// <summary>
/// 자동 매칭 완료 후, 자신의 유저 정보와 다른 방 참가 유저들의 정보를 보냄
/// </summary>
public class P_GC_GAME_START : PACKET_BASE
{
	/// <summary>
	/// 함수의 실행결과
	/// </summary>
	public Int32 result; //Length : 4

	/// <summary>
	/// Each array holds four entries, and the annotated lengths are four times the single-block
	/// sizes: 284 = 4 x 71, 36 = 4 x 9, 128 = 4 x 32, 88 = 4 x 22.
	/// </summary>
	public USER_INFO[] userInfo = new USER_INFO[4]; //Length : 284

	public USER_EQUIP_INFO[] equipInfo = new USER_EQUIP_INFO[4]; //Length : 36

	public USER_EQUIP_ITEM_SKILL_LIST_DECK[] userSkillDeckInfo = new USER_EQUIP_ITEM_SKILL_LIST_DECK[4]; //Length : 128

	public USER_PLAY_INFO[] playInfo = new USER_PLAY_INFO[4]; //Length : 88

	public enum Result
	{
		/// <summary>
		/// 성공
		/// </summary>
		RC_SUCCESS = 0,
		RC_ERROR,
	};

	public P_GC_GAME_START()
        {
        }

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// The arrays are decoded whatever value result holds. The buffer must therefore contain
		// the full body even for RC_ERROR, or a read past its end throws.
		result = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		// The wire groups data by kind, not by entry: all four USER_INFO blocks come first, then
		// all four equip blocks, then the skill decks, then the play info. Merging these loops
		// into one per-entry loop would misread the buffer.
		for (int i = 0; i < 4; ++i)
		{
			userInfo[i] = new USER_INFO();
			offset = userInfo[i].Decoding(buffer, offset);
		}
		for (int i = 0; i < 4; ++i)
		{
			equipInfo[i] = new USER_EQUIP_INFO();
			offset = equipInfo[i].Decoding(buffer, offset);
		}
		for (int i = 0; i < 4; ++i)
		{
			userSkillDeckInfo[i] = new USER_EQUIP_ITEM_SKILL_LIST_DECK();
			offset = userSkillDeckInfo[i].Decoding(buffer, offset);
		}
		for (int i = 0; i < 4; ++i)
		{
			playInfo[i] = new USER_PLAY_INFO();
			offset = playInfo[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_MAIL_LIST :	PACKET_BASE
{
	public long lastSeq; //Length : 8

	/// <summary>
	/// Fixed at twenty entries (1100 = 20 x 55 bytes annotated). Every slot is decoded whether or
	/// not the server filled it, so unused slots hold whatever bytes the server wrote there.
	/// </summary>
	public USER_MAIL_INFO[] mailList = new USER_MAIL_INFO[20]; //Length : 1100

	public P_GC_USER_MAIL_LIST()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// lastSeq comes before the list, and the twenty mail blocks follow it with no count in
		// between.
		lastSeq = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		for (int i = 0; i < 20; ++i)
		{
			mailList[i] = new USER_MAIL_INFO();
			offset = mailList[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_ITEM_CHARACTER_LIST :	PACKET_BASE
{
	/// <summary>
	/// 캐릭터 보유 칸 수. 
	/// </summary>
	public Int32 maxCount; //Length : 4

	/// <summary>
	/// Twenty slots, 240 = 20 x 12 bytes annotated.
	/// </summary>
	public USER_ITEM_CHARACTER[] itemlList = new USER_ITEM_CHARACTER[20]; //Length : 240

	public P_GC_USER_ITEM_CHARACTER_LIST()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// maxCount is only stored. The loop below always runs twenty times and does not limit how
		// many entries are decoded.
		maxCount = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		for (int i = 0; i < 20; ++i)
		{
			itemlList[i] = new USER_ITEM_CHARACTER();
			offset = itemlList[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_ITEM_DICE_LIST :	PACKET_BASE
{
	public Int32 maxCount; //Length : 4

	/// <summary>
	/// Twenty slots, 180 = 20 x 9 bytes annotated. As with the character list, maxCount does not
	/// change how many are read.
	/// </summary>
	public USER_ITEM_DICE[] itemlList = new USER_ITEM_DICE[20]; //Length : 180

	public P_GC_USER_ITEM_DICE_LIST()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		maxCount = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		for (int i = 0; i < 20; ++i)
		{
			itemlList[i] = new USER_ITEM_DICE();
			offset = itemlList[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_ITEM_SKILLCARD_LIST :	PACKET_BASE
{
	public Int32 skillCardCount; //Length : 4

	/// <summary>
	/// 아이템 개별 리스트
	/// </summary>
	public USER_ITEM_SKILL[] itemlList = new USER_ITEM_SKILL[20]; //Length : 280

	public P_GC_USER_ITEM_SKILLCARD_LIST()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// skillCardCount is only stored. The loop reads all twenty 14-byte slots (280 annotated)
		// whatever its value.
		skillCardCount = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		for (int i = 0; i < 20; ++i)
		{
			itemlList[i] = new USER_ITEM_SKILL();
			offset = itemlList[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_ITEM_OTHER_LIST :	PACKET_BASE
{
	public Int32 maxCount; //Length : 4

	/// <summary>
	/// Twenty slots, 220 = 20 x 11 bytes annotated, all decoded on every call.
	/// </summary>
	public USER_ITEM_OTHER[] itemlList = new USER_ITEM_OTHER[20]; //Length : 220

	public P_GC_USER_ITEM_OTHER_LIST()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		maxCount = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		for (int i = 0; i < 20; ++i)
		{
			itemlList[i] = new USER_ITEM_OTHER();
			offset = itemlList[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_GUILD_EVENT_LIST : PACKET_BASE
{
	public Int32 maxCount; //Length : 4

	/// <summary>
	/// Twenty slots, 200 = 20 x 10 bytes annotated, all decoded on every call.
	/// </summary>
	public USER_GUILD_EVENT_INFO[] itemlList = new USER_GUILD_EVENT_INFO[20]; //Length : 200

	public P_GC_USER_GUILD_EVENT_LIST()
	{
	}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		maxCount = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		for (int i = 0; i < 20; ++i)
		{
			itemlList[i] = new USER_GUILD_EVENT_INFO();
			offset = itemlList[i].Decoding(buffer, offset);
		}


		return offset;
	}
}

public class P_GC_USE_EMERGENCY_CHARGE : PACKET_BASE
{
	public Int32 itemType; //Length : 4
	public Int32 itemInfoID; //Length : 4

	public P_GC_USE_EMERGENCY_CHARGE()
	{
	}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// Two Int32 values follow the header, itemType and then itemInfoID, 8 bytes in total.
		itemType = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		itemInfoID = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);


		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_GAME_RECORD		: PACKET_BASE
{
	public USER_GAME_RECORD usergamerecord	= new USER_GAME_RECORD();		//Length:64

	public P_GC_USER_GAME_RECORD()
		{
		}


	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset							= startOffset;

		offset								= base.Decoding(buffer , offset);
		// The body is a single USER_GAME_RECORD block (64 bytes annotated) and nothing else.
		offset								= usergamerecord.Decoding(buffer , offset);
		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_LEVEL_UP : PACKET_BASE
{
	public Int32 level; //Length : 4

	public P_GC_USER_LEVEL_UP()
	{
		
	}
	//----------------------------------------------
	public override byte[] Encoding()
	{
		// Uses the same two-pass scheme as P_GC_ERROR. The header is written, then the 4-byte
		// level. Size is then set to the stream length and the header is written again at the
		// start, so the result is the header length plus 4.
		MemoryStream ms = new MemoryStream();
		byte[] baseBytes = base.Encoding();
		ms.Write(baseBytes, 0, baseBytes.Length);
		
		ms.Write(System.BitConverter.GetBytes(level), 0, sizeof(Int32));
		
		size = (int)ms.Length;
		baseBytes = base.Encoding();
		ms.Seek(0, SeekOrigin.Begin);
		ms.Write(baseBytes, 0, baseBytes.Length);
		
		return ms.ToArray();
	}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		// Reads the header and takes the offset it returns in one step, without the separate local
		// copy used elsewhere.
		int offset = base.Decoding(buffer, startOffset);
		level = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_INSERT_USER_MISSION : PACKET_BASE
{
	public USER_MISSION_INFO missionInfo = new USER_MISSION_INFO();

	public P_GC_INSERT_USER_MISSION()
	{
		
	}
	
	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer, startOffset);
		// The body is one USER_MISSION_INFO block, decoded into the instance created at field
		// initialization.
		offset = missionInfo.Decoding(buffer, offset);
		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_UPDATE_USER_MISSION : PACKET_BASE
{
	public Int32 mission_seq;
	public long cval;
	public byte state;

	public P_GC_UPDATE_USER_MISSION()
	{
		
	}
	
	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer, startOffset);

		// 13 bytes after the header: 4 for mission_seq, 8 for cval, 1 for state.
		mission_seq = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		cval = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		state = buffer[offset]; offset += sizeof(byte);
		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_USER_GRADUAL_GROUP_LIST : PACKET_BASE
{
	public byte group_count; 
	public USER_GRADUAL_GROUP[] groups; 

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer , startOffset);

		// A single byte, so between 0 and 255 groups follow.
		group_count = buffer[offset]; offset += sizeof(byte);

		// A byte is never negative, so this returns early only on a count of zero. groups is then
		// left unassigned and stays null on a fresh instance.
		if(group_count <= 0)
		{
			return offset;
		}

		// A count of 3 decodes three groups in order and returns the offset just past the third
		// one.
		groups = new USER_GRADUAL_GROUP[group_count];

		for(int i = 0; i < groups.Length; ++i)
		{
			groups[i] = new USER_GRADUAL_GROUP(); 
			offset = groups[i].Decoding(buffer , offset);
		}

		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_ACHIEVEMENT_COMPLETE : PACKET_BASE
{
	public Int32 achievement_seq;

	public P_GC_ACHIEVEMENT_COMPLETE()
	{
		
	}
	
	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer, startOffset);

		// A single Int32 after the header.
		achievement_seq = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);	
		
		return offset;
	}
}




/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_LAST_WINNING_STREAKS_INFO : PACKET_BASE
{
	public long last_week_time;
	public int last_week_winning_count;

	public P_GC_LAST_WINNING_STREAKS_INFO()
	{
	}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = base.Decoding(buffer , startOffset);

		// The literals 8 and 4 equal sizeof(long) and sizeof(int). Changing either field's type
		// means changing its literal as well, or every later read shifts.
		last_week_time = BitConverter.ToInt64(buffer , offset); offset += 8;
		last_week_winning_count = BitConverter.ToInt32(buffer , offset) ; offset += 4 ;

		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_ACCOUNT_WITHDRAWAL : PACKET_BASE
{
	public bool success;

	public P_GC_ACCOUNT_WITHDRAWAL()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// One byte; any nonzero value reads as true.
		success = BitConverter.ToBoolean(buffer , offset); offset += sizeof(bool);


		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_CHECK_NICKNAME : PACKET_BASE
{
	public bool overlap;

	public P_GC_CHECK_NICKNAME()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		// One byte; any nonzero value sets overlap to true.
		overlap = BitConverter.ToBoolean(buffer , offset); offset += sizeof(bool);


		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_RECEIVE_MAIL_CHARACTER :	PACKET_BASE
{
	public long mailSeq; //Length : 8

	/// <summary>
	/// Ten slots, 120 = 10 x 12 bytes annotated, all decoded after mailSeq.
	/// </summary>
	public USER_ITEM_CHARACTER[] userItemInfo = new USER_ITEM_CHARACTER[10]; //Length : 120

	public P_GC_RECEIVE_MAIL_CHARACTER()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		mailSeq = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		for (int i = 0; i < 10; ++i)
		{
			userItemInfo[i] = new USER_ITEM_CHARACTER();
			offset = userItemInfo[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_RECEIVE_MAIL_SKILLCARD :	PACKET_BASE
{
	public long mailSeq; //Length : 8

	/// <summary>
	/// Ten slots, 140 = 10 x 14 bytes annotated, all decoded after mailSeq.
	/// </summary>
	public USER_ITEM_SKILL[] userItemInfo = new USER_ITEM_SKILL[10]; //Length : 140

	public P_GC_RECEIVE_MAIL_SKILLCARD()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		mailSeq = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		for (int i = 0; i < 10; ++i)
		{
			userItemInfo[i] = new USER_ITEM_SKILL();
			offset = userItemInfo[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////


public class P_GC_RECEIVE_MAIL_RANDOMBOX :	PACKET_BASE
{
	public long mailSeq; //Length : 8

	/// <summary>
	/// Three mail blocks, 165 = 3 x 55 bytes annotated, always read in full.
	/// </summary>
	public USER_MAIL_INFO[] userMailInfo = new USER_MAIL_INFO[3]; //Length : 165

	public P_GC_RECEIVE_MAIL_RANDOMBOX()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		mailSeq = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		for (int i = 0; i < 3; ++i)
		{
			userMailInfo[i] = new USER_MAIL_INFO();
			offset = userMailInfo[i].Decoding(buffer, offset);
		}

		
		return offset;
	}
}


/////////////////////////////////////////////////////////////////////////////////////////////////////////
public class P_GC_RECEIVE_MAIL_OTHER :	PACKET_BASE
{
	public long mailSeq; //Length : 8

	public Int32 createResult; //Length : 4

	public USER_ITEM_OTHER userItemInfo = new USER_ITEM_OTHER(); //Length : 22

	public P_GC_RECEIVE_MAIL_OTHER()
		{
		}

	//----------------------------------------------
	public override int Decoding(byte[] buffer, int startOffset)
	{
		int offset = startOffset;

		offset = base.Decoding(buffer, offset);
		mailSeq = BitConverter.ToInt64(buffer, offset); offset += sizeof(long);
		// createResult sits between mailSeq and the item block. Moving it would shift the item's
		// decoded fields by four bytes.
		createResult = BitConverter.ToInt32(buffer, offset); offset += sizeof(Int32);
		offset = userItemInfo.Decoding(buffer, offset);

		
		return offset;
	}
}
