using System.Collections;
using UnityEngine;
using GodLib;

/// <summary>
/// Whose turn it is (ingame_main._turnControl): ChangeTurn follows the server's GC_GIVE_TURN; the player's turn
/// messages (JoinUser) put the turn mark on the character that gets the turn and take it off the one that loses it.
/// </summary>
public class turn_control : MonoBehaviour
{
	ingame_main _main;
	long _currentTurnUserId = -1;
	long _prevTurnUserId = -1;

	public void Init(ingame_main main)
	{
		_main = main;
		_currentTurnUserId = -1;
		_prevTurnUserId = -1;
	}

	/// <summary>The player whose turn it is; -1 before the first turn.</summary>
	public long CurrentTurnUserId()
	{
		return _currentTurnUserId;
	}

	public long PrevTurnUserId()
	{
		return _prevTurnUserId;
	}

	public void ChangeTurn(long from, long to)
	{
		_prevTurnUserId = from;
		_currentTurnUserId = to;
		MLog.Log(string.Format("turn {0} -> {1}", from, to));
	}

	public util.Synchronizer OnGetTurn(object obj)
	{
		ingame_main.Player player = (ingame_main.Player)obj;
		util.Synchronizer sync = new util.Synchronizer();
		if (_main != null && _main.Characters.ContainsKey(player.AccountId()))
			_main.StartCoroutine(_main.AttachTurnMarkToCharacter(sync, player.AccountId()));
		else
			sync.SetFinish();
		return sync;
	}

	public util.Synchronizer OnLostTurn(object obj)
	{
		ingame_main.Player player = (ingame_main.Player)obj;
		if (_main != null && _main.Characters.ContainsKey(player.AccountId()))
			_main.StartCoroutine(_main.DetachTurnMarkFromCharacter(player.AccountId()));
		return null;
	}

	/// <summary>The player leaves the game (bankruptcy): no turn mark, and no turn if it was his.</summary>
	public util.Synchronizer Clear(object obj)
	{
		ingame_main.Player player = (ingame_main.Player)obj;
		if (_currentTurnUserId == player.AccountId())
			OnLostTurn(obj);
		return null;
	}

	/// <summary>The owner's turn is over: the tolls he could reach with the dice are no longer shown.</summary>
	public util.Synchronizer OnOwnerLostTurn(object obj)
	{
		if (_main != null && _main.IsShowBlockTollUIByDice)
			_main.ShowBlockTollUIByDice(false);
		return null;
	}

	public util.Synchronizer OwnerClear(object obj)
	{
		return OnOwnerLostTurn(obj);
	}
}
