/*
 * Holds one board tile's state: links to neighbouring tiles, owner, upgrade grade, per-grade tolls
 * and attached buffs. SetPrices fills the tolls and derives the top grade. SetOwner, Upgrade and
 * SetGrade move the grade, and CurrentToll reads that grade's toll scaled by GetMultiplyValue.
 * UpdateBuff counts buff turns down and drops expired buffs, and Clear returns the tile to
 * unowned.
 */
using System.Collections.Generic;

public class Block
{	
	public enum Type
	{    
		BT_NONE = 0,
		BT_START,
		BT_DEAL,
		BT_RESORT,
		BT_PRISON,
		BT_MINI_BATTLE,
		BT_GOOD_CROSS,
		BT_BAD_CROSS,
		BT_TAX,
		BT_REWARD,
		BT_GET_ACQUIRING,
		BT_GET_BLOCK,
		BT_LOTTO,
		BT_GO_TAX,
		BT_DONATE_BLOCK,
		BT_TORNADO,
		BT_GOLD_COW,
		BT_GO_GOOD_CROSS,
		BT_GO_BAD_CROSS,
		BT_EXEC_GOLD_COW,
		BT_PRISON_TAX,
		BT_START_REWARD,
		BT_TELEPORT,
		BT_TRIP_WORLD
	}


	public int _id;
	public Type _type;
	public long _owner;
	public int _prevId;
	public Block _prev;
	public int _nextId;
	public Block _next;
	public int _byId;
	public Block _by;
	public int _group;
	public int _playMoney;
	public int _maxGrade;
	public int _grade; //인덱스

	public long[] _tolls = new long[4];

	public long _bettingFee;

	public int _multipleLimitCycle = -1;
	public int _multipleValue;

	public List<BUFF_INFO> _attachedBuffInfoList = new List<BUFF_INFO>();
	public bool _isDecoration = false;

    // 매직키패스 연출용 랜덤이동불가속성
    public bool _noRandomMove = false;


	// constructor
	public Block()
	{
		_id = 0;
		_nextId = -1;
		_prevId = -1;
		_byId = -1;
		_type = Type.BT_NONE;
		_owner = -1;
		_maxGrade = 4;
		// Grade -1 marks an unowned tile. While it stays negative, CurrentToll returns 0 and
		// Upgrade refuses.
		_grade = -1;
		_group = -1;
		_playMoney = 0;
		_prev = null;
		_next = null;
		_by = null;

		_multipleLimitCycle = -1;
		_multipleValue = 0;

		_isDecoration = false;

        _noRandomMove = false;
	}

	public Block Next()
	{
		return _next;
	}

	public Block NextAtFirst()
	{
		// A set _by link wins over the ordinary next tile.
		if(_by != null)
		{
			return _by;
		}
		return _next;
	}


	public int GetId()
	{
		return _id;
	}

	public int SetId( int id )
	{
		// An id can be set only once: any nonzero id is kept and returned unchanged.
		if(_id != 0)
		{
			return _id;
		}
		_id = id;
		return _id;
	}

	public Type GetBlockType()
	{
		return _type;
	}

	public long GetOwner()
	{
		return _owner;
	}

	public void SetOwner( long id )
	{
		// Only a first purchase from the unowned state starts the grade at 0. A later change of
		// owner keeps the current grade.
		if(_owner == -1)
		{
			_grade = 0;
		}

		_owner = id;
	}

	public void Clear()
	{
		_owner = -1;
		_grade = -1;
		_multipleValue = 0;
		_multipleLimitCycle = -1;
	}

	public bool Upgrade()
	{
		if(_grade  < 0 )
		{
			return false;
		}
		++_grade;
		// Example: with _maxGrade 4, upgrading from 4 clamps back to 4 and returns false.
		if( _grade > _maxGrade )
		{
			_grade = _maxGrade;
			return false;
		}
		return true;
	}

	public int GetGrade()
	{
		return _grade;
	}

