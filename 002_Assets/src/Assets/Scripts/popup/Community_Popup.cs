/*
 * Lobby popup with three entry buttons, for friends, ranking and guild. Each button is a nested
 * Community_Btn that shows as on or off depending on the player's level. Once the open animation
 * ends, the popup wires its close actions and starts each button's unlock effect. A coroutine
 * waits until all three effects report finished, then refreshes the new marks and shows the lobby
 * tooltip. Every button action and the close button do nothing while any effect is still running.
 */
using System;
using System.Collections;
using UnityEngine;

public class Community_Popup : POPUP_Base
{
	
	private Community_Btn _btnFriend;
	private Community_Btn _btnRanking;
	private Community_Btn _btnGuild;

	private bool _initiazlied;

	protected override void Awake()
	{
		_BindComponent = false;

		base.Awake();
	}

	void InitComponent()
	{
		GameObject goBtnFriend = util.FindChildRecursive(gameObject.transform, "btn_friend", true).gameObject;
		_btnFriend = util.GetOrAddComponent<Community_Btn>(goBtnFriend);
		_btnFriend.Initialize(8, GameGlobal.Instance().GetLimitedContentLevel("FRIEND"), ()=>
		{
			// Touches are dropped until all three unlock effects have finished, so no popup or
			// scene change can start mid-animation.
			if(IsAllFinishedLockOpenEffect() == false) return;

			PopupManager.ShowPopupEx(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.FRIENDS,
				hasCamera = true,
				arg = new Game_Friends_Popup.ARG()
				{
					_State = Game_Friends_Popup.STATE.RECOMMENDED,
				},
			});
		});

		GameObject goBtnRanking = util.FindChildRecursive(gameObject.transform, "btn_ranking", true).gameObject;
		_btnRanking = util.GetOrAddComponent<Community_Btn>(goBtnRanking);
		_btnRanking.Initialize(7, GameGlobal.Instance().GetLimitedContentLevel("RANKING"), ()=>
		{
			if(IsAllFinishedLockOpenEffect() == false) return;

			NetworkProcess.Instance().Send_CG_UPDATE_GAME_RECORD_INFO();
		});

