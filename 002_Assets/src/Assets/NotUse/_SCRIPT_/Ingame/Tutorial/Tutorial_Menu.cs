/*
 * Drives the three-step tutorial menu shown in game or from the lobby, laying out each step's card
 * from the step just finished. Awake caches every child object and binds the buttons, so
 * Initialize must run after that. Initialize chooses a layout for _finishStep and then either
 * unlocks the next step at once or waits for the reward button. The reward path opens a skill-card
 * draw whose callback, ShowNextStepButton, unlocks the next step. After step three it shows a
 * character popup whose exit button leaves for the lobby. _main, _finishStep, _isCheat and
 * isClicked are the shared state that every handler reads.
 */
using UnityEngine;
using System.Collections;
using Aether;

public class Tutorial_Menu : MonoBehaviour
{
	/// <summary>
	/// Set only by Initialize; while it stays null the menu acts as a lobby menu: no music, no
	/// completion animations, and no skill-card or character popups.
	/// </summary>
	ingame_main _main;
	PlayTutorialManager _tutorialManager;

	GameObject goSubTitle;


	GameObject goStep1;
	GameObject goStep1_title;
	GameObject goStep1_challenge;
	GameObject goStep1_repeat;
	GameObject goStep1_reward;
	GameObject goStep1_light;
	GameObject goStep1_stamp;
	
	GameObject goStep2;
	GameObject goStep2_title;
	GameObject goStep2_non;
	GameObject goStep2_challenge;
	GameObject goStep2_repeat;
	GameObject goStep2_reward;
	GameObject goStep2_light;
	GameObject goStep2_stamp;
	
	GameObject goStep3;
	GameObject goStep3_title;
	GameObject goStep3_non;
	GameObject goStep3_challenge;
	GameObject goStep3_repeat;
	GameObject goStep3_reward;
	GameObject goStep3_light;
	GameObject goStep3_stamp;

	/// <summary>
	/// Last completed step, compared against GameGuideManager.STEP values; the literal 4 marks the
	/// state where all three steps are already done and only replay buttons show.
	/// </summary>
	int _finishStep;
	public bool _isCheat = false;

	GameObject _tutorialCharacter;

	void Awake ()
	{
		InitComponent();
	}

