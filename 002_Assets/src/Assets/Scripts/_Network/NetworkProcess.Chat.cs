// The project's packet hub, chat part (missing from the sources, written from ChatManager): the requests
// on the chat socket (join and leave a chat room, a chat line), on the guild chat socket (a guild chat
// line) and the chat event reward request on the game socket.
using System.Text;

public partial class NetworkProcess
{
	/// <summary>Enters the chat room of the chat server.</summary>
	public void Send_CH_JOIN_ROOM(long roomID)
	{
		P_CH_JOIN_ROOM packet = new P_CH_JOIN_ROOM();
		packet.roomID = roomID;
		NetworkManager.Instance.Post_Chat_Send(packet.Encoding());
	}

	/// <summary>Leaves the chat room.</summary>
	public void Send_CH_LEAVE_ROOM(long roomID)
	{
		P_CH_LEAVE_ROOM packet = new P_CH_LEAVE_ROOM();
		packet.roomID = roomID;
		NetworkManager.Instance.Post_Chat_Send(packet.Encoding());
	}

	/// <summary>A chat line (already made into the text the room shows) to the current chat room.</summary>
	public void Send_CH_CHAT(string text)
	{
		P_CH_CHAT packet = new P_CH_CHAT();
		packet.chatData = Encoding.UTF8.GetBytes(text ?? string.Empty);
		packet.chatSize = packet.chatData.Length;
		NetworkManager.Instance.Post_Chat_Send(packet.Encoding());
	}

	/// <summary>A chat line to the owner's guild on the guild chat socket.</summary>
	public void Send_CH_GUILD_CHAT(string text)
	{
		P_CH_GUILD_CHAT packet = new P_CH_GUILD_CHAT();
		packet.chatData = Encoding.UTF8.GetBytes(text ?? string.Empty);
		packet.chatSize = packet.chatData.Length;
		NetworkManager.Instance.Post_Guild_Chat_Send(packet.Encoding());
	}

	/// <summary>Asks the game server for the reward of the chat event (a hidden word typed in the chat).</summary>
	public void Send_CG_USE_CHAT_EVENT(byte chateventIndex)
	{
		P_CG_USE_CHAT_EVENT packet = new P_CG_USE_CHAT_EVENT();
		packet.chateventIndex = chateventIndex;
		Post(packet);
	}
}
