using System.Collections;
using UnityEngine;

/// <summary>
/// The direction of one player's skill cards (an INGAME_DIRECTION_SKILLCARD object a player; ingame_main.JoinUser hangs its
/// handlers on the player's messages): a card taken goes into the owner's deck (SkillCardHud) or onto the count of an other
/// player's HUD; a card removed leaves them the same way.
/// </summary>
public class direction_skillcard : MonoBehaviour
{
	public float _takeTime = 0.5f;		// seconds the taken card takes to reach the deck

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
		gameObject.name = string.Format("direction_skillcard_{0}", playerID);
	}

	public util.Synchronizer OnTakeSkillCard(object obj, int skillID)
	{
		util.Synchronizer sync = new util.Synchronizer();
		StartCoroutine(CoTakeSkillCard(sync, skillID));
		return sync;
	}

	public util.Synchronizer OnRemoveSkillCard(object obj, int skillIdx)
	{
		_main.RemoveSkillCard((ingame_main.Player)obj, skillIdx);
		_main.RefreshSkillHUD(_playerID);
		return null;
	}

	IEnumerator CoTakeSkillCard(util.Synchronizer sync, int skillID)
	{
		if (GameGlobal.Instance().IsOwner(_playerID))
		{
			_main.CreateOwnerSkillCard(skillID, _takeTime);
		}
		else
		{
			_main.RefreshSkillHUD(_playerID);
			_main.SkillHud.ProcessPopupSkillCardDumpWait();
		}

		yield return new WaitForSeconds(_takeTime);

		sync.SetFinish();
	}
}