		GameObject goBtnGuild = util.FindChildRecursive(gameObject.transform, "btn_guild", true).gameObject;
		_btnGuild = util.GetOrAddComponent<Community_Btn>(goBtnGuild);
		_btnGuild.Initialize(6, GameGlobal.Instance().GetLimitedContentLevel("GUILD"), ()=>
		{
			if(IsAllFinishedLockOpenEffect() == false) return;

			// Close runs before the scene change, so the community icon is updated and the popup
			// is closed first.
			Close();

			// A positive guildSeq sends the player to the guild scene; zero or negative sends them
			// to the guild creation scene.
			if(GameGlobal.Instance().OwnerInfo.guildSeq > 0)
			{
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD, false, false, false);
			}
			else
			{
				GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD_CREATE, false, false, false);
			}
		});
	}

	void OnEnable()
	{
		if(GameGlobal.Instance().GetPrevScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE)
		{
			GameGlobal.Instance().ClearPrevScene();
		}

		// The _initiazlied guard means re-enabling the popup does not search for or re-create the
		// buttons.
		Initialize();
	}

	void Initialize()
	{
		if(_initiazlied == false)
		{
			InitComponent();
		}

		_initiazlied = true;
	}

	internal override void OpenAnimationEnd(string animationName)
	{
		base.OpenAnimationEnd(animationName);

		// The close button and back-button handler are wired only after the open animation, so
		// neither can close the popup while it is opening.
		UIEventListener.Get( util.Find(gameObject, "btn_close") ).onClick = OnButton_Btn_Close;
		BackButtonController.instance.AddComponentEvent(this, "OnButton_Btn_Close");

		// Started by name, which lets Unity's StopCoroutine by name stop it.
		StartCoroutine("CoShowUnlockEffect");
	}

	IEnumerator CoShowUnlockEffect()
	{
		_btnFriend.ShowLockOpenEffect();
		_btnRanking.ShowLockOpenEffect();
		_btnGuild.ShowLockOpenEffect();

		// The frame is yielded before each check, so the tooltip step always starts at least one
		// frame after the effects begin.
		while(true)
		{
			yield return null;

			if(IsAllFinishedLockOpenEffect() == false) continue;

			break;
		}

		yield return new WaitForEndOfFrame();

		RefreshAllButtonsNewIcon();
		ShowLobbyUITooltip();
	}

	bool IsAllFinishedLockOpenEffect()
	{
		// A null button means InitComponent has not run yet, and that counts as not finished.
		if(_btnFriend == null || _btnFriend.IsFinishedLockOpenEffect() == false) return false;
		if(_btnRanking == null || _btnRanking.IsFinishedLockOpenEffect() == false) return false;
		if(_btnGuild == null || _btnGuild.IsFinishedLockOpenEffect() == false) return false;

		return true;
	}

	void ShowLobbyUITooltip()
	{
		// Takes the text after the last '/', so "UI/Community_Popup" gives "Community_Popup"; a
		// name with no slash is used whole.
		string[] strFullPath = this.name.Split ('/');
		string strTargetName = strFullPath [strFullPath.Length - 1];

		GameGuideManager.Instance ().ShowLobbyUITooltip (strTargetName);
	}

	private void OnButton_Btn_Close(GameObject goBtn)
	{
		// Only the close button restarts the game guide; guild navigation goes through Close
		// directly and skips it.
		if(IsAllFinishedLockOpenEffect() == false) return;

		LobbySceneMessage lobbyScene = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if(lobbyScene != null)
		{
			lobbyScene.RestartGameGuide ();
		}

		Close();
	}

	void Close()
	{
		LobbySceneMessage lobbyScene = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
		if(lobbyScene != null)
		{
			lobbyScene.UpdateCommunityIcon();
		}

		PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
	}

	public void RefreshAllButtonsNewIcon()
	{
		_btnFriend.SetNewMark(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.CommunityFriends));
		// The ranking button never shows a new mark.
		_btnRanking.SetNewMark(false);
		_btnGuild.SetNewMark(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.CommunityGuild));
	}

	public class Community_Btn : MonoBehaviour
	{
		GameObject _goNew;
		GameObject _goOn;
		GameObject _goOff;

		Animation _aniLockOpen;
		GameObject _effLabelItem;

		System.Action _onTouchEvent;

		ContentOpenEventManager.Type _type;
		int _limitLevel;

		bool _bFinishLockOpenEvent;
		bool _initiazlied;

		public void Initialize(int type, int limitLevel, System.Action cbOnTouch)
		{
			// Only the first call takes effect; later calls keep the original type, level limit
			// and callback.
			if(_initiazlied) return;

			_type = (ContentOpenEventManager.Type)type;
			_onTouchEvent = cbOnTouch;
			_limitLevel = limitLevel;

			_goNew = util.Find(gameObject, "on/new");
			_goOn = util.Find(gameObject, "on");
			_goOff = util.Find(gameObject, "off");

			_aniLockOpen = util.GetComponent<Animation>(gameObject, "on/SocFx_open/Lock_open");
			_effLabelItem = util.Find(gameObject, "on/SocFx_open/eff_label_item");

			_goNew.SetActive (false);
			
			int myLv = GameGlobal.Instance ().GetMyLevel ();
			// Reaching the limit level exactly is enough, for example level 10 against a limit of
			// 10 shows the on state.
			if(myLv >= _limitLevel)
			{
				_goOn.SetActive (true);
				_goOff.SetActive (false);

				// The lock animation object is active only when the manager still allows the open
				// effect for this type, and it is stopped so the effect coroutine can play it from
				// the start.
				if(Singleton<ContentOpenEventManager>.instance.EnableShowOpenEffect(_type))
				{
					_aniLockOpen.gameObject.SetActive(true);
					_aniLockOpen.Stop();
				}
				else
				{
					_aniLockOpen.gameObject.SetActive(false);
				}

				_effLabelItem.SetActive(false);
			}
			else
			{
				_goOn.SetActive (false);
				_goOff.SetActive (true);

				// A locked button shows the Level_contents_open_001 text formatted with its limit
				// level.
				util.GetComponent<UILabel> (_goOff, "lb_lock").text = StringManager.Instance ().GetString ("Level_contents_open_001", _limitLevel);

				_aniLockOpen.gameObject.SetActive(false);
				_effLabelItem.SetActive(false);
			}

			UIEventListener.Get(gameObject).onClick = OnButton_btn;

			_initiazlied = true;
		}

		public void ShowLockOpenEffect()
		{
			if(_initiazlied == false) return;

			// Stopping by name before starting means repeated calls restart the effect instead of
			// running two copies at once.
			StopCoroutine("CoLockOpenEffect");
			StartCoroutine("CoLockOpenEffect");
		}

		IEnumerator CoLockOpenEffect()
		{
			// When the effect is not allowed, the button reports finished at once, so the popup's
			// wait loop does not block on it.
			if(Singleton<ContentOpenEventManager>.instance.EnableShowOpenEffect(_type) == false)
			{
				_bFinishLockOpenEvent = true;
				yield break;
			}

			// Switching the label effect off and then on restarts it even if it was already
			// active.
			_effLabelItem.SetActive(false);
			_effLabelItem.SetActive(true);
			yield return StartCoroutine(util.WaitAnimation(_aniLockOpen, "lock_open"));

			_bFinishLockOpenEvent = true;

			// Records that this type's open effect has been played, after the finished flag is
			// set.
			Singleton<ContentOpenEventManager>.instance.SetOpenEffectState(_type);

			yield return null;
		}

		public void SetNewMark(bool value)
		{
			if(_initiazlied == false) return;

			_goNew.SetActive (value);
		}

		public bool IsFinishedLockOpenEffect()
		{
			return _bFinishLockOpenEvent;
		}

		private void OnButton_btn(GameObject goBtn)
		{
			// The level is checked again on each click, so a button that was locked when it was
			// set up does not fire its callback.
			if (_limitLevel > GameGlobal.Instance ().GetMyLevel ()) return;

			if(_onTouchEvent != null)
			{
				_onTouchEvent();
			}
		}
	}
}
