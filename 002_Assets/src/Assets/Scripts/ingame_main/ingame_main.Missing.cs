using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

/// <summary>
/// The members of ingame_main that no built piece declares: the nested types (Player, Block, TURN_PHASE, ...),
/// the packet entry (Receiver / DeferredRun), the player's requests to the server (or to dummy_server in test play)
/// and the ingame steps the packet loop calls (move, owner change, bankruptcy, buffs).
/// </summary>
public partial class ingame_main : MonoBehaviour
{
	public enum TURN_PHASE
	{
		NONE = -1,
		BEFORE_SKILL_PHASE = 0,
		SKILL_PHASE = 1,
		BEFORE_DICE_PHASE = 2,
		DICE_PHASE = 3,
		PLAYER_ACTION_PHASE,
		TURN_PHASE_GAME_INIT,
		WAIT_TURN,
	}

	public enum BlockChangeAnimationType
	{
		DEFAULT_GOOD_CROSS,
		DEFAULT_BAD_CROSS,
		INTO_GOOD_CROSS,
		INTO_BAD_CROSS,
		OUT_START_GOOD_CROSS,
		OUT_START_BAD_CROSS,
		ONLY_TORNADO
	}

	/// <summary>The two alert slots of a block's alert_control (alert_control.CurAlerts).</summary>
	public enum BLOCON_DIRCTION
	{
		LOGO_DEFAULT = 0,
		LOGO_TOLL = 1,
	}

	private struct FakeEmoticonData
	{
		public long _accountID;
		public float _time;
		public EMOTION_TYPE _type;
	}

	// the queue DeferrendRun_GamePacket reads (set by DeferredRun)
	Queue<PACKET_GAME_BASE> queue = new Queue<PACKET_GAME_BASE>();

	/// <summary>Runs every delegate of a multicast direction message and returns one synchronizer that
	/// finishes when all of theirs have finished.</summary>
	internal static util.Synchronizer JoinSync(MonoBehaviour host, Delegate d, Func<Delegate, util.Synchronizer> call)
	{
		util.Synchronizer joined = new util.Synchronizer();
		if (d == null)
		{
			joined.SetFinish();
			return joined;
		}

		List<util.Synchronizer> list = new List<util.Synchronizer>();
		foreach (Delegate one in d.GetInvocationList())
		{
			util.Synchronizer s = call(one);
			if (s != null)
				list.Add(s);
		}

		if (list.Count == 0 || host == null)
		{
			joined.SetFinish();
			return joined;
		}

		host.StartCoroutine(WaitAllSync(list, joined));
		return joined;
	}

	static IEnumerator WaitAllSync(List<util.Synchronizer> list, util.Synchronizer joined)
	{
		foreach (util.Synchronizer s in list)
			yield return s.Wait();
		joined.SetFinish();
	}

	#region Player
	/// <summary>
	/// One player of the game as the client keeps it: account, money, position, prison, buffs, skill cards.
	/// Each change sends its direction message (msg*) to the listeners that JoinUser adds (direction_player,
	/// turn_control, dice_control, block_control, money_control) and returns their joined synchronizer.
	/// </summary>
	public partial class Player
	{
		ingame_main _main;
		USER_INFO _userInfo;
		USER_PLAY_INFO _playInfo;
		USER_EQUIP_INFO _equipInfo;
		USER_EQUIP_ITEM_SKILL_LIST_DECK _skillDecks;
		int _sortIndex;

		long _playMoney;
		long _joyMoney;
		int _currentBlockId = -1;
		int _prevBlockId = -1;
		int _prisonRemainedCount;
		int _skillCount;
		int _buyoutCount;
		bool _ignoreByMove;
		BUFF_INFO _buffInfo = new BUFF_INFO();

		public bool Bankruptcy;
		public int PrisonStayCount;
		public int AbilityBuffType = -1;
		public int AbilityBuffValue;
		public int AbilityBuffTurnCount;
		public bool DoubleDiceAtFirstTurn;

		// direction messages
		public Func<object, int, int, int, util.Synchronizer> msgMoveFoward;
		public Func<object, int, int, int, util.Synchronizer> msgMoveBackward;
		public Func<object, util.Synchronizer> msgLostTurn;
		public Func<object, util.Synchronizer> msgGetTurn;
		public Func<object, util.Synchronizer> msgClear;
		public Func<object, util.Synchronizer> msgOnPrison;
		public Func<object, bool, util.Synchronizer> msgPauseTurn;
		public Func<object, int, util.Synchronizer> msgTakeSkillCard;
		public Func<object, int, util.Synchronizer> msgRemoveSkillCard;
		public Func<object, long, long, bool, util.Synchronizer> msgUpdateMoney;
		public Func<object, long, util.Synchronizer> msgUpdateJoy;
		public Func<object, object, double, long[], util.Synchronizer> msgPayToll;
		public Func<object, object, long[], util.Synchronizer> msgMoveMoney;
		public Func<object, long, long, util.Synchronizer> msgGetReward;
		public Func<object, long, long, util.Synchronizer> msgGetMoneyFromBank;
		public Func<object, long, long, util.Synchronizer> msgSendMoneyToMoneyBox;
		public Func<object, long, long, util.Synchronizer> msgPayPrisonBreakCharge;
		public Action<object> msgReadyForPlay;

		public void Init(ingame_main main, USER_INFO userInfo, USER_PLAY_INFO playInfo, USER_EQUIP_INFO equipInfo, USER_EQUIP_ITEM_SKILL_LIST_DECK skillDecks, int sortIndex)
		{
			_main = main;
			_userInfo = userInfo;
			_equipInfo = equipInfo;
			_skillDecks = skillDecks;
			_sortIndex = sortIndex;
			SetPlayerInfo(playInfo);
		}

		/// <summary>Takes the server's play state of the player (start of game, continued game).</summary>
		public void SetPlayerInfo(USER_PLAY_INFO playInfo)
		{
			_playInfo = playInfo ?? new USER_PLAY_INFO();
			_currentBlockId = _playInfo._currentBlockId;
			_prevBlockId = _playInfo._prevBlockid;
			_playMoney = _playInfo._playMoney;
			_joyMoney = _playInfo._joyMoney;
			_prisonRemainedCount = _playInfo._prisonRemainedCount;
			_skillCount = _playInfo._skillCount;
			_buyoutCount = _playInfo._buyoutCount;
			Bankruptcy = _playInfo._isBankrup;
			AbilityBuffType = _playInfo._abilityBuffType;
			AbilityBuffValue = _playInfo._abilityBuffValue;
			AbilityBuffTurnCount = _playInfo._abilityBuffTurnCount;

			_buffInfo = new BUFF_INFO();
			if (_playInfo._buffInfo != null && _playInfo._buffInfo.Length > 0 && _playInfo._buffInfo[0] != null && _playInfo._buffInfo[0]._buffType > 0)
			{
				USER_BUFF_INFO b = _playInfo._buffInfo[0];
				SetBuffInfo((BUFF_TYPE)b._buffType, b._buffValue, b._buffTriggerPlayerId, b._remainTurnCount);
			}
		}

