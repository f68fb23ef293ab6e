/*
 * Stands in for the game server on the client. It holds the board as Block objects loaded from
 * JSON, the turn slot, a count of open popups and a tax pool, and it answers player actions by
 * building S2C packets and passing them straight to ingame_main.Receiver. SetInGame must run
 * first: it loads the map, sets up the users and either starts the first turn or hands control to
 * the tutorial components. A turn runs ThrowDice, then MoveForward, then ArriveAtBlock, which may
 * open popups that raise _postProcessCount. The matching result handlers lower the count, TurnEnd
 * is sent at zero, and NextTurn picks the next slot through CalcTurn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using GodLib;
using PLAY_TYPE = Define.PLAY_TYPE;
using STATUS_TYPE = Define.STATUS_TYPE;


public class dummy_server : MonoBehaviour
{
    //skill tutorial
    public int diceNum1;
    /// <summary>
    /// Together with diceNum1, these are the only source of dice values in ThrowDice. Each value
    /// above zero is copied into the packet; otherwise that die stays 0. With all three at 0 the
    /// player moves zero steps and ArriveAtBlock runs on the block they already stand on.
    /// </summary>
    public int diceNum2;
    public int diceNum3;
    /// <summary>
    /// In this class the slot and money fields below are read only by the M key handler in Update,
    /// which passes them unchanged to TestHudMoneyAni.
    /// </summary>
    public int fromSlotIndex;
    public int toSlotIndex;
	public int fromMoney_start;
	public int fromMoney_end;
	public int toMoney_start;
	public int toMoney_end;

    /// <summary>
    /// Receives every packet this class builds. SetInGame sets it, and Update does nothing while it
    /// is null.
    /// </summary>
    private ingame_main _inGame;
    /// <summary>
    /// Keyed by the block id from the map JSON and rebuilt by LoadMap. BuildBlockMap links the
    /// blocks into a ring through _next, _prev and the optional _by.
    /// </summary>
    private Dictionary<int, Block> _blockMap = new Dictionary<int, Block>();
    /// <summary>
    /// CalcTurn lowers this by one each time the turn comes back to _cycleCriterionSlot, and the
    /// game ends when it reaches 0. The tax formula and the tutorial skill handout in NextTurn also
    /// read it.
    /// </summary>
    public int _gameCycle = 25;		// 게임 종료 사이클 카운트
    private int _cycleCriterionSlot = -1;	// 게임 종료 사이클 카운트의 기준 슬롯
    /// <summary>
    /// Tax and prison-tax blocks add to this pool. Landing on a reward or start-reward block pays
    /// out the whole pool to that player and sets it back to 0.
    /// </summary>
    private long _chargedTax;	// 현재 충전된 택스
    /// <summary>
    /// Taken from the JSON of prison blocks. If several prison blocks carry the field, the one read
    /// last wins. PrisonBreakResultProcess charges this amount.
    /// </summary>
    private long _prisonBreakCharge;	// 감옥탈출 비용
    /// <summary>
    /// Counts the popups that still wait for an answer this turn. Each popup opener adds one, each
    /// result handler takes one away, and TurnEnd is sent only when the count is back at 0. The
    /// Space key also reads it to choose between throwing and answering a buyout.
    /// </summary>
    private int _postProcessCount = 0;
    /// <summary>
    /// Maps a deal-block group to the player who holds all of its deal blocks, or to -1.
    /// GatherBlockGroup seeds every group with -1 so the lookup in ArriveAtBlock finds a key.
    /// </summary>
    private Dictionary<int, long> _monopolies = new Dictionary<int, long>(); // monopoly
    /// <summary>
    /// Set on doubles. CalcTurn then keeps the same slot, skips the cycle count and clears the
    /// flag.
    /// </summary>
    private bool _oneMoreTurn = false;
    /// <summary>
    /// Index into GameGlobal's Users list. Most handlers act on the user at this slot, whatever
    /// player id they are given.
    /// </summary>
    private int _currentTurnSlot;
    /// <summary>
    /// When the WinLotto setter has set this, ST_GETMONEY picks its amount from _winLotto instead
    /// of a random coin flip.
    /// </summary>
    private bool _fixLotto = false;
    private bool _winLotto = false;

	[HideInInspector]
	public direction_tutorial _directionTutorial;
	[HideInInspector]
	public PlayTutorialManager _tutorialManager;

	//save data
	private P_GC_CONTINUE_DATA_INFO _saveData = null;

	/// <summary>
	/// Prepares a local match. It stores the scene, clears monopolies, loads the board, and
	/// overwrites each user's slot, bankrupt flag, nine skill slots, equipment and tutorial
	/// presets. Then it joins the users into the scene, resets turn state, and either installs the
	/// tutorial components or starts turn one. Most other methods need _inGame and _blockMap, so
	/// this must be called before them.
	/// </summary>
	public void SetInGame(ingame_main ingame)
	{
		_inGame = ingame;
		_monopolies.Clear();
		// LoadMap reads the same Map_Data/world_map resource whatever id is passed here.
		LoadMap(0);

		List<GameUser> users = GameGlobal.Instance().Users;
		for (int i = 0; i < users.Count; i++)
		{
			// The slot index equals the user's position in the list, which CalcTurn, SaveRoom and
			// LoadRoom rely on.
			users[i]._playInfo._slotIndex = i;
            users[i]._playInfo._isBankrup = false;
            // All nine equipped skill slots are cleared to -1 before any mode fills them. NextTurn
            // treats -1 in the deck as no skill.
            for (int j = 0; j < 9; j++)
            {
                users[i]._equipInfo.skillList.skillList[j] = new USER_ITEM_SKILL();
                users[i]._equipInfo.skillList.skillList[j].iteminfo_skill_ID = -1;
            }

			// The owner is found by accountSeq and gets a fixed character and dice. In the
			// tutorial the step then picks their start block, money, skill count and skill list.
			if (users[i]._userInfo.accountSeq == GameGlobal.Instance().OwnerInfo.accountSeq)
			{
				users[i]._equipInfo.character.iteminfo_char_ID = 1;
				users[i]._equipInfo.character.grade = 0;
				users[i]._equipInfo.dice.iteminfo_dice_ID = 1;

				if (GameGlobal.Instance().isIngameTutorial)
				{
					int[] iteminfo_skill_ID_list_arr;
					// Steps 2 and 3 place the owner on block 33 with three skills and preset
					// cards. Any other step value falls to the last branch: block 0, no skills,
					// all nine entries -1.
					if (GameGlobal.Instance()._playTutorialStep == 2)
					{
						users[i]._playInfo._currentBlockId = 33;
						users[i]._playInfo._playMoney = 20000000;
						users[i]._playInfo._skillCount = 3;

						iteminfo_skill_ID_list_arr = new int[] {2, 139, 25, -1, -1, -1, -1, -1, -1};
					}
					else if (GameGlobal.Instance()._playTutorialStep == 3)
					{
						users[i]._playInfo._currentBlockId = 33;
						users[i]._playInfo._playMoney = 600000000;
						users[i]._playInfo._skillCount = 3;

						iteminfo_skill_ID_list_arr = new int[] {58, 49, 73, 2, 139, 25, -1, -1, -1};
					}
					else
					{
						users[i]._playInfo._currentBlockId = 0;
						users[i]._playInfo._playMoney = 4000000;
						users[i]._playInfo._skillCount = 0;

						iteminfo_skill_ID_list_arr = new int[] {-1, -1, -1, -1, -1, -1, -1, -1, -1};
					}
					// Deck 0 gets a new nine-entry array filled from the same list as the equipped
					// skills, so both stay in step. NextTurn later draws from entries 3 to 8 of
					// this deck.
					users[i]._userSkillDeck.index = 0;
					users[i]._userSkillDeck.iteminfo_skill_ID_list[0] = new long[9];
					for (int j = 0; j < 9; j++)
					{
						users[i]._equipInfo.skillList.skillList[j].iteminfo_skill_ID = iteminfo_skill_ID_list_arr[j];
						users[i]._userSkillDeck.iteminfo_skill_ID_list[0][j] = (long)iteminfo_skill_ID_list_arr[j];
					}
					users[i]._playInfo._buyoutCount = 0;
					users[i]._playInfo._joyMoney = 100000000;
					users[i]._playInfo._orderNum = 0;
					users[i]._userInfo.nickName = Utility.StringToByte(StringManager.Instance().GetString("ch1"));
				}
			}
			else if (GameGlobal.Instance().isIngameTutorial)
			{
				if (GameGlobal.Instance()._playTutorialStep == 2)
				{
					users[i]._equipInfo.character.iteminfo_char_ID = 7;

					users[i]._userInfo.nickName = Utility.StringToByte(StringManager.Instance().GetString("ch7"));

					users[i]._playInfo._currentBlockId = 27;
					users[i]._playInfo._playMoney = 40000000;
				}
				else if (GameGlobal.Instance()._playTutorialStep == 3)
				{
					users[i]._equipInfo.character.iteminfo_char_ID = 6;

					users[i]._userInfo.nickName = Utility.StringToByte(StringManager.Instance().GetString("ch6"));

					users[i]._playInfo._currentBlockId = 2;
					users[i]._playInfo._playMoney = 260000000;
				}
				else
				{
					users[i]._equipInfo.character.iteminfo_char_ID = 7;

					users[i]._userInfo.nickName = Utility.StringToByte(StringManager.Instance().GetString("ch7"));

					users[i]._playInfo._currentBlockId = 0;
					users[i]._playInfo._playMoney = 10000000;
				}

				users[i]._playInfo._orderNum = 1;
				users[i]._equipInfo.character.grade = 0;
				users[i]._equipInfo.dice.iteminfo_dice_ID = 1;
				users[i]._playInfo._joyMoney = 100000000;
			}
			else
			{
				// Reached only by non-owner users outside the tutorial. Outside the tutorial the
				// owner keeps the character and dice set above, with no presets.
				users[i]._equipInfo.character.iteminfo_char_ID = 5;
				users[i]._equipInfo.character.grade = 2;

				users[i]._equipInfo.dice.iteminfo_dice_ID = 3;
			}
		}

		_inGame.InitializeColorset();

		if (users.Count > 0)
		{
			// Users join in list order with their list index as slot, matching the _slotIndex set
			// above.
			for (int i = 0; i < users.Count; i++)
			{
				_inGame.JoinUser(users[i], i);
			}
		}

		// Turn state is reset here, so a fresh match starts at slot 0 with 25 cycles, slot 0 as
		// the cycle reference and no fixed lotto.
		_currentTurnSlot = 0;
		_cycleCriterionSlot = _currentTurnSlot;
		_oneMoreTurn = false;
		_gameCycle = 25;
		_fixLotto = false;
		_winLotto = false;

        _inGame.SetupPlayerHUD();
		// The null check makes the tutorial components get added only once, even if SetInGame runs
		// again. The phase list follows the tutorial step, and step 1 or any unknown step uses
		// list 1.
		if (GameGlobal.Instance().isIngameTutorial && _directionTutorial == null)
		{
			_directionTutorial = gameObject.AddComponent<direction_tutorial>();
            _directionTutorial.Init(_inGame, this);

            _tutorialManager = gameObject.AddComponent<PlayTutorialManager>();
			_tutorialManager.Init(_directionTutorial);

			if (GameGlobal.Instance()._playTutorialStep == 2)
			{
				_tutorialManager.LoadPhaseList("tutorial_ingame_2");
			}
			else if (GameGlobal.Instance()._playTutorialStep == 3)
			{
				_tutorialManager.LoadPhaseList("tutorial_ingame_3");
			}
			else
			{
                _tutorialManager.LoadPhaseList("tutorial_ingame_1");
            }
		}

		if (_tutorialManager == null)
		{
			P_GC_APPLY_START_ITEM startItem = new P_GC_APPLY_START_ITEM();	// no start items, as the game server's start: the HUDs count up the start money
			startItem.type = (int)Packet_GC.PACKET_GC.GC_APPLY_START_ITEM;
			// The 16 values fill the 4×4 array row by row. For example, j = 5 writes [1, 1] and j
			// = 15 writes [3, 3].
			for (int j = 0; j < 16; j++) startItem.startItemValue[j / 4, j % 4] = -1;
			_inGame.Receiver(startItem.type, startItem);
			// The first give-turn names slot 0 as both giver and receiver, because no earlier turn
			// exists. The unpause that follows lets that player act.
			BroadcastGiveTurn(users[_currentTurnSlot]._userInfo.accountSeq, users[_currentTurnSlot]._userInfo.accountSeq, (int)Define.BUTTON_ROLL.BR_ROLL);
			BroadcastPauseTurn(users[_currentTurnSlot]._userInfo.accountSeq, false);
		}
	}

    /// <summary>
    /// The owner is set up first because InitTestRoom numbers the users starting from the owner's
    /// accountSeq.
    /// </summary>
    public void InitTestEnv()
    {
        InitTestOwner();
        InitTestRoom();
    }

	/// <summary>
	/// Builds a two-player solo room in play state. The users get consecutive accountSeq values
	/// starting at the owner's, and the names Test_1 and Test_2. Users must already hold at least
	/// nowUserCount entries.
	/// </summary>
	public void InitTestRoom()
	{
		GameGlobal.Instance().RoomInfo = new ROOM_INFO
        {
            mapID = (int)Define.MAPID.MAP_BASIC,
            nowUserCount = 2,
            playType = (int)PLAY_TYPE.PT_SOLO,
            maxUserCount = 2,
            state = (int)Define.ROOM_STATE.ROOM_STATE_PLAY
        };

		long accountSeq = GameGlobal.Instance().OwnerInfo.accountSeq;
		// Example: with owner accountSeq 1, user 0 gets 1 and user 1 gets 2, so the owner is slot
		// 0.
		for (int i = 0; i < GameGlobal.Instance().RoomInfo.nowUserCount; i++)
		{
			GameGlobal.Instance().Users[i]._userInfo.accountSeq = accountSeq;
            GameGlobal.Instance().Users[i]._userInfo.nickName = Utility.StringToByte(string.Format("Test_{0}", i + 1));
			accountSeq++;
		}
	}

	public void InitTestOwner()
	{
		if (GameGlobal.Instance()._account_Seq > 0)
			return;	// a logged-in owner plays test play as himself: the lobby's requests after it go out as him
		// With no logged-in account, the owner becomes account 1 and the server connection fields
		// are cleared to empty or invalid values.
		GameGlobal.Instance().OwnerInfo.accountSeq = 1;
		GameGlobal.Instance()._account_Seq = 1;

		GameGlobal.Instance()._ip = string.Empty;
		GameGlobal.Instance()._port = 0;
		GameGlobal.Instance()._gameDBNo = 0;
		GameGlobal.Instance().connectedGameServerID = -1;
	}

	public void InitTutorialEnv()
	{
		InitTutorialRoom();
	}

	/// <summary>
	/// Like InitTestRoom, but the play type is the classic tutorial and the start time is stamped.
	/// The slot whose accountSeq equals the owner's gets the owner's nickname bytes; the other slot
	/// gets a localized name.
	/// </summary>
	public void InitTutorialRoom()
	{
		GameGlobal.Instance().RoomInfo = new ROOM_INFO
        {
            mapID = (int)Define.MAPID.MAP_BASIC,
            nowUserCount = 2,
            playType = (int)PLAY_TYPE.PT_SP_CLASSICTUTO,
            maxUserCount = 2,
            state = (int)Define.ROOM_STATE.ROOM_STATE_PLAY,
            roomStartTime = TimeManager.GetCurrntUTCTime()
        };

		long accountSeq = GameGlobal.Instance().OwnerInfo.accountSeq;
		for (int i = 0; i < GameGlobal.Instance().RoomInfo.nowUserCount; i++)
		{
			GameGlobal.Instance().Users[i]._userInfo.accountSeq = accountSeq;
			if (GameGlobal.Instance().OwnerInfo.accountSeq == accountSeq)
			{
				// BlockCopy writes into the existing nickName array, so that array must be at
				// least as long as the owner's name. Bytes past that length keep their old values.
				Buffer.BlockCopy(GameGlobal.Instance().OwnerInfo.nickName, 0, GameGlobal.Instance().Users[i]._userInfo.nickName, 0, GameGlobal.Instance().OwnerInfo.nickName.Length);
			}
			else
			{
				GameGlobal.Instance().Users[i]._userInfo.nickName = Utility.StringToByte(StringManager.Instance().GetString("sg1143"));
			}
			accountSeq++;
		}
	}

	/// <summary>
	/// On success it also seeds the monopoly table. On any parse or link failure the block map is
	/// cleared and only a log line is written, and callers carry on with an empty board.
	/// </summary>
	void LoadMap(int mapID)
	{
        _blockMap.Clear();
        TextAsset jsonFile = ResourceManager.Load<TextAsset>("Map_Data/world_map");

        JSONNode mapInfo = JSONNode.Parse(jsonFile.text);
        if (mapInfo != null && BuildBlockMap(mapInfo))
        {
            GatherBlockGroup();
            return;
        }

        _blockMap.Clear();
		MLog.Log("error Load Json MapData");
	}

    /// <summary>
    /// Works in two passes. The first turns each JSON entry into a Block with id, type, next, prev,
    /// optional by link, four tolls and group. The second links the blocks to each other through
    /// those ids. It returns false if a required field is missing, tolls are present but not
    /// exactly four, or a link target is -1.
    /// </summary>
    bool BuildBlockMap(JSONNode mapInfo)
    {
        JSONNode blocks = mapInfo["BLOCKS"];
        int blockCount = blocks.Count;
        if (blockCount <= 0)
            return false;

        for (int i = 0; i < blockCount; ++i)
        {
            int id = -1;
            Block.Type type;
            int nextId = -1;
            int prevId = -1;
            int byId = -1;
            long[] tolls = new long[4];
            long basePrice = 0;
            int group = -1;
            int playMoney = 0;

            String id_str = blocks[i]["id"].Value;
            if (id_str == null)
                return false;
            id = Convert.ToInt32(id_str);

            String type_str = blocks[i]["type"].Value;
            if (type_str == null)
                return false;
            type = (Block.Type)Convert.ToInt32(type_str);

            String name_str = blocks[i]["name"].Value;
            if (name_str == null)
                return false;
            this.name = name_str;

            String next_str = blocks[i]["next"].Value;
            if (next_str == null)
                return false;
            nextId = Convert.ToInt32(next_str);

            String prev_str = blocks[i]["prev"].Value;
            if (prev_str == null)
                return false;
            prevId = Convert.ToInt32(prev_str);

            // A block without a by field keeps byId -1, and the linking pass then leaves _by null.
            // IsByBlock and GetRandomByBlock test that null.
            JSONNode by_node = blocks[i]["by"];
            if (by_node != null)
                byId = Convert.ToInt32(blocks[i]["by"].Value);

            JSONNode tolls_node = blocks[i]["tolls"];
            if (tolls_node != null)
            {
                int tollsLen = tolls_node.Count;
                // The toll count must match the four-entry array exactly, or the whole map is
                // rejected.
                if (tollsLen <= 0 || tollsLen != tolls.Length)
                    return false;

                for (int j = 0; j < tollsLen; ++j)
                {
                    String toll_str = tolls_node[j].Value;
                    if (toll_str == null)
                        return false;
                    tolls[j] = Convert.ToInt64(toll_str);
                }
            }

            JSONNode group_node = blocks[i]["group"];
            if (group_node != null)
                group = Convert.ToInt32(blocks[i]["group"].Value);

            // The prison break charge is read only from prison and prison-tax blocks.
            if (type == Block.Type.BT_PRISON || type == Block.Type.BT_PRISON_TAX)
            {
                JSONNode prisonBreakCharge_node = blocks[i]["prisonBreakCharge"];
                if (prisonBreakCharge_node != null)
                    _prisonBreakCharge = Convert.ToInt32(blocks[i]["prisonBreakCharge"].Value);
            }

            Block block = new Block();
            block._id = id;
            block._type = type;
            block._nextId = nextId;
            block._prevId = prevId;
            block._byId = byId;
            block.SetPrices(tolls, basePrice);
            block._group = group;
            block._playMoney = playMoney;

            // A repeated id makes Dictionary.Add throw instead of returning false.
            _blockMap.Add(id, block);
        }

        // This pass reads keys 0 to Count-1, so the JSON ids are expected to cover exactly that
        // range.
        for (int i = 0; i < _blockMap.Count; i++)
        {
            Block block = _blockMap[i];
            if (block._nextId == -1 ||
                block._prevId == -1)
                return false;

            Block nextBlock = _blockMap[block._nextId];
            if (nextBlock == null)
                return false;
            block._next = nextBlock;

            nextBlock = _blockMap[block._prevId];
            if (nextBlock == null)
                return false;
            block._prev = nextBlock;

            // Blocks without a by link skip the last lookup. All others also get _by set.
            if (block._byId == -1)
                continue;

            nextBlock = _blockMap[block._byId];
            if (nextBlock == null)
                return false;
            block._by = nextBlock;
        }

        return true;
    }

    /// <summary>
    /// Keyboard controls for play without the tutorial. They work only when the scene is attached
    /// and reports UseDummyServer. Space throws or declines a pending buyout, T passes the turn,
    /// and M replays a HUD money animation from the inspector fields.
    /// </summary>
    void Update()
    {
        if ((_inGame != null) && _inGame.UseDummyServer && (_directionTutorial == null))
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                // Example: after landing on a rival's lot while holding a buyout right, the count
                // is 1. Space then answers the buyout with no, which brings the count to 0 and
                // sends TurnEnd.
                if (_postProcessCount == 0)
                    DiceProcess();
                else
                    BuyoutResultProcess(false, 0);
            }
            else if (Input.GetKeyUp(KeyCode.T))
            {
                NextTurn();
            }
            //skill tutorial
            else if (Input.GetKeyUp(KeyCode.M))
            {
                StartCoroutine(
                    _inGame.TestHudMoneyAni(
                        fromSlotIndex, toSlotIndex, 
                        fromMoney_start, fromMoney_end, 
                        toMoney_start, toMoney_end
                        ));
            }
        }
    }

    /// <summary>
    /// Works only in the game scene. It resets the popup count, sends the dice from the inspector
    /// values and tracks doubles. A third double sends the player to prison. A jailed player leaves
    /// on doubles or loses one remaining prison turn, and doubles outside prison grant another
    /// turn. TurnEnd is sent here only if no popup was opened.
    /// </summary>
    public void ThrowDice()
    {
		if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME)
			return;

		_postProcessCount = 0;

		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

        P_GC_THROW_DICE result = new P_GC_THROW_DICE();
        result.type = (int)PACKETID.S2C_THROW_DICE;
        result.playerID = playerID;
        result.dice1 = 0;
        result.dice2 = 0;
        result.dice3 = 0;
        result.successControl = false;

        if (diceNum1 > 0) result.dice1 = diceNum1;
        if (diceNum2 > 0) result.dice2 = diceNum2;
        if (diceNum3 > 0) result.dice3 = diceNum3;
        _inGame.Receiver((int)PACKETID.S2C_THROW_DICE, result);

        // Only dice1 and dice2 are compared. dice3 adds to the steps but not to the double check,
        // so 3, 3, 2 counts as a double and moves 8 steps.
        if (result.dice1 == result.dice2)
        {
            GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._doubleDiceCount++;
        }

        // The counter is only reset by CalcTurn when the turn passes to another slot, so a third
        // double in a row lands here.
        if (GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._doubleDiceCount == 3)
        {
            SharedStatus(playerID, "INGAME_STATUS_ALERT_JAILBREAK_DOUBLE_OVER");
            // BT_PRISON is preferred and BT_PRISON_TAX is the fallback. If neither exists,
            // MoveToTargetBlockByType does nothing and the player stays put.
            if (GetBlockByType(Block.Type.BT_PRISON) != null)
                MoveToTargetBlockByType(playerID, Block.Type.BT_PRISON);
            else
                MoveToTargetBlockByType(playerID, Block.Type.BT_PRISON_TAX);
        }
        else
        {
            // Example: a jailed player with 3 turns left rolls 2, 5. The count drops to 2 and they
            // do not move. Rolling 4, 4 instead sets it to 0 and moves them 8 steps.
            if (GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount > 0)
            {
                if (result.dice1 == result.dice2)
                {
                    GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount = 0;
                    SendPrisonState(playerID);
                    MoveForward(result.dice1 + result.dice2 + result.dice3);
                }
                else
                {
                    GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount--;
                    SendPrisonState(playerID);
                }
            }
            else
            {
                MoveForward(result.dice1 + result.dice2 + result.dice3);
            }

            // This is checked after the move. If the move ends on a prison block, ArriveAtBlock
            // has set the count back to 3, so those doubles give no extra turn.
            if (result.dice1 == result.dice2 &&
                GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount == 0)
            {
                OneMoreTurn();
            }
        }

        // ArriveAtBlock raises the count for each popup it opens. In that case the popup's result
        // handler sends TurnEnd instead.
        if (_postProcessCount == 0)
            TurnEnd();
    }

	/// <summary>
	/// Reports the end of the current slot's turn but does not move to the next player. NextTurn
	/// does that.
	/// </summary>
	public void TurnEnd()
	{
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		P_GC_TURN_END result = new P_GC_TURN_END();
		result.type = (int)PACKETID.S2C_TURN_END;
		result.playerID = playerID;

		_inGame.Receiver((int)PACKETID.S2C_TURN_END, result);
	}

    /// <summary>
    /// Only informs the tutorial. Outside the tutorial a press does nothing here.
    /// </summary>
    public void RollBtnPress()
    {
        if (_directionTutorial)
        {
            _directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.ROLL_BTN_PRESS);
        }
    }

    /// <summary>
    /// During the tutorial the click is passed to the tutorial and no dice are thrown here.
    /// Otherwise it throws at once.
    /// </summary>
    public void DiceProcess()
	{
        if (_directionTutorial)
        {
            _directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.ROLL_BTN_CLICK);   
        }
        else
        {
            ThrowDice();
        }
    }

	/// <summary>
	/// Walks dice steps from the player's block and sends a pass-start packet for each start or
	/// start-reward block stepped on, including the last one. It then sends the move packet, stores
	/// the new position and resolves the landing block. With dice 0 the loop is skipped and the
	/// player resolves their current block again.
	/// </summary>
	public void MoveForward(int dice)
    {
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;
		int currentBlock = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;

		Block destBlock = _blockMap[currentBlock];
		for (int i = 0; i < dice; ++i)
        {
			if (i != 0)
				destBlock = destBlock.Next();
			else
				destBlock = destBlock.NextAtFirst();

			if (destBlock.GetBlockType() == Block.Type.BT_START || destBlock.GetBlockType() == Block.Type.BT_START_REWARD)
			{
				P_GC_PASS_START passStart = new P_GC_PASS_START();
				passStart.type = (int)PACKETID.S2C_PASS_START;
				passStart.playerID = playerID;
				passStart.blockId = destBlock.GetId();

				_inGame.Receiver((int)PACKETID.S2C_PASS_START, passStart);

				// Each time a start block is passed, Upgrade is called on every deal block the
				// player owns.
				foreach (Block block in _blockMap.Values)
				{
					if (block.GetBlockType() == Block.Type.BT_DEAL && block.GetOwner() == playerID && !block.Upgrade())
					{
						continue;
					}
				}
			}
        }

		P_GC_MOVE_FORWARD result = new P_GC_MOVE_FORWARD();
		result.type = (int)PACKETID.S2C_MOVE_FORWARD;
		result.playerID = playerID;
		result.step = dice;
		result.dest_id = destBlock.GetId();

		_inGame.Receiver((int)PACKETID.S2C_MOVE_FORWARD, result);

		// The position is stored before ArriveAtBlock because the get-block packet there reads
		// _currentBlockId instead of the block argument.
		GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId = destBlock.GetId();
		ArriveAtBlock(playerID, destBlock);
	}

	/// <summary>
	/// Returns the id of a random block that has a by link, or -1 when none has one. Unity's
	/// integer Random.Range excludes its upper bound, so every index in the list can be picked.
	/// </summary>
	int GetRandomByBlock()
	{
		ArrayList _byBlocks = new ArrayList();

		foreach (Block block in _blockMap.Values)
		{
			if (block._by != null)
			{
				_byBlocks.Add(block.GetId());
			}
		}

		if (_byBlocks.Count <= 0)
			return -1;

		int index = UnityEngine.Random.Range(0, _byBlocks.Count);
		return (int)_byBlocks[index];
	}

	/// <summary>
	/// Returns a random unowned deal or resort block id, or -1 when every such block is owned.
	/// </summary>
	int GetRandomEmptyBlock()
	{
		ArrayList _emptyBlocks = new ArrayList();

		foreach (Block block in _blockMap.Values)
		{
			if (block.GetOwner() != -1)
				continue;

			if (block.GetBlockType() == Block.Type.BT_DEAL || block.GetBlockType() == Block.Type.BT_RESORT)
			{
				_emptyBlocks.Add(block.GetId());
			}
		}

		if (_emptyBlocks.Count <= 0)
			return -1;

		int index = UnityEngine.Random.Range(0, _emptyBlocks.Count);
		return (int)_emptyBlocks[index];
	}

	/// <summary>
	/// Opens the buyout popup and counts it as pending until BuyoutResultProcess answers it.
	/// </summary>
	void BuyoutProcess(long playerID, int blockID)
	{
		_postProcessCount++;

		P_GC_BUYOUT result = new P_GC_BUYOUT();
		result.type = (int)PACKETID.S2C_BUYOUT;
		result.playerID = playerID;
		result.blockId = blockID;

		_inGame.Receiver((int)PACKETID.S2C_BUYOUT, result);
	}

	/// <summary>
	/// Answers the buyout popup. Accepting uses up one buyout right and passes the block to the
	/// current player through ChangeBlockOwnerProcess. Declining ignores blockID. Either way the
	/// pending count drops and TurnEnd follows at zero.
	/// </summary>
	public void BuyoutResultProcess(bool needBuyout, int blockID)
	{
		int playerSlotIndex = _currentTurnSlot;

		if (_directionTutorial)
		{
			_directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.ACQUIRING_POPUP_CLICK);
		}

		long playerID = GameGlobal.Instance().Users[playerSlotIndex]._userInfo.accountSeq;

		if (needBuyout)
		{
            GameGlobal.Instance().Users[playerSlotIndex]._playInfo._buyoutCount--;
            ChangeBlockOwnerProcess(playerID, _blockMap[blockID]);
        }

		_postProcessCount--;

		if (_postProcessCount == 0)
			TurnEnd();
	}

	/// <summary>
	/// Offers betting only if the block has no type-2 betting buff and the player's joyMoney covers
	/// the fee. Otherwise nothing is opened and the count stays the same.
	/// </summary>
	void BettingProcess(long playerID, int blockID)
	{
        Block block = _blockMap[blockID];
        if (block.GetBuff(BUFF_TYPE.BFT_BETTING_TYPE_2) == null && block._bettingFee <= GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._joyMoney)
        {
            _postProcessCount++;

            P_GC_BETTING result = new P_GC_BETTING();
            result.type = (int)PACKETID.S2C_BETTING;
            result.playerID = playerID;
            result.blockId = blockID;
            result.enable = true;

            _inGame.Receiver((int)PACKETID.S2C_BETTING, result);
        }
	}

	/// <summary>
	/// bettingType 0 skips betting, 2 means the type-2 buff, and any other non-zero value means
	/// type 1. The buff is added only if DataManager knows it. In every case the pending count
	/// drops.
	/// </summary>
	public void BettingResultProcess(int bettingType, int blockID)
	{
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		if (bettingType != 0)
		{
			BUFF_TYPE type = BUFF_TYPE.BFT_BETTING_TYPE_1;
			if (bettingType == 2)
				type = BUFF_TYPE.BFT_BETTING_TYPE_2;

			BUFF_INFO buff = DataManager.instance.GetBuffInfo(type);
			if (buff != null)
			{
				P_GC_ADD_BUFF_TO_BLOCK result = new P_GC_ADD_BUFF_TO_BLOCK();
				result.type = (int)PACKETID.S2C_ADD_BUFF_TO_BLOCK;
				result.playerID = playerID;
				result.blockID = blockID;

				result.buffType = (int)buff.buffType;
				result.buffValue = buff.value;
				result.triggerPlayerID = playerID;
				result.turnCount = -1;
				result.isInfinity = true;

				Block block = _blockMap[blockID];
				// The fee is charged once when the block already has a type-1 bet or type 1 is
				// chosen, and twice otherwise. With fee 100, choosing type 2 on a clean block
				// costs 200; choosing it on a block with a type-1 bet costs 100.
				if (block.GetBuff(BUFF_TYPE.BFT_BETTING_TYPE_1) != null || type == BUFF_TYPE.BFT_BETTING_TYPE_1)
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._joyMoney -= block._bettingFee;
				else
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._joyMoney -= block._bettingFee * 2;

				block.AddBuff(buff);

				_inGame.Receiver((int)PACKETID.S2C_ADD_BUFF_TO_BLOCK, result);
            }
		}

        if (_directionTutorial != null)
        {
            _directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.BETTING_CLICK);
            _directionTutorial.OnClick_EndTrigger_Guide(PLAYTUTORIAL_END_TRIGGER_TYPE.BETTING_CLICK);
        }

		_postProcessCount--;

		if (_postProcessCount == 0)
			TurnEnd();
	}

	/// <summary>
	/// Paying the charge goes through CalcPlayMoney, which can bankrupt the player, and then clears
	/// the prison count. Without payment the count stays and the player tries for doubles on their
	/// throw. Either way the turn is unpaused.
	/// </summary>
	public void PrisonBreakResultProcess(bool byMoney)
	{
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		if (byMoney)
		{
			P_GC_PAY_PRISON_BREAK_CHARGE result = new P_GC_PAY_PRISON_BREAK_CHARGE();
			result.type = (int)PACKETID.S2C_PAY_PRISON_BREAK_CHARGE;
			result.playerID = playerID;
			result.charge = _prisonBreakCharge;

			_inGame.Receiver((int)PACKETID.S2C_PAY_PRISON_BREAK_CHARGE, result);
			CalcPlayMoney(playerID, -result.charge);

			GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount = 0;
			SendPrisonState(playerID);
		}

		BroadcastPauseTurn(playerID, false);
	}

	/// <summary>
	/// Opens the loan popup as a pending step for LoanResultProcess.
	/// </summary>
	void LoanProcess(long playerID)
	{
		_postProcessCount++;

		P_GC_LOAN loan = new P_GC_LOAN();
		loan.type = (int)PACKETID.S2C_LOAN;
		loan.playerID = playerID;

		_inGame.Receiver((int)PACKETID.S2C_LOAN, loan);
	}

	/// <summary>
	/// Accepting moves a fixed 5,000,000 from joyMoney to playMoney and reports it. Declining
	/// bankrupts the current player. Either way the pending count drops.
	/// </summary>
	public void LoanResultProcess(bool needLoan)
	{
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		if (needLoan)
		{
			GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney += 5000000;
			GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._joyMoney -= 5000000;

			P_GC_LOAN_RESULT result = new P_GC_LOAN_RESULT();
			result.type = (int)PACKETID.S2C_LOAN_RESULT;
			result.playerID = playerID;
			result.amount = 5000000;

			_inGame.Receiver((int)PACKETID.S2C_LOAN_RESULT, result);
		}
		else
		{
			BankruptProcess(playerID);
		}

		_postProcessCount--;

		if (_postProcessCount == 0)
			TurnEnd();
	}

	/// <summary>
	/// Marks the first user with this id as bankrupt, reports it, then clears the owner and grade
	/// of every block that player owns.
	/// </summary>
	void BankruptProcess(long playerID)
	{
		foreach (GameUser user in GameGlobal.Instance().Users)
		{
			if (user._userInfo.accountSeq == playerID)
			{
				user._playInfo._isBankrup = true;
				break;
			}
		}

		P_GC_BANKRUPT result = new P_GC_BANKRUPT();
		result.type = (int)PACKETID.S2C_BANKRUPT;
		result.playerID = playerID;

		_inGame.Receiver((int)PACKETID.S2C_BANKRUPT, result);

        foreach (Block block in _blockMap.Values)
        {
            if (block.GetOwner() != playerID)
                continue;

            ClearBlockOwner(block);
        }
    }

	/// <summary>
	/// Answers the cross-block popup that ArriveAtBlock opened for the special block the current
	/// player stands on. With enable false nothing happens except the count dropping. Moves made
	/// here go through ArriveAtBlock, which may open further popups before TurnEnd.
	/// </summary>
	public void CrossBlockProcess(bool enable)
	{
		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;
		if (enable)
		{
			Block block = null;
			foreach (GameUser user in GameGlobal.Instance().Users)
			{
				if (user._userInfo.accountSeq == playerID)
				{
					// The block comes from the first user whose accountSeq matches the current
					// player's.
					block = _blockMap[user._playInfo._currentBlockId];
					break;
				}
			}

			Block.Type blockType = block.GetBlockType();
			switch (blockType)
			{
				case Block.Type.BT_GET_ACQUIRING:
					// 인수권 획득
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buyoutCount++;

					P_GC_CHANGE_BUYOUT_COUNT getAcquiring = new P_GC_CHANGE_BUYOUT_COUNT();
					getAcquiring.type = (int)PACKETID.S2C_CHANGE_BUYOUT_COUNT;
					getAcquiring.playerID = playerID;
					getAcquiring.buyoutCount = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buyoutCount;
					getAcquiring.causeType = -1;

					_inGame.Receiver((int)PACKETID.S2C_CHANGE_BUYOUT_COUNT, getAcquiring);
					break;

				case Block.Type.BT_GET_BLOCK:
					// 빈땅 획득
					List<Block> getBlockTemp = new List<Block>();

					foreach (Block block1 in _blockMap.Values)
					{
						if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() == -1)
						{
							getBlockTemp.Add(block1);
						}
					}

					int getBlockIndex = UnityEngine.Random.Range(0, getBlockTemp.Count - 1);
					// The player is moved onto a randomly chosen unowned deal block, and
					// ArriveAtBlock claims it for them at grade 1.
					MoveToTargetBlockByID(playerID, getBlockTemp[getBlockIndex].GetId());

					break;

				case Block.Type.BT_LOTTO:
					// 로또
					P_GC_LOTTO lotto = new P_GC_LOTTO();
					lotto.type = (int)PACKETID.S2C_LOTTO;
					lotto.playerID = playerID;
					lotto.lottoMoney = 5000000;

					_inGame.Receiver((int)PACKETID.S2C_LOTTO, lotto);
					// The lotto here always pays a fixed 5,000,000.
					CalcPlayMoney(playerID, lotto.lottoMoney);
					break;

                case Block.Type.BT_GO_TAX:
                    // 세무서
                    if (GetBlockByType(Block.Type.BT_TAX) != null)
                        MoveToTargetBlockByType(playerID, Block.Type.BT_TAX);
                    else
                        MoveToTargetBlockByType(playerID, Block.Type.BT_PRISON_TAX);
                    break;

                case Block.Type.BT_DONATE_BLOCK:
                    // 땅 기부
                    List<Block> donateBlockTemp = new List<Block>();

                    foreach (Block block1 in _blockMap.Values)
                    {
                        if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() == playerID)
                        {
                            donateBlockTemp.Add(block1);
                        }
                    }

                    // Number of opponents. The branches below weight them by how many other
                    // opponents hold more play money.
                    int restUserCount = GameGlobal.Instance().Users.Count - 1;
                    List<GameUser> receiverTemp = new List<GameUser>();

                    foreach (GameUser user in GameGlobal.Instance().Users)
                    {
                        if (user._userInfo.accountSeq == playerID)
                            continue;

                        if (restUserCount == 1)
                        {
                            receiverTemp.Add(user);
                            break;
                        }

                        //get high the user weight
                        int weight = 0;

                        // Weight counts other opponents, leaving out the donor, with strictly more
                        // playMoney, so poorer opponents get larger weights and ties share one
                        // weight.
                        foreach (GameUser user1 in GameGlobal.Instance().Users)
                        {
                            if (user1._userInfo.accountSeq == playerID)
                                continue;

                            if (user1._playInfo._playMoney > user._playInfo._playMoney)
                                weight++;
                        }

                        // Example with two opponents, A with 10M and B with 20M: A has weight 1
                        // and is added twice, B once, giving [A, A, B]. With three opponents,
                        // weight 2 adds six copies, weight 1 three, and weight 0 one.
                        if (restUserCount == 2)
                        {
                            if (weight == 1)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    receiverTemp.Add(user);
                                }
                            }
                            else
                            {
                                receiverTemp.Add(user);
                            }
                        }
                        else
                        {
                            if (weight == 2)
                            {
                                for (int i = 0; i < 6; i++)
                                {
                                    receiverTemp.Add(user);
                                }
                            }
                            else if (weight == 1)
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    receiverTemp.Add(user);
                                }
                            }
                            else
                            {
                                receiverTemp.Add(user);
                            }
                        }
					}

					int donateBlockIndex = UnityEngine.Random.Range(0, donateBlockTemp.Count - 1);
					int donateUserIndex = UnityEngine.Random.Range(0, receiverTemp.Count - 1);

					// The chosen opponent becomes owner of one of the donor's deal blocks through
					// ChangeBlockOwnerProcess.
					ChangeBlockOwnerProcess(receiverTemp[donateUserIndex]._userInfo.accountSeq, donateBlockTemp[donateBlockIndex]);

					break;

				case Block.Type.BT_TORNADO:
					// 토네이도
					List<Block> tornadoTemp = new List<Block>();

					foreach (Block block1 in _blockMap.Values)
					{
						if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() != -1 && block1.GetOwner() != playerID)
						{
							tornadoTemp.Add(block1);
						}
					}

					int tornadoIndex = UnityEngine.Random.Range(0, tornadoTemp.Count - 1);
					// The player is moved onto a random deal block owned by someone else, so
					// ArriveAtBlock charges them that block's toll.
					MoveToTargetBlockByID(playerID, tornadoTemp[tornadoIndex].GetId());

					break;
			}
        }

		_postProcessCount--;

		if (_postProcessCount == 0)
			TurnEnd();
	}

    /// <summary>
    /// Returns a block to its unowned state: grade 0, owner -1.
    /// </summary>
    void ClearBlockOwner(Block b)
    {
        long beforeOwnerId = b.GetOwner();
        b.SetGrade(0);
        b.SetOwner(-1);
    }

	/// <summary>
	/// A player's resort grade equals the number of resorts they own, written to each of those
	/// resorts. Owning three resorts sets all three to grade 3, and that count is returned.
	/// </summary>
	int CalcResortGrade(long playerId)
	{
		int count = 0;

		foreach (Block block in _blockMap.Values)
		{
			if (block.GetBlockType() != Block.Type.BT_RESORT)
				continue;

			if (block.GetOwner() == playerId)
			{
				count++;
			}
		}

		foreach (Block block in _blockMap.Values)
		{
			if (block.GetBlockType() != Block.Type.BT_RESORT)
				continue;

			if (block.GetOwner() == playerId)
			{
				block.SetGrade(count);
			}
		}

		return count;
	}

	/// <summary>
	/// Adds the amount to the first user with this id. If playMoney goes below zero, the shortfall
	/// is also taken from joyMoney and the player is bankrupted. Example: 1,000,000 minus 3,000,000
	/// leaves -2,000,000 and lowers joyMoney by 2,000,000. An unknown id changes nothing.
	/// </summary>
	void CalcPlayMoney(long playerID, long amount)
	{
		foreach (GameUser user in GameGlobal.Instance().Users)
		{
			if (user._userInfo.accountSeq == playerID)
			{
				user._playInfo._playMoney += amount;
				if (user._playInfo._playMoney < 0)
				{
					user._playInfo._joyMoney += user._playInfo._playMoney;
					BankruptProcess(playerID);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Every user whose playMoney equals the highest value is marked as a winner, so ties produce
	/// several winners. Result slots past the user count get player id -1.
	/// </summary>
	void FinishPlay()
	{
		P_GC_GAME_END result = new P_GC_GAME_END();
		result.type = (int)PACKETID.S2C_GAME_END;
		List<GameUser> users = GameGlobal.Instance().Users;
		long best = -1;
		foreach (GameUser u in users) best = Math.Max(best, u._playInfo._playMoney);
		for (int i = 0; i < result.playResultInfoList.Length; i++)
			result.playResultInfoList[i] = new BATTLE_RESULT_PLAYER_INFO { _playerId = i < users.Count ? users[i]._userInfo.accountSeq : -1, _isWin = i < users.Count && users[i]._playInfo._playMoney == best };

		_inGame.Receiver((int)PACKETID.S2C_GAME_END, result);
		// Disabling the component stops Update, so the keys no longer drive the finished game.
		enabled = false;	// the game is over: no more throws (Update)
	}

	/// <summary>
	/// Moves to the next slot, to the next team slot in team modes, or wraps to 0. It returns false
	/// once the cycle count is used up. Example with two users, reference slot 0 and 25 cycles:
	/// going from 0 to 1 keeps 25, and going from 1 back to 0 makes it 24.
	/// </summary>
	bool CalcTurn()
	{
		int prev = _currentTurnSlot;

		if (DataManager.instance.IsPlayTypeTeam((PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
			_currentTurnSlot = GameGlobal.Instance().FindNextTeamSlot(_currentTurnSlot);
		else
		{
			_currentTurnSlot++;
			if (_currentTurnSlot >= GameGlobal.Instance().Users.Count)
				_currentTurnSlot = 0;
		}

        // The next slot is worked out first and then overridden, so doubles keep the same roller
        // and the cycle is not counted.
        if (_oneMoreTurn)
            _currentTurnSlot = prev;

        if (prev != _currentTurnSlot)
		{
			// The doubles counter resets only when the turn really changes hands, so consecutive
			// doubles in one turn keep adding up.
			GameGlobal.Instance().Users[prev]._playInfo._doubleDiceCount = 0;
		}

		if (_currentTurnSlot == _cycleCriterionSlot && _oneMoreTurn == false)
			_gameCycle--;

		_oneMoreTurn = false;

		if (_gameCycle <= 0)
			return false;

		return true;
	}

	/// <summary>
	/// Outside the tutorial it skips players without money, ends the game when cycles run out or at
	/// most one player has money, gives the turn with a roll mode, and prompts a jailed player. The
	/// tutorial branch advances without end checks, may hand out a skill card, and counts down the
	/// last player's character buff.
	/// </summary>
	void NextTurn()
	{
		if (_directionTutorial == null)
		{
			long curPlayerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;
			// Each skipped player still goes through CalcTurn and can use up cycles. If nobody has
			// money, the loop runs until the cycles reach 0 and FinishPlay is called.
			do
			{
				if (CalcTurn() == false)
				{
					FinishPlay();
					return;
				}
			} while (GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney <= 0);

			int restUser = 0;
			foreach (GameUser user in GameGlobal.Instance().Users)
			{
				if (user._playInfo._playMoney > 0)
					restUser++;
			}
			if (restUser <= 1)
			{
				FinishPlay();
				return;
			}

			long nextPlayerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

			// BR_AUTO is chosen when the next player stands on a by-linked block or on one of the
			// special blocks listed in IsGoodOrBadBlock.
			int diceRoll = (int)Define.BUTTON_ROLL.BR_ROLL;
			if (IsByBlock())
				diceRoll = (int)Define.BUTTON_ROLL.BR_AUTO;
			if (IsGoodOrBadBlock())
				diceRoll = (int)Define.BUTTON_ROLL.BR_AUTO;

			BroadcastGiveTurn(curPlayerID, nextPlayerID, diceRoll);

            // A jailed player who still has money is first sent the choice of break-out method,
            // which PrisonBreakResultProcess answers.
            if (GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount > 0 && GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney > 0)
			{
				SendSelectPrisonBreakWay(nextPlayerID);
				BroadcastPauseTurn(nextPlayerID, true);
			}


			BroadcastPauseTurn(nextPlayerID, false);
		}
		else
		{
			List<GameUser> users = GameGlobal.Instance().Users;
			int prevSlot = _currentTurnSlot;
			// The tutorial branch ignores CalcTurn's result, so running out of cycles does not end
			// the game here.
			CalcTurn();

			BroadcastGiveTurn(users[prevSlot]._userInfo.accountSeq, users[_currentTurnSlot]._userInfo.accountSeq, (int)Define.BUTTON_ROLL.BR_ROLL);

			//skill state
			if (_directionTutorial != null && _gameCycle == 21 && prevSlot != _currentTurnSlot
				&& GameGlobal.Instance().IsOwner(GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq))
			{
				List<int> myUseableSkills = new List<int>();
				// Draws from deck entries 3 to 8. With the step 3 deck {58, 49, 73, 2, 139, 25,
				// -1, -1, -1} the card is one of 2, 139 or 25. With the step 2 deck those entries
				// are all -1, so no card is given.
				for (int i = 3; i < 9; i++)
				{
					int equipmentIndex = users[_currentTurnSlot]._userSkillDeck.index;
					int skillId = (int)users[_currentTurnSlot]._userSkillDeck.iteminfo_skill_ID_list[equipmentIndex][i];
					if (skillId != -1) myUseableSkills.Add(skillId);
				}

				if (myUseableSkills.Count > 0)
				{
					P_GC_TAKE_SKILLCARD result = new P_GC_TAKE_SKILLCARD();
					result.type = (int)PACKETID.S2C_TAKE_SKILLCARD;
					result.playerID = users[_currentTurnSlot]._userInfo.accountSeq;
					result.skillId = myUseableSkills.RandomElement();

					_inGame.Receiver((int)PACKETID.S2C_TAKE_SKILLCARD, result);
				}
			}
			
			SetSkillState(new List<int> { });

			// The previous player's character buff in slot 0 counts down on each pass: 3 becomes
			// 2, then 1, and on the next pass it is removed and its type cleared.
			if (GameGlobal.Instance().Users[prevSlot]._playInfo._buffInfo[0]._remainTurnCount == 1)
			{
				P_GC_REMOVE_BUFF_FROM_CHAR result = new P_GC_REMOVE_BUFF_FROM_CHAR();
				result.type = (int)PACKETID.S2C_REMOVE_BUFF_FROM_CHAR;
				result.playerID = users[prevSlot]._userInfo.accountSeq;
				result.targetPlayerID = users[prevSlot]._userInfo.accountSeq;

				_inGame.Receiver((int)PACKETID.S2C_REMOVE_BUFF_FROM_CHAR, result);
				GameGlobal.Instance().Users[prevSlot]._playInfo._buffInfo[0]._remainTurnCount = 0;
				GameGlobal.Instance().Users[prevSlot]._playInfo._buffInfo[0]._buffType = 0;
			}
			else if (GameGlobal.Instance().Users[prevSlot]._playInfo._buffInfo[0]._remainTurnCount > 1)
			{
				GameGlobal.Instance().Users[prevSlot]._playInfo._buffInfo[0]._remainTurnCount--;
			}

			BroadcastPauseTurn(users[_currentTurnSlot]._userInfo.accountSeq, false);
		}
	}

	/// <summary>
	/// Sent only on the owner's turn. For each skill in the HUD it checks the skill's first use
	/// restriction and marks skills in the recommendation list. The packet goes out only if a
	/// restriction type was checked or a skill was recommended. The caller's list is cleared at the
	/// end.
	/// </summary>
	public void SetSkillState(List<int> skillRecommandList)
	{
		P_GC_SKILL_STATE result = new P_GC_SKILL_STATE();
		result.type = (int)PACKETID.S2C_SKILL_STATE;
		result.playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		if (!GameGlobal.Instance().IsOwner(result.playerID))
		{
			return;
		}

		List<int> mySkill = _inGame.SkillHud.CurMySkills();
		int calc = 0;
		for (int i = 0; i < mySkill.Count; i++)
		{
			result.useRestriction[i] = 0;
			result.isRecommend[i] = false;

			ITEM_SKILLCARD skillInfo;
			if (DataManager.instance.GetItemInfo(mySkill[i], out skillInfo))
			{
				if (skillInfo.useRestrictionList.Count > 0)
				{
					int temp = 0;
					switch (skillInfo.useRestrictionList[0].type)
					{
						// If the player owns no grade 4 block, this skill gets restriction code
						// 10.
						case SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_GRADE_4_CITY:
							foreach (Block block in _blockMap.Values)
							{
								if (block.GetOwner() == result.playerID && block.GetGrade() == 4)
									temp += 1;
							}
							if (temp == 0)
								result.useRestriction[i] = 10;
							calc += 1;
							break;
						// Walks up to args[1] blocks forward from the player to look for the
						// opponent's position. The opponent is the last non-owner user in the
						// list. Example: the player on 5, the opponent on 7, args[1] = 3, and 5's
						// next is 6 while 6's next is 7. The walk finds 7 on its second step, so
						// no restriction is set.
						case SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_FOWARD:
							int sCurBlock = 0;
							int curBlock = 0;
							foreach (GameUser user in GameGlobal.Instance().Users)
							{
								if (user._userInfo.accountSeq != result.playerID)
								{
									sCurBlock = user._playInfo._currentBlockId;
								}
								else
								{
									curBlock = user._playInfo._currentBlockId;
								}
							}

							for (int k = 0; k < Convert.ToInt32(skillInfo.scriptList[0].args[1]); k++)
							{
								if (_blockMap[curBlock]._nextId == sCurBlock)
								{
									temp += 1;
									break;
								}
								curBlock = _blockMap[curBlock]._nextId;
							}
							if (temp == 0)
								result.useRestriction[i] = 16;
							calc += 1;
							break;
						default:
							result.useRestriction[i] = 0;
							break;
					}
				}

				// A recommended skill has its restriction cleared. Skill 49 stays recommended only
				// if the toll at the player's block, without the character buff, reaches 1.5 ×
				// startJoy. For startJoy 2,000,000 the toll must be at least 3,000,000.
				for (int j = 0; j < skillRecommandList.Count; j++)
				{
					if (mySkill[i] == skillRecommandList[j])
					{
						calc += 1;
						result.useRestriction[i] = 0;

						result.isRecommend[i] = true;

						if (skillInfo.id == 49)
						{
							int myPos = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
							long blockToll = CalcBlockToll(myPos, true);
							PLAY_TYPE playType = (PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType;
							CLASS_GRADE_INFO classInfo = DataManager.instance.GetClassGradeInfo((int)playType);
							if (classInfo.startJoy * 1.5 > blockToll)
							{
								result.isRecommend[i] = false;
							}
						}
					}
				}
			}
		}

        // calc counts checked restriction types and recommendations. If there are none, no packet
        // is sent.
        if (calc > 0)
        {
            _inGame.Receiver((int)PACKETID.S2C_SKILL_STATE, result);
        }

        skillRecommandList.Clear();
	}

    void OneMoreTurn()
    {
        _oneMoreTurn = true;
    }

    public int CurrentTurnSlot
	{
		get { return _currentTurnSlot; }
		// The setter changes the slot directly, without CalcTurn's doubles reset or cycle count.
		set { _currentTurnSlot = value; }
	}

	/// <summary>
	/// Every give-turn also carries the remaining cycle count so the HUD can show it.
	/// </summary>
	public void BroadcastGiveTurn(long from, long to, int diceNum)
	{
		P_GC_GIVE_TURN result = new P_GC_GIVE_TURN();
		result.type = (int)PACKETID.S2C_GIVE_TURN;
		result.playerID = from;
		result.toId = to;
		result.remainedCycle = _gameCycle;
		result.diceNum = diceNum;

		_inGame.Receiver((int)PACKETID.S2C_GIVE_TURN, result);
	}

	public void BroadcastPauseTurn(long playerID, bool bIs)
	{
		P_GC_PAUSE_TURN result = new P_GC_PAUSE_TURN();
		result.type = (int)PACKETID.S2C_PAUSE_TURN;
		result.playerID = playerID;
		result.bIs = bIs;

		_inGame.Receiver((int)PACKETID.S2C_PAUSE_TURN, result);
	}

	/// <summary>
	/// Adds a -1 entry for each group that has a deal block and keeps entries that already exist.
	/// ArriveAtBlock reads this table with the indexer, which would throw on a missing group.
	/// </summary>
	void GatherBlockGroup()
	{
		foreach (Block block in _blockMap.Values)
		{
			if (block.GetBlockType() != Block.Type.BT_DEAL)
				continue;

			if (!_monopolies.ContainsKey(block.GetGroup()))
			{
				_monopolies[block.GetGroup()] = -1;
			}
		}
	}

	/// <summary>
	/// A monopoly holds when every deal block in the new block's group is owned by this player. The
	/// owner is then recorded, and each block sharing the group id, of any type, gets the monopoly
	/// buff packet.
	/// </summary>
	void MonopolyProcess(long playerID, Block newBlock)
	{
		if (newBlock.GetBlockType() != Block.Type.BT_DEAL)
			return;

		bool isMonopoly = true;

		foreach (Block block in _blockMap.Values)
		{
			if (block.GetBlockType() != Block.Type.BT_DEAL)
				continue;

			if (block.GetGroup() != newBlock.GetGroup())
				continue;

			if (block.GetOwner() != playerID)
			{
				isMonopoly = false;
				break;
			}
		}

		if (isMonopoly == false)
			return;

		_monopolies[newBlock.GetGroup()] = playerID;

		foreach (Block block in _blockMap.Values)
		{
			if (block.GetGroup() == newBlock.GetGroup())
			{
				P_GC_ADD_BUFF_TO_BLOCK result = new P_GC_ADD_BUFF_TO_BLOCK();
				result.type = (int)PACKETID.S2C_ADD_BUFF_TO_BLOCK;
				result.playerID = playerID;
				result.blockID = block.GetId();

				result.buffType = 7;
				result.buffValue = 2;
				result.triggerPlayerID = playerID;
				result.turnCount = -1;
				result.isInfinity = false;
				result.causeType = -1;

				_inGame.Receiver((int)PACKETID.S2C_ADD_BUFF_TO_BLOCK, result);
			}
		}
	}

	/// <summary>
	/// For a deal block, the grade is read from the scene block before the owner changes. For a
	/// resort, the owner is set and the resort grades of both the old and new owner are recounted.
	/// Other block types send the packet with grade 0 and keep their owner. The monopoly check runs
	/// afterwards.
	/// </summary>
	void ChangeBlockOwnerProcess(long playerID, Block block)
	{
		int grade = 0;
		if (block.GetBlockType() == Block.Type.BT_DEAL)
		{
			grade = _inGame.GetBlock(block._id).Grade();
			block.SetOwner(playerID);
		}
		else if (block.GetBlockType() == Block.Type.BT_RESORT)
		{
			long prevOwner = block.GetOwner();
			block.SetOwner(playerID);
			CalcResortGrade(prevOwner);
			grade = CalcResortGrade(playerID);
		}

		P_GC_CHANGE_BLOCK_OWNER result = new P_GC_CHANGE_BLOCK_OWNER();
		result.type = (int)PACKETID.S2C_CHANGE_BLOCK_OWNER;
		result.playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;
		result.newOwnerID = playerID;
		result.blockID = block.GetId();
		result.grade = grade;

        _inGame.Receiver((int)PACKETID.S2C_CHANGE_BLOCK_OWNER, result);

		MonopolyProcess(result.playerID, block);
	}

	/// <summary>
	/// The status key is sent as bytes made by Utility.StringToByte, and loopType defaults to 0.
	/// </summary>
	public void SharedStatus(long playerId, string status, int loopType = 0)
	{
		P_GC_SHARED_STATUS result = new P_GC_SHARED_STATUS();
		result.type = (int)PACKETID.S2C_SHARED_STATUS;
		result.playerID = playerId;
		result.status = Utility.StringToByte(status);
		result.loopType = loopType;

		_inGame.Receiver((int)PACKETID.S2C_SHARED_STATUS, result);
	}

	/// <summary>
	/// Reports the card use and pauses the turn, applies the effect for the skill type, then
	/// unpauses. Money amounts are percentages of the class's startJoy taken from script arguments.
	/// For example, startJoy 10,000,000 with argument 30 gives 3,000,000. Unknown skill ids or
	/// types only send the use and pause packets.
	/// </summary>
	public void UseSkillCard(int skillID, int targetBlockID, long targetPlayerID)
	{
		if (_directionTutorial != null)
		{
			_directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.SKILL_CARD_TARGET_CLICK);
			_directionTutorial.ShowSlingShotTouchEffect(true, 2);
		}

		long playerID = GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq;

		P_GC_USE_SKILLCARD result = new P_GC_USE_SKILLCARD();
		result.type = (int)PACKETID.S2C_USE_SKILLCARD;
		result.result = 0;
		result.playerID = playerID;
		result.skillId = skillID;
		result.targetBlockID = targetBlockID;
		result.targetPlayerID = targetPlayerID;

		_inGame.Receiver((int)PACKETID.S2C_USE_SKILLCARD, result);
        BroadcastPauseTurn(playerID, true);

		PLAY_TYPE playType = (PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType;
		CLASS_GRADE_INFO classInfo = DataManager.instance.GetClassGradeInfo((int)playType);

		ITEM_SKILLCARD thisSkill;
		if (DataManager.instance.GetItemInfo(skillID, out thisSkill))
		{
			switch (thisSkill.type)
			{
				case (int)SKILL_TYPE.ST_GETMONEY:
					P_GC_MOVE_MONEY getMoney = new P_GC_MOVE_MONEY();
					getMoney.type = (int)PACKETID.S2C_MOVE_MONEY;
					getMoney.playerID = playerID;
					getMoney.causeType = (int)SKILL_TYPE.ST_GETMONEY;
					getMoney.toId = playerID;
					getMoney.fromId = -1;
					getMoney.toBeforeMoney = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney;
					// A fixed lotto pays args[2] on a win and args[1] on a loss. Otherwise
					// Random.Range(0, 2) returns 0 or 1, giving each amount half the time.
					if (_fixLotto)
					{
						if (_winLotto)
							getMoney.amount = classInfo.startJoy * Convert.ToInt64(thisSkill.scriptList[1].args[2]) / 100;
						else
							getMoney.amount = classInfo.startJoy * Convert.ToInt64(thisSkill.scriptList[1].args[1]) / 100;
					}
					else
					{
						if (UnityEngine.Random.Range(0, 2) == 0)
							getMoney.amount = classInfo.startJoy * Convert.ToInt64(thisSkill.scriptList[1].args[2]) / 100;
						else
							getMoney.amount = classInfo.startJoy * Convert.ToInt64(thisSkill.scriptList[1].args[1]) / 100;
					}

					_inGame.Receiver((int)PACKETID.S2C_MOVE_MONEY, getMoney);
					CalcPlayMoney(playerID, getMoney.amount);
					break;
				case (int)SKILL_TYPE.ST_STEALMONEYPERCENT:
					P_GC_MOVE_MONEY stealMoney = new P_GC_MOVE_MONEY();
					stealMoney.type = (int)PACKETID.S2C_MOVE_MONEY;
					stealMoney.playerID = playerID;
					stealMoney.causeType = (int)SKILL_TYPE.ST_STEALMONEYPERCENT;
					stealMoney.toId = playerID;
					stealMoney.fromId = targetPlayerID;

					foreach (GameUser user in GameGlobal.Instance().Users)
					{
						if (user._userInfo.accountSeq == targetPlayerID)
						{
							stealMoney.fromBeforeMoney = user._playInfo._playMoney;
						}
						if (user._userInfo.accountSeq == playerID)
						{
							stealMoney.toBeforeMoney = user._playInfo._playMoney;
						}
					}
					// Example: startJoy 1,000,000, a target owning 4 blocks, and argument 10 give
					// 400,000. The caster is credited before the target is debited, and either
					// step can bankrupt.
					stealMoney.amount = classInfo.startJoy * _inGame.GetOwnedBlockCount(targetPlayerID) * Convert.ToInt64(thisSkill.scriptList[1].args[2]) / 100;

					_inGame.Receiver((int)PACKETID.S2C_MOVE_MONEY, stealMoney);
					CalcPlayMoney(stealMoney.toId, stealMoney.amount);
					CalcPlayMoney(stealMoney.fromId, -stealMoney.amount);
					break;
				case (int)SKILL_TYPE.ST_CHARORTILEBUFF_CHAR:
					P_GC_ADD_BUFF_TO_CHAR result2 = new P_GC_ADD_BUFF_TO_CHAR();
					result2.type = (int)PACKETID.S2C_ADD_BUFF_TO_CHAR;
					result2.playerID = playerID;
					result2.causeType = (int)SKILL_TYPE.ST_CHARORTILEBUFF_CHAR;
					result2.targetPlayerID = playerID;
					result2.triggerPlayerID = playerID;
					result2.buffType = 31;
					result2.buffValue = Convert.ToDouble(thisSkill.scriptList[1].args[2]);
					result2.turnCount = Convert.ToInt32(thisSkill.scriptList[1].args[1]);

					_inGame.Receiver((int)PACKETID.S2C_ADD_BUFF_TO_CHAR, result2);
					// The buff overwrites the caster's slot 0, which CalcBlockToll reads for type
					// 31 and NextTurn counts down in the tutorial.
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._buffType = result2.buffType;
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._buffTriggerPlayerId = result2.triggerPlayerID;
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._buffValue = result2.buffValue;
					GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._remainTurnCount = result2.turnCount;
					break;
				case (int)SKILL_TYPE.ST_INSTANTMOVE:
					P_GC_MOVE_TO_BLOCK moveToBlock = new P_GC_MOVE_TO_BLOCK();
					moveToBlock.type = (int)PACKETID.S2C_MOVE_TO_BLOCK;
					moveToBlock.playerID = targetPlayerID;
					moveToBlock.causeType = (int)SKILL_TYPE.ST_INSTANTMOVE;
					// The target player is moved to the caster's block and then resolves that
					// block as if they had landed there.
					moveToBlock.blockID = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;

					_inGame.Receiver((int)PACKETID.S2C_MOVE_TO_BLOCK, moveToBlock);
					foreach (GameUser user in GameGlobal.Instance().Users)
					{
						if (user._userInfo.accountSeq == moveToBlock.playerID)
						{
							user._playInfo._currentBlockId = moveToBlock.blockID;
						}

					}
					ArriveAtBlock(moveToBlock.playerID, _blockMap[moveToBlock.blockID]);
					break;
				case (int)SKILL_TYPE.ST_GETMONEY_1:
					P_GC_MOVE_MONEY getMoney2 = new P_GC_MOVE_MONEY();
					getMoney2.type = (int)PACKETID.S2C_MOVE_MONEY;
					getMoney2.playerID = playerID;
					getMoney2.causeType = (int)SKILL_TYPE.ST_GETMONEY_1;
					getMoney2.toId = playerID;
					getMoney2.fromId = -1;
					getMoney2.toBeforeMoney = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney;

					// This variant has no random choice and always pays args[1] percent of
					// startJoy.
					getMoney2.amount = classInfo.startJoy * Convert.ToInt64(thisSkill.scriptList[1].args[1]) / 100;

					_inGame.Receiver((int)PACKETID.S2C_MOVE_MONEY, getMoney2);
					CalcPlayMoney(playerID, getMoney2.amount);
					break;

				case (int)SKILL_TYPE.ST_INCREASE_BLOCK_TOLL:
					// Sends a buff packet for each of the caster's grade 4 blocks. The Block
					// objects in _blockMap get no buff added here.
					foreach (Block block in _blockMap.Values)
					{
						if (block.GetOwner() == playerID && block.GetGrade() == 4)
						{
							P_GC_ADD_BUFF_TO_BLOCK areatax = new P_GC_ADD_BUFF_TO_BLOCK();
							areatax.type = (int)PACKETID.S2C_ADD_BUFF_TO_BLOCK;
							areatax.playerID = playerID;
							areatax.triggerPlayerID = playerID;
							areatax.blockID = block.GetId();

							areatax.buffType = 4;
							areatax.buffValue = Convert.ToDouble(thisSkill.scriptList[1].args[2]);
							areatax.causeType = (int)SKILL_TYPE.ST_INCREASE_BLOCK_TOLL;
							areatax.isInfinity = false;
							areatax.turnCount = Convert.ToInt32(thisSkill.scriptList[1].args[1]);
							_inGame.Receiver((int)PACKETID.S2C_ADD_BUFF_TO_BLOCK, areatax);
						}
					}
					break;

	            default:
	                break;
			}
		}

        BroadcastPauseTurn(playerID, false);
	}

	/// <summary>
	/// Write-only. Any assignment fixes the lotto outcome until SetInGame resets both flags.
	/// </summary>
	public bool WinLotto
	{
		set
		{
			_fixLotto = true;
			_winLotto = value;
		}
	}

	/// <summary>
	/// Bankrupts the current player and then passes the turn at once.
	/// </summary>
	public void GiveUp()
	{
		BankruptProcess(GameGlobal.Instance().Users[_currentTurnSlot]._userInfo.accountSeq);
		NextTurn();
	}

	bool IsByBlock()
	{
		int curPos = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
		Block curBlock = _blockMap[curPos];

		if (curBlock._by != null)
			return true;

		return false;
	}

	/// <summary>
	/// These six types are the ones ArriveAtBlock answers with a cross-block popup.
	/// </summary>
	bool IsGoodOrBadBlock()
	{
		int curPos = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
		Block curBlock = _blockMap[curPos];

		if (curBlock.GetBlockType() == Block.Type.BT_GET_ACQUIRING ||
			curBlock.GetBlockType() == Block.Type.BT_GET_BLOCK ||
			curBlock.GetBlockType() == Block.Type.BT_LOTTO ||
            curBlock.GetBlockType() == Block.Type.BT_GO_TAX ||
            curBlock.GetBlockType() == Block.Type.BT_DONATE_BLOCK ||
			curBlock.GetBlockType() == Block.Type.BT_TORNADO)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first block of this type in the dictionary's order, or null if there is none.
	/// </summary>
	Block GetBlockByType(Block.Type type)
	{
		foreach (Block block in _blockMap.Values)
		{
			if (block.GetBlockType() == type)
			{
				return block;
			}
		}

		return null;
	}

	/// <summary>
	/// The slot is found through the scene character's SlotIndex instead of _currentTurnSlot, so
	/// other players can be moved too. Arrival may move the player again, as from a go-tax block.
	/// </summary>
	public void MoveToTargetBlockByID(long playerID, int targetBlockId)
	{
		int playerIndex = _inGame.Characters[playerID].GetComponent<GamePlayer>().SlotIndex;
        GameGlobal.Instance().Users[playerIndex]._playInfo._currentBlockId = targetBlockId;

		P_GC_MOVE_TO_BLOCK result = new P_GC_MOVE_TO_BLOCK();
		result.type = (int)PACKETID.S2C_MOVE_TO_BLOCK;
		result.playerID = playerID;
		result.blockID = targetBlockId;

		_inGame.Receiver((int)PACKETID.S2C_MOVE_TO_BLOCK, result);

		ArriveAtBlock(playerID, _blockMap[targetBlockId]);
	}

	/// <summary>
	/// The block and remaining count come from the current-turn user, whatever playerID is passed.
	/// </summary>
	public void SendPrisonState(long playerID)
	{
		P_GC_ON_PRISON result = new P_GC_ON_PRISON();
		result.type = (int)PACKETID.S2C_ON_PRISON;
		result.playerID = playerID;
		result.blockId = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
		result.remainedCount = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount;

		_inGame.Receiver((int)PACKETID.S2C_ON_PRISON, result);
	}

    public void SendSelectPrisonBreakWay(long playerID)
	{
		P_GC_SELECT_PRISON_BREAK_WAY result = new P_GC_SELECT_PRISON_BREAK_WAY();
		result.type = (int)PACKETID.S2C_SELECT_PRISON_BREAK_WAY;
		result.playerID = playerID;

		_inGame.Receiver((int)PACKETID.S2C_SELECT_PRISON_BREAK_WAY, result);
	}

	public void SendCrossBlockPopup(long playerID, Block.Type type, bool enable)
	{
		P_GC_ON_CROSS_BLOCK result = new P_GC_ON_CROSS_BLOCK();
		result.type = (int)PACKETID.S2C_CROSS_BLOCK;
		result.playerID = playerID;
		result.blockType = (int)type;
		result.enable = enable;

		_inGame.Receiver((int)PACKETID.S2C_CROSS_BLOCK, result);
	}

	/// <summary>
	/// Starts from the scene block's toll at its current grade and applies, in order: the character
	/// buff, the toll-increase buff, then the betting buffs (×2 for type 1, ×4 for type 2, ×8 with
	/// both).
	/// </summary>
	public long CalcBlockToll(int blockID, bool withoutCHARBUFF = false)
	{
        ingame_main.Block selectedBlock = _inGame.GetBlock(blockID);
		long curToll = selectedBlock.GetTollData(_inGame.GetBlock(blockID).Grade());

        if (!withoutCHARBUFF)
        {
            switch (GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._buffType)
            {
                case 31:
                    // Example: a toll of 1,000,000 with buff value 150 becomes 1,500,000.
                    curToll = (long)(curToll * GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buffInfo[0]._buffValue / 100d);
                    break;
            }
        }

        BUFF_INFO temp = null;
        temp = selectedBlock.GetBuffControl().GetBuffByType(BUFF_TYPE.BFT_INCREASE_BLOCK_TOLL);
        if (temp != null)
        {
            // The quotient is converted to long before 1 is added, so the factor is a whole
            // number. A value of 200 gives ×3.
            curToll *= (long)(temp.value / 100d) + 1;
            temp = null;
        }

        temp = selectedBlock.GetBuffControl().GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_1);
        if (temp != null)
        {
            curToll *= 2;
            temp = null;
        }

        temp = selectedBlock.GetBuffControl().GetBuffByType(BUFF_TYPE.BFT_BETTING_TYPE_2);
        if (temp != null)
        {
            curToll *= 4;
            temp = null;
        }

		return curToll;
	}

	/// <summary>
	/// Resolves the block a player ends on. Deal and resort blocks are claimed free, offered for
	/// betting, or charge a toll. Prison blocks jail for three turns. Tax blocks fill the tax pool
	/// and reward blocks empty it. A mini-battle block opens with fixed stakes. Special blocks open
	/// a cross-block popup and raise the pending count.
	/// </summary>
	public void ArriveAtBlock(long playerID, Block block)
	{
		bool doMiniBattle = false;
		bool step2Process = false;

		Block.Type state = block.GetBlockType();
		switch (state)
		{
			case Block.Type.BT_DEAL:

				if (block.GetOwner() == -1)
				{
					block.SetOwner(playerID);
					block.SetGrade(1);

					P_GC_GET_BLOCK getBlock = new P_GC_GET_BLOCK();
					getBlock.type = (int)PACKETID.S2C_GET_BLOCK;
					getBlock.playerID = playerID;
					getBlock.blockID = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
					getBlock.grade = block.GetGrade();
					getBlock.causeType = -1;

					_inGame.Receiver((int)PACKETID.S2C_GET_BLOCK, getBlock);

					// A free claim can complete a group, so the monopoly check runs right away.
					MonopolyProcess(playerID, block);
				}
				else if (block.GetOwner() == playerID)
				{
					BettingProcess(playerID, block._id);
				}
				else
				{
					if (!doMiniBattle && !step2Process)
					{
						long mono = _monopolies[block.GetGroup()];

						P_GC_PAY_TOLL pay = new P_GC_PAY_TOLL();
						pay.type = (int)PACKETID.S2C_PAY_TOLL;
						pay.playerID = playerID;
						pay.toId = block.GetOwner();

						long toll = CalcBlockToll(block.GetId(), false);
                        // The toll doubles whenever this group's entry is not -1. For example,
                        // 300,000 becomes 600,000.
                        if (mono != -1)
                        {
                            toll *= 2;
                        }
                        pay.amount = toll;
                        pay.discountValue = 0f;

						foreach (GameUser user in GameGlobal.Instance().Users)
						{
							if (user._userInfo.accountSeq == playerID)
							{
								pay.fromBeforeMoney = user._playInfo._playMoney;
							}
							if (user._userInfo.accountSeq == block.GetOwner())
							{
								pay.toBeforeMoney = user._playInfo._playMoney;
							}
						}

						_inGame.Receiver((int)PACKETID.S2C_PAY_TOLL, pay);
						// The payer is debited before the owner is credited. If the debit
						// bankrupts the payer, the owner still receives the full amount.
						CalcPlayMoney(playerID, -pay.amount);
						CalcPlayMoney(pay.toId, pay.amount);

						// Buyout is offered only if the payer's money is not negative after the
						// toll and they hold at least one buyout right.
						if (0 <= GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney && 0 < GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buyoutCount && _directionTutorial == null)
						{
							BuyoutProcess(playerID, block._id);
						}
					}
				}
				break;
			case Block.Type.BT_RESORT:
				if (block.GetOwner() == -1)
				{
					block.SetOwner(playerID);

					P_GC_GET_BLOCK getBlock = new P_GC_GET_BLOCK();
					getBlock.type = (int)PACKETID.S2C_GET_BLOCK;
					getBlock.playerID = playerID;
					// Claiming a resort recounts the player's resorts, so owning two resorts makes
					// the new grade 2.
					getBlock.grade = CalcResortGrade(playerID);
					getBlock.blockID = GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._currentBlockId;
					getBlock.causeType = -1;

					_inGame.Receiver((int)PACKETID.S2C_GET_BLOCK, getBlock);
				}
				else if (block.GetOwner() != playerID)
				{
					if (!doMiniBattle && !step2Process)
					{
						P_GC_PAY_TOLL pay = new P_GC_PAY_TOLL();
						pay.type = (int)PACKETID.S2C_PAY_TOLL;
						pay.playerID = playerID;
						pay.toId = block.GetOwner();

						// Resort tolls come from the block itself, without CalcBlockToll's buffs
						// or the monopoly doubling.
						long toll = block.CurrentToll();

						pay.amount = toll;

						_inGame.Receiver((int)PACKETID.S2C_PAY_TOLL, pay);
						CalcPlayMoney(playerID, -pay.amount);
						CalcPlayMoney(pay.toId, pay.amount);

						if (0 <= GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._playMoney && 0 < GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._buyoutCount)
						{
							BuyoutProcess(playerID, block._id);
						}
					}
				}
				break;
			case Block.Type.BT_PRISON:
                // Three prison turns. ThrowDice counts them down or clears them on doubles.
                GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount = 3;
                SendPrisonState(playerID);
				break;
            case Block.Type.BT_PRISON_TAX:
                GameGlobal.Instance().Users[_currentTurnSlot]._playInfo._prisonRemainedCount = 3;
                SendPrisonState(playerID);
                {
					P_GC_PAY_TAX result = new P_GC_PAY_TAX();
					result.type = (int)PACKETID.S2C_PAY_TAX;
					result.playerID = playerID;

					int blockCount = 0;
					foreach (Block block1 in _blockMap.Values)
					{
						if (block1.GetBlockType() != Block.Type.BT_DEAL && block1.GetBlockType() != Block.Type.BT_RESORT)
							continue;

						if (block1.GetOwner() == playerID)
						{
							blockCount++;
						}
					}

					// Tax per owned deal or resort block is ceil((26 − _gameCycle) / 3) × 100,000.
					// At 25 cycles left that is 100,000. At 20 it is 200,000, so 3 blocks cost
					// 600,000, which goes into the tax pool.
					double taxCoef = (25 - _gameCycle + 1) / 3d;
					taxCoef = Math.Ceiling(taxCoef);

					int defenceTax = (int)(taxCoef * 100000d);
					result.curAmount = blockCount * defenceTax;

					_inGame.Receiver((int)PACKETID.S2C_PAY_TAX, result);
					_chargedTax += result.curAmount;

					CalcPlayMoney(playerID, -result.curAmount);
				}
				break;
            case Block.Type.BT_MINI_BATTLE:
                {
                    P_GC_ON_MINI_BATTLE result = new P_GC_ON_MINI_BATTLE();
                    result.type = (int)PACKETID.S2C_ON_MINI_BATTLE;
                    result.playerID = playerID;
                    result.curMiniBattleStep = 1;
                    result.curMiniBattleSuccessReward = 1000000000;
                    result.curMiniBattleFailReward = 500000000;
                    result.curMiniBattlePlayerCount = 2;

                    _inGame.Receiver((int)PACKETID.S2C_ON_MINI_BATTLE, result);
                }
                break;
            case Block.Type.BT_TAX:
                {
                    P_GC_PAY_TAX result = new P_GC_PAY_TAX();
                    result.type = (int)PACKETID.S2C_PAY_TAX;
                    result.playerID = playerID;

                    //calc tax count
                    int blockCount = 0;
                    foreach (Block block1 in _blockMap.Values)
                    {
                        if (block1.GetBlockType() != Block.Type.BT_DEAL && block1.GetBlockType() != Block.Type.BT_RESORT)
                            continue;

                        if (block1.GetOwner() == playerID)
                        {
                            blockCount++;
                        }
                    }

                    // Same rate as the prison-tax block: at 19 cycles left, ceil(7 / 3) = 3, so
                    // each block costs 300,000.
                    double taxCoef = (25 - _gameCycle + 1) / 3d;
                    taxCoef = Math.Ceiling(taxCoef);   // 올림

                    int defenceTax = (int)(taxCoef * 100000d);
                    result.curAmount = blockCount * defenceTax;

                    _inGame.Receiver((int)PACKETID.S2C_PAY_TAX, result);
                    _chargedTax += result.curAmount;

                    CalcPlayMoney(playerID, -result.curAmount);
                }
                break;
            case Block.Type.BT_START_REWARD:
                // Only landing here pays out. Passing a start block in MoveForward sends a
                // pass-start packet but does not empty the pool.
                if (_chargedTax > 0)
                {
                    P_GC_GET_REWARD result = new P_GC_GET_REWARD();
                    result.type = (int)PACKETID.S2C_GET_REWARD;
                    result.playerID = playerID;
                    result.amount = _chargedTax;

                    _inGame.Receiver((int)PACKETID.S2C_GET_REWARD, result);
                    CalcPlayMoney(playerID, _chargedTax);

                    _chargedTax = 0;
                }
                break;
            case Block.Type.BT_REWARD:
                if (_chargedTax > 0)
                {
                    P_GC_GET_REWARD result = new P_GC_GET_REWARD();
                    result.type = (int)PACKETID.S2C_GET_REWARD;
                    result.playerID = playerID;
                    result.amount = _chargedTax;

                    _inGame.Receiver((int)PACKETID.S2C_GET_REWARD, result);
                    CalcPlayMoney(playerID, _chargedTax);

                    _chargedTax = 0;
                }
                break;
            case Block.Type.BT_GET_ACQUIRING:
                // Each special block adds one pending step and opens its popup. CrossBlockProcess
                // answers it and brings the count back down.
                _postProcessCount++;
                SendCrossBlockPopup(playerID, state, true);
                break;
            case Block.Type.BT_GET_BLOCK:
                {
                    _postProcessCount++;
                    List<Block> getBlockTemp = new List<Block>();

                    foreach (Block block1 in _blockMap.Values)
                    {
                        if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() == -1)
                        {
                            getBlockTemp.Add(block1);
                        }
                    }

                    // The popup is disabled when no target block exists, and CrossBlockProcess
                    // then skips the effect.
                    SendCrossBlockPopup(playerID, state, (getBlockTemp.Count != 0));
                }
                break;
            case Block.Type.BT_LOTTO:
                _postProcessCount++;
                SendCrossBlockPopup(playerID, state, true);
                break;
            case Block.Type.BT_GO_TAX:
                _postProcessCount++;
                SendCrossBlockPopup(playerID, state, true);
                break;
            case Block.Type.BT_DONATE_BLOCK:
                {
                    _postProcessCount++;
                    List<Block> donateBlockTemp = new List<Block>();

                    foreach (Block block1 in _blockMap.Values)
                    {
                        if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() == playerID)
                        {
                            donateBlockTemp.Add(block1);
                        }
                    }

                    SendCrossBlockPopup(playerID, state, (donateBlockTemp.Count != 0));
                }
                break;
            case Block.Type.BT_TORNADO:
                {
                    _postProcessCount++;

                    List<Block> tornadoTemp = new List<Block>();

                    foreach (Block block1 in _blockMap.Values)
                    {
                        if (block1.GetBlockType() == Block.Type.BT_DEAL && block1.GetOwner() != -1 && block1.GetOwner() != playerID)
                        {
                            tornadoTemp.Add(block1);
                        }
                    }

                    SendCrossBlockPopup(playerID, state, (tornadoTemp.Count != 0));
                }
                break;
			default:
				break;
		}
	}

	/// <summary>
	/// Does nothing when the board has no block of this type.
	/// </summary>
	public void MoveToTargetBlockByType(long playerID, Block.Type blockType)
	{
		Block block = GetBlockByType(blockType);
		if (block == null)
			return;
		MoveToTargetBlockByID(playerID, block.GetId());
	}

	/// <summary>
	/// This and the two click handlers below only pass tutorial triggers on. Outside the tutorial
	/// they do nothing.
	/// </summary>
	public void ClickSkillCard()
	{
		if (_directionTutorial != null)
		{
			_directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.SKILL_CARD_CLICK);
		}
    }
    public void ClickSkillCardUse()
    {
        if (_directionTutorial != null)
        {
            _directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.SKILL_CARD_USE_CLICK);
            _directionTutorial.OnClick_EndTrigger_Guide(PLAYTUTORIAL_END_TRIGGER_TYPE.SKILLCARD_SLINGSHOT);
        }
    }
    public void ClickBettingSelect()
	{
		if (_directionTutorial != null)
		{
			_directionTutorial.OnClick_EndTrigger(PLAYTUTORIAL_END_TRIGGER_TYPE.BETTING_SELECT_CLICK);
		}
	}

    //save data
    public void SaveRoom()
    {
        // Takes a snapshot with the owner as both sender and current player. It stores up to four
        // play-info slots, with -1 for missing users, the remaining cycles, the first three HUD
        // skills with -1 for empty ones, and the owner, grade and ghost flag of each deal and
        // resort block in the scene.
        _saveData = new P_GC_CONTINUE_DATA_INFO();
        _saveData.type = (int)PACKETID.S2C_CONTINUE_DATA_INFO;
        _saveData.playerID = GameGlobal.Instance().OwnerInfo.accountSeq;
        _saveData.currentPlayerId = GameGlobal.Instance().OwnerInfo.accountSeq;

        List<GameUser> users = GameGlobal.Instance().Users;
        for (int i = 0; i < 4; i++)
        {
            USER_PLAY_INFO playInfo = new USER_PLAY_INFO();
            if (i >= users.Count)
            {
                playInfo._slotIndex = -1;
                _saveData.playInfo[i] = playInfo;
            }
            else
            {
                playInfo._slotIndex = users[i]._playInfo._slotIndex;
                playInfo._orderNum = users[i]._playInfo._orderNum;
                playInfo._teamType = users[i]._playInfo._teamType;
                playInfo._currentBlockId = users[i]._playInfo._currentBlockId;
                playInfo._joyMoney = users[i]._playInfo._joyMoney;
                playInfo._playMoney = users[i]._playInfo._playMoney;
                playInfo._skillCount = users[i]._playInfo._skillCount;
                playInfo._buyoutCount = users[i]._playInfo._buyoutCount;
                playInfo._isBankrup = users[i]._playInfo._isBankrup;
                playInfo._prisonRemainedCount = users[i]._playInfo._prisonRemainedCount;
                _saveData.playInfo[i] = playInfo;
            }
        }

        _saveData.remainedCycle = _gameCycle;
        _saveData.miniBattleStep = 0;
        _saveData.goldCowStep = 0;
        _saveData.goldCowPlayerId = -1;
        _saveData.totalBettingMoney = 0;
        _saveData.chargedTax = 0;

        for (int i = 0; i < 3; i++)
        {
            if (i >= _inGame.SkillHud.CurMySkills().Count)
            {
                _saveData.mySkill[i] = -1;
            }
            else
            {
                _saveData.mySkill[i] = _inGame.SkillHud.CurMySkills()[i];
            }
        }

        int tempBlockNum = _inGame.GetBlocks().Count;
        for (int i = 0; i < tempBlockNum; i++)
        {
            ingame_main.Block tempBlock = _inGame.GetBlocks()[i];
            if (tempBlock.BlockType() == ingame_main.Block.Type.BT_DEAL ||
                tempBlock.BlockType() == ingame_main.Block.Type.BT_RESORT)
            {
                P_GC_CONTINUE_DATA_INFO.Region region = new P_GC_CONTINUE_DATA_INFO.Region();
                region.id = tempBlock.Id();
                region.isGhost = tempBlock.IsGhost;
                region.owner = tempBlock.Owner;
                region.grade = tempBlock.Grade();

                _saveData.regions.Add(region);
            }
        }
    }

    public void LoadRoom()
    {
        // The snapshot packet goes to the scene first, then the same values are written back into
        // GameGlobal's users and _blockMap. SaveRoom must have run, because the snapshot is set to
        // null at the end.
        _inGame.Receiver((int)PACKETID.S2C_CONTINUE_DATA_INFO, _saveData);
        for (int i = 0; i < 4; i++)
        {
            if (i >= GameGlobal.Instance().Users.Count)
                continue;

            GameGlobal.Instance().Users[i]._playInfo._slotIndex = _saveData.playInfo[i]._slotIndex;
            GameGlobal.Instance().Users[i]._playInfo._orderNum = _saveData.playInfo[i]._orderNum;
            GameGlobal.Instance().Users[i]._playInfo._teamType = _saveData.playInfo[i]._teamType;
            GameGlobal.Instance().Users[i]._playInfo._currentBlockId = _saveData.playInfo[i]._currentBlockId;
            GameGlobal.Instance().Users[i]._playInfo._joyMoney = _saveData.playInfo[i]._joyMoney;
            GameGlobal.Instance().Users[i]._playInfo._playMoney = _saveData.playInfo[i]._playMoney;
            GameGlobal.Instance().Users[i]._playInfo._skillCount = _saveData.playInfo[i]._skillCount;
            GameGlobal.Instance().Users[i]._playInfo._buyoutCount = _saveData.playInfo[i]._buyoutCount;
            GameGlobal.Instance().Users[i]._playInfo._isBankrup = _saveData.playInfo[i]._isBankrup;
            GameGlobal.Instance().Users[i]._playInfo._prisonRemainedCount = _saveData.playInfo[i]._prisonRemainedCount;
            GameGlobal.Instance().Users[i]._playInfo._doubleDiceCount = 0;
        }

        for(int i=0;i<_saveData.regions.Count;i++)
        {
            foreach (Block block in _blockMap.Values)
            {
                // A ghost region is restored as unowned even though its stored owner was set just
                // before. Its grade is still restored.
                if (block._id == _saveData.regions[i].id)
                {
                    block.SetOwner(_saveData.regions[i].owner);
                    if (_saveData.regions[i].isGhost)
                        block.SetOwner(-1);
                    block.SetGrade(_saveData.regions[i].grade);
                }

                block._attachedBuffInfoList.Clear();
            }
        }

        _oneMoreTurn = false;
        // The remaining cycles come from the snapshot, and any pending extra turn is dropped.
        _gameCycle = _saveData.remainedCycle;
        _saveData = null;
    }

    /// <summary>
    /// Takes a snapshot of the current board and rewrites fixed block ids per tutorial step in both
    /// the snapshot and _blockMap. It then sends the result as continue data so the scene shows the
    /// preset board. Step 1 leaves the board unchanged.
    /// </summary>
    public void SetTutorialStartSetting()
    {
        SaveRoom();
        for (int i=0;i<_saveData.regions.Count;i++)
        {
            if (GameGlobal.Instance()._playTutorialStep == 1)
            {
                continue;
            }
            else if (GameGlobal.Instance()._playTutorialStep == 2)
            {
                switch (_saveData.regions[i].id)
                {
                    case 4: case 7: case 12:
                    case 15: case 27: case 18:
                        {
                            // Owner accountSeq + 1 is the second user's accountSeq as numbered by
                            // InitTutorialRoom, so these blocks go to the tutorial opponent.
                            _saveData.regions[i].owner = GameGlobal.Instance().OwnerInfo.accountSeq + 1;
                            _saveData.regions[i].grade = 1;

                            _blockMap[_saveData.regions[i].id].SetOwner(GameGlobal.Instance().OwnerInfo.accountSeq + 1);
                            _blockMap[_saveData.regions[i].id].SetGrade(1);
                        }
                        break;
                    case 28: case 22:
                        {
                            _saveData.regions[i].owner = GameGlobal.Instance().OwnerInfo.accountSeq;
                            _saveData.regions[i].grade = 2;

                            _blockMap[_saveData.regions[i].id].SetOwner(GameGlobal.Instance().OwnerInfo.accountSeq);
                            _blockMap[_saveData.regions[i].id].SetGrade(2);
                        }
                        break;
                }
            }
            else if(GameGlobal.Instance()._playTutorialStep == 3)
            {
                switch (_saveData.regions[i].id)
                {
                    // In step 3 the opponent holds four blocks and the owner five. Block 21 is the
                    // only grade 4 block, which the grade 4 skill restriction in SetSkillState
                    // checks for.
                    case 23: case 15: case 4:
                        {
                            _saveData.regions[i].owner = GameGlobal.Instance().OwnerInfo.accountSeq + 1;
                            _saveData.regions[i].grade = 3;

                            _blockMap[_saveData.regions[i].id].SetOwner(GameGlobal.Instance().OwnerInfo.accountSeq + 1);
                            _blockMap[_saveData.regions[i].id].SetGrade(3);
                        } break;
                    case 21:
                        {
                            _saveData.regions[i].owner = GameGlobal.Instance().OwnerInfo.accountSeq + 1;
                            _saveData.regions[i].grade = 4;

                            _blockMap[_saveData.regions[i].id].SetOwner(GameGlobal.Instance().OwnerInfo.accountSeq + 1);
                            _blockMap[_saveData.regions[i].id].SetGrade(4);
                        } break;
                    case 19: case 25: case 27: case 13: case 5:
                        {
                            _saveData.regions[i].owner = GameGlobal.Instance().OwnerInfo.accountSeq;
                            _saveData.regions[i].grade = 3;

                            _blockMap[_saveData.regions[i].id].SetOwner(GameGlobal.Instance().OwnerInfo.accountSeq);
                            _blockMap[_saveData.regions[i].id].SetGrade(3);
                        } break;
                }
            }
        }

        _inGame.Receiver((int)PACKETID.S2C_CONTINUE_DATA_INFO, _saveData);
        _saveData = null;
    }
}
