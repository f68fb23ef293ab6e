/*
 * Shows the outcome of a gacha draw, either one or several characters or one composed skill card,
 * after an optional intro movie. SetPopupArg stores the argument, fills the resell price, hides
 * the popup and starts the movie. The movie's completion callback, OnFinishMovie, reveals the
 * popup and dispatches on the result type. For several characters, each confirm press advances
 * _curCharacterIndex to the next entry and replays the reveal animation, the delayed stat panel
 * and a weighted-random voice line. _arg and _curCharacterIndex are the state shared by these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Gacha_Result_Popup : POPUP_Base
{
	public struct ARG
	{
		public TYPE _Type;
		public string _MovieName;
		public List<Character> _lstCharacter;
		public Character_Buy_Popup.CharacterShopDisplay _characterShopDisplay;
		/// <summary>
		/// Per result type, the popup reads _lstCharacter for both character types and only element
		/// 0 of _lstSkillCard for SKILL_MIX.
		/// </summary>
		public int		_productID;
		public List<SkillCard> _lstSkillCard;
	}

	public enum TYPE
	{
		CHARACTER_ONE,
		CHARACTER_SEVERAL,
		SKILL_MIX,
	}

	ARG				_arg;
	/// <summary>
	/// Index into _arg._lstCharacter of the character on screen; ResultSoundPlay reads it to choose
	/// the voice, so it must be set before that coroutine starts.
	/// </summary>
	int				_curCharacterIndex;

	UISprite		_spNameSilver;
	UISprite		_spNameGold;
	GameObject		_goPivotImg;
	GameObject		_goPivotImg3x2;
	GameObject		_goBtnSell;
	GameObject		_goBtnSkip;
	GameObject		_goCharacterCount;
	UILabel			_lblCurCharacterCount;
	UILabel			_lblMaxCharacterCount;
	UILabel			_lblPrice;
	UITexture		_texPriceIco;
	GameObject		_goSkillCardPivot;
	GameObject		_goBuffStatInfo;

	void InitComponent()
	{
		// Every lookup is a path relative to this popup's root, so renaming a node in the prefab
		// leaves the matching field unset.
		_spNameGold = util.GetComponent<UISprite>(gameObject, "art_cam_2/AnchorTop/name_ui/character_name_gold/main_gold/char_name", false);
		_spNameSilver = util.GetComponent<UISprite>(gameObject, "art_cam_2/AnchorTop/name_ui/character_name_silver/main_silver/char_name", false);
		_goPivotImg		= util.Find(gameObject, "art_cam_2/Anchor_Bottom/character/main/char_portrait", false);
		_goPivotImg3x2 = util.Find(gameObject, "art_cam_2/Anchor_Bottom/character/main/char_portrait_3x2", false);
		_goBtnSell = util.Find(gameObject, "art_cam_2/Anchor_Bottom/btn/btn_sell", false);
		_goBtnSkip = util.Find(gameObject, "art_cam_2/Anchor_Bottom/btn/btn_skip", false);
		_goCharacterCount = util.Find(gameObject, "art_cam_2/Anchor_Bottom/btn/skip_count", false);
		_lblCurCharacterCount = util.GetComponent<UILabel>(gameObject, "art_cam_2/Anchor_Bottom/btn/skip_count/cur_label", false);
		_lblMaxCharacterCount = util.GetComponent<UILabel>(gameObject, "art_cam_2/Anchor_Bottom/btn/skip_count/max_label", false);
		_lblPrice = util.GetComponent<UILabel>(gameObject, "art_cam_2/Anchor_Bottom/btn/btn_sell/upgrade/lblPrice", false);
		_texPriceIco = util.GetComponent<UITexture>(gameObject, "art_cam_2/Anchor_Bottom/btn/btn_sell/upgrade/ico_flour", false);
		_goSkillCardPivot = util.Find(gameObject, "art_cam_2/Anchor/skillcard/scale", false);
		_goBuffStatInfo = util.Find(gameObject, "art_cam_2/Anchor_Bottom/character/stat_info", false);
	}

	public override void Initialize()
	{
		base.Initialize();

		InitComponent();
	}

	public override void SetPopupArg(object arg)
	{
		// The steps run in order: the price is filled while the arg is fresh, the popup stays
		// hidden until the movie ends, and the back button is wired to the same handler as
		// confirm.
		base.SetPopupArg(arg);

		_arg = (ARG)GetPopupArg();

		SetInfo();

		gameObject.SetActive(false);

		PlayMovie();

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_confirm", (float)0.0f);

	}

	void SetInfo()
	{
		if(_arg._lstCharacter == null)
			return;

		// The resell price only applies to a single-character result, which is the only case that
		// shows the sell button.
		if(_arg._lstCharacter.Count != 1)
			return;

		Character character = _arg._lstCharacter[0];

		// The "N0" format gives thousands separators and no decimals, e.g. 12500 becomes "12,500"
		// under an English culture.
		_lblPrice.text = util.GetCharacterResellPrice(character).ToString("N0");

		string whenAllDelete = StringManager.Instance().GetCharacterPriceIco();

		UtilForNGUI.SetTexture2(_texPriceIco, whenAllDelete);
	}

	void PlayMovie()
	{
		// UI input stays off through the movie and is turned back on at the end of OnFinishMovie.
		GameGlobal.Instance().SetActiveUICameraInput(false);

		if(string.IsNullOrEmpty(_arg._MovieName))
		{
			// With no movie name, the result is shown at once through the same callback the movie
			// would use.
			OnFinishMovie();
			return;
		}

		List<string> arrayList = new List<string>();
		arrayList.Add(_arg._MovieName);

		MovieTextureEx movieTexture = GameGlobal.Instance().movieTexture;
		movieTexture.ResizePlaneByCommonMovie();
		movieTexture.LoadMovieList(arrayList.AsEnumerable(), new PlayMovieComplete(OnFinishMovie));
		// Volume drops to 0.20 for the movie and is raised to 0.60 later, either by the SKILL_MIX
		// branch or at the end of ResultSoundPlay.
		SoundManager.instance.SetVolume(0.20f, true);
		movieTexture.PlayMovieList();
	}

	void OnFinishMovie()
	{
		// The callback can arrive after the popup is destroyed; Unity's overloaded equality makes
		// a destroyed component compare equal to null, so this guards that case.
		if(this == null)
			return;

		if(gameObject == null)
			return;

		gameObject.SetActive(true);

		if(_arg._Type == TYPE.CHARACTER_ONE)
		{
			_curCharacterIndex = 0;
			_goCharacterCount.SetActive(false);
			_goBtnSkip.SetActive(false);
			_goBtnSell.SetActive(true);
			ProcessCharacterGacha(_arg._lstCharacter[_curCharacterIndex]);
		}
		else if(_arg._Type == TYPE.CHARACTER_SEVERAL)
		{
			_curCharacterIndex = 0;
			_goCharacterCount.SetActive(true);
			_goBtnSkip.SetActive(true);
			_goBtnSell.SetActive(false);
			// For three characters this shows "/ 3", and ProcessCharacterGacha fills the current
			// count beside it.
			_lblMaxCharacterCount.text = string.Format("/ {0}", _arg._lstCharacter.Count);
			ProcessCharacterGacha(_arg._lstCharacter[_curCharacterIndex]);
		}
		else if(_arg._Type == TYPE.SKILL_MIX)
		{
			_goCharacterCount.SetActive(false);
			_goBtnSkip.SetActive(false);
			_goBtnSell.SetActive(false);
			ProcessSkillCardMix(_arg._lstSkillCard[0]);
			SoundManager.instance.SetVolume(0.60f, true);
		}

		GameGlobal.Instance().SetActiveUICameraInput(true);
	}

	string GetSkillCardAnim(SkillCard skillCard)
	{
		string color = string.Empty;

		// Levels 1 to 3 map to blue, 4 to purple and anything above 4 to gold, e.g. level 6 gives
		// "gacha_skillcard_compose_gold".
		if (skillCard.skillCardInfo.level <= 3)
			color = "blue";
		else if(skillCard.skillCardInfo.level == 4)
		{
			color = "purple";
		}
		else
		{
			color = "gold";
		}

		string anim = string.Format("gacha_skillcard_compose_{0}", color);

		return anim;
	}

	string GetCharacterAnim(Character character)
	{
		if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_2)
			return "gacha_character_blue_level_02";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3)
			return "gacha_character_blue_level_03";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
			return "gacha_character_purple_level_04";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_NORMAL)
			return "gacha_character_gold_level_05";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
			return "gacha_character_gold_level_05_gold";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
			return "gacha_character_gold_level_05_platinum";
		else if(character.grade == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
			return "gacha_character_gold_level_05_diamond";

		// Any grade not listed yields an empty animation name.
		return string.Empty;
	}

	void ProcessCharacterGacha(Character character)
	{
		// IDs are zero-padded to two digits, e.g. ID 7 gives "gacha_name_gold_char_07".
		string spriteName = string.Format("gacha_name_gold_char_{0:00}", character.iteminfo_char_ID);
		_spNameGold.spriteName = spriteName;
		_spNameGold.MakePixelPerfect();

		string spriteName2 = string.Format("gacha_name_silver_char_{0:00}", character.iteminfo_char_ID);
		_spNameSilver.spriteName = spriteName2;
		_spNameSilver.MakePixelPerfect();

		_lblCurCharacterCount.text = Convert.ToString(_curCharacterIndex + 1);

		float aspect = 1.5f;
		float rate = (float)Screen.width / (float)Screen.height;

		// A 1024x768 screen has rate 1.33, which is at most 1.5, so the 3x2 portrait is used; a
		// 1920x1080 screen has rate 1.78, so the standard portrait is used.
		bool pivotV = aspect >= rate;

		_goPivotImg3x2.gameObject.SetActive(pivotV);
		_goPivotImg.gameObject.SetActive(!pivotV);

		// The portrait is built under both pivots, and the depth for the stat panel comes from
		// whichever pivot is active.
		GUICharacterLargePrefab cop = GUICharacterLargePrefab.Create(character.iteminfo_char_ID, _goPivotImg.transform, -1);
		GUICharacterLargePrefab cop3x2 = GUICharacterLargePrefab.Create(character.iteminfo_char_ID, _goPivotImg3x2.transform, -1);

		ShowBuffStatInfo show_buff_stat_info = new ShowBuffStatInfo();
		show_buff_stat_info._char_id = character.iteminfo_char_ID;

		if (pivotV)
		{
			show_buff_stat_info._depth = cop3x2.GetCharacterTextureDepth();
		}
		else
		{
			show_buff_stat_info._depth = cop.GetCharacterTextureDepth();
		}

		string anim = GetCharacterAnim(character);

		// Stopping first makes the reveal restart from the beginning when confirm moves to the
		// next character.
		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>().Play(anim);

		show_buff_stat_info._ani_name = anim;

		// Stopping any earlier wait keeps the previous character's stats from appearing over the
		// new one.
		StopCoroutine("ShowBuffStat");

		StartCoroutine("ShowBuffStat", show_buff_stat_info);

		SoundManager.instance.StopEffect();

		CoroutineEx.StopCoroutineEx(this, "ResultSoundPlay");
		CoroutineEx.StartCoroutineEx(this, "ResultSoundPlay", null, null);
	}

	IEnumerator ShowBuffStat(ShowBuffStatInfo show_buff_stat_info)
	{
		// The stat panel appears only after the reveal animation has stopped playing.
		while(gameObject.GetComponent<Animation>().IsPlaying(show_buff_stat_info._ani_name))
		{
			yield return null;
		}

		util.ShowBuffStat(_goBuffStatInfo, show_buff_stat_info._char_id, show_buff_stat_info._depth);
	}

	class ShowBuffStatInfo
	{
		public string _ani_name = string.Empty;
		public int _char_id = -1;
		public int _depth = -1;

	}

	void ProcessSkillCardMix(SkillCard skillCard)
	{
		UnityEngine.Object src = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List");
		GameObject icon = Instantiate(src) as GameObject;
		// Copying the pivot's layer puts the card under the same camera as the rest of the popup.
		NGUITools.SetLayer(icon, _goSkillCardPivot.layer);
		icon.transform.parent = _goSkillCardPivot.transform;
		icon.transform.localPosition = Vector3.zero;
		ITEM_skillcard_large_list skll = icon.AddComponent<ITEM_skillcard_large_list>();

		GUIskill.SkillCardItem skillCardItem = new GUIskill.SkillCardItem();
		skillCardItem.Add(skillCard);

		skll.Initialize( skillCardItem, -1 );

		string anim = GetSkillCardAnim(skillCard);

		gameObject.GetComponent<Animation>().Stop();
		gameObject.GetComponent<Animation>().Play(anim);
	}

	IEnumerator ResultSoundPlay()
	{
		Character character = _arg._lstCharacter[_curCharacterIndex];

		// The grade's enum value plus 2 gives the sound tier, capped at 5, e.g. a value of 4 gives
		// 6, which is clamped to 5.
		int star = (int)character.grade + 2;

		star = Mathf.Min(5, star);

		// firstSound 를 들을 단계의 음성을 가져온다.
		var firstSoundList = DataManager.instance._characterGachaSoundFirst.Where(x => x.grade == star).ToList();

		int maxRatio = 0;
		// The total of the ratios is the upper bound of the draw, and Random.Range with ints
		// excludes that bound.
		firstSoundList.Each( x => maxRatio += x.ratio );

		int randomNum = UnityEngine.Random.Range(0, maxRatio);
		int startNum = 0;
		int index = 0;

		// A weighted pick: with ratios 50, 30, 20 and randomNum 65, the running sums are 50, 80,
		// 100, only 50 is at or below 65, so index becomes 1.
		firstSoundList.Each(x =>
		                                  {
		  startNum += x.ratio;
		  if (randomNum >= startNum)
			  ++index;
		});

		// firstSound 를 들을 단계의 음성을 랜덤으로 가져온다.
		CharacterGachaSoundFirst firstSound = firstSoundList[index];

		// 먼저 firstSound 를 듣는다.
		SoundManager.instance.Play(new SoundInfo { soundName = firstSound.soundName, isBGM = false });

		GodLib.MLog.Log(firstSound.soundName);

		CharacterGachaSoundSecond secondSound = DataManager.instance._characterGachaSoundSecond.FirstOrDefault(x => x.characterInfoId == character.iteminfo_char_ID);

		// With no second voice for this character, the volume is restored at once, because the
		// waits below never run.
		if (secondSound == null)
		{
			GodLib.MLog.LogError("secondSound == null");
			SoundManager.instance.SetVolume(0.60f, true);
			yield break;
		}
		else
		{
			// The position of the first 1 in the first sound's tone array chooses which of the
			// character's tone sounds plays.
			GodLib.MLog.Log(secondSound.toneSoundName[System.Array.IndexOf(firstSound.tone, 1)]);
			SoundManager.instance.Play(new SoundInfo { soundName = secondSound.toneSoundName[System.Array.IndexOf(firstSound.tone, 1)], isBGM = false, isNext = true });
		}

		// Volume returns to 0.60 only after both SFX and Voice have finished their coroutines and
		// released their clips.
		yield return new Ev.WaitForCondition(() => !CoroutineEx.IsCoroutineEx(SoundManager.instance.GetSound(SoundManager.SoundType.SFX)));
		yield return new Ev.WaitForCondition(() => !CoroutineEx.IsCoroutineEx(SoundManager.instance.GetSound(SoundManager.SoundType.Voice)));
		yield return new Ev.WaitForCondition(() => SoundManager.instance.GetSound(SoundManager.SoundType.SFX)._AudioSource.clip == null);
		yield return new Ev.WaitForCondition(() => SoundManager.instance.GetSound(SoundManager.SoundType.Voice)._AudioSource.clip == null);
		SoundManager.instance.SetVolume(0.60f, true);
	}

	void OnButton_btn_confirm(GameObject goBtn)
	{
		if(_arg._Type == TYPE.CHARACTER_SEVERAL)
		{
			_goBuffStatInfo.SetActive(false);

			// A next character exists when index + 2 is at most Count: with 3 characters, index 1
			// moves to 2, and index 2 closes the popup.
			if(_curCharacterIndex + 2 <= _arg._lstCharacter.Count)
			{
				_curCharacterIndex++;
				ProcessCharacterGacha(_arg._lstCharacter[_curCharacterIndex]);

				// The back button is bound to this handler again so that it keeps acting as
				// confirm for the next character.
				BackButtonController.instance.SetComponentEvent (this, "OnButton_btn_confirm", (float)0.0f);
			}
			else
			{
				Close();
			}
		}
		else
		{
			Close();
		}
	}

	void OnButton_btn_skip(GameObject goBtn)
	{
		// The skip button closes the popup at once, without showing the remaining characters.
		if(_arg._Type == TYPE.CHARACTER_SEVERAL)
		{ 
			Close();
		}
	}

	void OnButton_background(GameObject goBtn)
	{
	}

	void Close()
	{
		PopupManager.ClosePopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.COMMON_GACHA_RESULT }, gameObject, false);
	}
}