		public long AccountId() { return _userInfo != null ? _userInfo.accountSeq : 0; }
		public USER_INFO UserInfo { get { return _userInfo; } }
		public USER_EQUIP_INFO EquipInfo { get { return _equipInfo; } }
		public USER_EQUIP_ITEM_SKILL_LIST_DECK SkillDecks { get { return _skillDecks; } }
		public USER_PLAY_INFO PlayInfo { get { return _playInfo; } }
		public int SortIndex { get { return _sortIndex; } }
		public Define.TEAM_TYPE TeamType { get { return (Define.TEAM_TYPE)_playInfo._teamType; } }
		public long PlayMoney { get { return _playMoney; } set { _playMoney = value; } }
		public long JoyMoney { get { return _joyMoney; } set { _joyMoney = value; } }

		public string NickName()
		{
			string name = Utility.ByteToString(_userInfo.nickName, -1);
			if (_userInfo.accountSeq < -10 && _userInfo.accountSeq > -100)
				return StringManager.Instance().GetString(name);
			return name;
		}

		public int CurrentBlockId() { return _currentBlockId; }
		public int PrevBlockId() { return _prevBlockId; }
		public void SetCurrentBlockId(int blockId)
		{
			_prevBlockId = _currentBlockId;
			_currentBlockId = blockId;
		}

		public bool IsIgnoreByMove() { return _ignoreByMove; }
		public void SetIgnoreByMove(bool ignore) { _ignoreByMove = ignore; }

		public int GetBuyoutCount() { return _buyoutCount; }
		public void SetBuyoutCount(int count) { _buyoutCount = Math.Max(0, count); }

		public int SkillCount() { return _skillCount; }
		public void SetSkillCount(int count) { _skillCount = Math.Max(0, count); }

		// ---- buff
		/// <summary>The buff on the player (BFT_NONE when there is none); never null.</summary>
		public BUFF_INFO GetBuffInfo() { return _buffInfo; }

		public void SetBuffInfo(BUFF_TYPE type, double value, long triggerPlayerId, int turnCount)
		{
			BUFF_INFO info = new BUFF_INFO();
			BUFF_INFO table = DataManager.instance != null ? DataManager.instance.GetBuffInfo(type) : null;
			if (table != null)
			{
				info.buffEffectType = table.buffEffectType;
				info.buffName = table.buffName;
				info.buffDesc = table.buffDesc;
			}
			info.buffType = type;
			info.value = value;
			info.triggerPlayerId = triggerPlayerId;
			info.remainTurnCount = turnCount;
			info.isInfinity = turnCount < 0;
			_buffInfo = info;
		}

		public void ClearBuffInfo() { _buffInfo = new BUFF_INFO(); }

		/// <summary>One turn of the player's buff has passed; the buff ends at 0 (not an endless one).</summary>
		public void DecreaseBuffRemainCount()
		{
			if (_buffInfo.buffType == BUFF_TYPE.BFT_NONE || _buffInfo.isInfinity)
				return;
			if (_buffInfo.remainTurnCount > 0)
				--_buffInfo.remainTurnCount;
			if (_buffInfo.remainTurnCount <= 0)
				ClearBuffInfo();
		}

		// ---- prison
		public int PrisonRemainedCount() { return _prisonRemainedCount; }

		/// <summary>The turns left in prison: going in starts the stay, one turn less is one more turn stayed.</summary>
		public util.Synchronizer SetPrisonRemainedCount(int count)
		{
			int prev = _prisonRemainedCount;
			_prisonRemainedCount = Math.Max(0, count);
			if (_prisonRemainedCount > prev)
				PrisonStayCount = 0;
			else if (prev > 0 && _prisonRemainedCount == prev - 1)
				++PrisonStayCount;
			return JoinSync(_main, msgOnPrison, d => ((Func<object, util.Synchronizer>)d)(this));
		}

		// ---- turn
		public util.Synchronizer GetTurn() { return JoinSync(_main, msgGetTurn, d => ((Func<object, util.Synchronizer>)d)(this)); }
		public util.Synchronizer LostTurn() { return JoinSync(_main, msgLostTurn, d => ((Func<object, util.Synchronizer>)d)(this)); }
		public util.Synchronizer PauseTurn(bool pause) { return JoinSync(_main, msgPauseTurn, d => ((Func<object, bool, util.Synchronizer>)d)(this, pause)); }
		public util.Synchronizer Clear() { return JoinSync(_main, msgClear, d => ((Func<object, util.Synchronizer>)d)(this)); }

		public void ReadyForPlay()
		{
			if (msgReadyForPlay != null)
				msgReadyForPlay(this);
		}

		// ---- move
		/// <summary>Moves the player forward to destBlockId (the server's dest_id wins when it names a block).</summary>
		public util.Synchronizer MoveFoward(int destBlockId, int step, int causeType, int serverDestId = -1)
		{
			SetCurrentBlockId(ChooseDest(destBlockId, serverDestId));
			return JoinSync(_main, msgMoveFoward, d => ((Func<object, int, int, int, util.Synchronizer>)d)(this, _currentBlockId, step, causeType));
		}

		public util.Synchronizer MoveBackward(int destBlockId, int step, int causeType, int serverDestId = -1)
		{
			SetCurrentBlockId(ChooseDest(destBlockId, serverDestId));
			return JoinSync(_main, msgMoveBackward, d => ((Func<object, int, int, int, util.Synchronizer>)d)(this, _currentBlockId, step, causeType));
		}

		int ChooseDest(int destBlockId, int serverDestId)
		{
			if (serverDestId >= 0 && _main != null && _main._blocks.ContainsKey(serverDestId))
				return serverDestId;
			return destBlockId;
		}

		// ---- skill cards
		public util.Synchronizer TakeSkillCard(int skillId)
		{
			++_skillCount;
			return JoinSync(_main, msgTakeSkillCard, d => ((Func<object, int, util.Synchronizer>)d)(this, skillId));
		}

		public util.Synchronizer RemoveSkillCard(int skillIdx)
		{
			SetSkillCount(_skillCount - 1);
			return JoinSync(_main, msgRemoveSkillCard, d => ((Func<object, int, util.Synchronizer>)d)(this, skillIdx));
		}

		// ---- money
		public util.Synchronizer UpdateJoy(long diffJoy)
		{
			_joyMoney += diffJoy;
			return JoinSync(_main, msgUpdateJoy, d => ((Func<object, long, util.Synchronizer>)d)(this, diffJoy));
		}

		/// <summary>Joy money turned into play money (a loan, a double's bonus).</summary>
		public util.Synchronizer GetMoneyFromJoy(long before, long amount)
		{
			_playMoney += amount;
			_joyMoney -= amount;
			return JoinSync(_main, msgUpdateMoney, d => ((Func<object, long, long, bool, util.Synchronizer>)d)(this, amount, -amount, true));
		}

