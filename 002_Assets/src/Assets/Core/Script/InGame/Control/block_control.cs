/*
 * Plays the on-board animations for block changes in the board game: building and resort
 * construction, upgrades, clearing, bankrupt "ghost" blocks and the prison lock and unlock. Each
 * public On* entry point casts its argument to a block or player, starts a matching Direction
 * coroutine and returns a Synchronizer that the coroutine marks finished once its animations end,
 * so the caller can wait on it. Init must run first because every method reads the shared
 * ingame_main reference, and LoadPrefab must run before any resort direction instantiates
 * _resortPrefab. RecvGetResort, CalcResortGrade and RecvPassStart write owner and grade onto
 * blocks, and the Direction coroutines read those grades back to build animation clip names.
 */
using GodLib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static util;

public class block_control : MonoBehaviour
{
	/// <summary>
	/// Resort model picked by LoadPrefab from the map ability; it stays null until LoadPrefab runs,
	/// and both resort directions instantiate it.
	/// </summary>
	GameObject _resortPrefab;
    /// <summary>
    /// Game controller stored by Init; every method gets its players, blocks, regions, alerts and
    /// effects through it.
    /// </summary>
    ingame_main _control;

	//---------------------------
	// general
	//---------------------------
	public void Init(ingame_main main)
	{
        _control = main;
	}
	
