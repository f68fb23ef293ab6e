// The project's web packets of the friend requests (namespace ObveVik.Packet, missing from the sources, written
// from ITEM_Game_Friends_List and popup_player_info, the callers): asking a player to be friends, accepting or
// refusing a player's request, and ending a friendship. Each names the other player by his user key.
using System.Collections.Generic;

namespace ObveVik.Packet
{
	/// <summary>Asks a player to be friends.</summary>
	public class SendRequestFriendPacket : AccountSendPacket
	{
		public long recverUserKey;

		public SendRequestFriendPacket() : base(ServerType.FriendServer, SendType.RequestFriend) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["recver_user_key"] = recverUserKey.ToString();
		}
	}

	public class ReceiveRequestFriendPacket : BaseReceivePacket
	{
	}

	/// <summary>Accepts the request of a player: he becomes a friend.</summary>
	public class SendAcceptFriendPacket : AccountSendPacket
	{
		public long acceptUserKey;

		public SendAcceptFriendPacket() : base(ServerType.FriendServer, SendType.AcceptFriend) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["accept_user_key"] = acceptUserKey.ToString();
		}
	}

	public class ReceiveAcceptFriendPacket : BaseReceivePacket
	{
	}

	/// <summary>Refuses the request of a player.</summary>
	public class SendDenyFriendPacket : AccountSendPacket
	{
		public long denyUserKey;

		public SendDenyFriendPacket() : base(ServerType.FriendServer, SendType.DenyFriend) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["deny_user_key"] = denyUserKey.ToString();
		}
	}

	public class ReceiveDenyFriendPacket : BaseReceivePacket
	{
	}

	/// <summary>Ends the friendship with a player (both ways).</summary>
	public class SendDeleteFriendPacket : AccountSendPacket
	{
		public long deleteUserKey;

		public SendDeleteFriendPacket() : base(ServerType.FriendServer, SendType.DeleteFriend) { }

		public override void PacketToForm(Dictionary<string, string> form)
		{
			base.PacketToForm(form);
			form["delete_user_key"] = deleteUserKey.ToString();
		}
	}

	public class ReceiveDeleteFriendPacket : BaseReceivePacket
	{
	}
}