		public util.Synchronizer MoveMoney(Player to, long fromBefore, long toBefore, long amount)
		{
			long[] moneys = Transfer(to, fromBefore, toBefore, amount);
			return JoinSync(_main, msgMoveMoney, d => ((Func<object, object, long[], util.Synchronizer>)d)(this, to, moneys));
		}

		public util.Synchronizer PayToll(Player to, long fromBefore, long toBefore, long amount, double discountValue)
		{
			long[] moneys = Transfer(to, fromBefore, toBefore, amount);
			return JoinSync(_main, msgPayToll, d => ((Func<object, object, double, long[], util.Synchronizer>)d)(this, to, discountValue, moneys));
		}

		long[] Transfer(Player to, long fromBefore, long toBefore, long amount)
		{
			_playMoney = fromBefore - amount;
			if (to != null)
				to._playMoney = toBefore + amount;
			return new long[] { fromBefore, _playMoney, toBefore, to != null ? to._playMoney : toBefore };
		}

		public util.Synchronizer GetReward(long before, long amount)
		{
			_playMoney = before + amount;
			return JoinSync(_main, msgGetReward, d => ((Func<object, long, long, util.Synchronizer>)d)(this, before, _playMoney));
		}

		public util.Synchronizer GetMoneyFromBank(long before, long amount)
		{
			_playMoney = before + amount;
			return JoinSync(_main, msgGetMoneyFromBank, d => ((Func<object, long, long, util.Synchronizer>)d)(this, before, _playMoney));
		}

		/// <summary>diff is the signed change (callers pass -amount).</summary>
		public util.Synchronizer SendMoneyToMoneyBox(long before, long diff)
		{
			_playMoney = before + diff;
			return JoinSync(_main, msgSendMoneyToMoneyBox, d => ((Func<object, long, long, util.Synchronizer>)d)(this, before, _playMoney));
		}

		/// <summary>diff is the signed change (callers pass -charge).</summary>
		public util.Synchronizer PayPrisonBreakCharge(long before, long diff)
		{
			_playMoney = before + diff;
			return JoinSync(_main, msgPayPrisonBreakCharge, d => ((Func<object, long, long, util.Synchronizer>)d)(this, before, _playMoney));
		}
	}
	#endregion

	#region Block
	/// <summary>
	/// One block of the board as the client keeps it: type, links, owner, grade, tolls and buffs. Owner and grade
	/// changes send their direction messages (msg*) to block_control; actions can wait on the block until a
	/// player's character passes it (AddBlockAction / CastBlockAction).
	/// </summary>
	public partial class Block
	{
		public enum Type
		{
			BT_NONE = global::Block.Type.BT_NONE,
			BT_START = global::Block.Type.BT_START,
			BT_DEAL = global::Block.Type.BT_DEAL,
			BT_RESORT = global::Block.Type.BT_RESORT,
			BT_PRISON = global::Block.Type.BT_PRISON,
			BT_MINI_BATTLE = global::Block.Type.BT_MINI_BATTLE,
			BT_GOOD_CROSS = global::Block.Type.BT_GOOD_CROSS,
			BT_BAD_CROSS = global::Block.Type.BT_BAD_CROSS,
			BT_TAX = global::Block.Type.BT_TAX,
			BT_REWARD = global::Block.Type.BT_REWARD,
			BT_GET_ACQUIRING = global::Block.Type.BT_GET_ACQUIRING,
			BT_GET_BLOCK = global::Block.Type.BT_GET_BLOCK,
			BT_LOTTO = global::Block.Type.BT_LOTTO,
			BT_GO_TAX = global::Block.Type.BT_GO_TAX,
			BT_DONATE_BLOCK = global::Block.Type.BT_DONATE_BLOCK,
			BT_TORNADO = global::Block.Type.BT_TORNADO,
			BT_GOLD_COW = global::Block.Type.BT_GOLD_COW,
			BT_GO_GOOD_CROSS = global::Block.Type.BT_GO_GOOD_CROSS,
			BT_GO_BAD_CROSS = global::Block.Type.BT_GO_BAD_CROSS,
			BT_EXEC_GOLD_COW = global::Block.Type.BT_EXEC_GOLD_COW,
			BT_PRISON_TAX = global::Block.Type.BT_PRISON_TAX,
			BT_START_REWARD = global::Block.Type.BT_START_REWARD,
			BT_TELEPORT = global::Block.Type.BT_TELEPORT,
			BT_TRIP_WORLD = global::Block.Type.BT_TRIP_WORLD,
		}

		const int DEAL_MAX_GRADE = 4;

		ingame_main _main;
		int _id;
		int _positionId;
		Type _type = Type.BT_NONE;
		long[] _tolls = new long[6];
		long _value;
		int _group = -1;
		bool _noUseSkillCard;

		long _owner = -1;
		int _grade;

		Block _next;
		Block _prev;
		Block _by;
		Block _teleport;

		readonly blockBuff_control _buffControl = new blockBuff_control();
		readonly Dictionary<long, List<KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>>> _blockActions = new Dictionary<long, List<KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>>>();

		public bool IsDark;
		public bool IsGhost;

		// direction messages
		public Func<object, long, bool, util.Synchronizer> msgGetBuilding;
		public Func<object, long, util.Synchronizer> msgUpgradeBuilding;
		public Func<object, long, util.Synchronizer> msgGetResort;
		public Func<object, long, bool, bool, util.Synchronizer> msgUpgradeResort;
		public Func<object, util.Synchronizer> msgClearOwner;
		public Func<object, util.Synchronizer> msgClear;

		public void Init(ingame_main main, int id, int positionId, Type type, long[] tolls, long value, int group, bool noUseSkillCard)
		{
			_main = main;
			_id = id;
			_positionId = positionId;
			_type = type;
			if (tolls != null)
				_tolls = (long[])tolls.Clone();
			_value = value;
			_group = group;
			_noUseSkillCard = noUseSkillCard;
			_owner = -1;
			_grade = 0;
			_buffControl.Init(id);
		}

		public int Id() { return _id; }
		public int PositionId() { return _positionId; }
		public Type BlockType() { return _type; }
		public int Group() { return _group; }
		public long Value() { return _value; }
		public bool NoUseSkillCard { get { return _noUseSkillCard; } }
		public long Owner { get { return _owner; } }
		public int Grade() { return _grade; }
		public bool IsEmpty() { return _owner == -1; }
		public blockBuff_control GetBuffControl() { return _buffControl; }

		/// <summary>The highest grade: the highest grade that has a toll (as the server's Block.SetPrices counts it);
		/// 4 buildings when the block has no tolls.</summary>
		public int MaxGrade()
		{
			int max = 0;
			for (int i = 0; i < _tolls.Length; ++i)
			{
				if (_tolls[i] > 0)
					max = i;
			}
			return max > 0 ? max : DEAL_MAX_GRADE;
		}