	public void LoadPrefab()
	{
		// The treasure-island map uses its own resort model, and every other map ability falls
		// back to the vacation model; both paths share the InGame prefab folder.
		if(_control.MapLogicInfo.mapAbilityID == (int)Define.MAP_ABILITY_TYPE.MAT_TREASURE_ISLAND)
		{
			_resortPrefab = ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_OBJECT_BUILDING_TREASURE");
		}
		else
		{
			_resortPrefab = ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + "INGAME_OBJECT_BUILDING_VACATION");
		}
	}

    //---------------------------
    // direction
    //---------------------------
    public Synchronizer OnGetBuilding(object obj, long pId, bool isDowngrade)
    {
		// The cast throws InvalidCastException if obj is not a Block, so callers must pass the
		// block object itself.
		ingame_main.Block block = (ingame_main.Block)obj;

		// The Synchronizer is returned at once while the animation is still playing; it reports
		// finished only when the coroutine calls SetFinish.
		Synchronizer sync = new Synchronizer();
        // isDowngrade is passed through so the direction can skip the character's build animation
        // when the building is rebuilt at a lower grade.
        StartCoroutine(DirectionGetBuilding(sync, pId, block.Id(), isDowngrade));
        return sync;
    }

    public Synchronizer OnUpgradeBuilding(object obj, long pId)
    {
		ingame_main.Block block = (ingame_main.Block)obj;

		Synchronizer sync = new Synchronizer();
        StartCoroutine(DirectionUpgradeBuilding(sync, pId, block.Id()));
        return sync;
    }

	public Synchronizer OnGetResort(object obj, long pId)
    {
		ingame_main.Block block = (ingame_main.Block)obj;

		Synchronizer sync = new Synchronizer();
        StartCoroutine(DirectionGetResort(sync, pId, block.Id()));
        return sync;
    }

    public Synchronizer OnUpgradeResort(object obj, long pId, bool preBankruptBlock, bool isDowngrade)
    {
		ingame_main.Block block = (ingame_main.Block)obj;

		Synchronizer sync = new Synchronizer();
        // preBankruptBlock and isDowngrade only change the animation when the block still has an
        // owner; an empty block only gets its treasure effects refreshed.
        StartCoroutine(DirectionUpgradeResort(sync, pId, block.Id(), preBankruptBlock, isDowngrade));
        return sync;
    }

    public Synchronizer OnClear(object obj)
    {
		ingame_main.Block block = (ingame_main.Block)obj;

        Synchronizer sync = new Synchronizer();
        StartCoroutine(DirectionClear(sync, block.Id()));
        return sync;
    }

    public Synchronizer OnClearOwner(object obj)
	{
		ingame_main.Block block = (ingame_main.Block)obj;

		Synchronizer sync = new Synchronizer();
		StartCoroutine(DirectionClearOwner(sync, block.Id()));
		return sync;
	}

	public Synchronizer OnPrison(object obj)
    {
		// This entry point takes a player, not a block, and the direction is keyed by the player's
		// account id.
		ingame_main.Player player = (ingame_main.Player)obj;

		Synchronizer sync = new Synchronizer();
        StartCoroutine(DirectionPrison(sync, player.AccountId()));
        return sync;
    }

	public void RecvPassStart(long pId, int bId)
	{
		// The work is registered with the controller as a deferred block action for bId and pId
		// instead of running now; the delegate ignores the packet it is later called with.
		Action<PACKET_GAME_BASE> blockAction = delegate (PACKET_GAME_BASE packet)
		{
			//통행증블록 : 출발지점 시작
			_control.GetBlockAlert(bId).OnShowAlert("INGAME_STATUS_ALERT_PASS_START", 2.0f, 1);
			// The dictionary indexer throws KeyNotFoundException if pId is not a current player.
			ingame_main.Player player = _control.GetPlayers()[pId];

			BUFF_INFO buffInfo = player.GetBuffInfo();
			// With the upgrade-limit buff the delegate returns right after the alert, so none of
			// the player's deal blocks level up.
			if (buffInfo.buffType == BUFF_TYPE.BFT_LIMIT_UPGRADE_BLOCK)
			{
				// 딜블록 업그레이드 제한버프.. 출발지점으로 시작일때 별도 처리안함.
				return;
			}
			else if(buffInfo.buffType == BUFF_TYPE.BFT_WANTED_UNTIL_PASS_START)
			{
				// 수배범. 출발지점으로 시작시 수배범 정지 처리
				_control.RemoveBuffFromChar(player);

				// After the wanted buff is removed, the HUD refresh and the effect coroutines are
				// started without waiting, so the loop below runs while they play.
				GamePlayer playInfo = _control.GetPlayInfo(pId);
				StartCoroutine(playInfo.RefreshPlayerBuffUI(-1));
				StartCoroutine(playInfo.BuffEffectControl.StartBuffEffect("eff_skill_BountyWanted_2", 0, true, false, 0.0f, false));
			}

			// Raises each deal block owned by pId by one grade, skipping blocks that carry their
			// own upgrade-limit buff and blocks already at max grade; for example, a grade-2 block
			// with max grade 4 becomes grade 3, while a grade-4 block is left alone.
			Dictionary<int, ingame_main.Block> blocks = _control.GetBlocks();
			foreach (ingame_main.Block b in blocks.Values)
			{
				if (b.BlockType() != ingame_main.Block.Type.BT_DEAL)
					continue;

				if (null != b.GetBuffControl().GetBuffByType(BUFF_TYPE.BFT_LIMIT_UPGRADE_BLOCK))	// 딜블록 레벨업 제한 버프.
					continue;
				if (b.Owner != pId)
					continue;

				//딜블록 레벨 수정
				if (b.Grade() >= b.MaxGrade())
					continue;

				int iGrade = b.Grade() + 1;
				b.SetGrade(iGrade, true);
			}
		};
		this._control.AddBlockAction(bId, pId, blockAction, null);
	}

	// 이 메소드는 강제통행시에 블럭의 갯수가 변함없는데 블럭의 소유주가 변하여 건물 레벨업 효과를 정상적으로 보여주지 않아 추가된 것입니다.
	public Synchronizer RecvGetResort(long pId, int bId, int grade, bool fixGetResort = false)
    {
       // On the dummy server with a tutorial director, sounds play only once loading has finished,
       // and the grade voice line is dropped during the SET_TUTORIAL_BLOCK phase; in every other
       // case both sounds play.
       if (_control.UseDummyServer && _control.DummyServer._directionTutorial != null )
		{
			if(!_control.DummyServer._directionTutorial._waitingLoad)
			{
				if(_control.DummyServer._tutorialManager.CurTutorialGuide.type != PLAYTUTORIAL_PHASE_TYPE.SET_TUTORIAL_BLOCK)
				{
					if(_control.MapLogicInfo.mapAbilityID == (int)Define.MAP_ABILITY_TYPE.MAT_TREASURE_ISLAND)
					{
						SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Voice_Ingame_Vacation_Get1", isBGM = false });
					}
					else
					{
						// The voice clip is picked by grade, so grade 3 plays
						// Voice_Ingame_Vacation_Get3, while treasure island always uses the first
						// clip.
						SoundManager.instance.Play(new SoundInfo { soundName = string.Format("Sound/Voice_Ingame_Vacation_Get{0}", grade), isBGM = false });
					}
                }

                SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Vacation_Spot_Taken", isBGM = false });
			}
		}
        else
        {
			if(_control.MapLogicInfo.mapAbilityID == (int)Define.MAP_ABILITY_TYPE.MAT_TREASURE_ISLAND)
			{
				SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Voice_Ingame_Vacation_Get1", isBGM = false });
			}
			else
			{
				SoundManager.instance.Play(new SoundInfo { soundName = string.Format("Sound/Voice_Ingame_Vacation_Get{0}", grade), isBGM = false });
            }

			SoundManager.instance.Play(new SoundInfo { soundName = "Sound/Vacation_Spot_Taken", isBGM = false });
        }

        ingame_main.Block getResortBlock = _control.GetBlock(bId);
        Synchronizer getResortSync = null;

        // The target block bId is always processed, and any other block is considered only when it
        // is a non-empty resort. The target takes pId as owner plus the new grade; other resorts
        // whose owner IsSameTeam matches with pId keep their owner but take the same grade, so a
        // team's resorts end up showing one shared grade.
        foreach (ingame_main.Block b in _control.GetBlocks().Values)
        {
            if (b.BlockType() != ingame_main.Block.Type.BT_RESORT || b.IsEmpty())
            {
                if (bId != b.Id()) continue;
            }

            if (bId == b.Id())
            {
                // Only the target block's Synchronizer is kept and returned, and fixGetResort goes
                // only to it; the result stays null if no block has id bId.
                getResortSync = b.SetOwnerAndGrade(pId, grade, false, fixGetResort);
            }
            else if (_control.IsSameTeam(b.Owner, pId))
            {
                b.SetOwnerAndGrade(b.Owner, grade);
            }
        }

        return getResortSync;
    }

    /// <summary>
    /// Resort grade equals the number of resorts held by pId's side. The first pass counts resorts
    /// owned by pId plus non-empty resorts of teammates, and when pId is bankrupt only pId's own
    /// resorts count. For example, if pId owns 2 resorts and a teammate owns 1, R_Count is 3.
    /// </summary>
    public void CalcResortGrade(long pId, bool isDowngrade = false)
    {
        bool bankrupt = _control.GetPlayers()[pId].Bankruptcy;
        int R_Count = 0;
        foreach (ingame_main.Block b in _control.GetBlocks().Values)
        {
            if (b.BlockType() != ingame_main.Block.Type.BT_RESORT) continue;
            if (b.Owner != pId)
            {
                if (bankrupt || b.IsEmpty()) continue;
                if (!_control.IsSameTeam(b.Owner, pId)) continue;
            }
            ++R_Count;
        }

        // The second pass uses the same filter, so exactly the counted resorts receive R_Count as
        // their grade; in the example all three become grade 3. The count must be complete before
        // any grade is written.
        foreach (ingame_main.Block b in _control.GetBlocks().Values)
        {
			if (b.BlockType() != ingame_main.Block.Type.BT_RESORT) continue;
			if (b.Owner != pId)
			{
				if (bankrupt || b.IsEmpty()) continue;
				if (!_control.IsSameTeam(b.Owner, pId)) continue;
			}
			b.SetOwnerAndGrade(b.Owner, R_Count, isDowngrade);
        }
    }

    IEnumerator DirectionGetBuilding(Synchronizer sync, long pId, int bId, bool isDowngrade)
    {
        // Colour index 1 is used when pId has no in-game character.
        int colorIndex = 1;
        ingame_character ic = _control.GetIngameCharacter(pId);
        if (ic != null) { colorIndex = ic.ColorIndex; }

        // The build animation is started without waiting, so it plays alongside the building
        // animations below.
        if (!isDowngrade)
        {
			StartCoroutine(_control.PlayCharAnimation(pId, "build", true));
		}
            

        GameObject goRegion = _control.GetRegion(bId);
        GameObject goGround = Find(goRegion, "block_ani/ground");
        Transform goCharMount = FindChildRecursive(goRegion.transform, "char_mount");
        Transform goBuilding_Mount = FindChildRecursive(goRegion.transform, "building_mount");
		// An existing building is found by name under the mount; the result is null when the block
		// has no building yet.
		Transform goBuilding_Transform = util.FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING");

		string _building_name;
		
		// The building name comes from the owning player's character data when pId is a player,
		// otherwise from the existing instance's name with "(Clone)" stripped, otherwise the
		// generic name. This lowercase name prefixes every clip, such as "<name>_level2_generate",
		// and its uppercase form names the prefab.
		if (_control.GetPlayers().ContainsKey(pId))
		{
			int charID = _control.GetPlayers()[pId].EquipInfo.character.iteminfo_char_ID;
			_building_name = DataManager.instance._itemCharacterMap[charID].buildingName;
		}
		else if (goBuilding_Transform != null)
		{
			_building_name = goBuilding_Transform.name.Replace("(Clone)", string.Empty).ToLower();
		}
		else
		{
			_building_name = "ingame_object_building";
		}
		
		

		GameObject _buildingPrefab = ResourceManager.Load<GameObject>("UI/Prefab/InGame/" + _building_name.ToUpper());

		GameObject goBuilding = null;
        // An existing building is reused. Otherwise a new one is created at the mount and gets a
        // character decoration under its "building4" child, named by the two-digit character id
        // (id 7 gives "_CHAR_07"), or "_CHAR_01" when pId is not a player.
        if (goBuilding_Transform)
        {
            goBuilding = goBuilding_Transform.gameObject;
        }
        else
        {
			if(_control.GetPlayers().ContainsKey(pId))
			{
				goBuilding = (GameObject)Instantiate(_buildingPrefab, goBuilding_Mount.position, Quaternion.identity);
				NGUITools.AddChild(util.FindChildRecursive(goBuilding.transform, "building4").gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_OBJECT_BUILDING4_CHAR_" + string.Format("{0:D2}", _control.GetPlayers()[pId].EquipInfo.character.iteminfo_char_ID)));
			}
			else
            {
				goBuilding = (GameObject)Instantiate(_buildingPrefab, goBuilding_Mount.position, Quaternion.identity);
				NGUITools.AddChild(util.FindChildRecursive(goBuilding.transform, "building4").gameObject, ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_OBJECT_BUILDING4_CHAR_01"));
			}

			// A new instance is parented to the mount, recoloured together with the region, and
			// darkened if the block is dark; a reused building keeps its look.
			goBuilding.transform.parent = goBuilding_Mount.transform;
            _control.ApplyTeamColor(goRegion, colorIndex);
            _control.ApplyTeamColor(goBuilding, colorIndex);

            if (_control.GetBlock(bId).IsDark)
            {
                _control.ChangeObjectDark(goBuilding);
            }
        }

        ingame_main.Block block = _control.GetBlock(bId);

        // At grade 1 the building and the ground generate together. The grade is read again
        // afterwards, and if it changed during that wait, the new grade's generate clip also
        // plays. Higher grades only play their own generate clip, with no ground animation.
        if (block.Grade() == 1)
        {
            yield return StartCoroutine(util.WaitTwoAnimation(goBuilding.GetComponent<Animation>(), _building_name + "_level1_generate", goGround.GetComponent<Animation>(), "ingame_block_deal_ground_generate"));
            if (block.Grade() != 1)
            {
                yield return StartCoroutine(util.WaitAnimation(goBuilding.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_generate"));
            }
        }
        else
        {
            yield return StartCoroutine(util.WaitAnimation(goBuilding.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_generate"));
        }

        if (block.Grade() == block.MaxGrade())
        {
            _control.GetBlockAlert(bId).OnShowAlert("INGAME_STATUS_ALERT_CITY_MAXLEVEL", 2.0f, 0);
        }

        // The character is attached to the block's mount only while the stand and bounce
        // animations play, and it is detached before the Synchronizer finishes.
        _control.AttachCharacterTo(pId, goCharMount);
        yield return StartCoroutine(util.WaitThreeAnimation(goBuilding.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_stand", goRegion.GetComponent<Animation>(), "ingame_block_deal_bounce_building_level1", goGround.GetComponent<Animation>(), "ingame_block_deal_ground_stand", true));
        _control.DetachCharacterFrom(pId, goCharMount);
        sync.SetFinish();
    }

    IEnumerator DirectionUpgradeBuilding(Synchronizer sync, long pId, int bId)
    {
        GameObject goBlock = _control.GetRegion(bId);
        GameObject goGround = Find(goBlock, "block_ani/ground");
		Transform goBuilding_Mount = FindChildRecursive(goBlock.transform, "building_mount");

		// The building name comes from pId's character, so this direction needs pId to be a
		// current player.
		int charID = _control.GetPlayers()[pId].EquipInfo.character.iteminfo_char_ID;
		string _building_name = DataManager.instance._itemCharacterMap[charID].buildingName;

		ingame_main.Block block = _control.GetBlock(bId);
        // Waits one frame at a time until the previous grade's generate clip stops, so the new
        // clip does not cut it off. For example, an upgrade to grade 3 waits on
        // "<name>_level2_generate". The building is looked up again on every frame.
        if (1 < block.Grade())
        {
            while (util.FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING").gameObject.GetComponent<Animation>().IsPlaying(_building_name + "_level" + (block.Grade() - 1) + "_generate"))
            {
                yield return null;
            }
        }

        // The generate clip for the current grade plays only after the previous one has ended, and
        // the max-level alert follows it.
        yield return StartCoroutine(util.WaitAnimation(util.FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING").gameObject.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_generate"));
        if (block.Grade() == block.MaxGrade())
        {
            _control.GetBlockAlert(bId).OnShowAlert("INGAME_STATUS_ALERT_CITY_MAXLEVEL", 2.0f, 0);
        }
        yield return StartCoroutine(util.WaitThreeAnimation(util.FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING").gameObject.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_stand", goBlock.GetComponent<Animation>(), "ingame_block_deal_bounce_building_level1", goGround.GetComponent<Animation>(), "ingame_block_deal_ground_stand"));
        sync.SetFinish();
    }


    IEnumerator DirectionGetResort(Synchronizer sync, long pId, int bId)
    {
        int colorIndex = 1;
        ingame_character ic = _control.GetIngameCharacter(pId);
        if (ic != null) { colorIndex = ic.ColorIndex; }

        // Unlike buildings, getting a resort always plays the build animation, and it always
        // creates a new resort instance at the mount.
        StartCoroutine(_control.PlayCharAnimation(pId, "build", true));

        GameObject goRegion = _control.GetRegion(bId);
        GameObject goGround = Find(goRegion, "block_ani/ground");
        Transform goCharMount = FindChildRecursive(goRegion.transform, "char_mount");
        Transform goResortMount = FindChildRecursive(goRegion.transform, "building_mount");

        GameObject goResort = (GameObject)Instantiate(_resortPrefab, goResortMount.position, Quaternion.identity);
        goResort.transform.parent = goResortMount.transform;
        _control.ApplyTeamColor(goRegion, colorIndex);
        _control.ApplyTeamColor(goResort, colorIndex);

        if (_control.GetBlock(bId).IsDark)
        {
            _control.ChangeObjectDark(goResort);
        }

        ingame_main.Block block = _control.GetBlock(bId);
        // The grade is captured before the generate animation so that later steps can detect a
        // grade change while it plays.
        int grade = block.Grade();

        yield return StartCoroutine(util.WaitTwoAnimation(goResort.GetComponent<Animation>(), "ingame_object_building_vacation_generate", goGround.GetComponent<Animation>(), "ingame_block_resort_ground_generate"));

        // 강제통행으로 리조트 인수시 레벨업 애니없이 바로 FINISH가 보이도록
        if (grade == block.MaxGrade()) {
            yield return StartCoroutine(_control.PlayCharAnimation(pId, "good", true));
        }

		// The upgrade trail is suppressed only during the dummy-server tutorial's
		// SET_TUTORIAL_BLOCK phase.
		bool ignoreTrail = false;

		if(_control.UseDummyServer && _control.DummyServer._tutorialManager != null)
		{
			if(_control.DummyServer._tutorialManager.CurTutorialGuide.type == PLAYTUTORIAL_PHASE_TYPE.SET_TUTORIAL_BLOCK)
				ignoreTrail = true;
		}

		// The trail effect runs only if the block is still owned and its grade still equals the
		// captured value; if the grade changed in the meantime, the trail is skipped.
		if (!block.IsEmpty() && block.Grade() == grade) {
			yield return StartCoroutine(_control.StartResortUpgradeTrailEffect(pId, ignoreTrail));
		}

		// Treasure effects use the grade captured at the start, not the block's current grade.
		SetSpecialResortGrade(goResort, grade);

		sync.SetFinish();
	}

    IEnumerator DirectionUpgradeResort(Synchronizer sync, long pId, int bId, bool preBankruptBlock, bool isDowngrade)
    {
        GameObject goRegion = _control.GetRegion(bId);
        GameObject goGround = Find(goRegion, "block_ani/ground");
        Transform goResortMount = FindChildRecursive(goRegion.transform, "building_mount");

        GameObject goResort = null;

        // An existing resort is reused; if none is found, a new one is made from _resortPrefab
        // with the character's team colour and the dark state.
        Transform goResort_Transform = FindChildRecursive(goResortMount, "INGAME_OBJECT_BUILDING");
        if (goResort_Transform == null)
        {
            ingame_character ic = _control.GetIngameCharacter(pId);

            goResort = (GameObject)Instantiate(_resortPrefab, goResortMount.position, Quaternion.identity);
            goResort.transform.parent = goResortMount.transform;
            _control.ApplyTeamColor(goRegion, ic.ColorIndex);
            _control.ApplyTeamColor(goResort, ic.ColorIndex);

            if (_control.GetBlock(bId).IsDark)
            {
                _control.ChangeObjectDark(goResort);
            }
        }
        else
        {
            goResort = goResort_Transform.gameObject;
        }

        ingame_main.Block block = _control.GetBlock(bId);
        // For an owned block, preBankruptBlock replays the ground generate clip without waiting,
        // and isDowngrade waits for the grade's level clip, for example
        // "ingame_object_building_vacation_level2".
        if (!block.IsEmpty())
        {
            if (preBankruptBlock)
            {
                goGround.GetComponent<Animation>().Play("ingame_block_resort_ground_generate");
            }

            if(isDowngrade)
            {
				yield return StartCoroutine(util.WaitAnimation(goResort.GetComponent<Animation>(), "ingame_object_building_vacation_level" + block.Grade()));
			}
        }

		SetSpecialResortGrade(goResort, block.Grade());

		sync.SetFinish();
    }

    /// <summary>
    /// Unlike the On* entry points this returns no Synchronizer; the caller must start it as a
    /// coroutine. The block is flagged as a ghost before any animation plays.
    /// </summary>
    public IEnumerator DirectionBankruptBlock(int bId)
    {
        ingame_main.Block block = _control.GetBlock(bId);
        block.IsGhost = true;

        GameObject goRegion = _control.GetRegion(bId);
		Transform goBuilding_Transform = FindChildRecursive(goRegion.transform, "building_mount");
		GameObject goBuilding = FindChildRecursive(goBuilding_Transform, "INGAME_OBJECT_BUILDING").gameObject;
        string _building_name;

        // The name comes from the owner's character when the owner is a player, otherwise from the
        // instance name with "(Clone)" stripped.
        if(_control.GetPlayers().ContainsKey(block.Owner)) {
			int charID = _control.GetPlayers()[block.Owner].EquipInfo.character.iteminfo_char_ID;
			_building_name = DataManager.instance._itemCharacterMap[charID].buildingName;
		}
        else {
			_building_name = goBuilding.name.Replace("(Clone)", string.Empty).ToLower();
		}

        
        // A deal building queues its ghost loop after the current clip, and three parts of the
        // ghost effect are hidden when the owner is -1 and shown otherwise. A resort first waits
        // for its destroy and ground-disappear clips, then starts the vacation ghost loop.
        if (block.BlockType() == ingame_main.Block.Type.BT_DEAL)
        {
            goBuilding.GetComponent<Animation>().PlayQueued(_building_name + "_ghost_start_looping");

            if(block.Owner == -1)
            {
                Find(goBuilding, "eff_ghost_start_looping/ghost/tw1").SetActive(false);
                Find(goBuilding, "eff_ghost_start_looping/222").SetActive(false);
                Find(goBuilding, "eff_ghost_start_looping/holloween").SetActive(false);
            }            
            else
            {
                Find(goBuilding, "eff_ghost_start_looping/ghost/tw1").SetActive(true);
                Find(goBuilding, "eff_ghost_start_looping/222").SetActive(true);
                Find(goBuilding, "eff_ghost_start_looping/holloween").SetActive(true);
            }
        }
        else
        {
            GameObject goGround = Find(goRegion, "block_ani/ground");
            yield return StartCoroutine(util.WaitTwoAnimation(goBuilding.GetComponent<Animation>(), "ingame_object_building_vacation_destroy", goGround.GetComponent<Animation>(), "ingame_block_resort_ground_disappear"));
            goBuilding.GetComponent<Animation>().Play("ingame_object_building_vacation_ghost_start_looping");
        }
        // In both cases the ghost effect root is enabled, the team colour is removed and the
        // building is drawn at half alpha.
        Find(goBuilding, "eff_ghost_start_looping").SetActive(true);
        _control.ClearTeamColor(goBuilding, block.IsDark);
        _control.ApplyObjectAlpha(goBuilding, 0.5f);

		// Block buffs are cleared as for an owner change.
		block.GetBuffControl().ClearBuffByOwnerChange();

		BlockMultipleToll blockMultipleToll = _control.GetBlockMultiplyTollAllert(bId);
		if(blockMultipleToll)
		{
			// The toll multiplier alert is hidden for resorts and for alerts that are not
			// enable-active; otherwise it is refreshed and kept.
			if(blockMultipleToll.IsEnableActive() == false || block.BlockType() == ingame_main.Block.Type.BT_RESORT)
			{
				StartCoroutine(blockMultipleToll.Show(false, false));
			}
			else
			{
				StartCoroutine(blockMultipleToll.OnChangeMultiplyBlockToll());	// 멀티플토올 채굴 블록.. 이건 유지해야한다.
			}
		}
	}

	IEnumerator DirectionClear(Synchronizer sync, int blockId)
    {
        GameObject goBlock = _control.GetRegion(blockId);
        ingame_main.Block block = _control.GetBlock(blockId);

        GameObject goGround = Find(goBlock, "block_ani/ground");
		Transform goBuilding_Mount = FindChildRecursive(goBlock.transform, "building_mount");
		Transform goBuilding_Transform = FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING");

		// Unparenting first removes the building from the mount at once, because Destroy only
		// takes effect at the end of the frame; later searches under the mount in the same frame
		// no longer find it.
		if (goBuilding_Transform)
        {
            goBuilding_Transform.parent = null;
			Destroy(goBuilding_Transform.gameObject);
		}

        _control.ClearTeamColor(goBlock, false);

        sync.SetFinish();
        // Clearing has no animation and finishes in a single step, but stays an iterator so it
        // fits the same StartCoroutine pattern.
        yield break;
    }

    IEnumerator DirectionClearOwner(Synchronizer sync, int blockId)
    {
        GameObject goBlock = _control.GetRegion(blockId);
        ingame_main.Block block = _control.GetBlock(blockId);
		// The owner's character gives the building name, so this must run while block.Owner is
		// still a current player.
		int charID = _control.GetPlayers()[block.Owner].EquipInfo.character.iteminfo_char_ID;
		string _building_name = DataManager.instance._itemCharacterMap[charID].buildingName;

		GameObject goGround = Find(goBlock, "block_ani/ground");
		Transform goBuilding_Mount = FindChildRecursive(goBlock.transform, "building_mount");

		Transform goBuilding_Transform = null;

		// A deal building plays its grade's destroy clip, such as "<name>_level3_destroy"; any
		// other block type plays the vacation destroy clip. Both wait for the ground-disappear
		// clip before the building is removed.
		if (block.BlockType() == ingame_main.Block.Type.BT_DEAL)
        {
			goBuilding_Transform = FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING");

			if (goBuilding_Transform)
            {
                yield return StartCoroutine(util.WaitTwoAnimation(goBuilding_Transform.gameObject.GetComponent<Animation>(), _building_name + "_level" + block.Grade() + "_destroy", goGround.GetComponent<Animation>(), "ingame_block_deal_ground_disappear"));
            }
        }
		else
        {
			goBuilding_Transform = FindChildRecursive(goBuilding_Mount, "INGAME_OBJECT_BUILDING");

			if (goBuilding_Transform)
            {
                yield return StartCoroutine(util.WaitTwoAnimation(goBuilding_Transform.gameObject.GetComponent<Animation>(), "ingame_object_building_vacation_destroy", goGround.GetComponent<Animation>(), "ingame_block_resort_ground_disappear"));
            }
        }

        if (goBuilding_Transform)
		{
			goBuilding_Transform.parent = null;
			Destroy(goBuilding_Transform.gameObject);
		}

		_control.ClearTeamColor(goBlock, false);

        sync.SetFinish();
	}

	IEnumerator DirectionPrison(Synchronizer sync, long pId)
    {
		if (!_control.GetPlayers().ContainsKey(pId))
			yield break;

		ingame_main.Player pl = _control.GetPlayers()[pId];
		ingame_main.Block block = this._control.GetBlock(pl.CurrentBlockId());

		// Outside reconnects and the tutorial, once the game has started, a player who is not on a
		// prison block is logged as critical and the direction ends with the Synchronizer
		// finished.
		if (GameGlobal._bReconnectServer == false && GameGlobal.Instance().isIngameTutorial == false) {
			if (this._control.IsGameStart == true && block.BlockType() != ingame_main.Block.Type.BT_PRISON && block.BlockType() != ingame_main.Block.Type.BT_PRISON_TAX) {
				MLog.LogCritical ("[DirectionPrison] BlockType is not prision : " + block.BlockType());
				sync.SetFinish();
				yield break;
			}
		}
        // The prison region comes from the BT_PRISON block, with a fallback to the BT_PRISON_TAX
        // block when that lookup returns no region.
        GameObject goBlock = this._control.GetRegion(this._control.GetBlockByType(ingame_main.Block.Type.BT_PRISON).Id());
        
		if (goBlock == null)
			goBlock = this._control.GetRegion (this._control.GetBlockByType (ingame_main.Block.Type.BT_PRISON_TAX).Id());

		Transform front = FindChildRecursive (goBlock.transform, "INGAME_OBJECT_PRISON_FRONT");
		Transform back = FindChildRecursive (goBlock.transform, "INGAME_OBJECT_PRISON_BACK");
		GameObject goHUD = this._control.GetPlayInfo (pl.AccountId()).HUD;
		GameObject goFish = Find (goBlock, "fish");

		// Counts non-bankrupt players with prison turns left, including pl if pl is still jailed.
		int playersInPrison = 0;
		foreach (ingame_main.Player p in _control.GetPlayers().Values)
		{
			if(p.Bankruptcy)
				continue;
			if(p.PrisonRemainedCount() > 0)
				playersInPrison++;
		}

		// Release: if others are still jailed, the cell plays unlock and then lock-up so it ends
		// closed. If nobody is left, only unlock plays, and the fish swaps from shark to fish.
		if (pl.PrisonRemainedCount() == 0) 
		{
			if(playersInPrison > 0)
			{
				yield return StartCoroutine (util.WaitThreeAnimation (goBlock.GetComponent<Animation> (), "ingame_block_prison_bounce_unlock", 
					front.GetComponent<Animation> (), "ingame_object_prison_unlock", back.GetComponent<Animation> (), "ingame_object_prison_unlock", false));

				StartCoroutine (util.WaitThreeAnimation (goBlock.GetComponent<Animation> (), "ingame_block_prison_bounce_lock_up", 
					front.GetComponent<Animation> (), "ingame_object_prison_lock_up", back.GetComponent<Animation> (), "ingame_object_prison_lock_up", false));
			}
			else
			{
				if (goBlock != null && front != null && back != null)
					StartCoroutine (util.WaitThreeAnimation (goBlock.GetComponent<Animation> (), "ingame_block_prison_bounce_unlock", 
						front.GetComponent<Animation> (), "ingame_object_prison_unlock", back.GetComponent<Animation> (), "ingame_object_prison_unlock", false));

				if (goFish != null) 
				{
					goFish.GetComponent<Animation> ().Play ("ingame_object_prison_fish_shark_out");
					goFish.GetComponent<Animation> ().PlayQueued ("ingame_object_prison_fish_1_in");
					goFish.GetComponent<Animation> ().PlayQueued ("ingame_object_prison_fish_1_idle");
				}
			}

			StartCoroutine(util.WaitAnimation(goHUD.GetComponent<Animation>(), "ingame_hud_jailbreak_remaining_turn_out"));

			// The jailbreak alert shows only when the stay count equals the map's maximum, and the
			// count is then reset to 0.
			if (pl.PrisonStayCount == this._control.MapLogicInfo.maxPrisonStay) 
			{
				this._control.GetCharAlert (pl.AccountId()).OnShowAlert ("INGAME_STATUS_ALERT_JAILBREAK_3TURN", 2.0f);
				pl.PrisonStayCount = 0;
			}

            // The dice toll UI comes back only while the turn is waiting or before the dice roll.
            if (_control.CurTurnPhase == ingame_main.TURN_PHASE.WAIT_TURN
            || _control.CurTurnPhase == ingame_main.TURN_PHASE.BEFORE_DICE_PHASE)
            {
                _control.ShowBlockTollUIByDice(true);
            }
		} 
		else
		{
			GameObject goJail = FindChildRecursive(goHUD.transform, "JAILBREAK_REMAINING_TURN").gameObject;
			GameObject goRemainingTurn = FindChildRecursive(goJail.transform, "remaining_turn").gameObject;

			if(goRemainingTurn != null)
			{
				// Still jailed: the HUD label shows the remaining turns through the localized
				// r_jailbreak format string.
				goRemainingTurn.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("r_jailbreak"), pl.PrisonRemainedCount());
			}
			else
				MLog.LogError("goRemainingTurn null");

			// The lock animation plays only when the counter HUD is hidden or the remaining turns
			// equal the maximum. The fish swap happens only when exactly one player is jailed, and
			// its exit clip is chosen by which fish idle is playing.
			if (goJail.activeSelf == false || pl.PrisonRemainedCount() == this._control.MapLogicInfo.maxPrisonStay) 
			{
				if(playersInPrison == 1 && goFish != null)
				{
					if(goFish.GetComponent<Animation>().IsPlaying("ingame_object_prison_fish_1_idle"))
						goFish.GetComponent<Animation>().Play("ingame_object_prison_fish_1_out");
					else
						goFish.GetComponent<Animation>().Play("ingame_object_prison_fish_2_out");

					goFish.GetComponent<Animation>().PlayQueued("ingame_object_prison_fish_shark_in");
					goFish.GetComponent<Animation>().PlayQueued("ingame_object_prison_fish_shark_idle");
				}

				yield return StartCoroutine(util.WaitThreeAnimation(goBlock.GetComponent<Animation>(), "ingame_block_prison_bounce_lock", 
					front.GetComponent<Animation>(), "ingame_object_prison_lock", back.GetComponent<Animation>(), "ingame_object_prison_lock", false));

				StartCoroutine(util.WaitTwoAnimation(front.GetComponent<Animation>(), "ingame_object_prison_stand", back.GetComponent<Animation>(), "ingame_object_prison_stand"));
				yield return StartCoroutine(util.WaitAnimation(goHUD.GetComponent<Animation>(), "ingame_hud_jailbreak_remaining_turn_in"));

				// The jail-in alert appears on pl's character only when the current turn player is
				// a known player who is not in prison.
				if(this._control.GetPlayers().ContainsKey(this._control._turnControl.CurrentTurnUserId()) )
				{
					ingame_main.Player curTurnPl = this._control.GetPlayers()[this._control._turnControl.CurrentTurnUserId()];
                    
                    if(curTurnPl.PrisonRemainedCount() == 0)
                        this._control.GetCharAlert(pl.AccountId()).OnShowAlert("INGAME_STATUS_ALERT_JAILBREAK_IN", 2.0f);
				}
			}
		}

        sync.SetFinish();
    }

	void SetSpecialResortGrade(GameObject resort, int grade)
	{
		// Only the treasure-island map has treasure effects. Each ability entry i toggles child
		// "eff_treasure_<i+1>" against a threshold: conditionValue2 in team play, conditionValue1
		// otherwise. Every effect but the last shows only on an exact grade match, and the last
		// shows at any grade at or above its threshold. With thresholds 1, 2, 3: grade 2 shows
		// only eff_treasure_2, and grade 4 shows only eff_treasure_3.
		if (this._control.MapLogicInfo.mapAbilityID == (int)Define.MAP_ABILITY_TYPE.MAT_TREASURE_ISLAND)
		{
			// 보물섬일때.
			List<MAP_ABILITY_INFO> mapAbilityList = DataManager.instance.GetMapAbilityInfoList(this._control.MapLogicInfo.mapAbilityID);

			for (int i = 0; i < mapAbilityList.Count; i++)
			{
				GameObject goTreaSure = util.Find(resort, "eff_treasure_" + (i + 1), false);
				int condition_grade = 0;
				if (DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
				{
					condition_grade = mapAbilityList[i].conditionValue2;
				}
				else
				{
					condition_grade = mapAbilityList[i].conditionValue1;
				}

				if (i == mapAbilityList.Count - 1)
				{
					goTreaSure.SetActive(condition_grade <= grade);
				}
				else
				{
					goTreaSure.SetActive(condition_grade == grade);
				}
			}
		}
	}
}
