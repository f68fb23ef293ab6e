using System.Collections;
using UnityEngine;
using GodLib;

/// <summary>
/// The direction of one player's moves on the board (an INGAME_DIRECTION_PLAYER object a player; ingame_main.JoinUser
/// hangs its handlers on the player's messages). A move walks the character block by block to the destination, casting the
/// actions of the blocks it passes; getting the turn puts the turn mark on the character.
/// Each handler answers a util.Synchronizer that is finished when its direction is (null when there is nothing to wait for).
/// </summary>
public class direction_player : MonoBehaviour
{
	public float _stepTime = 0.25f;		// seconds a block

	long _playerID = -1;
	ingame_main _main = null;

	public long PlayerID
	{
		get { return _playerID; }
	}

	public void Init(long playerID, ingame_main main)
	{
		_playerID = playerID;
		_main = main;
		gameObject.name = string.Format("direction_player_{0}", playerID);
	}

	public util.Synchronizer OnMoveFoward(object obj, int destBlockID, int step, int causeType)
	{
		util.Synchronizer sync = new util.Synchronizer();
		StartCoroutine(CoMove(sync, destBlockID, step, true));
		return sync;
	}

	public util.Synchronizer OnMoveBackward(object obj, int destBlockID, int step, int causeType)
	{
		util.Synchronizer sync = new util.Synchronizer();
		StartCoroutine(CoMove(sync, destBlockID, step, false));
		return sync;
	}

	public util.Synchronizer OnGetTurn(object obj)
	{
		util.Synchronizer sync = new util.Synchronizer();
		StartCoroutine(_main.AttachTurnMarkToCharacter(sync, _playerID));
		return sync;
	}

	/// <summary>The owner's own turn: the turn mark (OnGetTurn) and the dice button's alert (dice_control) show it; nothing more here.</summary>
	public util.Synchronizer OnOwnerGetTurn(object obj)
	{
		return null;
	}

	public util.Synchronizer OnLostTurn(object obj)
	{
		StartCoroutine(_main.DetachTurnMarkFromCharacter(_playerID));
		return null;
	}

	public util.Synchronizer Clear(object obj)
	{
		StopAllCoroutines();
		return null;
	}

	IEnumerator CoMove(util.Synchronizer sync, int destBlockID, int step, bool forward)
	{
		ingame_character character = _main.GetIngameCharacter(_playerID);
		if (character == null)
		{
			MLog.LogError("direction_player: no character " + _playerID);
			sync.SetFinish();
			yield break;
		}

		yield return StartCoroutine(_main.AttachDestMarkToRegion(null, _playerID, destBlockID));

		ingame_main.Block block = _main.GetBlock(character.CurrentBlock);
		for (int i = 0; i < step && block != null && block.Id() != destBlockID; ++i)
		{
			ingame_main.Block next;
			if (forward)
				next = (i == 0) ? block.NextAtFirst(_playerID) : block.Next();
			else
				next = block.Prev();

			if (next == null)
				break;

			yield return StartCoroutine(CoStepTo(character, block.Id(), next.Id()));
			block = next;

			if (block.Id() != destBlockID)
				_main.OnPassRegion(block.Id(), _playerID);
		}

		// a jump (or a board the walk did not reach the end of) ends on the destination
		if (character.CurrentBlock != destBlockID)
			yield return StartCoroutine(CoStepTo(character, character.CurrentBlock, destBlockID));

		yield return StartCoroutine(_main.DetachDestMarkFromRegion(null));

		sync.SetFinish();
	}

	IEnumerator CoStepTo(ingame_character character, int fromBlockID, int toBlockID)
	{
		Transform mount = util.FindChildRecursive(_main.GetRegion(toBlockID).transform, "char_mount", false);
		Vector3 dst = (mount != null) ? mount.position : _main.GetRegion(toBlockID).transform.position;

		_main.MoveCharacterPosition(_playerID, dst, _stepTime);
		yield return new WaitForSeconds(_stepTime);

		character.PrevBlock = fromBlockID;
		character.CurrentBlock = toBlockID;
	}
}
