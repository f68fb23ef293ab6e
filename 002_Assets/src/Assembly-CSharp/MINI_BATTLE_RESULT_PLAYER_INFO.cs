/*
 * Reads one player's mini-battle result from a byte buffer: an 8-byte id, a 4-byte select value
 * and an 8-byte amount. It returns the offset 20 bytes later.
 */
using System;

public class MINI_BATTLE_RESULT_PLAYER_INFO
{
	public MINI_BATTLE_RESULT_PLAYER_INFO()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this._playerId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._select = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._amount = BitConverter.ToInt64(buffer, num);
		num += 8;
		return num;
	}

	public long _playerId;

	public int _select;

	public long _amount;
}
