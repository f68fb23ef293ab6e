/*
 * Reads the game header, a one-byte success flag, a raw 61-byte loseGuildName block, then four
 * result records. Each record decodes itself and returns its end offset, so the offset chains
 * through all four.
 */
using System;

public class P_GC_GAME_END : PACKET_GAME_BASE
{
	public bool roomInitPlaySuccess;

	public byte[] loseGuildName = new byte[61];

	public BATTLE_RESULT_PLAYER_INFO[] playResultInfoList = new BATTLE_RESULT_PLAYER_INFO[4];

	public P_GC_GAME_END()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.roomInitPlaySuccess = BitConverter.ToBoolean(buffer, num);
		num++;
		Buffer.BlockCopy(buffer, num, this.loseGuildName, 0, this.loseGuildName.Length);
		num += this.loseGuildName.Length;
		for (int i = 0; i < 4; i++)
		{
			// Each call puts a new record in every slot; until Decoding runs, the array entries
			// are null.
			this.playResultInfoList[i] = new BATTLE_RESULT_PLAYER_INFO();
			num = this.playResultInfoList[i].Decoding(buffer, num);
		}
		return num;
	}
}
