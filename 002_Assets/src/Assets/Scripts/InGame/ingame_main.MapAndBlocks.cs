/*
 * Drives the board for an in-game match: it builds the Block objects and their links from the
 * scene's region components, answers block, player and toll queries, and plays coroutines that
 * swap which visual variant is shown on board positions. When a player gives up the turn, starts
 * or ends a move, ends a turn, or starts or ends a teleport, the matching ProcessChangeMap*
 * coroutine picks a BlockChangeAnimationType from the block types involved and the cause code. It
 * hands that type to ProcessChangeMap, which does nothing unless the map id is 3. Otherwise
 * ProcessChangeMap runs ProcessChangeBlock on a fixed list of blocks, one after another, and each
 * ProcessChangeBlock ends in UniqueActiveBlock. The shared state is the _blocks and _players
 * dictionaries, which CreateBlocks and CreatePlayer must fill before the queries or animations
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

#region regacy
using GodLib;

using UnityEngine.UI;
#endregion

public partial class ingame_main : MonoBehaviour
{
	/// <summary>
	/// Several blocks can share one board position, and only one of them should be visible there.
	/// For every block at the same position as id, this turns on that block's visual children and
	/// turns off the same children on the others. The children depend on the type. Good cross and
	/// trip world share block_cross1 and tile00_d_01_00, and trip world also has an effect child.
	/// Any type without its own branch toggles the whole block_ani object.
	/// </summary>
	public void UniqueActiveBlock(int id)
	{
		// GetBlock returns null for an unknown id, so id must be a created block.
		var positionId = GetBlock(id).PositionId();
		var blocks = GetBlocksByPosition(positionId);
		foreach (var block in blocks)
		{
			// The list holds id itself, so the chosen block always lands in this branch and every
			// other block at the position lands in the else branch.
			if (id == block.Id())
			{
				if (block.BlockType() == Block.Type.BT_BAD_CROSS)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross2", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/name_019", false).SetActive(true);
				}
				else if (block.BlockType() == Block.Type.BT_GOOD_CROSS)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross1", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/tile00_d_01_00", false).SetActive(true);
				}
				else if (block.BlockType() == Block.Type.BT_TRIP_WORLD)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross1", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/tile00_d_01_00", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/fx_block_change_good", false).SetActive(true);
				}
				else if (block.BlockType() == Block.Type.BT_EXEC_GOLD_COW)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_2way_y", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/name01_01", false).SetActive(true);
					util.Find(GetRegion(block.Id()), "block_ani/fx_block_change_goldcow", false).SetActive(true);
				}
				else
				{
					util.Find(GetRegion(block.Id()), "block_ani", false).SetActive(true);
				}
			}
			else
			{
				// These paths mirror the activation branch one for one, so a type-specific child
				// switched on above is switched off here when another block takes the position.
				if (block.BlockType() == Block.Type.BT_BAD_CROSS)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross2", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/name_019", false).SetActive(false);
				}
				else if (block.BlockType() == Block.Type.BT_GOOD_CROSS)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross1", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/tile00_d_01_00", false).SetActive(false);
				}
				else if (block.BlockType() == Block.Type.BT_TRIP_WORLD)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_cross1", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/tile00_d_01_00", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/fx_block_change_good", false).SetActive(false);
				}
				else if (block.BlockType() == Block.Type.BT_EXEC_GOLD_COW)
				{
					util.Find(GetRegion(block.Id()), "block_ani/block_2way_y", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/name01_01", false).SetActive(false);
					util.Find(GetRegion(block.Id()), "block_ani/fx_block_change_goldcow", false).SetActive(false);
				}
				else
				{
					util.Find(GetRegion(block.Id()), "block_ani", false).SetActive(false);
				}
			}

		}
	}

	/// <summary>
	/// Swaps the position of blockID over to that block with a bounce animation. It returns at once
	/// if the block's first type-specific child, or block_ani for other types, is already active,
	/// because that block is then the one on show. Otherwise it runs about 0.27 seconds: 0.1667 s
	/// into the bounce, then the visibility swap, then 0.1 s more.
	/// </summary>
	public IEnumerator ProcessChangeBlock(int blockID)
	{
		// The child tested for each type is the first one UniqueActiveBlock turns on for that
		// type, so the test stays valid only while the two methods keep the same child names.
		if (GetBlock(blockID).BlockType() == Block.Type.BT_BAD_CROSS)
		{
			if (util.Find(GetRegion(blockID), "block_ani/block_cross2", false).activeSelf)
			{
				yield break;
			}
		}
		else if (GetBlock(blockID).BlockType() == Block.Type.BT_GOOD_CROSS)
		{
			if (util.Find(GetRegion(blockID), "block_ani/block_cross1", false).activeSelf)
			{
				yield break;
			}
		}
		else if (GetBlock(blockID).BlockType() == Block.Type.BT_TRIP_WORLD)
		{
			if (util.Find(GetRegion(blockID), "block_ani/block_cross1", false).activeSelf)
			{
				yield break;
			}
		}
		else if (GetBlock(blockID).BlockType() == Block.Type.BT_EXEC_GOLD_COW)
		{
			if (util.Find(GetRegion(blockID), "block_ani/block_2way_y", false).activeSelf)
			{
				yield break;
			}
		}
		else
		{
			if (util.Find(GetRegion(blockID), "block_ani", false).activeSelf)
			{
				yield break;
			}
		}

		// The swap is delayed, so it falls inside the bounce animation rather than before it
		// starts.
		PlayAnimationFromPositionID(blockID, "ingame_blocks_bounce_character_change_bounce");

		yield return new WaitForSeconds(0.1667f);
		UniqueActiveBlock(blockID);
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Runs when a player gives up the turn. A player flagged IsIgnoreByMove causes no change. A
	/// player standing on the good cross flips the good group into view. On the bad cross, the bad
	/// group flips only if the previous block was not trip world.
	/// </summary>
	public IEnumerator ProcessChangeMapGiveTurn(long accountID, int causeType)
	{
		ingame_character ic = GetIngameCharacter(accountID);
		// The _players indexer needs accountID to be present, or it throws.
		if (_players[accountID].IsIgnoreByMove())
		{
			yield break;
		}
		else
		{
			if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_GOOD_CROSS)
			{
				yield return ProcessChangeMap(BlockChangeAnimationType.INTO_GOOD_CROSS);
			}
			else if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_BAD_CROSS &&
					GetBlock(ic.PrevBlock).BlockType() != Block.Type.BT_TRIP_WORLD)
			{
				yield return ProcessChangeMap(BlockChangeAnimationType.INTO_BAD_CROSS);
			}
		}
	}
	/// <summary>
	/// At the start of a move caused by the TRIP_WORD effect, this looks at where the destination
	/// lies. If it shares a position with the bad cross, the good-cross sweep runs; if it shares
	/// one with the good cross, the bad-cross sweep runs. In both cases the sweep waits 2 seconds
	/// first.
	/// </summary>
	public IEnumerator ProcessChangeMapMoveStart(long accountID, int dstBlockID, int causeType)
	{
		ingame_character ic = GetIngameCharacter(accountID);
		var curBlock = GetBlock(ic.CurrentBlock);
		// Positions are compared rather than block ids, because the destination may be a different
		// block from the cross at the same spot.
		if (GetBlock(dstBlockID).PositionId() == GetBlockByType(Block.Type.BT_BAD_CROSS).PositionId() && causeType == (int)Tile.TileEffect.TRIP_WORD)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.OUT_START_GOOD_CROSS, 2.0f);
		}
		else if (GetBlock(dstBlockID).PositionId() == GetBlockByType(Block.Type.BT_GOOD_CROSS).PositionId() && causeType == (int)Tile.TileEffect.TRIP_WORD)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.OUT_START_BAD_CROSS, 2.0f);
		}
	}
	/// <summary>
	/// Picks one change at the end of a move, and the first match wins. For example, with cause
	/// ON_VIOLENCE and current block good cross, the second branch plays DEFAULT_BAD_CROSS and
	/// INTO_GOOD_CROSS is never reached. Reordering these branches changes which animation plays.
	/// </summary>
	public IEnumerator ProcessChangeMapMoveEnd(long accountID, int causeType)
	{
		ingame_character ic = GetIngameCharacter(accountID);

		if (GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_TRIP_WORLD && GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_BAD_CROSS)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_GOOD_CROSS);
		}
		else if (causeType == (int)Tile.TileEffect.ON_VIOLENCE)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
		}
		else if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_TRIP_WORLD && causeType == (int)Tile.TileEffect.TRIP_WORD)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_GOOD_CROSS);
		}
		else if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_EXEC_GOLD_COW && causeType == (int)Tile.TileEffect.TRIP_WORD)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
		}
		else if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_GOOD_CROSS)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.INTO_GOOD_CROSS);
		}
		else if (GetBlock(ic.CurrentBlock).BlockType() == Block.Type.BT_BAD_CROSS)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.INTO_BAD_CROSS);
		}
	}
	/// <summary>
	/// At turn end, this resets the board to a default sweep when the player has left a cross area.
	/// Leaving the good cross or lotto for a block outside the good group and both crosses plays
	/// DEFAULT_GOOD_CROSS. Leaving the bad cross for a block outside tax, donate, tornado and both
	/// crosses plays DEFAULT_BAD_CROSS.
	/// </summary>
	public IEnumerator ProcessChangeMapTurnEnd(long accountID)
	{
		ingame_character ic = GetIngameCharacter(accountID);

		if (GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_GOOD_CROSS || GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_LOTTO)
		{
			if (GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_LOTTO &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GET_ACQUIRING &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GET_BLOCK &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TRIP_WORLD &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GOOD_CROSS &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_BAD_CROSS
				)
			{
				yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_GOOD_CROSS);
				// This stops the method, so at most one reset plays per turn end even if the
				// bad-cross test below would also match.
				yield break;
			}
		}

		if (GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_BAD_CROSS)
		{
			if (GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TAX &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_DONATE_BLOCK &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TORNADO &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GOOD_CROSS &&
				GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_BAD_CROSS
				)
			{
				yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
			}
		}
	}

	/// <summary>
	/// The cause is checked first. ON_VISIT_KONG_ISLAND or ON_VISIT_TRAVEL plays DEFAULT_BAD_CROSS
	/// whatever blockID is. Only after that do a tornado block or a lotto block select their own
	/// change.
	/// </summary>
	public IEnumerator ProcessChangeMapTeleportStart(long accountID, int blockID, int causeType)
	{
		if ((Tile.TileEffect)causeType == Tile.TileEffect.ON_VISIT_KONG_ISLAND || (Tile.TileEffect)causeType == Tile.TileEffect.ON_VISIT_TRAVEL)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
		}

		else if (GetBlock(blockID).BlockType() == Block.Type.BT_TORNADO)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.ONLY_TORNADO);
		}
		else if (GetBlock(blockID).BlockType() == Block.Type.BT_LOTTO)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.INTO_GOOD_CROSS);
		}
	}
	/// <summary>
	/// Chooses a change after a teleport, and the first match wins. The origin block is checked
	/// first, then the target, and the player's previous and current blocks last. Landing on a
	/// cross flips its group only for the player whose turn it is, so a teleport of another player
	/// onto a cross falls through to the later checks.
	/// </summary>
	public IEnumerator ProcessChangeMapTeleportEnd(long accountID, int targetBlockID, int originBlockID, int causeType)
	{
		ingame_character ic = GetIngameCharacter(accountID);

		if (GetBlock(originBlockID).BlockType() == Block.Type.BT_GET_BLOCK)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_GOOD_CROSS);
		}
		else if (GetBlock(originBlockID).BlockType() == Block.Type.BT_TORNADO)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
		}
		else if (GetBlock(targetBlockID).BlockType() == Block.Type.BT_GOOD_CROSS &&
				 _turnControl.CurrentTurnUserId() == accountID)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.INTO_GOOD_CROSS);
		}
		else if (GetBlock(targetBlockID).BlockType() == Block.Type.BT_BAD_CROSS &&
				 _turnControl.CurrentTurnUserId() == accountID)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.INTO_BAD_CROSS);
		}
		else if (GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_GOOD_CROSS &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_LOTTO &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GET_ACQUIRING &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_GET_BLOCK &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TRIP_WORLD)
		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_GOOD_CROSS);
		}
		else if (GetBlock(ic.PrevBlock).BlockType() == Block.Type.BT_BAD_CROSS &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TAX &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_DONATE_BLOCK &&
				 GetBlock(ic.CurrentBlock).BlockType() != Block.Type.BT_TORNADO)

		{
			yield return ProcessChangeMap(BlockChangeAnimationType.DEFAULT_BAD_CROSS);
		}
	}

	/// <summary>
	/// Runs the block sequence for one animation type and ends only after the last block has
	/// finished. Each StartCoroutine is awaited, so the blocks change one at a time in the listed
	/// order, for about 0.27 s each. A positive delayTime is waited once before the first block.
	/// </summary>
	IEnumerator ProcessChangeMap(BlockChangeAnimationType type, float delayTime = 0f)
	{
		// Only map id 3 has these swappable blocks, so any other map returns at once.
		if (MapLogicInfo.mapID != 3)
		{
			yield break;
		}

		if (delayTime > 0f)
		{
			yield return new WaitForSeconds(delayTime);
		}

		switch (type)
		{
			// The default sweeps pass through the good cross, the fixed ids 17, 18 and 19, and the
			// bad cross. DEFAULT_BAD_CROSS walks the same blocks in reverse order.
			case BlockChangeAnimationType.DEFAULT_GOOD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GOOD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(17));
				yield return StartCoroutine(ProcessChangeBlock(18));
				yield return StartCoroutine(ProcessChangeBlock(19));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_BAD_CROSS).Id()));
				break;

			case BlockChangeAnimationType.DEFAULT_BAD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_BAD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(19));
				yield return StartCoroutine(ProcessChangeBlock(18));
				yield return StartCoroutine(ProcessChangeBlock(17));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GOOD_CROSS).Id()));
				break;

			case BlockChangeAnimationType.INTO_GOOD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GOOD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_LOTTO).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GET_ACQUIRING).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GET_BLOCK).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_TRIP_WORLD).Id()));
				break;

			case BlockChangeAnimationType.INTO_BAD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_BAD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_TAX).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_DONATE_BLOCK).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_TORNADO).Id()));
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_EXEC_GOLD_COW).Id()));
				break;

			// Like the default sweeps, but these end on id 20 or id 16 instead of the opposite
			// cross.
			case BlockChangeAnimationType.OUT_START_GOOD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_GOOD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(17));
				yield return StartCoroutine(ProcessChangeBlock(18));
				yield return StartCoroutine(ProcessChangeBlock(19));
				yield return StartCoroutine(ProcessChangeBlock(20));
				break;

			case BlockChangeAnimationType.OUT_START_BAD_CROSS:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_BAD_CROSS).Id()));
				yield return StartCoroutine(ProcessChangeBlock(19));
				yield return StartCoroutine(ProcessChangeBlock(18));
				yield return StartCoroutine(ProcessChangeBlock(17));
				yield return StartCoroutine(ProcessChangeBlock(16));
				break;

			case BlockChangeAnimationType.ONLY_TORNADO:
				yield return StartCoroutine(ProcessChangeBlock(GetBlockByType(Block.Type.BT_TORNADO).Id()));
				break;

			// An unlisted type only logs an error, and the coroutine ends without changing any
			// block.
			default:
				MLog.LogError("Not Found Animation Type");
				break;
		}

	}

	/// <summary>
	/// Delivers the event synchronously to each trigger in _triggerCompList, in list order, before
	/// returning.
	/// </summary>
	public void BroadCastTriggerEvent(IngameTriggerConditionBase.EventType type, IngameTriggerConditionBase.EventData data = null)
	{
		foreach (var trigger in _triggerCompList)
		{
			trigger.ReceiveEvent(type, data);
		}
	}

	/// <summary>
	/// Same delivery as BroadCastTriggerEvent, but after waiting time seconds.
	/// </summary>
	public IEnumerator DelayBroadCastTriggerEvent(IngameTriggerConditionBase.EventType type,
												IngameTriggerConditionBase.EventData data = null, float time = 0f)
	{
		yield return new WaitForSeconds(time);
		// The list is read after the wait, so triggers added or removed during the delay are
		// reflected.
		foreach (var trigger in _triggerCompList)
		{
			trigger.ReceiveEvent(type, data);
		}
	}

	/// <summary>
	/// After a move onto an owned block of another team, this queues a fake emoticon for both
	/// sides: one for the payer and one for the owner. An ownerID of -1 skips it, as does a block
	/// of the mover's own team.
	/// </summary>
	void PostMove(long accountID, long ownerID, int blockID)
	{
		if (ownerID != -1 && !IsSameTeam(accountID, ownerID))
		{
			AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_PAY_TOLL_GOOD, accountID);
			AddFakeEmoticon(Define.FAKE_USER_EMOTICION_CONDITION.FEC_RECV_TOLL_BAD, ownerID);
		}
	}

	#region player
	public Dictionary<long, Player> GetPlayers()
	{
		return _players;
	}

	/// <summary>
	/// Builds a Player from the user's info, play, equip and skill-deck data and registers it under
	/// the account sequence. Dictionary.Add throws if that account is already registered.
	/// </summary>
	Player CreatePlayer(GameUser user, int sortIndex)
	{

		var player = new Player();
		player.Init(this, user._userInfo, user._playInfo, user._equipInfo, user._userSkillDeck, sortIndex);

		_players.Add(user._userInfo.accountSeq, player);

		return player;
	}

	/// <summary>
	/// An id always counts as its own teammate. Two different ids are teammates only in a team play
	/// type, when both are registered and have equal TeamType. For example, ids 5 and 9 in a
	/// non-team mode return false even when their team types match.
	/// </summary>
	public bool IsSameTeam(long player1, long player2)
	{
		if (player1 == player2)
		{
			return true;
		}

		if (DataManager.instance.IsPlayTypeTeam(
			(Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) &&
			_players.ContainsKey(player1) && _players.ContainsKey(player2) &&
			_players[player1].TeamType == _players[player2].TeamType)
		{
			return true;
		}

		return false;
	}
	#endregion

	#region block
	/// <summary>
	/// Runs in two passes. The first pass creates a Block for every region, so the second pass can
	/// resolve each region's next, prev, by and teleport regions to blocks by id.
	/// </summary>
	void CreateBlocks()
	{
		foreach (var region in _regionMap.Values)
		{
			var b_link = region.GetComponent<block_link>();
			// Six toll slots default to zero. Only deal and resort regions fill them from the toll
			// table. Only deal regions set a group; other regions keep -1.
			long[] tolls = new long[6] { 0, 0, 0, 0, 0, 0 };
			long value = 0;
			int group = -1;
			if (region.GetComponent<block_deal>())
			{
				var blockInfo = DataManager.instance.GetBlockTollInfo(region.GetComponent<block_deal>()._tollID);
				for (var i = 0; i < tolls.Length; i++)
				{
					tolls[i] = blockInfo.tolls[i];
				}
				group = region.GetComponent<block_deal>()._group;
			}
			else if (region.GetComponent<block_resort>())
			{
				var blockInfo = DataManager.instance.GetBlockTollInfo(region.GetComponent<block_resort>()._tollID);
				for (var i = 0; i < tolls.Length; i++)
				{
					tolls[i] = blockInfo.tolls[i];
				}
			}
			int id = b_link.GetBlockID();
			int positionId = b_link.GetBlockPositionID();
			bool noUseSkillCard = b_link.noUseSkillCard;

			Block block = new Block();
			block.Init(this, id, positionId, b_link.blockType, tolls, value, group, noUseSkillCard);

			// Block events are forwarded to _blockControl, which reacts to ownership and building
			// changes.
			block.msgGetBuilding += _blockControl.OnGetBuilding;
			block.msgUpgradeBuilding += _blockControl.OnUpgradeBuilding;
			block.msgGetResort += _blockControl.OnGetResort;
			block.msgUpgradeResort += _blockControl.OnUpgradeResort;
			block.msgClearOwner += _blockControl.OnClearOwner;
			block.msgClear += _blockControl.OnClear;

			// Dictionary.Add throws on a duplicate block id, so every region's block_link must
			// carry a distinct id.
			_blocks.Add(id, block);
		}

		foreach (var region in _regionMap.Values)
		{
			var nextRegion = region.GetComponent<block_link>().Next();
			var prevRegion = region.GetComponent<block_link>().Prev();
			var pathRegion = region.GetComponent<block_link>().By();
			var teleport = region.GetComponent<block_link>().Teleport();

			var thisBlock = GetBlock(region.GetComponent<block_link>().GetBlockID());
			// A missing neighbour region gives a null link rather than an error.
			var nextBlock = nextRegion? GetBlock(nextRegion.GetComponent<block_link>().GetBlockID()) : null;
			var prevBlock = prevRegion ? GetBlock(prevRegion.GetComponent<block_link>().GetBlockID()) : null;
			var pathBlock = pathRegion ? GetBlock(pathRegion.GetComponent<block_link>().GetBlockID()) : null;
			var telBlock = teleport ? GetBlock(teleport.GetComponent<block_link>().GetBlockID()) : null;

			thisBlock.SetLink(nextBlock, prevBlock, pathBlock, telBlock);

			// This sets the starting visuals for map 3. Where two of these ids share a position,
			// the later call wins, because each call hides the other blocks at its position.
			if (_mapLogicInfo.mapID == 3)
			{
				UniqueActiveBlock(GetBlockByType(Block.Type.BT_GOOD_CROSS).Id());
				UniqueActiveBlock(GetBlockByType(Block.Type.BT_BAD_CROSS).Id());
				UniqueActiveBlock(17);
				UniqueActiveBlock(18);
				UniqueActiveBlock(19);
			}
		}
	}
	#region Block API
	/// <summary>
	/// Logs and returns null for an unknown id.
	/// </summary>
	public Block GetBlock(int id)
	{
		if (!_blocks.ContainsKey(id))
		{
			MLog.Log("Not Found id");
			return null;
		}
		return _blocks[id];
	}
	/// <summary>
	/// Returns the first block of the type in dictionary enumeration order, or null if none exists.
	/// Used where a type has one block on the map.
	/// </summary>
	public Block GetBlockByType(Block.Type type)
	{
		foreach (var block in GetBlocks())
		{
			if (block.Value.BlockType() == type)
				return block.Value;
		}
		return null;
	}
	public List<Block> GetBlocksByType(Block.Type type)
	{
		List<Block> ret = new List<Block>();
		foreach (var block in GetBlocks())
		{
			if (block.Value.BlockType() == type)
				ret.Add(block.Value);
		}
		return ret;
	}
	public Dictionary<int, Block> GetBlocks()
	{
		return _blocks;
	}

	/// <summary>
	/// Does a linear scan of all blocks. It returns an empty list when no block has that position
	/// id.
	/// </summary>
	public List<Block> GetBlocksByPosition(int id)
	{
		List<Block> ret = new List<Block>();
		foreach (var block in GetBlocks().Values)
		{
			if (block.PositionId() == id)
				ret.Add(block);
		}
		return ret;
	}

	/// <summary>
	/// Lists the types in the good-cross group.
	/// </summary>
	public bool IsGoodBlock(Block.Type type)
	{
		if (type == Block.Type.BT_GOOD_CROSS ||
			type == Block.Type.BT_GET_ACQUIRING ||
			type == Block.Type.BT_GET_BLOCK ||
			type == Block.Type.BT_LOTTO ||
			type == Block.Type.BT_TRIP_WORLD)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Lists the types in the bad-cross group.
	/// </summary>
	public bool IsBadBlock(Block.Type type)
	{
		if (type == Block.Type.BT_BAD_CROSS ||
			type == Block.Type.BT_GO_TAX ||
			type == Block.Type.BT_DONATE_BLOCK ||
			type == Block.Type.BT_TORNADO)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	#endregion

	/// <summary>
	/// The base value comes from the character's grade, enchant level and item id. A table result
	/// of -1 becomes 0. A set bonus is added when the equipped dice is the character's set dice and
	/// the ability type matches the set ability. The player's buff is added last, when requested.
	/// </summary>
	public int GetCharAbilityValue(long playerID, Define.ABILITY_TYPE aType, bool checkPlayerAbilityBuff = true)
	{
		var player = GetPlayInfo(playerID);
		if (player == null)
		{
			return 0;
		}

		var character = player.EquipInfo.character;

		int ret = DataManager.instance.GetCharacterAbilityValue(
			aType, character.grade, character.enchant_value, character.iteminfo_char_ID);

		// Skipping the set bonus on a missing ability keeps a missing base value at 0.
		if (ret == -1)
		{
			ret = 0; //-1 means ability not found
		}
		else
		{
			ITEM_CHARACTER chari;
			if (DataManager.instance.GetItemInfo(character.iteminfo_char_ID, out chari) &&
				chari.itemInfoID_SetDice == player.EquipInfo.dice.iteminfo_dice_ID &&
				(int)aType == chari.setAbilityType)
			{
				ret += chari.setAbilityValue;
			}
		}

		// The _players indexer requires playerID to be registered.
		if (checkPlayerAbilityBuff)
		{
			var cPlayer = GetPlayers()[playerID];
			if (cPlayer.AbilityBuffType == (int)aType)
			{
				ret += cPlayer.AbilityBuffValue;
			}
		}
		return ret;
	}

	/// <summary>
	/// Same scheme as GetCharAbilityValue without the set bonus, and the buff is always added.
	/// </summary>
	public int GetDiceAbilityValue(long playerID, Define.ABILITY_TYPE aType)
	{
		var player = GetPlayInfo(playerID);
		var dice = player.EquipInfo.dice;
		int ret = DataManager.instance.GetDiceAbilityIdx(dice.iteminfo_dice_ID, dice.enchant_value, aType);

		if (ret == -1)
		{
			ret = 0; //-1 means ability not found
		}

		var cPlayer = GetPlayers()[playerID];
		if (cPlayer.AbilityBuffType == (int)aType)
		{
			ret += cPlayer.AbilityBuffValue;
		}
		return ret;
	}

	/// <summary>
	/// A bankrupt player counts as owning nothing. Otherwise this counts every block whose Owner
	/// equals playerID.
	/// </summary>
	public int GetOwnedBlockCount(long playerID)
	{
		if (GetPlayers()[playerID].Bankruptcy)
		{
			return 0;
		}

		int count = 0;
		var enumerator = _blocks.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var block = enumerator.Current.Value;
			if (block.Owner == playerID)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The toll for a grade is scaled by the block multiplier and by the class multipleValue as a
	/// percent. It is then raised by the owner's toll-increase ability, also read as a percent. For
	/// example, with a multiplier of 1, multipleValue 150 and an increase of 10, a toll of 1000
	/// becomes 1500 and then 1650.
	/// </summary>
	public long GetBlockTollByGrade(Block block, int grade, bool onlyApplyClassInfo = false)
	{
		long ret = block.GetTollData(grade);
		if (onlyApplyClassInfo)
		{
			// This path applies only the class percentage; there is no block multiplier and no
			// ability increase.
			ret = util.GetMoneyFromDoubleType(ret * (double)_classGradeInfo.multipleValue * 0.01d);
		}
		else
		{
			ret = util.GetMoneyFromDoubleType(ret * (double)block.GetMultiplyValue(false) * (double)_classGradeInfo.multipleValue * 0.01d);
			// The increase is computed on the already scaled toll, so the percentages compound.
			ret += util.GetMoneyFromDoubleType(ret * GetTollIncreaseAbilityValue(block) * 0.01d);
		}
		return ret;
	}

	/// <summary>
	/// Returns the toll at the block's current grade. Grade 0 or a grade above MaxGrade returns 0.
	/// </summary>
	public long GetBlockTollByCurGrade(Block block)
	{
		int grade = block.Grade();
		if (grade == 0 || grade > block.MaxGrade())
		{
			return 0;
		}

		return GetBlockTollByGrade(block, grade);
	}

	/// <summary>
	/// Returns a percent. For deal and resort blocks, the owner's ability value times the
	/// per-ability rate gives it; for example, 3 × 5 gives 15. Any other type, or an ability value
	/// of 0 or less, returns 0.
	/// </summary>
	public double GetTollIncreaseAbilityValue(Block block)
	{
		if (block.BlockType() == Block.Type.BT_DEAL)
		{
			int value = GetCharAbilityValue(block.Owner, Define.ABILITY_TYPE.ABILITY_DEAL_TOLL_INCREASE);
			if (value > 0)
			{
				return value * DataManager.instance.GetValuePerAbility(Define.VALUE_PER_ABILITY.VALUE_PER_ABILITY_DEAL_TOLL_INCREASE);
			}
		}
		else if (block.BlockType() == Block.Type.BT_RESORT)
		{
			int value = GetCharAbilityValue(block.Owner, Define.ABILITY_TYPE.ABILITY_RESORT_TOLL_INCREASE);
			if (value > 0)
			{
				return value * DataManager.instance.GetValuePerAbility(Define.VALUE_PER_ABILITY.VALUE_PER_ABILITY_RESORT_TOLL_INCREASE);
			}
		}
		return 0;
	}

	/// <summary>
	/// The dummy server always returns a fixed fee.
	/// </summary>
	public long GetBettingFee(Block block, int bettingStep)
	{
		if (UseDummyServer)
		{
			return 10000000;
		}

		// The fee uses the block's max-grade toll and the class percentage, then the betting
		// step's percentage. bettingStep is 1-based. For example, a toll of 2000, multipleValue
		// 100 and bettingPrice[0] = 50 give 2000 and then 1000.
		double fee = block.GetTollData(block.MaxGrade()) * (double)_classGradeInfo.multipleValue * 0.01d;
		fee = fee * _classGradeInfo.bettingPrice[bettingStep - 1] * 0.01d;
		return util.GetMoneyFromDoubleType(fee);
	}
	#endregion

	/// <summary>
	/// Shows the alert in slot 0 unless slot 0 is already an active object of the same name. This
	/// keeps a running alert from restarting.
	/// </summary>
	void ShowItemAlertByBlockBuff(long playerId, string alertName)
	{
		var ac = GetCharAlert(playerId);
		if (ac.CurAlerts[0] == null ||
			ac.CurAlerts[0].name != alertName ||
			!ac.CurAlerts[0].activeInHierarchy)
		{
			ac.OnShowItemAlert(alertName, 0);
		}
	}
}
