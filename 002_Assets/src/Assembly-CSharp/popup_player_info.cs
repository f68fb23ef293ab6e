/*
 * Shows an in-game profile popup for one player: name, guild, joy grade, the equipped character as
 * a 3D model with stat bars, the equipped dice with stars and abilities, and a single action
 * button. Awake caches child objects and attaches click handlers, so it must run before Show uses
 * those references. Show fills every widget from a GamePlayer and picks which of the seven buttons
 * is visible from the player's relation to the local owner. The friend and auto-play handlers swap
 * buttons in place. Close plays the exit sound and animation, calls back, then destroys the model
 * and hides the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class popup_player_info : popup_base
{
	/// <summary>
	/// Each value except BT_TYPE_END is an index into _goBtn, and BT_TYPE_END equals 7, the array's
	/// length.
	/// </summary>
	public enum BTN_TYPE
	{
		BT_ADD_FRIEND,
		BT_ADD_ING_FRIEND,
		BT_MY_FRIEND,
		BT_NPC,
		BT_AUTO_GAME,
		BT_AUTO_GAME_ING,
		BT_AUTO_GAME_OFF,
		BT_TYPE_END
	}

	/// <summary>
	/// Set by Show; the friend-request handler and the button choice both read it.
	/// </summary>
	private long _curPlayerID;

	private UnityEngine.GameObject _go_buff_stat_object;

	private UnityEngine.GameObject _goCharacter3DRoot;

	private UnityEngine.GameObject _goCharacter;

	private UnityEngine.GameObject _goBG;

	/// <summary>
	/// Filled in Awake in the same order as BTN_TYPE; Show activates exactly one entry.
	/// </summary>
	private readonly UnityEngine.GameObject[] _goBtn = new UnityEngine.GameObject[7];

	private UILabel _lblCharacterName;

	private UILabel _lblDiceName;

	private Animation _charAnimation;

	private CharacterMotionControl _motionControl;

	/// <summary>
	/// Holds IDs that got a friend request from this popup instance and is never cleared here. Show
	/// checks FriendManager before this set, so a player who is already a friend shows as a friend
	/// rather than pending.
	/// </summary>
	private readonly HashSet<long> _requestFriendList = new HashSet<long>();

	public popup_player_info()
	{
		this._PopupType = popup_base.INGAME_POPUP.POPUP_PLAYER_INFO;
		this._IsBackBtnClosed = true;
	}

	private void Awake()
	{
		this._goBtn[0] = util.Find(base.gameObject, "btn_add_friends", false);
		this._goBtn[1] = util.Find(base.gameObject, "btn_add_ing_friends", false);
		this._goBtn[2] = util.Find(base.gameObject, "btn_my_friends", false);
		this._goBtn[3] = util.Find(base.gameObject, "btn_npc", false);
		this._goBtn[4] = util.Find(base.gameObject, "btn_auto_game", false);
		this._goBtn[5] = util.Find(base.gameObject, "btn_auto_game_ing", false);
		this._goBtn[6] = util.Find(base.gameObject, "btn_auto_game_off", false);
		this._go_buff_stat_object = util.Find(base.gameObject, "character_slot/stat_info", false);
		this._goCharacter3DRoot = util.Find(base.gameObject, "character_slot/3d_root", false);
		this._lblCharacterName = util.GetComponent<UILabel>(base.gameObject, "character_info/sp_char_name", false);
		this._lblDiceName = util.GetComponent<UILabel>(base.gameObject, "dice_slot/sp_dice_name", false);
		this._goBG = util.Find(base.gameObject, "sp_bg", false);
		this._motionControl = util.GetOrAddComponent<CharacterMotionControl>(base.gameObject);
		// Only the add-friend and auto-game buttons get click handlers in this code.
		UIEventTrigger uIEventTrigger = this._goBtn[0].AddComponent<UIEventTrigger>();
		EventDelegate eventDelegate = new EventDelegate();
		// NGUI binds the handler by method name, so renaming OnButton_RequestFriend silently
		// breaks the click.
		eventDelegate.Set(this, "OnButton_RequestFriend");
		uIEventTrigger.onClick.Add(eventDelegate);
		uIEventTrigger = this._goBtn[4].AddComponent<UIEventTrigger>();
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.Set(this, "OnButton_RequestAutoPlay");
		uIEventTrigger.onClick.Add(eventDelegate2);
	}

	/// <summary>
	/// Sends the request without waiting for a reply, records the ID so a later Show keeps the
	/// pending button, and switches the add button to the pending one.
	/// </summary>
	public void OnButton_RequestFriend()
	{
		WebNetworkMgr.instance.SendRequestFriend(null, this._curPlayerID);
		this._requestFriendList.Add(this._curPlayerID);
		this._goBtn[0].SetActive(false);
		this._goBtn[1].SetActive(true);
	}

	public void OnButton_RequestAutoPlay()
	{
		// During the dummy-server tutorial only a toast is shown and auto play is not turned on.
		if (this._main.UseDummyServer && this._main.DummyServer._directionTutorial != null)
		{
			this._main.ShowToastForTutorial(this._main.DummyServer._directionTutorial._toastBox, "new_tuto_play_034", 1.2f, true);
			return;
		}
		// If it is the owner's turn and the dice are not yet thrown (phase BEFORE_DICE_PHASE or
		// NONE), they are thrown at once.
		if (GameGlobal.Instance().IsOwner(this._main._turnControl.CurrentTurnUserId()))
		{
			ingame_main.TURN_PHASE curTurnPhase = this._main.CurTurnPhase;
			if (curTurnPhase == ingame_main.TURN_PHASE.BEFORE_DICE_PHASE || curTurnPhase == ingame_main.TURN_PHASE.NONE)
			{
				this._main._diceControl.AutoThrowDice();
			}
		}
		// Looks up the owner by accountSeq. Auto play and the button swap happen only if the owner
		// is not bankrupt, while the dice throw above does not check this.
		ingame_main.Player ownerPlayer = this._main.GetPlayers()[GameGlobal.Instance().OwnerInfo.accountSeq];
		if (!ownerPlayer.Bankruptcy)
		{
			this._main.OnAutoPlay(true, false);
			this._goBtn[4].SetActive(false);
			this._goBtn[5].SetActive(true);
		}
	}

	public void Show(GamePlayer gPlayer)
	{
		// Marks this popup as the front one; Close clears the mark only if it still points here.
		popup_base._CurrentFontPopup = this._PopupType;
		this._goBG.SetActive(true);
		// The back button is routed to OnButton_btn_close.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0f, null);
		this._curPlayerID = gPlayer.PlayerID;
		UILabel component = util.Find(base.gameObject, "character_name/text_name", false).GetComponent<UILabel>();
		component.color = gPlayer.ColorSet.CharacterName_UserInfo.rgbColor;
		UILabel component2 = util.Find(base.gameObject, "character_name/text_name", false).GetComponent<UILabel>();
		component2.text = gPlayer.NickName();
		component2.UseArial = StringManager.Instance().IsExistMismatchedLanguage(gPlayer.NickName());
		GameObject gameObject = util.Find(base.gameObject, "character_name/guild_name", false);
		gameObject.GetComponent<UILabel>().color = gPlayer.ColorSet.GuildName_UserInfo.rgbColor;
		GameObject gameObject2 = util.Find(base.gameObject, "character_name/guild_name", false);
		// Places the guild label right after the name: name at x 10 with width 120 puts the guild
		// at x 130.
		gameObject2.transform.localPosition = new Vector3(component2.transform.localPosition.x + component2.localSize.x, gameObject2.transform.localPosition.y, gameObject2.transform.localPosition.z);
		string text = Utility.ByteToString(gPlayer.UserInfo.guildName, -1);
		// The guild is shown, as "(name)", only when guildSeq is positive and the decoded name is
		// non-empty.
		if (0L < gPlayer.UserInfo.guildSeq && !string.IsNullOrEmpty(text))
		{
			gameObject2.SetActive(true);
			UILabel component3 = gameObject2.GetComponent<UILabel>();
			component3.text = string.Format("({0})", text);
			component3.UseArial = StringManager.Instance().IsExistMismatchedLanguage(text);
		}
		else
		{
			gameObject2.SetActive(false);
		}
		UILabel component4 = util.Find(base.gameObject, "character_name/joy_grade/Label", false).GetComponent<UILabel>();
		component4.text = StringManager.Instance().GetJoyGrade(gPlayer.WalletJoy);
		ITEM_CHARACTER iTEM_CHARACTER = DataManager.instance._itemCharacterMap[gPlayer.EquipInfo.character.iteminfo_char_ID];
		if (iTEM_CHARACTER != null)
		{
			GameObject original = ResourceManager.Load<GameObject>(iTEM_CHARACTER.lobby3DPrefabPath);
			// Clears the previous model so repeated Show calls do not stack characters. The
			// "character" holder is moved 2 units along z, the prefab under it is scaled by
			// scale_UserCharacter, and a shadow is attached at its "shadow_mount" child with x and
			// y set to scale_Shadow.
			NGUITools.DestroyChildren(this._goCharacter3DRoot.transform);
			this._goCharacter = NGUITools.AddChild(this._goCharacter3DRoot);
			this._goCharacter.name = "character";
			this._goCharacter.transform.localPosition = new Vector3(this._goCharacter.transform.localPosition.x, this._goCharacter.transform.localPosition.y, this._goCharacter.transform.localPosition.z + 2f);
			GameObject transform = NGUITools.AddChild(this._goCharacter, original);
			transform.name = "bird";
			Vector3 vector = transform.transform.localScale * (float)iTEM_CHARACTER.scale_UserCharacter;
			transform.transform.localScale = vector;
			GameObject original2 = ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby");
			GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(original2);
			Transform mount_tr = util.FindChildRecursive(transform.transform, "shadow_mount", false);
			gameObject3.transform.parent = mount_tr;
			gameObject3.transform.position = mount_tr.transform.position;
			gameObject3.transform.localScale = new Vector3((float)iTEM_CHARACTER.scale_Shadow, (float)iTEM_CHARACTER.scale_Shadow, gameObject3.transform.localScale.z);
			// Gives the new model and shadow the root's layer.
			NGUITools.SetLayer(this._goCharacter3DRoot, this._goCharacter3DRoot.layer);
			this._charAnimation = transform.GetComponentInChildren<Animation>();
		}
		this._lblCharacterName.text = StringManager.Instance().GetString(iTEM_CHARACTER.nameIndex, null);
		this._lblDiceName.text = StringManager.Instance().GetString(DataManager.instance._itemDiceMap[gPlayer.EquipInfo.dice.iteminfo_dice_ID].nameIndex, null);
		util.Find(base.gameObject, "user_color", false).GetComponent<UISprite>().color = gPlayer.ColorSet.BrushColor_UserInfo.rgbColor;
		// Level is enchant_value + 1, so enchant 0 shows "Lv 1".
		util.Find(base.gameObject, "character_slot/character_lv", false).GetComponent<UILabel>().text = string.Format("Lv {0}", gPlayer.EquipInfo.character.enchant_value + 1L);
		// Star objects 2star to 8star; only the one where grade + 2 equals i is active, so grade 3
		// shows 5star. A grade outside 0 to 6 shows none.
		for (int i = 2; i < 9; i++)
		{
			util.Find(base.gameObject, string.Format("character_slot/star_info/{0}star", i), false).SetActive((long)(gPlayer.EquipInfo.character.grade + 2) == (long)i);
		}
		// Rows staut01 to staut07 map to the first seven entries of _lstCharacterAbilityDisplay;
		// rows whose abilityDisplay is not 1 are hidden.
		for (int j = 0; j < 7; j++)
		{
			GameObject gameObject4 = util.Find(base.gameObject, string.Format("character_staut/staut{0:D2}", j + 1), false);
			CharacterAbilityDisplay characterAbilityDisplay = DataManager.instance._lstCharacterAbilityDisplay[j];
			if (characterAbilityDisplay.abilityDisplay == 1)
			{
				gameObject4.SetActive(true);
				int charAbilityValue = this._main.GetCharAbilityValue(gPlayer.PlayerID, (Define.ABILITY_TYPE)characterAbilityDisplay.abilityType, false);
				// A zero value greys the name with NGUI color markup using disableNameColor and
				// leaves the number blank.
				if (charAbilityValue == 0)
				{
					util.Find(gameObject4, "label", false).GetComponent<UILabel>().text = string.Format("[{0}]{1}[-]", characterAbilityDisplay.disableNameColor, StringManager.Instance().GetAbilityName((Define.ABILITY_TYPE)characterAbilityDisplay.abilityType));
					util.Find(gameObject4, "staut/label", false).GetComponent<UILabel>().text = string.Empty;
				}
				else
				{
					util.Find(gameObject4, "label", false).GetComponent<UILabel>().text = StringManager.Instance().GetAbilityName((Define.ABILITY_TYPE)characterAbilityDisplay.abilityType);
					UILabel component5 = util.Find(gameObject4, "staut/label", false).GetComponent<UILabel>();
					component5.text = charAbilityValue.ToString();
					// Values above 100 use the over color.
					if (charAbilityValue > 100)
					{
						component5.color = UIDefine.CharacterStatLabelColorOver;
					}
					else
					{
						component5.color = UIDefine.CharacterStatLabelColorDefault;
					}
				}
				// The bar is set with 200 as its maximum.
				UtilForNGUI.SetSliderValue(util.Find(gameObject4, "staut", false).GetComponent<UIProgressBar>(), (float)charAbilityValue, 200f);
			}
			else
			{
				gameObject4.SetActive(false);
			}
		}
		util.Find(base.gameObject, "character_name/grade", false).SetActive(false);
		// Dice texture name comes from the zero-padded ID, so ID 7 gives "dice_07".
		string str = string.Format("dice_{0:D2}", gPlayer.EquipInfo.dice.iteminfo_dice_ID);
		UITexture component6 = util.Find(base.gameObject, "dice_slot/img_dice", false).GetComponent<UITexture>();
		component6.mainTexture = (ResourceManager.Load(string.Format("Sprite/icon_group/img_shop/{0}", str)) as Texture);
		// Dice stars 1star to 6star; only the one equal to enchant_value + 1 is active.
		for (int k = 1; k < 7; k++)
		{
			util.Find(base.gameObject, string.Format("dice_slot/star_info/{0}star", k), false).SetActive(gPlayer.EquipInfo.dice.enchant_value + 1L == (long)k);
		}
		ITEM_DICE itemData = null;
		// Up to four dice ability rows. A row is hidden when its type is negative or its value is
		// zero; otherwise the value is shown as a percent.
		if (DataManager.instance.GetItemInfo(gPlayer.EquipInfo.dice.iteminfo_dice_ID, out itemData))
		{
			for (int l = 0; l < 4; l++)
			{
				int totalAbilityType = 0;
				long totalAbilityValue = 0L;
				GameObject gameObject5 = util.Find(base.gameObject, string.Format("dice_status/staut0{0}", l + 1), false);
				DataManager.instance.GetDiceAbility(itemData.abilityIndex, l, gPlayer.EquipInfo.dice.iteminfo_dice_ID, gPlayer.EquipInfo.dice.enchant_value, out totalAbilityType, out totalAbilityValue);
				if (totalAbilityType < 0 || totalAbilityValue == 0L)
				{
					gameObject5.SetActive(false);
				}
				else
				{
					gameObject5.SetActive(true);
					util.Find(gameObject5, "abillity_name", false).GetComponent<UILabel>().text = StringManager.Instance().GetAbilityName((Define.ABILITY_TYPE)totalAbilityType);
					util.Find(gameObject5, "text_num", false).GetComponent<UILabel>().text = string.Format("{0}%", totalAbilityValue);
				}
			}
		}
		// For the owner the button is auto-off if bankrupt, auto-in-progress if auto play is on,
		// and auto otherwise. Other players with accountSeq of 0 or more, or any player in a fake
		// play type, get friend, pending or add-friend, or NPC during the in-game tutorial.
		// Everyone else gets NPC.
		popup_player_info.BTN_TYPE btn_TYPE = popup_player_info.BTN_TYPE.BT_ADD_FRIEND;
		if (GameGlobal.Instance().IsOwner(this._curPlayerID))
		{
			if (this._main.GetPlayers()[this._curPlayerID].Bankruptcy)
			{
				btn_TYPE = popup_player_info.BTN_TYPE.BT_AUTO_GAME_OFF;
			}
			else if (this._main.IsAutoPlay)
			{
				btn_TYPE = popup_player_info.BTN_TYPE.BT_AUTO_GAME_ING;
			}
			else
			{
				btn_TYPE = popup_player_info.BTN_TYPE.BT_AUTO_GAME;
			}
		}
		else if (0L <= gPlayer.UserInfo.accountSeq || DataManager.instance.IsPlayTypeFake(GameGlobal.Instance().currentGradeType))
		{
			if (!GameGlobal.Instance().isIngameTutorial)
			{
				UserInfo friend = Singleton<FriendManager>.instance.GetFriend(this._curPlayerID);
				if (friend != null)
				{
					btn_TYPE = popup_player_info.BTN_TYPE.BT_MY_FRIEND;
				}
				else if (this._requestFriendList.Contains(this._curPlayerID))
				{
					btn_TYPE = popup_player_info.BTN_TYPE.BT_ADD_ING_FRIEND;
				}
				else
				{
					btn_TYPE = popup_player_info.BTN_TYPE.BT_ADD_FRIEND;
				}
			}
			else
			{
				btn_TYPE = popup_player_info.BTN_TYPE.BT_NPC;
			}
		}
		else
		{
			btn_TYPE = popup_player_info.BTN_TYPE.BT_NPC;
		}
		// Exactly one button ends up active and the rest are hidden.
		for (int m = 0; m < this._goBtn.Length; m++)
		{
			this._goBtn[m].SetActive(m == (int)btn_TYPE);
		}
		util.ShowBuffStat(this._go_buff_stat_object, gPlayer.EquipInfo.character.iteminfo_char_ID, -1, false);
		base.Show();
		this._motionControl.SetIdleMotionList(IDLE_MOTION_STATE.INGAME);
		// Idle motions are played on the Animation found in the new model.
		base.StartCoroutine(this._motionControl.UpdateIdleAni(this._charAnimation));
	}

	private void OnButton_btn_close(GameObject go)
	{
		// Passes true, so the callback receives bOk as true.
		base.StartCoroutine(this.Close(true));
	}

	protected override IEnumerator Close(bool bOk)
	{
		// Cleared first and checked again after the animation and callback; if it is true again by
		// then, teardown is skipped and the popup stays up with its model.
		this._isShow = false;
		base.StopCoroutine(this._motionControl.UpdateIdleAni(this._charAnimation));
		this._goBG.SetActive(false);
		SoundInfo soundInfo = new SoundInfo();
		soundInfo.isBGM = false;
		soundInfo.soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out";
		SoundManager.instance.Play(soundInfo);
		// Waits for the exit animation only when that clip exists on the popup.
		if (base.gameObject.GetComponent<Animation>().GetClip("common_popup_out"))
		{
			yield return base.StartCoroutine(util.WaitAnimation(base.gameObject.GetComponent<Animation>(), "common_popup_out"));
		}
		if (this._callBackFunc != null)
		{
			this._callBackFunc(bOk);
		}
		if (!this._isShow)
		{
			// Destroys the model and clears the 3D root, tells the popup manager this popup is no
			// longer current, then deactivates.
			if (this._goCharacter != null)
			{
				UnityEngine.Object.Destroy(this._goCharacter);
			}
			NGUITools.DestroyChildren(this._goCharacter3DRoot.transform);
			this._main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.PLAYER_INFO);
			base.gameObject.SetActive(false);
		}
		// Resets the front-popup mark only if no other popup took it meanwhile.
		if (popup_base._CurrentFontPopup == this._PopupType)
		{
			popup_base._CurrentFontPopup = popup_base.INGAME_POPUP.POPUP_NONE;
		}
		yield break;
	}
}
