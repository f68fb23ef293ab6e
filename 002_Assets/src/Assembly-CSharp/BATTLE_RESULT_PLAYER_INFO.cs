/*
 * Holds one player's battle result and fills it from a byte buffer. Decoding reads fixed-width
 * fields in a set order with BitConverter, which uses the platform's byte order, and returns the
 * offset just past them so callers can decode records back to back.
 */
using System;

public class BATTLE_RESULT_PLAYER_INFO
{
	public BATTLE_RESULT_PLAYER_INFO()
	{
	}

	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this._playerId = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._isWin = BitConverter.ToBoolean(buffer, num);
		num++;
		this._originalJoy = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._currentJoy = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._exp = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._bettingJoy = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._gold = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._isDisconnect = BitConverter.ToBoolean(buffer, num);
		num++;
		// The record is 8+1+8+8+4+8+8+1 = 46 bytes, so a call at offset 10 returns 56.
		return num;
	}

	public long _playerId;

	public bool _isWin;

	public long _originalJoy;

	public long _currentJoy;

	public int _exp;

	public long _bettingJoy;

	public long _gold;

	public bool _isDisconnect;
}
