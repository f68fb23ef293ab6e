// Stand-in of the game servers' packet code: the binary frames the client's packet classes read and write
// (little-endian; 8-byte header: int size of the whole packet, int type), written here from the client's
// Decoding/Encoding methods (the server does not use the client's classes). Numbers are the client's enums.
using System;
using System.IO;
using System.Text;

namespace GameServer
{
	public static class PacketType
	{
		// client -> game server (Packet_CG.PACKET_CG)
		public const int CG_PONG = 10000, CG_PING = 10001, CG_LOGIN = 10004, CG_CREATE_USER = 10005;
		public const int CG_USER_MAIL_LIST = 10014, CG_USER_ITEM_CHARACTER_LIST = 10015, CG_USER_ITEM_DICE_LIST = 10016,
			CG_USER_ITEM_SKILLCARD_LIST = 10017, CG_USER_ITEM_OTHER_LIST = 10018;
		// game server -> client (Packet_GC.PACKET_GC)
		public const int GC_PING = 20000, GC_ERROR = 20003, GC_LOGIN = 20005, GC_LOGIN_USER_INFO = 20006;
		public const int GC_USER_MAIL_LIST = 20014, GC_USER_ITEM_CHARACTER_LIST = 20015, GC_USER_ITEM_DICE_LIST = 20016,
			GC_USER_ITEM_SKILLCARD_LIST = 20017, GC_USER_ITEM_OTHER_LIST = 20018;
		// client -> chat server (Packet_CH.PACKET_CH)
		public const int CH_PONG = 30000, CH_LOGIN = 30001, CH_GUILD_LOGIN = 30006;
		// chat server -> client (Packet_HC.PACKET_HC)
		public const int HC_PING = 40000, HC_CONNECT_OK = 40001, HC_ERROR = 40002, HC_LOGIN = 40003, HC_GUILD_LOGIN = 40008;
	}

	/// <summary>P_GC_LOGIN.Result</summary>
	public enum LoginResult { RC_CREATE_USER = 0, RC_CONTINUE_INGAME = 1, RC_INVALID_SERVICE_KEY = 2 }

	/// <summary>Fixed sizes of the structures the client decodes (from their Decoding methods).</summary>
	public static class Sizes
	{
		public const int NickName = 61, PicUrl = 513, GuildName = 61;
		public const int USER_CHARGE_INFO = 16, USER_EQUIP_INFO = 368, USER_PRIVILEGE_INFO = 202,
			USER_EQUIP_ITEM_SKILL_LIST_DECK = 436, USER_MISSION_INFO = 62;
		public const int USER_MAIL_INFO = (4716 - 16) / 20, USER_ITEM_CHARACTER = (332 - 12) / 20, USER_ITEM_DICE = (652 - 12) / 20,
			USER_ITEM_SKILL = (492 - 12) / 20, USER_ITEM_OTHER = (652 - 12) / 20;
	}

	/// <summary>Writes one packet: the header is filled in by <see cref="ToArray"/>.</summary>
	public class PacketWriter
	{
		readonly MemoryStream _stream = new MemoryStream();

		public PacketWriter(int type)
		{
			Int(0);
			Int(type);
		}

		public PacketWriter Int(int v) { _stream.Write(BitConverter.GetBytes(v), 0, 4); return this; }
		public PacketWriter Short(short v) { _stream.Write(BitConverter.GetBytes(v), 0, 2); return this; }
		public PacketWriter Long(long v) { _stream.Write(BitConverter.GetBytes(v), 0, 8); return this; }
		public PacketWriter Bool(bool v) { _stream.WriteByte(v ? (byte)1 : (byte)0); return this; }
		public PacketWriter Byte(byte v) { _stream.WriteByte(v); return this; }
		public PacketWriter Zeros(int count) { _stream.Write(new byte[count], 0, count); return this; }
		public PacketWriter Bytes(byte[] v) { _stream.Write(v, 0, v.Length); return this; }

		/// <summary>A text in a fixed field: UTF-8, cut to leave a terminating zero.</summary>
		public PacketWriter Text(string text, int length)
		{
			byte[] field = new byte[length];
			byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
			Buffer.BlockCopy(bytes, 0, field, 0, Math.Min(bytes.Length, length - 1));
			_stream.Write(field, 0, length);
			return this;
		}

		public byte[] ToArray()
		{
			byte[] bytes = _stream.ToArray();
			BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
			return bytes;
		}
	}

	/// <summary>Reads the fields of a received packet after its header.</summary>
	public class PacketReader
	{
		readonly byte[] _bytes;
		int _offset;

		public PacketReader(byte[] bytes)
		{
			_bytes = bytes;
			_offset = 8;
		}

		public int Type { get { return BitConverter.ToInt32(_bytes, 4); } }
		public void Rewind() { _offset = 8; }
		public int Int() { int v = BitConverter.ToInt32(_bytes, _offset); _offset += 4; return v; }
		public long Long() { long v = BitConverter.ToInt64(_bytes, _offset); _offset += 8; return v; }
		public bool Bool() { return _bytes[_offset++] != 0; }
		public byte[] Bytes(int count) { byte[] v = new byte[count]; Buffer.BlockCopy(_bytes, _offset, v, 0, count); _offset += count; return v; }
	}
}
