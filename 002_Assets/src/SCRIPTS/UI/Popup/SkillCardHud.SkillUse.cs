using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GodLib;

/// <summary>
/// SkillCardHud, the use of a skill card of the owner's deck: a card that aims at a player first waits for the owner to pick
/// one of the players it may aim at (their HUDs open for it; the cancel button gives the card back), then plays the card's use
/// and hands it to ingame_main.OnUseSkillCard with the picked target.
/// </summary>
public partial class SkillCardHud
{
	/// <summary>Same as CreateMySkillCard(skillId, null): the new card starts where the prefab puts it.</summary>
	public void CreateMySkillCard(int skillId)
	{
		CreateMySkillCard(skillId, null);
	}

	/// <summary>Same as ProcessNewSkillCard(0): the deck is sorted again at once.</summary>
	public void ProcessNewSkillCard()
	{
		ProcessNewSkillCard(0.0f);
	}

	IEnumerator ProcessSkillUse(GameObject goSkillCard, int skillCardID)
	{
		int skillIndex = _mySkills.IndexOf(goSkillCard);
		if (skillIndex < 0)
		{
			MLog.LogError(string.Format("ProcessSkillUse: the card {0} is not in the deck", skillCardID));
			yield break;
		}

		ITEM_SKILLCARD skillInfo;
		if (!DataManager.instance.GetItemInfo(skillCardID, out skillInfo))
		{
			MLog.LogError(string.Format("ProcessSkillUse: no skill card info {0}", skillCardID));
			yield break;
		}

		InUseSkill = true;
		_curUseSkillCard = goSkillCard;
		_skillTargetBlockId = -1;
		_skillTargetPlayerId = -1;

		_skillTargetCandidateIdList.Clear();
		if (CollectSkillTargetCandidates(skillInfo, _skillTargetCandidateIdList))
		{
			if (_skillTargetCandidateIdList.Count == 0)
			{
				MLog.LogWarning(string.Format("ProcessSkillUse: no player the card {0} can aim at", skillCardID));
			}
			else
			{
				SkillPickPhase = SKILL_PICK_PHASE.CHAR_PICK;
				foreach (GameObject goCard in _mySkills)
				{
					goCard.SetActive(false);
				}
				_hudMySkillCancel.SetActive(true);
				_inGame.IsEnableShowPopupBlockInfo = false;
				VisibleUIPlayerSelect(true);

				// GamePlayer.ClickPlayerHUDForSkill picks (SetSkillTargetPlayerId); CoOnClick_Cancel gives up
				while (SkillPickPhase == SKILL_PICK_PHASE.CHAR_PICK && InUseSkill)
				{
					yield return null;
				}

				if (!InUseSkill || _skillTargetPlayerId == -1)
				{
					yield break;
				}

				_hudMySkillCancel.SetActive(false);
				foreach (GameObject goCard in _mySkills)
				{
					if (goCard != goSkillCard)
						goCard.SetActive(true);
				}
				goSkillCard.SetActive(true);
			}
		}

		_emptyCLick.SetActive(false);

		Animation ani = goSkillCard.GetComponent<Animation>();
		if (ani != null && ani.GetClip("ingame_skillcard_use") != null)
		{
			yield return StartCoroutine(util.WaitAnimation(ani, "ingame_skillcard_use"));
		}

		InUseSkill = false;
		_inGame.IsEnableShowPopupBlockInfo = true;
		_inGame.OnUseSkillCard(skillIndex, skillCardID, _skillTargetBlockId, _skillTargetPlayerId);
	}

	/// <summary>
	/// Puts the players the card may aim at into candidates; false when the card aims at no player.
	/// A card whose use needs an enemy ahead, behind or beside (its use restrictions; its first script's second argument is the
	/// reach in blocks) aims at those enemies; a card that moves an other player to the owner or takes an other player's money
	/// aims at any enemy still in the game.
	/// </summary>
	bool CollectSkillTargetCandidates(ITEM_SKILLCARD skillInfo, List<long> candidates)
	{
		int reach = 0;
		if (skillInfo.scriptList.Count > 0 && skillInfo.scriptList[0].args != null && skillInfo.scriptList[0].args.Length > 1)
		{
			int.TryParse(skillInfo.scriptList[0].args[1], out reach);
		}

		bool aimsAtPlayer = false;
		foreach (SKILL_USE_RESTRICTION restriction in skillInfo.useRestrictionList)
		{
			switch (restriction.type)
			{
				case SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_FOWARD:
					AddTargets(reach, true, candidates);
					aimsAtPlayer = true;
					break;
				case SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_BACK:
					AddTargets(reach, false, candidates);
					aimsAtPlayer = true;
					break;
				case SKILL_USE_RESTRICTIONS_TYPE.SUT_NOT_EXIST_ENEMY_SIDE:
					AddTargets(reach, true, candidates);
					AddTargets(reach, false, candidates);
					aimsAtPlayer = true;
					break;
			}
		}
		if (aimsAtPlayer)
		{
			return true;
		}

		if (skillInfo.type == (int)SKILL_TYPE.ST_INSTANTMOVE || skillInfo.type == (int)SKILL_TYPE.ST_STEALMONEYPERCENT)
		{
			bool isTeam = DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType);
			GamePlayer owner = _inGame.GetPlayInfo(GameGlobal.Instance().OwnerInfo.accountSeq);
			foreach (ingame_main.Player player in _inGame.GetPlayers().Values)
			{
				long id = player.AccountId();
				if (player.Bankruptcy || GameGlobal.Instance().IsOwner(id))
					continue;
				if (isTeam && owner != null && _inGame.GetPlayInfo(id).TeamType == owner.TeamType)
					continue;
				if (!candidates.Contains(id))
					candidates.Add(id);
			}
			return true;
		}

		return false;
	}

	void AddTargets(int reach, bool forward, List<long> candidates)
	{
		List<long> found = new List<long>();
		_inGame.GetTargetListFowardOrBack(reach, forward, ref found);
		foreach (long id in found)
		{
			if (!candidates.Contains(id))
				candidates.Add(id);
		}
	}
}
