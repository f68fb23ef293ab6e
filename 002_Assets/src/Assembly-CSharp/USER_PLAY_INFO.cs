/*
 * Holds one player's in-game state and refreshes it from a byte buffer. The constructor sets
 * starting values and creates both USER_BUFF_INFO entries. Decoding fills those entries in place
 * between the plain fields, so it relies on the constructor having run. It returns the offset
 * after the record for the next reader.
 */
using System;
using UnityEngine;

public class USER_PLAY_INFO
{
	public USER_PLAY_INFO()
	{
		this._prevBlockid = 0;
		this._currentBlockId = 0;
		this._prevBlockPositionid = 0;
		this._currentBlockPositionId = 0;
		this._slotIndex = -1;
		this._orderNum = -1;
		this._teamType = 0;
		this._playMoney = 0L;
		this._prisonRemainedCount = 0;
		this._buyoutCount = 0;
		this._loanCount = 0;
		this._isBankrup = false;
		this._isExit = false;
		// Decoding calls Decoding on each slot without creating it, so both entries must exist
		// beforehand.
		for (int i = 0; i < 2; i++)
		{
			this._buffInfo[i] = new USER_BUFF_INFO();
		}
		this._abilityBuffType = -1;
		this._abilityBuffValue = 0;
		this._curMapAbilityGrade = -1;
	}

	/// <summary>
	/// Reads eight ints, three longs, five ints, two one-byte bools, the two buff records and then
	/// four ints. Without the buffs that is 32+24+20+2+16 = 94 bytes.
	/// </summary>
	public int Decoding(byte[] buffer, int startOffset)
	{
		int num = startOffset;
		this._slotIndex = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._orderNum = BitConverter.ToInt32(buffer, num);
		num += 4;
		// _state, the two money fields after it, _doubleDiceCount, _skillCount and
		// _abilityBuffTurnCount are set only by Decoding, not by the constructor.
		this._state = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._teamType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._prevBlockid = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._prevBlockPositionid = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._currentBlockId = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._currentBlockPositionId = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._walletJoy = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._joyMoney = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._playMoney = BitConverter.ToInt64(buffer, num);
		num += 8;
		this._prisonRemainedCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._doubleDiceCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._skillCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._buyoutCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._loanCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._isBankrup = BitConverter.ToBoolean(buffer, num);
		num++;
		this._isExit = BitConverter.ToBoolean(buffer, num);
		num++;
		// Each buff's Decoding returns the next offset, so the buff sizes are set by
		// USER_BUFF_INFO.
		for (int i = 0; i < 2; i++)
		{
			num = this._buffInfo[i].Decoding(buffer, num);
		}
		this._abilityBuffType = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._abilityBuffTurnCount = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._abilityBuffValue = BitConverter.ToInt32(buffer, num);
		num += 4;
		this._curMapAbilityGrade = BitConverter.ToInt32(buffer, num);
		// The last int's 4 bytes are added on return, not before it.
		return num + 4;
	}

	public int _slotIndex;

	public int _orderNum;

	public int _state;

	public int _teamType;

	public int _prevBlockid;

	public int _prevBlockPositionid;

	public int _currentBlockId;

	public int _currentBlockPositionId;

	public long _walletJoy;

	public long _joyMoney;

	public long _playMoney;

	public int _prisonRemainedCount;

	public int _doubleDiceCount;

	public int _skillCount;

	public int _buyoutCount;

	public int _loanCount;

	public bool _isBankrup;

	public bool _isExit;

	/// <summary>
	/// Fixed at two entries, matching the loops in the constructor and in Decoding.
	/// </summary>
	public USER_BUFF_INFO[] _buffInfo = new USER_BUFF_INFO[2];

	public int _abilityBuffType;

	public int _abilityBuffTurnCount;

	public int _abilityBuffValue;

	public int _curMapAbilityGrade;
}
