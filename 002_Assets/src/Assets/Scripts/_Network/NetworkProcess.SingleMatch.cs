// The project's packet hub, single match part (missing from the sources, written from the room setting popups and
// the ingame test, the callers): a game against computer players.
using GodLib;

public partial class NetworkProcess
{
	/// <summary>Asks for a game of playType on mapID against the computer players npcIndex1 and npcIndex2 (-1: none;
	/// the third seat stays empty), with the instance items the owner picked for it.</summary>
	public void Send_CG_SINGLE_MATCH(Define.PLAY_TYPE playType, int npcIndex1, int npcIndex2, int mapID)
	{
		P_CG_SINGLE_MATCH packet = new P_CG_SINGLE_MATCH();
		packet.playType = (int)playType;
		packet.mapID = mapID;
		packet.npcIdx[0] = npcIndex1;
		packet.npcIdx[1] = npcIndex2;
		FillInstanceItems(packet.itemInfoID, packet.userItemSeq_instance);
		MLog.Log("Send_CG_SINGLE_MATCH " + playType + " npc " + npcIndex1 + "," + npcIndex2 + " map " + mapID);
		Post(packet);
	}
}