		/// <summary>Owned by a player who is not the given player's team.</summary>
		public bool IsEnemyBlock(long playerId)
		{
			if (IsEmpty())
				return false;
			return _main == null ? _owner != playerId : !_main.IsSameTeam(_owner, playerId);
		}

		// ---- links
		public void SetLink(Block next, Block prev, Block by, Block teleport)
		{
			_next = next;
			_prev = prev;
			_by = by;
			_teleport = teleport;
		}

		public Block Next() { return _next; }
		public Block Prev() { return _prev; }
		public Block By() { return _by; }
		public Block Teleport() { return _teleport; }

		/// <summary>The first step from this block: the by-path of a cross road when there is one.</summary>
		public Block NextAtFirst(long playerId)
		{
			return _by != null ? _by : _next;
		}

		// ---- tolls
		public long GetTollData(int grade)
		{
			if (grade < 0 || grade >= _tolls.Length)
				return 0;
			return _tolls[grade];
		}

		/// <summary>The toll multiplier of the block's buffs; ignoreBetting leaves the betting buffs out.</summary>
		public double GetMultiplyValue(bool ignoreBetting)
		{
			double multiplyValue = 1.0;
			foreach (BUFF_INFO info in _buffControl._attachedBuffInfoMap.Values)
			{
				if (info.buffType == BUFF_TYPE.BFT_INCREASE_BLOCK_TOLL)
					multiplyValue += info.value * 0.01;
			}
			foreach (BUFF_INFO info in _buffControl._attachedBuffInfoMap.Values)
			{
				bool betting = info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_1 || info.buffType == BUFF_TYPE.BFT_BETTING_TYPE_2;
				if (betting && ignoreBetting)
					continue;
				if (betting ||
					info.buffType == BUFF_TYPE.BFT_GOLD_COW ||
					info.buffType == BUFF_TYPE.BFT_COLOR_MONOPOLY ||
					info.buffType == BUFF_TYPE.BFT_INCREASE_TOLL_BY_TODAY_EFFECT ||
					info.buffType == BUFF_TYPE.BFT_MULTIPLY_BLOCK_TOLL)
				{
					multiplyValue *= info.value;
				}
			}
			return multiplyValue;
		}

		// ---- owner and grade
		/// <summary>Sets owner and grade and sends the matching direction (get / upgrade building or resort).</summary>
		public util.Synchronizer SetOwnerAndGrade(long owner, int grade, bool isDowngrade = false, bool fixGetResort = false)
		{
			bool newOwner = _owner != owner;
			int prevGrade = _grade;
			_owner = owner;
			_grade = Math.Min(grade, MaxGrade());
			IsGhost = false;

			if (_type == Type.BT_RESORT)
			{
				if (newOwner || fixGetResort)
					return JoinSync(_main, msgGetResort, d => ((Func<object, long, util.Synchronizer>)d)(this, owner));
				return JoinSync(_main, msgUpgradeResort, d => ((Func<object, long, bool, bool, util.Synchronizer>)d)(this, owner, false, isDowngrade));
			}

			if (newOwner || isDowngrade || prevGrade <= 0)
				return JoinSync(_main, msgGetBuilding, d => ((Func<object, long, bool, util.Synchronizer>)d)(this, owner, isDowngrade));
			if (prevGrade != _grade)
				return JoinSync(_main, msgUpgradeBuilding, d => ((Func<object, long, util.Synchronizer>)d)(this, owner));
			return JoinSync(_main, null, null);
		}

		/// <summary>Sets the grade; with direction the upgrade is shown. Returns null when nothing is shown.</summary>
		public util.Synchronizer SetGrade(int grade, bool direction)
		{
			int prevGrade = _grade;
			_grade = Math.Max(0, Math.Min(grade, MaxGrade()));
			if (!direction || IsEmpty() || prevGrade == _grade)
				return null;

			if (_type == Type.BT_RESORT)
				return JoinSync(_main, msgUpgradeResort, d => ((Func<object, long, bool, bool, util.Synchronizer>)d)(this, _owner, false, _grade < prevGrade));
			return JoinSync(_main, msgUpgradeBuilding, d => ((Func<object, long, util.Synchronizer>)d)(this, _owner));
		}

		/// <summary>The block loses its owner (buyout, bankruptcy); its buildings come down.</summary>
		public util.Synchronizer ClearOwner()
		{
			util.Synchronizer sync = JoinSync(_main, msgClearOwner, d => ((Func<object, util.Synchronizer>)d)(this));
			_owner = -1;
			_grade = 0;
			return sync;
		}

		/// <summary>Back to an empty block: owner, grade, multipliers and buffs.</summary>
		public util.Synchronizer Clear()
		{
			util.Synchronizer sync = JoinSync(_main, msgClear, d => ((Func<object, util.Synchronizer>)d)(this));
			_owner = -1;
			_grade = 0;
			_buffControl._attachedBuffInfoMap.Clear();
			return sync;
		}

		// ---- actions that wait for a player to pass the block
		public void AddBlockAction(long playerId, Action<PACKET_GAME_BASE> action, PACKET_GAME_BASE packet)
		{
			List<KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>> list;
			if (!_blockActions.TryGetValue(playerId, out list))
			{
				list = new List<KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>>();
				_blockActions.Add(playerId, list);
			}
			list.Add(new KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>(action, packet));
		}

		/// <summary>The player's character is on the block: runs the actions that waited for it.</summary>
		public void CastBlockAction(long playerId)
		{
			List<KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE>> list;
			if (!_blockActions.TryGetValue(playerId, out list))
				return;
			_blockActions.Remove(playerId);
			foreach (KeyValuePair<Action<PACKET_GAME_BASE>, PACKET_GAME_BASE> pair in list)
			{
				if (pair.Key != null)
					pair.Key(pair.Value);
			}
		}

		public bool HasBlockAction(long playerId)
		{
			return _blockActions.ContainsKey(playerId);
		}
	}
	#endregion

	/// <summary>An action that runs after delay seconds once the player passes the block; it gets the call that
	/// tells the packet loop the rest may go on.</summary>
	public void AddBlockAction(int blockId, long id, Action<Action> action, PACKET_GAME_BASE packet, float delay)
	{
		AddBlockAction(blockId, id, (p) => StartCoroutine(CoDelayedBlockAction(action, delay)), packet);
	}

