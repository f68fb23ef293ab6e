// The project's packet hub, ingame screens part (missing from the sources, written from the ingame popups and chat):
// the end of the game scene's loading and the ingame chat.
using System;
using GodLib;

public partial class NetworkProcess
{
	/// <summary>Tells the game server that the owner's game scene is loaded (the first player choice shown).</summary>
	public void Send_CG_LOADING_SUCCESS()
	{
		P_CG_LOADING_SUCCESS packet = new P_CG_LOADING_SUCCESS();
		Post(packet);
	}

	/// <summary>Sends a chat line to the players of the game (cut to the packet's length).</summary>
	public void Send_CG_INGAME_CHAT(string text)
	{
		P_CG_INGAME_CHAT packet = new P_CG_INGAME_CHAT();
		byte[] bytes = Utility.StringToByte(text ?? string.Empty);
		Array.Copy(bytes, packet.chat, Math.Min(bytes.Length, packet.chat.Length - 1));
		Post(packet);
	}
}
