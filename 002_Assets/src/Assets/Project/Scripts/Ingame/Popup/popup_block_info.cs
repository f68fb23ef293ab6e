/*
 * Shows a details popup for one board block, built on popup_base. Init runs first: it caches the
 * child boards, fills the map-ability buff rows and the gold cow reward labels, and loads a
 * language-specific sprite atlas. Show then hides every board and, based on the block's type,
 * calls one Fill method. Most Fill methods mark one row of "1x".."Nx" rows as the current step
 * using its none/normal/select children. The open and close coroutines play a sound, wait for an
 * animation clip and switch the base in-game UI off or on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Define;

public class popup_block_info : popup_base
{
	/// <summary>
	/// Block being displayed. Show assigns it before any Fill method runs, and every Fill method
	/// except the gold cow and mini battle ones reads it.
	/// </summary>
	private ingame_main.Block _block = null;

	/// <summary>
	/// Background board. Init activates it. Show only changes it on maps whose mapAbilityID is 1,
	/// where it is hidden for resort blocks.
	/// </summary>
	private GameObject _normalBackBoard = null;

	private GameObject _cityBlockBoard = null;

	/// <summary>
	/// Points to one of two boards, chosen in Init by mapAbilityID: "treasure_island_block" when it
	/// is 1, otherwise "resort_block". The other board is deactivated there.
	/// </summary>
	private GameObject _resortBlockBoard = null;

	private GameObject _specialBlockBoard = null;

	private GameObject _goldCowBlockBoard = null;

	private GameObject _miniBattleBlockBoard = null;

	/// <summary>
	/// Atlas the special board's explanation sprite holds at Init. FillSpecialBlockInfo puts it
	/// back on every call, because the tax cases may have switched the sprite to _transAtlas.
	/// </summary>
	private UIAtlas _noTransAtlas = null;

	/// <summary>
	/// Localized atlas. It stays null when the resource path is absent or the load does not yield a
	/// UIAtlas.
	/// </summary>
	private UIAtlas _transAtlas = null;

	public popup_block_info()
	{
		_PopupType = INGAME_POPUP.POPUP_BLOCK_INFO;
		_IsBackBtnClosed = true;
	}

	public override void Init(ingame_main main, CallBackFunc func = null)
	{
		base.Init(main, func);

		_normalBackBoard = util.Find(gameObject, "main/back");
		_normalBackBoard.SetActive(true);

		_cityBlockBoard = util.Find(gameObject, "main/normal_block");
		_specialBlockBoard = util.Find(gameObject, "main/special_block");
		_goldCowBlockBoard = util.Find(gameObject, "main/gold_cow_block");
		_miniBattleBlockBoard = util.Find(gameObject, "main/minibattle_block");

		// On the ability map, the treasure island board takes the resort role and is filled here
		// once. On other maps the plain resort board is used and the treasure island board is
		// hidden.
		if (main.MapLogicInfo.mapAbilityID == 1)
		{
			_resortBlockBoard = util.Find(gameObject, "main/treasure_island_block");
			util.Find(gameObject, "main/resort_block").SetActive(false);

			List<MAP_ABILITY_INFO> mapAbilityInfo = DataManager.instance.GetMapAbilityInfoList(_main.MapLogicInfo.mapAbilityID);

			// Each ability entry i fills the row named "x{i}", so the rows start at x0 and the
			// prefab needs at least as many rows as there are entries.
			for(int i = 0; i < mapAbilityInfo.Count; ++i)
			{
				GameObject effectInfo = util.Find(_resortBlockBoard, string.Format("block_info/effect_info/x{0}", i));

				int needToolCount = 0;
				// Team play types read the tool requirement from conditionValue2 and other play
				// types read it from conditionValue1.
				if(DataManager.instance.IsPlayTypeTeam( (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType))
				{
					needToolCount = mapAbilityInfo[i].conditionValue2;
				}
				else
				{
					needToolCount = mapAbilityInfo[i].conditionValue1;
				}

				GameObject buffInfo = util.Find(effectInfo, "on");
				util.Find(buffInfo, "name").GetComponent<UILabel>().text = StringManager.Instance().GetString(mapAbilityInfo[i].nameIndex);
				util.Find(buffInfo, "icon").GetComponent<UITexture>().mainTexture = ResourceManager.Load(string.Format("Sprite/icon_group/icon_money/{0}", mapAbilityInfo[i].iconName)) as Texture;

				// The last entry uses the "map2_special5_desc" format and all earlier entries use
				// "map2_special4_desc". Both take the tool count as {0}.
				if(i == mapAbilityInfo.Count - 1)
				{
					util.Find(buffInfo, "num").GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("map2_special5_desc"), needToolCount);
				}
				else
				{
					util.Find(buffInfo, "num").GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("map2_special4_desc"), needToolCount);
				}

				string descText = string.Empty;

				// The buff type comes from the first script's first argument, converted to int.
				// Each case passes different later arguments to the description format. Steal
				// money passes args[1]. Curse passes args[2] as {0} and args[1] as {1}. Enemy move
				// passes no arguments. Any other type leaves the description empty.
				switch((MAP_ABILTIY_BUFF_TYPE)Convert.ToInt32(mapAbilityInfo[i].scriptList[0].args[0]))
				{
					case MAP_ABILTIY_BUFF_TYPE.MABT_ALL_ENEMY_STEAL_MONEY:
						descText = string.Format(StringManager.Instance().GetString(mapAbilityInfo[i].descIndex), mapAbilityInfo[i].scriptList[0].args[1]);
						break;
					case MAP_ABILTIY_BUFF_TYPE.MABT_ALL_ENEMY_CURSE:
						descText = string.Format(StringManager.Instance().GetString(mapAbilityInfo[i].descIndex), mapAbilityInfo[i].scriptList[0].args[2], mapAbilityInfo[i].scriptList[0].args[1]);
						break;
					case MAP_ABILTIY_BUFF_TYPE.MABT_RANDOM_ENMEY_MOVE_MY_BLOCK:
						descText = StringManager.Instance().GetString(mapAbilityInfo[i].descIndex);
						break;
				}

				util.Find(buffInfo, "desc").GetComponent<UILabel>().text = descText;
			}
		}
		else
		{
			_resortBlockBoard = util.Find(gameObject, "main/resort_block");

			if(_main.MapLogicInfo.mapID == 3)
			{
				// On mapID 3 the resort board's "3x" and "4x" rows are hidden.
				util.Find(_resortBlockBoard, "3x").SetActive(false);
				util.Find(_resortBlockBoard, "4x").SetActive(false);
			}

			util.Find(gameObject, "main/treasure_island_block").SetActive(false);
		}

		// Fills the reward text of all four gold cow rows once, before any block is shown.
		// goldCowReward is read at indices 0..3, so it needs at least four entries.
		for(int i = 1; i <= 4; ++i)
		{
			GameObject board = _goldCowBlockBoard.transform.Find(string.Format("{0}x", i)).gameObject;

			string stateText = string.Empty;

			double reward = _main.MapLogicInfo.goldCowReward[i - 1];

			// The gold cow day buff raises every row's reward by a flat 1.0.
			if(GameGlobal.Instance().RoomInfo.dayBuffIndex == (int)DAY_BUFF_TYPE.DBT_GOLDCOW_PLUS)
			{
				reward += 1.0;
			}

			// Tests the first decimal digit and picks between the two format strings. Example: 2.0
			// gives 20 % 10 == 0, which uses "gold_cow_text". 2.5 gives 25 % 10 == 5, which uses
			// "gold_cow_text2". Digits after the first decimal are truncated, so 2.05 counts as
			// whole.
			if(((int)(reward * 10)) % 10 == 0)
			{
				stateText = string.Format(StringManager.Instance().GetString("gold_cow_text"), reward);
			}
			else
			{
				stateText = string.Format(StringManager.Instance().GetString("gold_cow_text2"), reward);
			}

			util.Find(board, "none/text_money").GetComponent<UILabel>().text = stateText;
			util.Find(board, "select/text_money").GetComponent<UILabel>().text = stateText;

			// The fourth row's "normal" label is skipped. FillGoldCowBlockInfo also skips that
			// row's "normal" child whenever it deactivates it.
			if(i != 4)
			{
				util.Find(board, "normal/text_money").GetComponent<UILabel>().text = stateText;
			}
		}

		// Whatever atlas the explanation sprite has in the prefab becomes the default atlas.
		UISprite uiSprite = util.FindChildRecursive(_specialBlockBoard.transform, "img_explanation", false).gameObject.GetComponent<UISprite>();

		_noTransAtlas = uiSprite.atlas;

		// English and non-resource builds use the "local" folder. Other languages use their own
		// folder name when BuildSetting._useResources is set.
		string path = "UI/Atlas/local/Ingame/Ingame_Localizing_String_Atals";
		if(BuildSetting._useResources && ResourceManager.LangType != ResourceManager.LANGUAGE_TYPE.LT_ENGLISH)
		{
			path = string.Format("UI/Atlas/{0}/Ingame/Ingame_Localizing_String_Atals", ResourceManager.GetLanguage(ResourceManager.LangType));
		}
		
		// Has is checked before Load, so a missing localized atlas leaves _transAtlas null instead
		// of failing the load.
		if(ResourceManager.Has(path))
		{
			var atlas = ResourceManager.Load(path, typeof(UIAtlas)) as UIAtlas;
			if(atlas != null)
			{
				_transAtlas = atlas;
			}
		}
	}

	public void Show(bool bShow , ingame_main.Block block = null)
	{
		// A BT_NONE block returns before anything changes, including the shown flag and the
		// back-button event.
		if(block != null)
		{
			if(block.BlockType() == ingame_main.Block.Type.BT_NONE)
			{
				return;
			}
		}
		// Registers the back-button "Ok" event on every call that gets past the BT_NONE check,
		// including calls that hide the popup.
		BackButtonController.instance.AddComponentEvent(this, "Ok", 0f);
		_main.IsShowBlockInfoPopup = bShow;

		// When bShow is true and block is null, neither branch runs. Only the flag and the
		// back-button event change, and the popup's visibility stays as it was.
		if(bShow && block != null)
		{
			_CurrentFontPopup = _PopupType;
			_block = block;

			gameObject.SetActive(true);

			// All five content boards are hidden first, so only the board the dispatch below
			// activates is visible.
			_cityBlockBoard.SetActive(false);
			_resortBlockBoard.SetActive(false);
			_specialBlockBoard.SetActive(false);
			_goldCowBlockBoard.SetActive(false);
			_miniBattleBlockBoard.SetActive(false);

			if (_main.MapLogicInfo.mapAbilityID == 1)
			{
				_normalBackBoard.SetActive(_block.BlockType() != ingame_main.Block.Type.BT_RESORT);
			}

			// Deal blocks use the city board and resort blocks use the resort board. Both gold cow
			// types share the gold cow board. Mini battle blocks have their own board. Every other
			// type falls through to the special board.
			switch(_block.BlockType())
			{
			case ingame_main.Block.Type.BT_DEAL:
				FillCityBlockInfo();
				break;
			case ingame_main.Block.Type.BT_RESORT:
				FillResortBlockInfo();
				break;
			case ingame_main.Block.Type.BT_EXEC_GOLD_COW:
			case ingame_main.Block.Type.BT_GOLD_COW:
				FillGoldCowBlockInfo();
				break;
			case ingame_main.Block.Type.BT_MINI_BATTLE:
				FillMiniBattleBlockInfo();
				break;
			default:
				FillSpecialBlockInfo();
				break;
			}

			// The open animation plays only when the "common_popup_in" clip exists. Without it,
			// the popup shows at once and the base UI stays active.
			if(gameObject.GetComponent<Animation>().GetClip("common_popup_in"))
			{
				StartCoroutine("PlayOpenAnimation");
			}
		}
		else if(!bShow)
		{
			gameObject.SetActive(false);
		}
	}

	private IEnumerator PlayOpenAnimation()
	{
		// Plays the open sound, waits for the open clip to finish, then hides the base in-game UI
		// and records this popup as the front popup again.
		SoundManager.instance.Play(new SoundInfo {
			soundName = "ExcludeAssetBundle/Sound/FX_Popup_In",
			isBGM = false,
		});

		yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_in"));

		_main.ActiveBaseUI(false);

		_CurrentFontPopup = _PopupType;
	}

	protected override IEnumerator Close(bool need = false)
	{
		// Mirrors PlayOpenAnimation. It plays the close sound, waits for "common_popup_out",
		// brings the base UI back, and only then deactivates the popup.
		SoundManager.instance.Play(new SoundInfo {
			soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out",
			isBGM = false,
		});

        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_out"));

		_main.ActiveBaseUI(true);

		gameObject.SetActive(false);
	}

	private void FillBlockTollInfo(GameObject curBoard)
	{
		// The region object's block_link supplies the name key. Without that component, the name
		// label keeps its previous text.
		GameObject block = _main.GetRegion(_block.Id());
		block_link bl = block.GetComponent<block_link>();

		if(bl != null)
		{
			util.FindChildRecursive(curBoard.transform, "text_name", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString(bl.blockName);
		}

		long toll = _main.GetBlockTollByCurGrade(_block);

		// A current toll of 0 shows "-" instead of a formatted amount.
		if(toll == 0)
		{
			util.FindChildRecursive(curBoard.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = "-";
		}
		else
		{
			util.FindChildRecursive(curBoard.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(toll);
		}

		// The multiplier is truncated to one decimal before formatting. Example: 1.57 becomes
		// (int)15.7 = 15, and 15 * 0.1f gives 1.5.
		util.Find(curBoard, "text_tolls_increase").GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("block_tolls_increase"), (int)(_block.GetMultiplyValue(false) * 10) * 0.1f);

		GameObject text = util.Find(curBoard, "text_tolls_increase_2");

		// The bonus line is shown only for a positive ability value. Deal and resort blocks get
		// different format strings, with the value rounded to one decimal, e.g. 3.46 shows as 3.5.
		double value = _main.GetTollIncreaseAbilityValue(_block);

		if(value > 0)
		{
			if(_block.BlockType() == ingame_main.Block.Type.BT_DEAL)
			{
				text.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_001"), System.Math.Round(value, 1));
			}
			else if(_block.BlockType() == ingame_main.Block.Type.BT_RESORT)
			{
				text.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_002"), System.Math.Round(value, 1));
			}

			text.SetActive(true);
		}
		else
		{
			text.SetActive(false);
		}

		var grade = _block.Grade();

		// Rows 1x..MaxGrade reflect the block's grade. The current grade's row shows "select" plus
		// the highlight box, lower grades show "normal", and higher grades show "none". Example:
		// grade 2 of 4 gives 1x normal, 2x select, and 3x and 4x none.
		for(int i = 1; i <= _block.MaxGrade(); ++i)
		{
			var maxBoard = curBoard.transform.Find(string.Format("{0}x", i)).gameObject;

			GameObject board = null;
			if(grade == i)
			{
				maxBoard.transform.Find("none").gameObject.SetActive(false);

				// The top grade's row has its "normal" child left untouched when it is the current
				// or a higher grade. In FillGoldCowBlockInfo, row 4 gets the same treatment.
				if(i != _block.MaxGrade())
				{
					maxBoard.transform.Find("normal").gameObject.SetActive(false);
				}

				board = maxBoard.transform.Find("select").gameObject;

				maxBoard.transform.Find("select_box_color").gameObject.SetActive(true);
			}
			else if(i < grade)
			{
				maxBoard.transform.Find("none").gameObject.SetActive(false);
				board = maxBoard.transform.Find("normal").gameObject;

				maxBoard.transform.Find("select").gameObject.SetActive(false);
				maxBoard.transform.Find("select_box_color").gameObject.SetActive(false);
			}
			else
			{
				board = maxBoard.transform.Find("none").gameObject;

				if(i != _block.MaxGrade())
				{
					maxBoard.transform.Find("normal").gameObject.SetActive(false);
				}
					
				maxBoard.transform.Find("select").gameObject.SetActive(false);

				maxBoard.transform.Find("select_box_color").gameObject.SetActive(false);
			}

			// Whichever child was chosen is activated here. The "normal" child in the lower-grade
			// branch is activated only by this line.
			board.SetActive(true);

			// Every row shows the toll for its own grade, not the current one.
			util.FindChildRecursive(board.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_main.GetBlockTollByGrade(_block, i));
		}
	}

	private void FillCityBlockInfo()
	{
		_cityBlockBoard.SetActive(true);

		FillBlockTollInfo(_cityBlockBoard);
	}

	private void FillResortBlockInfo()
	{
		// FillSpecialResortBlockInfo does not activate the board itself, so this activation covers
		// both paths.
		_resortBlockBoard.SetActive(true);

		if(_main.MapLogicInfo.mapAbilityID == 1)
		{
			FillSpecialResortBlockInfo();
		}
		else
		{
			FillBlockTollInfo(_resortBlockBoard);
		}
	}

	private void FillSpecialBlockInfo()
	{
		_specialBlockBoard.SetActive(true);

		GameObject block = _main.GetRegion(_block.Id());
		block_link bl = block.GetComponent<block_link>();

		if(bl != null)
		{
			util.FindChildRecursive(_specialBlockBoard.transform, "text_name", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString(bl.blockName);
		}

		UISprite img_explanantion = util.FindChildRecursive(_specialBlockBoard.transform, "img_explanation", false).gameObject.GetComponent<UISprite>();

		UILabel text_explanation = util.FindChildRecursive(_specialBlockBoard.transform, "text_explanation", false).gameObject.GetComponent<UILabel>();

		UILabel text_name2 = util.FindChildRecursive(_specialBlockBoard.transform, "text_name2", false).gameObject.GetComponent<UILabel>();

		// The default atlas is restored first. Without this, a sprite chosen for a non-tax block
		// could be looked up in the localized atlas left over from an earlier tax block.
		img_explanantion.atlas = _noTransAtlas;

		switch(_block.BlockType())
		{
		case ingame_main.Block.Type.BT_START_REWARD:
			img_explanantion.spriteName = "img_special_block_start";
			text_explanation.text = StringManager.Instance().GetString("SmallIsland_UI_014");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_START");
			break;
		case ingame_main.Block.Type.BT_START:
			img_explanantion.spriteName = "img_special_block_start";
			text_explanation.text = StringManager.Instance().GetString("s1486");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_START");
			break;
		case ingame_main.Block.Type.BT_PRISON:
		case ingame_main.Block.Type.BT_PRISON_TAX:
			img_explanantion.spriteName = "img_special_block_jailbreak";
			text_explanation.text = StringManager.Instance().GetString("s1488");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_PRISON");
			break;
		// This case sets no second name, so text_name2 keeps the text of whichever block was shown
		// before.
		case ingame_main.Block.Type.BT_MINI_BATTLE:
			img_explanantion.spriteName = "img_special_block_minigame";
			text_explanation.text = StringManager.Instance().GetString("s1487");
			break;
		case ingame_main.Block.Type.BT_GOOD_CROSS:
		case ingame_main.Block.Type.BT_GO_GOOD_CROSS:
			// mapID 3 uses its own explanation and name keys for both fortune crossing types. The
			// sprite is the same on every map.
			if(_main.MapLogicInfo.mapID == 3)
			{
				img_explanantion.spriteName = "img_special_block_lucky_load_enter";
				text_explanation.text = StringManager.Instance().GetString("SmallIsland_UI_005");
				text_name2.text = StringManager.Instance().GetString("SmallIsland_UI_006");
			}
			else
			{
				img_explanantion.spriteName = "img_special_block_lucky_load_enter";
				text_explanation.text = StringManager.Instance().GetString("s1491");
				text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Fortune");
			}
			break;
		case ingame_main.Block.Type.BT_BAD_CROSS:
		case ingame_main.Block.Type.BT_GO_BAD_CROSS:
			if(_main.MapLogicInfo.mapID == 3)
			{
				img_explanantion.spriteName = "img_special_block_misery_load_enter_small";
				text_explanation.text = StringManager.Instance().GetString("SmallIsland_UI_008");
				text_name2.text = StringManager.Instance().GetString("SmallIsland_UI_009");
			}
			else
			{
				img_explanantion.spriteName = "img_special_block_misery_load_enter";
				text_explanation.text = StringManager.Instance().GetString("s1492");
				text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Misery");
			}
			break;
		case ingame_main.Block.Type.BT_TAX:
			if(_main.MapLogicInfo.mapID == 3)
			{
				// The localized atlas is used only when it contains the sprite. Otherwise the
				// sprite is looked up in the default atlas restored above.
				if(util.ContainsSprite(_transAtlas, "img_special_block_misery_load_04"))
				{
					img_explanantion.atlas = _transAtlas;
				}

				img_explanantion.spriteName = "img_special_block_misery_load_04";
				// The explanation format receives the fixed value 30 as {0}.
				text_explanation.text = string.Format(StringManager.Instance().GetString("SmallIsland_UI_011"), 30);
				text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_TAX");
			}
			else
			{
				if(util.ContainsSprite(_transAtlas, "img_special_block_tax"))
				{
					img_explanantion.atlas = _transAtlas;
				}

				img_explanantion.spriteName = "img_special_block_tax";
				text_explanation.text = StringManager.Instance().GetString("s1489");
				text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_TAX");
			}
			break;
		case ingame_main.Block.Type.BT_REWARD:
			img_explanantion.spriteName = "img_special_block_bank";
			text_explanation.text = StringManager.Instance().GetString("s1490");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Bank");
			break;
		case ingame_main.Block.Type.BT_GET_ACQUIRING:
			img_explanantion.spriteName = "img_special_block_lucky_load_01";
			text_explanation.text = StringManager.Instance().GetString("s1493");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Takeover");
			break;
		case ingame_main.Block.Type.BT_GET_BLOCK:
			img_explanantion.spriteName = "img_special_block_lucky_load_02";
            text_explanation.text = StringManager.Instance().GetString("s1494");
            text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Conquer");
            break;
		case ingame_main.Block.Type.BT_LOTTO:
			if(_main.MapLogicInfo.mapAbilityID == 1)
			{
				img_explanantion.spriteName = "img_special_block_lucky_load_04";
			}
			else
			{
				img_explanantion.spriteName = "img_special_block_lucky_load_03";
			}

			// lottoReward is applied as a percentage of the class grade's startJoy. Example:
			// startJoy 1,000,000 with lottoReward 5 gives 50,000. util.GetMoneyFromDoubleType then
			// converts the double to the money value that is formatted.
			string joyMoney = StringManager.Instance().GetStringFromMoney(util.GetMoneyFromDoubleType(_main.ClassGradeInfo.startJoy * _main.MapLogicInfo.lottoReward * 0.01), false);
			text_explanation.text = string.Format(StringManager.Instance().GetString("s_lucky3"), joyMoney);
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Lottery");
			break;
		case ingame_main.Block.Type.BT_GO_TAX:
			// This case checks the localized atlas for "img_special_block_tax" but assigns a
			// different sprite name below.
			if(util.ContainsSprite(_transAtlas, "img_special_block_tax"))
			{
				img_explanantion.atlas = _transAtlas;
			}

			img_explanantion.spriteName = "img_special_block_misery_load_01";
			text_explanation.text = StringManager.Instance().GetString("s1495");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_MoveTAX");
			break;
		case ingame_main.Block.Type.BT_DONATE_BLOCK:
			img_explanantion.spriteName = "img_special_block_misery_load_02";
			text_explanation.text = StringManager.Instance().GetString("s1496");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_Donation");
			break;
		case ingame_main.Block.Type.BT_TORNADO:
			img_explanantion.spriteName = "img_special_block_misery_load_03";
			text_explanation.text = StringManager.Instance().GetString("s1497");
			text_name2.text = StringManager.Instance().GetString("INGAME_POPUP_TNT");
			break;
		// Block types with no case here leave the explanation, the sprite and the second name as
		// the previous block left them.
		case ingame_main.Block.Type.BT_TRIP_WORLD:
			img_explanantion.spriteName = "img_special_block_lucky_load_04";
			text_explanation.text = StringManager.Instance().GetString("SmallIsland_UI_016");
			text_name2.text = StringManager.Instance().GetString("SmallIsland_UI_017");
			break;
		}
	}

	private void FillGoldCowBlockInfo()
	{
		// Row labels were already filled in Init, so this only sets which child of each row is
		// visible. The row equal to _main.CurGoldCowStep shows "select", lower rows show "normal",
		// and higher rows show "none".
		_goldCowBlockBoard.SetActive(true);

		for(int i = 1; i <= 4; ++i)
		{
			GameObject goldCowBlockBoard = _goldCowBlockBoard.transform.Find(string.Format("{0}x", i)).gameObject;

			if(_main.CurGoldCowStep == i)
			{
				goldCowBlockBoard.transform.Find("none").gameObject.SetActive(false);

				// The fourth row's "normal" child is not deactivated in the current or later
				// cases, matching Init, which never fills that child's label.
				if(i != 4)
				{
					goldCowBlockBoard.transform.Find("normal").gameObject.SetActive(false);
				}

				goldCowBlockBoard.transform.Find("select").gameObject.SetActive(true);
			}
			else if(i < _main.CurGoldCowStep)
			{
				goldCowBlockBoard.transform.Find("none").gameObject.SetActive(false);
				goldCowBlockBoard.transform.Find("normal").gameObject.SetActive(true);
				goldCowBlockBoard.transform.Find("select").gameObject.SetActive(false);
			}
			else
			{
				goldCowBlockBoard.transform.Find("none").gameObject.SetActive(true);

				if(i != 4)
				{
					goldCowBlockBoard.transform.Find("normal").gameObject.SetActive(false);
				}

				goldCowBlockBoard.transform.Find("select").gameObject.SetActive(false);
			}
		}
	}

	private void FillMiniBattleBlockInfo()
	{
		_miniBattleBlockBoard.SetActive(true);

		// The multiplier doubles with each mini battle step: step 1 shows x1, step 2 shows x2, and
		// step 3 shows x4. A step of 0 gives Pow = 0.5, which truncates to "x0".
		int multi = (int)System.Math.Pow(2, _main.MiniBattleStep.CurStep - 1);
		util.Find(_miniBattleBlockBoard, "multiple/text_num").GetComponent<UILabel>().text = "x" + multi.ToString();
	}

	/// <summary>
	/// Fills the treasure island board for resort blocks on the ability map. The name, toll,
	/// multiplier and grade rows work as in FillBlockTollInfo, but the rows sit under
	/// "block_info/resort_block" and there is no ability bonus line.
	/// </summary>
	private void FillSpecialResortBlockInfo()
	{
		GameObject block = _main.GetRegion(_block.Id());
		block_link bl = block.GetComponent<block_link>();

		if(bl != null)
		{
			util.FindChildRecursive(_resortBlockBoard.transform, "text_name", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetString(bl.blockName);
		}

		long toll = _main.GetBlockTollByCurGrade(_block);

		if(toll == 0)
		{
			util.FindChildRecursive(_resortBlockBoard.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = "-";
		}
		else
		{
			util.FindChildRecursive(_resortBlockBoard.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(toll);
		}

		// The same one-decimal truncation as FillBlockTollInfo: a multiplier of 2.34 is shown as
		// 2.3.
		util.FindChildRecursive(_resortBlockBoard.transform, "text_tolls_increase", false).gameObject.GetComponent<UILabel>().text = string.Format(StringManager.Instance().GetString("block_tolls_increase"), (int)(_block.GetMultiplyValue(false) * 10) * 0.1f);

		var grade = _block.Grade();

		// Rows use the same none/normal/select rules as FillBlockTollInfo. Example: grade 3 of 3
		// gives 1x and 2x normal and 3x select with the box, and 3x's "normal" child is left as it
		// is.
		for(int i = 1; i <= _block.MaxGrade(); ++i)
		{
			GameObject curBoard = util.Find(_resortBlockBoard, string.Format("block_info/resort_block/{0}x", i));

			GameObject board = null;
			if(grade == i)
			{
				curBoard.transform.Find("none").gameObject.SetActive(false);

				if(i != _block.MaxGrade())
				{
					curBoard.transform.Find("normal").gameObject.SetActive(false);
				}

				board = curBoard.transform.Find("select").gameObject;

				curBoard.transform.Find("select_box_color").gameObject.SetActive(true);
			}
			else if(i < grade)
			{
				curBoard.transform.Find("none").gameObject.SetActive(false);
				board = curBoard.transform.Find("normal").gameObject;

				curBoard.transform.Find("select").gameObject.SetActive(false);
				curBoard.transform.Find("select_box_color").gameObject.SetActive(false);
			}
			else
			{
				board = curBoard.transform.Find("none").gameObject;

				if(i != _block.MaxGrade())
				{
					curBoard.transform.Find("normal").gameObject.SetActive(false);
				}

				curBoard.transform.Find("select").gameObject.SetActive(false);

				curBoard.transform.Find("select_box_color").gameObject.SetActive(false);
			}

			board.SetActive(true);

			util.FindChildRecursive(board.transform, "text_money", false).gameObject.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_main.GetBlockTollByGrade(_block, i));
		}
	}
}