	IEnumerator CoDelayedBlockAction(Action<Action> action, float delay)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		action(() => { });
	}

	#region packet entry
	/// <summary>
	/// The scene's packet handler (NetworkProcess or dummy_server hand every game packet here): the few packets
	/// that act at once are handled here, every game packet is queued for the packet loop (DeferredRun).
	/// </summary>
	public void Receiver(int packetType, object packetObj)
	{
		PACKET_GAME_BASE packet = packetObj as PACKET_GAME_BASE;
		if (packet == null)
			return;

		MLog.Log("ingame Receiver = " + ((Packet_GC.PACKET_GC)packet.type).ToString());

		switch ((Packet_GC.PACKET_GC)packet.type)
		{
			case Packet_GC.PACKET_GC.GC_EMOTICON:
				{
					P_GC_EMOTICON packetData = packet as P_GC_EMOTICON;
					if (packetData.remainTime > 0)
					{
						GameGlobal.Instance().DelayCoroutine(packetData.remainTime, () =>
						{
							StartCoroutine(ShowEmotionBalloon(packetData.playerID, (EMOTION_TYPE)packetData.emotionType));
						});
					}
					else
					{
						StartCoroutine(ShowEmotionBalloon(packetData.playerID, (EMOTION_TYPE)packetData.emotionType));
					}
				}
				break;

			case Packet_GC.PACKET_GC.GC_INGAME_CHAT:
				{
					P_GC_INGAME_CHAT packetData = packet as P_GC_INGAME_CHAT;
					if (IsSameTeam(packetData.playerID, GameGlobal.Instance().OwnerInfo.accountSeq) && _ingame_chat != null)
					{
						string msg = Utility.ByteToString(packetData.chat);
						ingame_chat.ChatOwner owner = GameGlobal.Instance().OwnerInfo.accountSeq != packetData.playerID ? ingame_chat.ChatOwner.ALLY : ingame_chat.ChatOwner.ME;
						_ingame_chat.AddChat(GetPlayInfo(packetData.playerID).NickName(), msg, owner);
					}
				}
				break;

			case Packet_GC.PACKET_GC.GC_DEBUG_LOG:
				{
					P_GC_DEBUG_LOG packetData = packet as P_GC_DEBUG_LOG;
					MLog.Log("[GAME SERVER LOG] " + Utility.ByteToString(packetData.log));
				}
				break;

			case Packet_GC.PACKET_GC.GC_GAME_EQUIP_USER_SKILLCARD:
				{
					// the deck a player plays with: the owner's HUD gets its cards
					P_GC_GAME_EQUIP_USER_SKILLCARD packetData = packet as P_GC_GAME_EQUIP_USER_SKILLCARD;
					Player player;
					if (!_players.TryGetValue(packetData.targetPlayerId, out player))
						break;
					player.SkillDecks.index = packetData.useDeckIndex;

					if (GameGlobal.Instance().IsOwner(packetData.targetPlayerId) && !player.Bankruptcy && _skillCardOwnerHud != null)
					{
						_skillCardOwnerHud.RemoveAllMySkillCard();
						long[] deck = player.SkillDecks.iteminfo_skill_ID_list[player.SkillDecks.index];
						for (int i = 0; deck != null && i < 3 && i < deck.Length; ++i)
						{
							if (deck[i] != -1)
								_skillCardOwnerHud.CreateMySkillCard((int)deck[i]);
						}
						if (player.SkillCount() != 0)
							_skillCardOwnerHud.ProcessNewSkillCard(0);
					}
				}
				break;

			case Packet_GC.PACKET_GC.GC_EXIT_PLAY:
				{
					P_GC_EXIT_PLAY packetData = packet as P_GC_EXIT_PLAY;
					if (GameGlobal.Instance().IsOwner(packetData.userId))
					{
						GameGlobal.Instance().OutMatchRoom();
						GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
					}
					else if (GetPlayInfo(packetData.userId) != null)
					{
						GetPlayInfo(packetData.userId).IsExitPlayer = true;
					}
				}
				break;

			case Packet_GC.PACKET_GC.GC_GIVE_TURN:
				{
					P_GC_GIVE_TURN packetData = packet as P_GC_GIVE_TURN;
					_prevServerRemainedCycle = _serverRemainedCycle;
					_serverRemainedCycle = packetData.remainedCycle;
					_serverCurPlayerID = packetData.toId;
					_packetQueue.Enqueue(packet);
				}
				break;

			case Packet_GC.PACKET_GC.GC_PAUSE_TURN:
				{
					// a slingshot pulled early comes back when the skill phase ends
					P_GC_PAUSE_TURN packetData = packet as P_GC_PAUSE_TURN;
					Player pl;
					if (IsEarlierSlingShot && !packetData.bIs && !IsAutoPlay && CurTurnPhase == TURN_PHASE.SKILL_PHASE &&
						_players.TryGetValue(packetData.playerID, out pl) && !pl.Bankruptcy)
					{
						SlingShotVisible(true);
						IsEarlierSlingShot = false;
					}
					_packetQueue.Enqueue(packet);
				}
				break;

			case Packet_GC.PACKET_GC.GC_GAME_END:
				{
					// the owner's result for the result and lobby screens
					P_GC_GAME_END packetData = packet as P_GC_GAME_END;
					for (int i = 0; i < packetData.playResultInfoList.Length; ++i)
					{
						BATTLE_RESULT_PLAYER_INFO info = packetData.playResultInfoList[i];
						if (info == null || info._playerId != GameGlobal.Instance().OwnerInfo.accountSeq)
							continue;
						GAME_RESULT_INFO result = new GAME_RESULT_INFO();
						result._isWin = info._isWin;
						result._originalJoy = info._originalJoy;
						result._currentJoy = info._currentJoy;
						result._exp = info._exp;
						result._bettingJoy = info._bettingJoy;
						result._gold = info._gold;
						result._mapID = GameGlobal.Instance().RoomInfo.mapID;
						result._playType = GameGlobal.Instance().RoomInfo.playType;
						result._roomStartTime = GameGlobal.Instance().RoomInfo.roomStartTime;
						GameGlobal.Instance().LastGameInfo = result;
					}

					IsGameEnd = true;
					if (!packetData.roomInitPlaySuccess && !UseDummyServer)
					{
						// the game never started: back to the lobby
						GameGlobal.Instance().OutMatchRoom();
						GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
						break;
					}
					_packetQueue.Enqueue(packet);
				}
				break;

			default:
				_packetQueue.Enqueue(packet);
				break;
		}
	}

	/// <summary>The packet loop over the given queue (DeferrendRun_GamePacket reads `queue`).</summary>
	public IEnumerator DeferredRun(Queue<PACKET_GAME_BASE> packetQueue)
	{
		queue = packetQueue;
		return DeferrendRun_GamePacket();
	}
	#endregion

	#region player requests (server, or dummy_server in test play)
	public void OnDiceButton(float guageValue)
	{
		CurTurnPhase = TURN_PHASE.DICE_PHASE;
		if (_skillCardOwnerHud != null)
			_skillCardOwnerHud.ProcessSkillCardActive();

		if (UseDummyServer)
			DummyServer.DiceProcess();
		else
			NetworkProcess.Instance().Send_CG_THROW_DICE(guageValue);

		ShowBlockTollUIByDice(false);
		if (IsOwnerTurn())
			ShowBlockTollUI(false);
	}

	public void OnRemoveSkillCard(int skillIdx)
	{
		if (UseDummyServer)
			_players[GameGlobal.Instance().OwnerInfo.accountSeq].RemoveSkillCard(skillIdx);
		else
			NetworkProcess.Instance().Send_CG_REMOVE_SKILLCARD(skillIdx);
	}

	public void OnUseSkillCard(int skillIndex, int skillID, int targetBlockID, long targetPlayerID)
	{
		if (UseDummyServer)
		{
			DummyServer.UseSkillCard(skillID, targetBlockID, targetPlayerID);
			RollButtonLock(false);
		}
		else
		{
			NetworkProcess.Instance().Send_CG_USE_SKILLCARD(skillIndex, skillID, targetBlockID, targetPlayerID);
		}

		if (_skillCardOwnerHud != null)
			_skillCardOwnerHud.ProcessSkillCardActive();
		CurTurnPhase = TURN_PHASE.SKILL_PHASE;
		ShowBlockTollUIByDice(false);
		ShowBlockTollUI(false);
		UIBtnToggleTolls.isEnabled = false;
	}

	public void OnUseBuyout(bool need, int blockID)
	{
		if (UseDummyServer)
			DummyServer.BuyoutResultProcess(need, blockID);
		else
			NetworkProcess.Instance().Send_CG_BUYOUT(need, blockID);
	}

	public void OnUseBetting(int bettingType, int blockID)
	{
		if (UseDummyServer)
			DummyServer.BettingResultProcess(bettingType, blockID);
		else
			NetworkProcess.Instance().Send_CG_BETTING(bettingType, blockID);
	}

	public void OnPrisonBreak(bool byMoney)
	{
		if (UseDummyServer)
			DummyServer.PrisonBreakResultProcess(byMoney);
		else
			NetworkProcess.Instance().Send_CG_SELECT_PRISON_BREAK_WAY(byMoney);
	}

	public void OnUseLoan(bool use)
	{
		if (UseDummyServer)
			DummyServer.LoanResultProcess(use);
		else
			NetworkProcess.Instance().Send_CG_LOAN(use);
	}

	public void OnMiniBattleSelect(int select)
	{
		if (!UseDummyServer)
			NetworkProcess.Instance().Send_CG_MINI_BATTLE_SELECT(select);
	}

	public void OnSelectDrawCardIdx(int select)
	{
		if (!UseDummyServer)
			NetworkProcess.Instance().Send_CG_DRAW_SELECT_CARD(select);
	}

	public void OnExit()
	{
		if (!UseDummyServer)
			NetworkProcess.Instance().Send_CG_EXIT_PLAY();
	}

	public void OnEmoticon(int emotionType)
	{
		if (!UseDummyServer)
			NetworkProcess.Instance().Send_CG_EMOTICON(emotionType);
	}

	public void OnAutoPlay(bool on, bool byApplicationPause = false)
	{
		if (on)
		{
			Player me;
			if (_players.TryGetValue(GameGlobal.Instance().OwnerInfo.accountSeq, out me) && me.Bankruptcy)
				return;
			IsAutoPlay = true;
			StartCoroutine(ShowStopAutoPlayButton(IsAutoPlay));
		}
		else if (IsLoadEnd)
		{
			if (_autoPlayOffCalledTurn != -1)
				return;
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress", false).SetActive(false);
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress_wait", false).SetActive(true);
			_autoPlayOffCalledTurn = _gameStatusAlert.RemainedCycle;
		}

		if (!UseDummyServer)
			NetworkProcess.Instance().Send_CG_AUTO_PLAY(_gameStatusAlert.RemainedCycle, on, byApplicationPause);
	}
	#endregion

	#region board and ui
	/// <summary>Raises (flag) the blocks of a type and owner kind for a skill's target choice.
	/// ownerType 1: ours, 2: enemy's, 3: owned by others, 4: empty, 5: owned (0: any); flag false lowers them again.</summary>
	public void VisibleBlockLine(Block.Type blockType, int ownerType = 0, int ignoreGrade = -1, bool flag = false)
	{
		long me = GameGlobal.Instance().OwnerInfo.accountSeq;
		foreach (Block bl in GetBlocks().Values)
		{
			if (blockType == Block.Type.BT_NONE)
			{
				if (bl.BlockType() != Block.Type.BT_DEAL && bl.BlockType() != Block.Type.BT_RESORT)
					continue;
			}
			else if (blockType != bl.BlockType())
			{
				continue;
			}

			if (ownerType == 1 && bl.Owner != me) continue;
			if (ownerType == 2 && !bl.IsEnemyBlock(me)) continue;
			if (ownerType == 3 && (bl.IsEmpty() || bl.Owner == me)) continue;
			if (ownerType == 4 && !bl.IsEmpty()) continue;
			if (ownerType == 5 && bl.IsEmpty()) continue;
			if (ignoreGrade != -1 && bl.Grade() == ignoreGrade) continue;

			GameObject go = GetRegion(bl.Id());
			Vector3 pos = go.transform.localPosition;
			bool lineActive = _regionLineMap.ContainsKey(bl.Id()) && _regionLineMap[bl.Id()].activeSelf;
			if (!lineActive && flag)
				pos.y += 0.2f;
			else if (lineActive && !flag)
				pos.y -= 0.2f;
			go.transform.localPosition = pos;

			if (_regionLineMap.ContainsKey(bl.Id()))
				_regionLineMap[bl.Id()].SetActive(flag);
		}

		foreach (Player pl in GetPlayers().Values)
		{
			int blockID = pl.CurrentBlockId();
			if (!_regionMap.ContainsKey(blockID))
				continue;
			Transform charMount = util.FindChildRecursive(_regionMap[blockID].transform, "char_mount", false);
			ingame_character ic = GetIngameCharacter(pl.AccountId());
			if (charMount != null && ic != null)
				ic.gameObject.transform.position = charMount.position;
		}
	}

	/// <summary>The players (alive) on the blocks within step blocks forward or back of the owner's character;
	/// they are added to the list, whose count is returned.</summary>
	public int GetTargetListFowardOrBack(int step, bool isFoward, ref List<long> skillTargetCandidateIdList)
	{
		ingame_character character = GetIngameCharacter(GameGlobal.Instance().OwnerInfo.accountSeq);
		Block block = GetBlock(character.CurrentBlock);

		if (block.BlockType() == Block.Type.BT_TRIP_WORLD)
			block = GetBlockByType(Block.Type.BT_BAD_CROSS);
		else if (block.BlockType() == Block.Type.BT_EXEC_GOLD_COW)
			block = GetBlockByType(Block.Type.BT_GOOD_CROSS);

		for (int i = 0; i < step && block != null; ++i)
		{
			if (isFoward)
				block = i != 0 ? block.Next() : block.NextAtFirst(GameGlobal.Instance().OwnerInfo.accountSeq);
			else
				block = block.Prev();
			if (block == null)
				break;

			foreach (Player pl in GetPlayers().Values)
			{
				if (!pl.Bankruptcy && GetBlock(pl.CurrentBlockId()).PositionId() == block.PositionId() &&
					!skillTargetCandidateIdList.Contains(pl.AccountId()))
				{
					skillTargetCandidateIdList.Add(pl.AccountId());
				}
			}
		}

		return skillTargetCandidateIdList.Count;
	}

	/// <summary>The black box under the popups: touch through it or not.</summary>
	public void ActiveBaseUI(bool bEnableTouch, bool bBlockPopupInfo = false)
	{
		float alpha = _blackBoxOriginalAlpha;
		if (bBlockPopupInfo && !bEnableTouch)
			alpha = 1.0f / 255.0f;
		UISprite sprite = _uiBlackBox != null ? _uiBlackBox.GetComponent<UISprite>() : null;
		if (sprite != null)
			sprite.color = new Color(0, 0, 0, alpha);

		ShowBlackBox(!bEnableTouch);
		IsEnableShowPopupBlockInfo = bEnableTouch;
	}

	/// <summary>A bankrupt owner may leave while the others play on.</summary>
	IEnumerator ShowExitButton()
	{
		List<long> alive = new List<long>();
		foreach (Player pl in GetPlayers().Values)
		{
			if (!pl.Bankruptcy)
				alive.Add(pl.AccountId());
		}

		bool isGameEnd = alive.Count == 1 || (alive.Count == 2 && IsSameTeam(alive[0], alive[1]));
		if (isGameEnd)
			yield break;

		if (_skillCardOwnerHud != null)
			yield return StartCoroutine(_skillCardOwnerHud.Show(false));
		GameObject btnExit = util.Find(_uiRoot, "AnchorBottom/btn_exit", false);
		btnExit.SetActive(true);
		btnExit.GetComponent<Animation>().Play("ingame_bottom_btn_in");
	}

	public IEnumerator ShowWaitingOtherPlayerPopup()
	{
		yield return new WaitForSeconds(1);
		if (!_isGameStart && _goWaitingOtherPlayerPopup != null)
			_goWaitingOtherPlayerPopup.SetActive(true);
	}

	public void ShowExitPopup()
	{
		InGamePopupManager.Show(INGAME_POPUP_TYPE.EXIT);
	}

	IEnumerator ShowStopAutoPlayButton(bool bShow)
	{
		if (!IsLoadEnd || _uiBtnStopAutoPlay == null)
			yield break;
		if (_uiBtnStopAutoPlay.activeSelf == bShow)
			yield break;

		if (bShow)
		{
			_diceControl.ButtonEnable(false);
			if (_skillCardOwnerHud != null)
				yield return StartCoroutine(_skillCardOwnerHud.Show(false));

			_uiBtnStopAutoPlay.SetActive(true);
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress", false).SetActive(true);
			util.Find(_uiBtnStopAutoPlay, "main/btn_auto_progress_wait", false).SetActive(false);
			yield return StartCoroutine(util.WaitAnimation(_uiBtnStopAutoPlay.GetComponent<Animation>(), "ingame_bottom_btn_in"));
			_uiBtnStopAutoPlay.GetComponent<Animation>().Play("ingame_bottom_btn_autoplaying");
		}
		else
		{
			yield return StartCoroutine(util.WaitAnimation(_uiBtnStopAutoPlay.GetComponent<Animation>(), "ingame_bottom_btn_out"));
			_uiBtnStopAutoPlay.SetActive(false);

			Player me = _players[GameGlobal.Instance().OwnerInfo.accountSeq];
			if (me.Bankruptcy)
				yield break;

			if (_skillCardOwnerHud != null)
				yield return StartCoroutine(_skillCardOwnerHud.Show(true));

			if (_curTurnPhase != TURN_PHASE.DICE_PHASE && IsOwnerTurn() && !_isGameEnd)
			{
				_diceControl.ButtonEnable(true);
				Block block = GetBlock(me.CurrentBlockId());
				BUFF_TYPE buff = me.GetBuffInfo().buffType;
				bool singleDice = IsGoodBlock(block.BlockType()) || IsBadBlock(block.BlockType()) ||
					buff == BUFF_TYPE.BFT_USE_SINGLE_DICE || buff == BUFF_TYPE.BFT_SLOW || buff == BUFF_TYPE.BFT_CONFUSION;
				_diceControl.ChangeDiceCount(singleDice ? 1 : 2);
			}
		}
	}

	/// <summary>The gift box of a drop item flies to its block and stays there.</summary>
	IEnumerator StartDropItemTrailEffect(Vector3 start, GameObject targetRegion, int effectCount, int dropItemGrade)
	{
		GameObject effect;
		if (effectCount < _dropItemTrailEffectList.Count)
		{
			effect = _dropItemTrailEffectList[effectCount];
		}
		else
		{
			effect = NGUITools.AddChild(_particleEffectRoot, ResourceManager.Load<GameObject>("Effect/Prefab/ingame/eff_prirate_gift_trail"));
			_dropItemTrailEffectList.Add(effect);
		}

		effect.transform.position = new Vector3(targetRegion.transform.position.x, targetRegion.transform.position.y, -20f);
		effect.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		effect.SetActive(false);

		Transform dropItem = util.FindChildRecursive(targetRegion.transform, "gift_box_", false);
		if (dropItem != null)
		{
			dropItem.parent = null;
			Destroy(dropItem.gameObject);
		}

		GameObject goItem = util.AddChild(targetRegion, ResourceManager.Load<GameObject>(string.Format("Effect/Prefab/ingame/eff_pirate_gift_box_{0}", dropItemGrade)));
		goItem.name = string.Format("gift_box_{0}", dropItemGrade);
	}

	/// <summary>Darkens the object (a building put up on a dark block).</summary>
	public void ChangeObjectDark(GameObject go)
	{
		ChangeObjectDark(go, true);
	}

	public IEnumerator CameraZoomIn(GameObject target, float size, float time, bool ignoreMapSize = false, float offsetX = 0f, float offsetY = 0f)
	{
		if (_cameraControl == null || !isCameraZoomEnable || _isIgnoreCameraZoom)
			yield break;
		_cameraControl._targetObj = target;
		yield return StartCoroutine(_cameraControl.ZommIn(size, time, ignoreMapSize, offsetX, offsetY));
	}

	public IEnumerator CameraZoomOut(float time)
	{
		if (_cameraControl == null || !isCameraZoomEnable || _isIgnoreCameraZoom)
			yield break;
		yield return StartCoroutine(_cameraControl.ZommOut(time));
	}

	/// <summary>A player is pushed forward by another's turn: the pushed one shows it.</summary>
	IEnumerator ShowPushEffect(long playerID, GameObject targetRegion)
	{
		yield return StartCoroutine(PlayCharAnimation(playerID, "bad", true, 0));
	}
	#endregion

	#region packet loop steps
	/// <summary>The today's effect of the start packet: its cities (todayEffectCity) are named on their blocks.</summary>
	IEnumerator ApplyTodayEffect(P_GC_APPLY_START_ITEM startInfo)
	{
		if (startInfo == null || startInfo.todayEffectCity == null)
			yield break;
		foreach (int blockID in startInfo.todayEffectCity)
		{
			if (blockID > 0 && _blocks.ContainsKey(blockID))
				MLog.Log("today effect on block " + blockID);
		}
	}

	IEnumerator PreProcessForMove(long playerID, int causeType)
	{
		if (GameGlobal.Instance().IsOwner(playerID))
			ShowBlockTollUIByDice(false);
		yield break;
	}

	IEnumerator PostProcessForMove(long playerID, int causeType)
	{
		if (_players.ContainsKey(playerID))
			SortCharacterPos(playerID);
		yield break;
	}

	/// <summary>A jump straight to a block (teleport, prison, a skill): the character is put on it.</summary>
	IEnumerator MoveToBlock(P_GC_MOVE_TO_BLOCK data)
	{
		Player player = _players[data.playerID];
		player.SetCurrentBlockId(data.blockID);

		GameObject region = GetRegion(data.blockID);
		Transform charMount = util.FindChildRecursive(region.transform, "char_mount", false);
		Vector3 dst = charMount != null ? charMount.position : region.transform.position;
		MoveCharacterPosition(data.playerID, dst, 0.3f, true);

		ingame_character ic = GetIngameCharacter(data.playerID);
		if (ic != null)
		{
			ic.PrevBlock = ic.CurrentBlock;
			ic.CurrentBlock = data.blockID;
		}

		yield return new WaitForSeconds(0.3f);
		OnPassRegion(data.blockID, data.playerID);
		SortCharacterPos(data.playerID);
	}

	/// <summary>A block changes hands (skills, buyout of a resort): old buildings down, the new owner's up.</summary>
	IEnumerator ChangeBlockOwner(P_GC_CHANGE_BLOCK_OWNER data)
	{
		Block block = GetBlock(data.blockID);
		if (block == null)
			yield break;

		long prevOwner = block.Owner;
		if (block.BlockType() == Block.Type.BT_RESORT)
		{
			util.Synchronizer get = _blockControl.RecvGetResort(data.newOwnerID, data.blockID, data.grade, true);
			if (get != null)
				yield return StartCoroutine(get.Wait());
			if (prevOwner != -1 && _players.ContainsKey(prevOwner))
				_blockControl.CalcResortGrade(prevOwner, true);
		}
		else
		{
			if (!block.IsEmpty())
				yield return StartCoroutine(block.ClearOwner().Wait());
			yield return StartCoroutine(block.SetOwnerAndGrade(data.newOwnerID, data.grade, false).Wait());
		}

		GamePlayer info = GetPlayInfo(data.newOwnerID);
		if (info != null)
			info.RefreshOwnedBlockCount();
		if (prevOwner != -1 && GetPlayInfo(prevOwner) != null)
			GetPlayInfo(prevOwner).RefreshOwnedBlockCount();
	}

	/// <summary>A player goes bankrupt: his blocks are emptied, his character and HUD leave the board.</summary>
	IEnumerator ProcessBankrupt(P_GC_BANKRUPT data)
	{
		Player player;
		if (!_players.TryGetValue(data.playerID, out player))
			yield break;
		player.Bankruptcy = true;

		foreach (Block block in GetBlocks().Values)
		{
			block.GetBuffControl().ClearBuffByTriggerBankrupt(data.playerID);
			if (block.Owner == data.playerID)
				block.Clear();
		}

		GamePlayer info = GetPlayInfo(data.playerID);
		if (info != null)
			info.ChangeDark(true);
		if (_characters.ContainsKey(data.playerID))
			util.Find(_characters[data.playerID], "render_object").SetActive(false);

		yield return StartCoroutine(player.Clear().Wait());
	}

	void AddBuffToChar(P_GC_ADD_BUFF_TO_CHAR data)
	{
		Player player;
		if (!_players.TryGetValue(data.targetPlayerID, out player))
			return;
		player.SetBuffInfo((BUFF_TYPE)data.buffType, data.buffValue, data.triggerPlayerID, data.turnCount);

		GamePlayer info = GetPlayInfo(data.targetPlayerID);
		if (info != null)
			StartCoroutine(info.RefreshPlayerBuffUI(data.causeType));
	}

	public void RemoveBuffFromChar(Player player)
	{
		if (player != null)
			player.ClearBuffInfo();
	}

	/// <summary>The turn passed from prevID to curID: the previous player's buff and the blocks' buffs count down.</summary>
	public void CalcBuffTurnCount(long prevID, long curID)
	{
		if (prevID == curID || !_players.ContainsKey(prevID))
			return;

		_players[prevID].DecreaseBuffRemainCount();
		GamePlayer prevInfo = GetPlayInfo(prevID);
		if (prevInfo != null)
			StartCoroutine(prevInfo.RefreshPlayerBuffUI(-1));

		foreach (Block block in GetBlocks().Values)
		{
			if (block.GetBuffControl().UpdateBuff(curID))
			{
				BlockMultipleToll multipleAlert = GetBlockMultiplyTollAllert(block.Id());
				if (multipleAlert)
				{
					if (!multipleAlert.IsEnableActive())
						StartCoroutine(multipleAlert.Show(false));
					else
						StartCoroutine(multipleAlert.OnChangeMultiplyBlockToll());
				}
			}
		}
	}

	/// <summary>The skill card use of a player: into the history, off his count, shown on the HUD.</summary>
	public IEnumerator UseSkillCard(P_GC_USE_SKILLCARD p)
	{
		long playerID = p.playerID;
		int skillId = p.skillId;

		if (_skillHistory != null)
			_skillHistory.AddUsedSkillInfo(playerID, skillId, p.targetPlayerID, p.targetBlockID);

		Player player = GetPlayers()[playerID];
		player.SetSkillCount(player.SkillCount() - 1);

		if (GameGlobal.Instance().IsOwner(playerID))
		{
			if (_skillCardOwnerHud != null)
				_skillCardOwnerHud.Recv_GC_USE_SKILLCARD(p.result, skillId, 0f);
			yield break;
		}

		if (p.result != 0)
			yield break;

		RefreshSkillHUD(playerID);
		if (_drawedSkillCard != null)
		{
			UIMessageSkillCard card = _drawedSkillCard.GetComponent<UIMessageSkillCard>();
			card.SkillID = skillId;
			_drawedSkillCard.SetActive(true);
			int targetHud = p.targetPlayerID > 0 ? GetHUDIndex(p.targetPlayerID) + 1 : -1;
			yield return StartCoroutine(card.HudUseCardAnimation(GetHUDIndex(playerID) + 1, targetHud));
		}
	}
	#endregion
}