	public bool SetGrade( int g )
	{
		if( g > _maxGrade )
		{
			_grade = _maxGrade;
			return false;
		}

		_grade = g;

        // The grade stays stored even when false is returned here for a zero toll or a negative
        // grade.
        if (CurrentToll() <= 0 || g < 0)
        {
            return false;
        }


		return true;
	}

	public long CurrentToll()
	{
		if( _grade < 0 || _grade >= _tolls.Length )
		{
			return 0;
		}
		// Example: a toll of 1000 at the current grade with a multiplier of 1.5 gives 1500. The
		// cast truncates any fraction toward zero.
		return ( long )( _tolls[ _grade ] * GetMultiplyValue() );
	}

	public double GetMultiplyValue()
	{
		// Percentage buffs are summed first, then multiplicative buffs scale that sum. Two
		// increase buffs of value 10 plus a multiplier of 2 give (1 + 0.1 + 0.1) * 2 = 2.4.
		double multiplyValue = 1.0f;

		// [0] Buff
		for (int i = 0; i < _attachedBuffInfoList.Count; ++i)
		{
			BUFF_INFO info = _attachedBuffInfoList[i];
			
			if ( info.buffType == BUFF_TYPE.BFT_INCREASE_BLOCK_TOLL )
			{
				multiplyValue += (info.value * 0.01f);
			}
		}

		// [1] Buff
		for (int i = 0; i < _attachedBuffInfoList.Count; ++i)
		{
			BUFF_INFO info = _attachedBuffInfoList[i];
			
			if (info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_1		||
			    info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_2		||
			    info.buffType == BUFF_TYPE.BFT_GOLD_COW				||
			    info.buffType == BUFF_TYPE.BFT_COLOR_MONOPOLY		||
			    info.buffType == BUFF_TYPE.BFT_INCREASE_TOLL_BY_TODAY_EFFECT	||
			    info.buffType == BUFF_TYPE.BFT_MULTIPLY_BLOCK_TOLL 	)
			{
				multiplyValue *= info.value;
			}
		}
		
		return multiplyValue;
	}

	public void SetPrices( long[] tolls, long bettingFee ) 
	{
		tolls.CopyTo(_tolls, 0);

		_bettingFee = bettingFee;

		// _maxGrade becomes the highest index holding a positive toll. If no toll is positive, it
		// keeps its previous value.
		for ( int i = 0; i < _tolls.Length; ++i)
		{
			if(_tolls[ i ] > 0 )
			{
				_maxGrade = i;
			}
		}
	}

	public int GetGroup()
	{
		return _group;
	}

	public void AddBuff( BUFF_INFO info )
	{
		_attachedBuffInfoList.Add(info);
	}

	public void RemoveBuff( BUFF_TYPE buffType )
	{
		for (int i = 0; i < _attachedBuffInfoList.Count; ++i)
		{
			BUFF_INFO info = _attachedBuffInfoList[i];
			
			if(info.buffType == buffType)
			{
				// Only the first buff of the given type is removed.
				_attachedBuffInfoList.RemoveAt(i);
				return;
			}

		}
	}

	public BUFF_INFO GetBuff( BUFF_TYPE buffType )
	{
		for (int i = 0; i < _attachedBuffInfoList.Count; ++i)
		{
			BUFF_INFO info = _attachedBuffInfoList[i];
			
			if(info.buffType == buffType)
			{
				return _attachedBuffInfoList[ i ];
			}
			
		}

		return null;
	}

	public void UpdateBuff( long triggerPlayerId )
	{
		int i = 0;
		while( i < _attachedBuffInfoList.Count)
		{
			BUFF_INFO info = _attachedBuffInfoList[i];

			// Only this player's buffs lose a turn, but any buff at zero or below is removed
			// whoever triggered it. i advances only when nothing was removed, because RemoveAt
			// shifts the next buff into slot i.
			if ( triggerPlayerId == info.triggerPlayerId )
			{
				info.remainTurnCount--;
			}
				
			if ( info.remainTurnCount <= 0 )
			{
				_attachedBuffInfoList.RemoveAt(i);
			} 
			else 
			{
				i++;
			}
		}
	}
}