	void InitComponent()
	{
		// All lookups are by child path in the prefab, so renaming a child in the prefab breaks
		// the matching field here.
		goSubTitle = util.Find(this.gameObject, "label_title02");
		                  
		// Each step container is switched on before its children are looked up; Initialize then
		// decides which children stay visible.
		util.Find(this.gameObject, "step1").SetActive(true);
		goStep1 = util.Find(this.gameObject, "step1/step1_action");
		goStep1_title = util.Find(this.gameObject, "step1/label_step1_title");
		goStep1_challenge = util.Find(goStep1, "btn_challenge");
		goStep1_repeat = util.Find(goStep1, "btn_repeat");
		goStep1_reward = util.Find(goStep1, "btn_reward");
		goStep1_light = util.Find(goStep1, "fx_img_light");
		goStep1_stamp = util.Find(this.gameObject, "step1/img_step1_stamp");
		
		util.Find(this.gameObject,"step2").SetActive(true);
		goStep2 = util.Find(this.gameObject, "step2/step2_action");
		goStep2_title = util.Find(this.gameObject, "step2/label_step2_title");
		goStep2_non = util.Find(this.gameObject, "step2/step2_non");
		goStep2_challenge = util.Find(goStep2, "btn_challenge");
		goStep2_repeat = util.Find(goStep2, "btn_repeat");
		goStep2_reward = util.Find(goStep2, "btn_reward");
		goStep2_light = util.Find(goStep2, "fx_img_light");
		goStep2_stamp = util.Find(this.gameObject, "step2/img_step2_stamp");
		
		util.Find(this.gameObject,"step3").SetActive(true);
		goStep3 = util.Find(this.gameObject, "step3/step3_action");
		goStep3_title = util.Find(this.gameObject, "step3/label_step3_title");
		goStep3_non = util.Find(this.gameObject, "step3/step3_non");
		goStep3_challenge = util.Find(goStep3, "btn_challenge");
		goStep3_repeat = util.Find(goStep3, "btn_repeat");
		goStep3_reward = util.Find(goStep3, "btn_reward");
		goStep3_light = util.Find(goStep3, "fx_img_light");
		goStep3_stamp = util.Find(this.gameObject, "step3/img_step3_stamp");

		// Challenge and repeat share one handler per step; the handler tells them apart by
		// _finishStep, not by which button was pressed.
		UIEventListener.Get(goStep1_challenge).onClick = OnButton_btn_challenge1;
		UIEventListener.Get(goStep1_repeat).onClick = OnButton_btn_challenge1;
		UIEventListener.Get(goStep2_challenge).onClick = OnButton_btn_challenge2;
		UIEventListener.Get(goStep2_repeat).onClick = OnButton_btn_challenge2;
		UIEventListener.Get(goStep3_challenge).onClick = OnButton_btn_challenge3;
		UIEventListener.Get(goStep3_repeat).onClick = OnButton_btn_challenge3;

		UIEventListener.Get(goStep1_reward).onClick = OnButton_btn_reward;
		UIEventListener.Get(goStep2_reward).onClick = OnButton_btn_reward;
		UIEventListener.Get(goStep3_reward).onClick = OnButton_btn_reward;

        string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
        // The close button shows when the player has a nickname and has finished step three, or
        // when the account is not in the "tutorial_hide_exit_btn" A/B test group; otherwise it
        // stays hidden and back-button handling is not registered.
        if ((!string.IsNullOrEmpty(nickName) && GameGuideManager.Instance().IsFinishedTutorial((int)GAME_GUIDE_TYPE.STEP_3)) || !ABTest.IsActived("tutorial_hide_exit_btn", GameGlobal.Instance()._account_Seq))
        {
            util.Find(this.gameObject, "btn_close").SetActive(true);
		    UIEventListener.Get(util.Find(this.gameObject, "btn_close")).onClick = OnButton_btn_close;

            // Registered by method name as a string, so renaming OnButton_btn_close breaks the
            // back-button binding without a compile error.
            BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
        }
        else
        {
            util.Find(this.gameObject, "btn_close").SetActive(false);
        }
		
	}
	
