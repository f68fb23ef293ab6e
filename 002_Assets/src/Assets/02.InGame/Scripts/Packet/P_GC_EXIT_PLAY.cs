/*
 * Reads the game header and an 8-byte user id, then has playResult decode itself starting right
 * after that id.
 */
using System;

public class P_GC_EXIT_PLAY : PACKET_GAME_BASE
{
	public long userId;

	/// <summary>
	/// Created with the packet so Decoding can fill it in place.
	/// </summary>
	public BATTLE_RESULT_PLAYER_INFO playResult = new BATTLE_RESULT_PLAYER_INFO();

	public P_GC_EXIT_PLAY()
	{
	}

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		num = base.Decoding(buffer, num);
		this.userId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this.playResult.Decoding(buffer, num);
		return num;
	}
}