	/// <summary>
	/// The defaults (finishStep 4, no main) give the all-done replay layout outside a match; main
	/// must be given for any in-game popup, music or completion call.
	/// </summary>
	public void Initialize(int finishStep = 4, ingame_main main = null, bool isCheat = false)
	{
		if(main != null)
		{
			_main = main;
			_tutorialManager = main.DummyServer._tutorialManager;
            // The first clip plays right away, and the second is queued with isNext and isFadeOut
            // so the map's BGM moves from its _1 to its _2 part.
            SoundInfo sInfo = new SoundInfo();
            sInfo.isBGM = true;
            sInfo.soundName = string.Format("Sound/{0}_1", _main.MapSkinBGMInfo.mapBGMName);
            SoundManager.instance.Play(sInfo);

            SoundInfo sInfo2 = new SoundInfo();
            sInfo2.isBGM = true;
            sInfo2.soundName = string.Format("Sound/{0}_2", _main.MapSkinBGMInfo.mapBGMName);
            sInfo2.isFadeOut = true;
            sInfo2.isNext = true;
            SoundManager.instance.Play(sInfo2);

			// Popup block info is turned off while the tutorial menu is up in game.
			_main.IsEnableShowPopupBlockInfo = false;
		}

		// A finished step three overrides the caller's step and forces the replay layout, unless
		// cheat mode asks to show the given step.
		_isCheat = isCheat;

		//check Finished Tutorial
		if(GameGuideManager.Instance().IsFinishedTutorial((int)GAME_GUIDE_TYPE.STEP_3) && !isCheat)
				_finishStep = 4;
		else
			_finishStep = finishStep;

		//-----------------------------------------------------------
        string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
        // Nothing finished yet: only step one is live with an animated challenge button, and steps
        // two and three show their locked "non" panels.
        if (_finishStep == (int)GameGuideManager.STEP.NONE)
        {
            goStep1.SetActive(true);
            goStep1_title.SetActive(true);
            StartCoroutine(ActiveButtonAnimation(goStep1_challenge));
            goStep1_repeat.SetActive(false);
            goStep1_reward.SetActive(false);
            goStep1_light.SetActive(true);
            goStep1_stamp.SetActive(false);
            goStep1_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);

            goStep2.SetActive(false);
            goStep2_title.SetActive(false);
            goStep2_stamp.SetActive(false);
            goStep2_non.SetActive(true);

            goStep3.SetActive(false);
            goStep3_title.SetActive(false);
            goStep3_stamp.SetActive(false);
            goStep3_non.SetActive(true);

            util.Find(this.gameObject, "step1").GetComponent<Animation>().Play("fxAni_tutorial_menu_step1_challenge");
        }
        else if (_finishStep == (int)GameGuideManager.STEP.STEP_1)
        {
            goStep1.SetActive(true);
            goStep1_title.SetActive(true);
            goStep1_challenge.SetActive(false);
            goStep1_repeat.SetActive(false);
            goStep1_light.SetActive(false);
            goStep1_stamp.SetActive(true);
            util.Find(goStep1, "img_step1_pivot/img_step1").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep1_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            if (!string.IsNullOrEmpty(nickName) && !_isCheat)
            {
                goStep1_reward.SetActive(false);
            }
            else
            {
                StartCoroutine(ActiveButtonAnimation(goStep1_reward));
            }

            goStep2.SetActive(false);
            goStep2_title.SetActive(false);
            goStep2_stamp.SetActive(false);
            goStep2_non.SetActive(true);

            goStep3.SetActive(false);
            goStep3_title.SetActive(false);
            goStep3_stamp.SetActive(false);
            goStep3_non.SetActive(true);

            // The stamp flare and clear animation play only in game; from the lobby the flare is
            // hidden so the stamp shows as already set.
            if (main == null)
            {
                util.Find(goStep1_stamp, "fx_stamp_flare001").SetActive(false);
            }
            else
            {
                util.Find(this.gameObject, "step1").GetComponent<Animation>().Play("fxAni_tutorial_menu_step1_clear");
            }
        }
        else if (_finishStep == (int)GameGuideManager.STEP.STEP_2)
        {
            goStep1.SetActive(true);
            goStep1_title.SetActive(true);
            goStep1_challenge.SetActive(false);
            goStep1_repeat.SetActive(false);
            goStep1_reward.SetActive(false);
            goStep1_light.SetActive(false);
            goStep1_stamp.SetActive(true);
            util.Find(goStep1_stamp, "fx_stamp_flare001").SetActive(false);
            util.Find(goStep1, "img_step1_pivot/img_step1").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep1_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            goStep2.SetActive(true);
            goStep2_non.SetActive(false);
            goStep2_title.SetActive(true);
            goStep2_challenge.SetActive(false);
            goStep2_repeat.SetActive(false);
            goStep2_light.SetActive(false);
            goStep2_stamp.SetActive(true);
            util.Find(goStep2, "img_step2_pivot/img_step2").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep2_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            if (!string.IsNullOrEmpty(nickName) && !_isCheat)
            {
                goStep2_reward.SetActive(false);
            }
            else
            {
                StartCoroutine(ActiveButtonAnimation(goStep2_reward));
            }

            goStep3.SetActive(false);
            goStep3_title.SetActive(false);
            goStep3_stamp.SetActive(false);
            goStep3_non.SetActive(true);
            
            if(main == null)
            {
                util.Find(goStep2_stamp, "fx_stamp_flare001").SetActive(false);
            }
            else
            {
                util.Find(this.gameObject, "step2").GetComponent<Animation>().Play("fxAni_tutorial_menu_step2_clear");
            }
        }
        else if (_finishStep == (int)GameGuideManager.STEP.STEP_3)
        {
            goStep1.SetActive(true);
            goStep1_title.SetActive(true);
            goStep1_challenge.SetActive(false);
            goStep1_repeat.SetActive(false);
            goStep1_reward.SetActive(false);
            goStep1_light.SetActive(false);
            goStep1_stamp.SetActive(true);
            util.Find(goStep1_stamp, "fx_stamp_flare001").SetActive(false);
            util.Find(goStep1, "img_step1_pivot/img_step1").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep1_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            goStep2.SetActive(true);
            goStep2_title.SetActive(true);
            goStep2_non.SetActive(false);
            goStep2_challenge.SetActive(false);
            goStep2_repeat.SetActive(false);
            goStep2_reward.SetActive(false);
            goStep2_light.SetActive(false);
            goStep2_stamp.SetActive(true);
            util.Find(goStep2_stamp, "fx_stamp_flare001").SetActive(false);
            util.Find(goStep2, "img_step2_pivot/img_step2").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep2_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            goStep3.SetActive(true);
            goStep3_title.SetActive(true);
            goStep3_non.SetActive(false);
            goStep3_challenge.SetActive(false);
            goStep3_repeat.SetActive(false);
            goStep3_light.SetActive(false);
            goStep3_stamp.SetActive(true);
            util.Find(goStep3, "img_step3_pivot/img_step3").GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.47058824f);
            goStep3_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 0.47058824f);

            if (!string.IsNullOrEmpty(nickName) && !_isCheat)
            {
                goStep3_reward.SetActive(false);
            }
            else
            {
                StartCoroutine(ActiveButtonAnimation(goStep3_reward));
            }

            if(main == null)
            {
                util.Find(goStep3_stamp, "fx_stamp_flare001").SetActive(false);
            }
            else
            {
                util.Find(this.gameObject, "step3").GetComponent<Animation>().Play("fxAni_tutorial_menu_step3_clear");
            }
        }
        else if (_finishStep == 4)
        {
            goSubTitle.SetActive(false);

            goStep1.SetActive(true);
            goStep1_title.SetActive(true);
            goStep1_challenge.SetActive(false);
            goStep1_repeat.SetActive(true);
            goStep1_reward.SetActive(false);
            goStep1_light.SetActive(false);
            goStep1_stamp.SetActive(false);

            goStep2.SetActive(true);
            goStep2_title.SetActive(true);
            goStep2_non.SetActive(false);
            goStep2_challenge.SetActive(false);
            goStep2_repeat.SetActive(true);
            goStep2_reward.SetActive(false);
            goStep2_light.SetActive(false);
            goStep2_stamp.SetActive(false);

            goStep3.SetActive(true);
            goStep3_title.SetActive(true);
            goStep3_non.SetActive(false);
            goStep3_challenge.SetActive(false);
            goStep3_repeat.SetActive(true);
            goStep3_reward.SetActive(false);
            goStep3_light.SetActive(false);
            goStep3_stamp.SetActive(false);
        }

        // Without main, the next step unlocks at once. With a nickname and no cheat, completion is
        // reported first and then the next step unlocks. Otherwise completion is reported for
        // steps one to three and unlocking waits for the reward flow. In cheat mode
        // OnFinishTutorialPhase returns at once, so nothing is reported.
        if (main == null)
        {
            ShowNextStepButton();
        }
        else
        {
            if (!string.IsNullOrEmpty(nickName) && !_isCheat)
            {
                OnFinishTutorialPhase();
                ShowNextStepButton();
            }
            else if(_finishStep == (int)GameGuideManager.STEP.STEP_1 || _finishStep == (int)GameGuideManager.STEP.STEP_2 || _finishStep == (int)GameGuideManager.STEP.STEP_3)
            {
                OnFinishTutorialPhase();
            }
        }
	}

	/// <summary>
	/// Unlocks the card after _finishStep, with its own challenge animation and its "non" label
	/// hidden. Called from Initialize or as the callback of the skill-card draw; for step three it
	/// opens the character popup instead, and only in game.
	/// </summary>
	void ShowNextStepButton()
	{
		if(_finishStep == (int)GameGuideManager.STEP.STEP_1)
		{
			goStep1_reward.SetActive(false);
			goStep2.SetActive(true);
			goStep2_title.SetActive(true);
			StartCoroutine(ActiveButtonAnimation(goStep2_challenge));
			goStep2_repeat.SetActive(false);
			goStep2_reward.SetActive(false);
			goStep2_light.SetActive(true);
			goStep2_stamp.SetActive(false);
			goStep2_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			util.Find(goStep2_non, "label_step2_non").SetActive(false);
			util.Find(this.gameObject, "step2").GetComponent<Animation>().Play("fxAni_tutorial_menu_step2_challenge");
		}
		else if(_finishStep == (int)GameGuideManager.STEP.STEP_2)
		{
			goStep2_reward.SetActive(false);
			goStep3.SetActive(true);
			goStep3_title.SetActive(true);
			StartCoroutine(ActiveButtonAnimation(goStep3_challenge));
			goStep3_repeat.SetActive(false);
			goStep3_reward.SetActive(false);
			goStep3_light.SetActive(true);
			goStep3_stamp.SetActive(false);
			goStep3_title.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
			util.Find(goStep3_non, "label_step3_non").SetActive(false);
			util.Find(this.gameObject, "step3").GetComponent<Animation>().Play("fxAni_tutorial_menu_step3_challenge");
		}
		else if(_finishStep == (int)GameGuideManager.STEP.STEP_3 && _main != null)
		{
			goStep3_reward.SetActive(false);
			SupplyCharacter();
		}
	}

	/// <summary>
	/// Waits one frame before acting. Players with no nickname, or in cheat mode, get the
	/// skill-card draw; otherwise step three goes straight to the character popup, and steps one
	/// and two do nothing here.
	/// </summary>
	IEnumerator CoSupplySkillCard()
	{
        yield return null;

        string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
        if (_isCheat || string.IsNullOrEmpty(nickName))
		{
			SupplySkillCard();
        }
		else if(_finishStep == (int)GameGuideManager.STEP.STEP_3)
		{
			SupplyCharacter();
		}
	}

	/// <summary>
	/// Builds a fixed three-card list for the finished step, the first at grade 3 and the others at
	/// grade 2. For any other step the popup still opens, with an empty list; every map key used
	/// here must exist in _itemSkillCardMap or the indexer throws.
	/// </summary>
	void SupplySkillCard()
	{
		if(_main == null)
			return;

		GameObject tutorial_Skillcard_Gacha = NGUITools.AddChild(_main.GetUIPopupPanel(), ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_Skillcard_Gacha"));

		System.Collections.Generic.List<SkillCard> list = new System.Collections.Generic.List<SkillCard>();

		if(_finishStep == (int)GameGuideManager.STEP.STEP_1)
		{
			SkillCard t0 = new SkillCard();
			t0.skillCardInfo = DataManager.instance._itemSkillCardMap[2];
			t0.iteminfo_skill_ID = 2;
			t0.grade = 3;
			list.Add(t0);

			SkillCard t1 = new SkillCard();
			t1.skillCardInfo = DataManager.instance._itemSkillCardMap[139];
			t1.iteminfo_skill_ID = 139;
			t1.grade = 2;
			list.Add(t1);

			SkillCard t2 = new SkillCard();
			t2.skillCardInfo = DataManager.instance._itemSkillCardMap[25];
			t2.iteminfo_skill_ID = 49;
			t2.grade = 2;
			list.Add(t2);
		}
		else if(_finishStep == (int)GameGuideManager.STEP.STEP_2)
		{
			SkillCard c0 = new SkillCard();
			c0.skillCardInfo = DataManager.instance._itemSkillCardMap[58];
			c0.iteminfo_skill_ID = 2;
			c0.grade = 3;
			list.Add(c0);

			SkillCard c1 = new SkillCard();
			c1.skillCardInfo = DataManager.instance._itemSkillCardMap[49];
			c1.iteminfo_skill_ID = 139;
			c1.grade = 2;
			list.Add(c1);

			SkillCard c2 = new SkillCard();
			c2.skillCardInfo = DataManager.instance._itemSkillCardMap[73];
			c2.iteminfo_skill_ID = 49;
			c2.grade = 2;
			list.Add(c2);
		}
		else if(_finishStep == (int)GameGuideManager.STEP.STEP_3)
		{
			SkillCard t0 = new SkillCard();
			t0.skillCardInfo = DataManager.instance._itemSkillCardMap[43];
			t0.iteminfo_skill_ID = 2;
			t0.grade = 3;
			list.Add(t0);

			SkillCard t1 = new SkillCard();
			t1.skillCardInfo = DataManager.instance._itemSkillCardMap[33];
			t1.iteminfo_skill_ID = 139;
			t1.grade = 2;
			list.Add(t1);

			SkillCard t2 = new SkillCard();
			t2.skillCardInfo = DataManager.instance._itemSkillCardMap[77];
			t2.iteminfo_skill_ID = 49;
			t2.grade = 2;
			list.Add(t2);
		}

		// Passing ShowNextStepButton as the callback is how the next step unlocks after the draw
		// closes.
		tutorial_Skillcard_Gacha.GetComponent<TUTORIAL_Skillcard_Gacha>().Initialize(list, ShowNextStepButton);
	}

	/// <summary>
	/// Requires _main; the popup is parented under AlwaysOnTop/Panel and moved to the ALWAYSONTOP
	/// layer so it draws above the rest of the UI.
	/// </summary>
	void SupplyCharacter()
	{
		_tutorialCharacter = NGUITools.AddChild(util.Find(_main.GetUIRoot(), "AlwaysOnTop/Panel"), ResourceManager.Load<GameObject>("UI/Prefab/InGame/TUTORIAL_POPUP_RESULT_CHARACTER"));

		NGUITools.SetLayer(_tutorialCharacter, LayerMask.NameToLayer("ALWAYSONTOP"));

		util.Find(_tutorialCharacter, "ross_01_lobby_prefab/main_root/ross_01").GetComponent<Animation>().Play("ingame_character_tutorial");

		UIEventTrigger eventTrigger = util.Find(_tutorialCharacter, "btn_exit").GetComponent<UIEventTrigger>();
		
		// The exit handler is bound by method name, so OnExitTutorial must keep its name or the
		// button silently does nothing.
		EventDelegate ed = new EventDelegate();
		ed.Set(this, "OnExitTutorial");
		eventTrigger.onClick.Add(ed);
	}

	/// <summary>
	/// In cheat mode only the character popup is removed; otherwise the player leaves the match
	/// room and the lobby scene loads.
	/// </summary>
	void OnExitTutorial()
	{
		if(_isCheat && _tutorialCharacter != null)
		{
			Destroy(_tutorialCharacter);
		}
		else
		{
			GameGlobal.Instance().OutMatchRoom();
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
		}
	}

	/// <summary>
	/// Reports the finished step to the server at most once. Cheat mode and the all-done state (4)
	/// are skipped, and a step already marked finished locally sends nothing.
	/// </summary>
	void OnFinishTutorialPhase()
	{
		if(_isCheat)
			return;

		if(_finishStep == 4)
			return;

		GAME_GUIDE_OVERVIEW_INFO info = null;
		// A full scan with no break, so if several entries share the tutorial_ID, the last one
		// wins.
		System.Collections.Generic.List<GAME_GUIDE_OVERVIEW_INFO>.Enumerator iter = DataManager.instance._lstGameGuideOverviewInfo.GetEnumerator();
		while (iter.MoveNext())
		{
			if (iter.Current.tutorial_ID == _finishStep)
			{
				info = iter.Current;
			}
		}

		if(info == null)
		{
			GodLib.MLog.LogError("Wrong Tutorial ID");
			return;
		}

		if(!GameGuideManager.Instance().IsFinishedTutorial( _finishStep))
		{
            NetworkProcess.Instance().Send_CG_COMPLETE_TUTORIAL(info.type, info.index, -1, 0, 0L, false);

            string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
            // The tutorial-complete analytics event fires only for step three by a player who has
            // no nickname yet.
            if(_finishStep == (int)GameGuideManager.STEP.STEP_3 && string.IsNullOrEmpty(nickName))
                AnalyticsHelper.TrackEvent(AnalyticsHelper.AnalyticsType.ALL, AnalyticsHelper.EventType.TutorialComplete);
		}
	}

	/// <summary>
	/// Forces full alpha on the button's default color and activates it, then waits the length of
	/// its "tutorial_menu_btn_in" clip before looping "tutorial_menu_btn_idle"; the button needs
	/// both a UIButton and an Animation holding those clips.
	/// </summary>
	IEnumerator ActiveButtonAnimation(GameObject goBtn)
	{
		Color temp = goBtn.GetComponent<UIButton>().defaultColor;
		goBtn.GetComponent<UIButton>().defaultColor = new Color(temp.r, temp.g, temp.b, 1f);
		goBtn.SetActive(true);
		yield return new WaitForSeconds(goBtn.GetComponent<Animation>().GetClip("tutorial_menu_btn_in").length);
		goBtn.GetComponent<Animation>().Play("tutorial_menu_btn_idle");
	}

	/// <summary>
	/// One-shot guard shared by all three challenge handlers; nothing in this class resets it, so
	/// only the first challenge or repeat press on this menu does anything.
	/// </summary>
	bool isClicked = false;
	void OnButton_btn_challenge1 (GameObject goBtn)
	{
		if(_isCheat)
			return;
		
		if(!isClicked)
			isClicked = true;
		else
			return;

		// Only the first-ever play in game starts step one inside the current match and closes the
		// menu. From the lobby it starts step one as a new game, and a replay from any other state
		// starts STEP_1_NEXT.
		if (_finishStep == (int)GameGuideManager.STEP.NONE)
		{
			if(_main != null)
			{
				_tutorialManager.ProcessGuideFunc (PlayTutorialManager.GuideType.TUTORIAL_1_1);
				// Sets the global tutorial step to 1 before CoClose starts waiting for
				// _main._tutorialReady.
				GameGlobal.Instance()._playTutorialStep = 1;
				StartCoroutine(CoClose());
			}
			else
			{
				GodLib.MLog.Log("Play Tutorial Step1");
				GameGlobal.Instance().PlayTutorialInGame((int)GAME_GUIDE_TYPE.STEP_1);
			}
		}
		else
		{
			GodLib.MLog.Log("Play Tutorial Step1");
			GameGlobal.Instance().PlayTutorialInGame((int)GAME_GUIDE_TYPE.STEP_1_NEXT);
		}
	}

	void OnButton_btn_challenge2(GameObject goBtn)
	{
		if(_isCheat)
			return;

		if(!isClicked)
			isClicked = true;
		else
			return;

		GodLib.MLog.Log("Play Tutorial Step2");
		GameGlobal.Instance().PlayTutorialInGame((int)GAME_GUIDE_TYPE.STEP_2);
	}

	void OnButton_btn_challenge3(GameObject goBtn)
	{
		if(_isCheat)
			return;

		if(!isClicked)
			isClicked = true;
		else
			return;

		GodLib.MLog.Log("Play Tutorial Step3");
		GameGlobal.Instance().PlayTutorialInGame((int)GAME_GUIDE_TYPE.STEP_3);
	}

	/// <summary>
	/// Not blocked by isClicked or cheat mode, so each press starts another CoSupplySkillCard run.
	/// </summary>
	void OnButton_btn_reward(GameObject goBtn)
	{
		StartCoroutine(CoSupplySkillCard());
	}

	/// <summary>
	/// From the lobby or in cheat mode the menu just closes; in game the tutorial-exit popup is
	/// shown instead of closing directly.
	/// </summary>
	void OnButton_btn_close (GameObject goBtn)
	{
		if(_main == null || _isCheat)
		{
			Close();
		}
		else
		{
			_main.DummyServer._directionTutorial.OnShowPopupTutotialExit();
		}
	}
	
	void Close ()
	{
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Does nothing when _main is null. Otherwise it waits for the match to set _tutorialReady,
	/// pauses 0.2 s, plays "tutorial_menu_out" to the end, re-enables the base UI, and clears the
	/// flag so the next wait starts fresh before the menu is destroyed.
	/// </summary>
	public IEnumerator CoClose()
	{
		if(_main != null)
		{
			while(!_main._tutorialReady)
				yield return null;
			
			yield return new WaitForSeconds(0.2f);
			
			yield return StartCoroutine(util.WaitAnimation(GetComponent<Animation>(), "tutorial_menu_out"));
			_main.ActiveBaseUI(true);
			_main._tutorialReady = false;
			Destroy (this.gameObject);
		}
	}
}
