/*
 * Runs the lobby scene. OnEnable records the previous and current class type, starts the lobby
 * music, routes server packets to ReceiverObj and, once the UI root exists, calls StartEnable to
 * refresh the lobby icons and send the ranking, mail, notice, chat and guild requests. CoStart
 * handles a missing nickname and then calls CheckPopups, whose ShowPopups coroutine waits for the
 * ranking answer and shows a fixed chain of popups, each waiting until _PopupCnt is zero. The
 * ranking callbacks set _bFinishResponseRanking and _bHanRankSeasonInfo, which ShowPopups reads.
 * _guiLobby is set in StartEnable and used by most later steps.
 */
using Facebook.Unity;
using GodLib;
using DralaTo;
using LitJson;
using ObveVik;
using ObveVik.Packet;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class LobbySceneMessage : SceneMessageEx
{
	public bool _IsPremiumCharacterGacha;

	/// <summary>
	/// Set after the mail voice plays once; nothing here clears it, so the voice plays at most once
	/// per instance.
	/// </summary>
	private bool _mailReceiveSoundPlayed;

	/// <summary>
	/// The root cast to GUIlobby in StartEnable; it stays null before that, which is why the public
	/// refresh methods check it.
	/// </summary>
	private GUIlobby _guiLobby;

	/// <summary>
	/// Time the ranking request was sent; ShowPopups waits on it only while it is above zero.
	/// </summary>
	private long _rankingRequestTick = 0L;

	/// <summary>
	/// Set to true on every path that ends the ranking request chain, whether it succeeded or
	/// failed, so ShowPopups can stop waiting.
	/// </summary>
	private bool _bFinishResponseRanking = false;

	/// <summary>
	/// True when last season's rank and accrue joy match a reward entry; ShowPopups then shows
	/// RANK_SEASON_REWARD.
	/// </summary>
	private bool _bHanRankSeasonInfo = false;

	public override GameGlobal.SCENE _SceneType
	{
		get
		{
			return GameGlobal.SCENE.SCENE_LOBBY;
		}
	}

	public override string _ComponentName
	{
		get
		{
			return "GUIlobby";
		}
	}

	public override string _PrefabName
	{
		get
		{
			return "UI/Prefab/OutGame/Lobby_UI_Root";
		}
	}

	private void OnEnable()
	{
		BackButtonController.instance.Wait = false;

		GameGlobal.Instance()._curClassType = (int)GameGlobal.Instance().GetCurClassType();
		// The stored value is read before it is overwritten, so _lastClassType holds the class
		// from the previous lobby entry; on the first run the default is the current class, so no
		// change is seen.
		GameGlobal.Instance()._lastClassType = PlayerPrefs.GetInt(PlayerPrefsKey.LAST_CLASS_ENTER_TYPE, GameGlobal.Instance()._curClassType);
		PlayerPrefs.SetInt(PlayerPrefsKey.LAST_CLASS_ENTER_TYPE, GameGlobal.Instance()._curClassType);
		
		Initialize();

		SoundManager.instance.Play(new SoundInfo
		{
			isBGM = true,
			soundName = "Sound/BGM_Lobby",
			isFadeOut = true
		});

		SoundManager.instance.PlayEffectLoopSound ("FX_Amb_Lobby");

		// Registered before StartEnable sends the mail list request, so that reply reaches
		// ReceiverObj.
		NetworkProcess.Instance().SetDelegateUpdateScene(new DelegateUpdateScene(ReceiverObj));

		// StartEnable works on _CurrentRoot, so it is skipped while the root is not loaded.
		if (_CurrentRoot == null)
		{
			return;
		}

		StartEnable();
	}

	private void StartEnable()
	{
		_CurrentRoot.gameObject.SetActive(true);

		// _CurrentRoot must be a GUIlobby here; every later line in this method uses _guiLobby.
		_guiLobby = (_CurrentRoot as GUIlobby);
		_guiLobby.Initialize();
		_guiLobby.UpdateMyInfo();
		_guiLobby.RefreshInventoryNewIcon();
		_guiLobby.RefreshMailBoxNewIcon();
		_guiLobby.RefreshMissionNewIcon();
		// This check may roll a random number and write PlayerPrefs, so it runs once per enable,
		// and its result is cached for ShowPopups and the lobby UI.
		bool isActive = checkSpecialShopClassDown_Active();
		GameGlobal.Instance().bSpecailShopClassDownOpen = isActive;
		_guiLobby._isClassDown = isActive;
		_guiLobby.RefreshSpecialIcon(true, false, GameGlobal.Instance().isFirstSpecialShop);
		GameGlobal.Instance().ReconnectForUrgentNotice();

		// The flags are cleared and the tick stamped before the request, so ShowPopups waits for
		// this request's answer and not a stale one.
		_bHanRankSeasonInfo = false;
		_bFinishResponseRanking = false;
		_rankingRequestTick = TimeManager.GetCurrntUTCTime();
		FriendManager.instance.SendGetMyAccrueJoyRankInfo(false, (bool success) => OnSendGetMyAccrueJoyRankInfo(success));

		NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();

		_guiLobby.SetImageNoticeCount(JoypleController.instance.GetImageNoticeCount());
		if (JoypleController.instance.GetImageNoticeCount() <= 0)
		{
			// The callback may run after the scene has changed, so it checks the scene and looks
			// up the current root's GUIlobby instead of using this instance.
			JoypleController.instance.GetImageNotice(() =>
			{
				if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOBBY)
				{
					return;
				}

				GUIlobby lobby = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIlobby>();
				if (lobby == null)
				{
					return;
				}

				lobby.SetImageNoticeCount(JoypleController.instance.GetImageNoticeCount());
			});
		}

		if (!NetworkManager.Instance.IsChatServerConnected())
		{
			ChatManager.Instance.ConnectServer();
		}

		// A guild member whose guild owner info is not loaded gets the community icon refreshed
		// after that info arrives; every other case refreshes it at once.
		if (GameGlobal.Instance().OwnerInfo.guildSeq > 0L)
		{
			if (GuildManager.instance._ownerInfo == null)
			{
				GuildManager.instance.SendOwnerInfo((bool success) =>
				{
					UpdateCommunityIcon();
				}, false);
			}
			else
			{
				UpdateCommunityIcon();
			}
		}
		else
		{
			UpdateCommunityIcon();
		}

		GameGuideManager.Instance().SendCompleteMatchTutorial();
		GameGlobal.Instance().SetActiveUICameraInput(true);

		StartCoroutine(CoStart());
	}

	/// <summary>
	/// Undoes what CoStart's manual nickname path did: it shows the HUD and root again and runs the
	/// CheckPopups call that CoStart skipped when isFirst was set.
	/// </summary>
	public void OnMakeCreateFirstNick()
	{
		GUIManager.Instance.SetHudActive(true);
		_CurrentRoot.gameObject.SetActive(true);
		_guiLobby.PlayAniLobbyCharacter();
		CheckPopups();
		_guiLobby.RefreshNewbieStampIcon();
	}

	public void RestartGameGuide()
	{
		// Takes the last path segment and strips "_LetterboxSize"; with the current prefab path
		// this gives "Lobby_UI_Root".
		var prefab = _PrefabName.Split('/');
		var name = prefab[prefab.Length - 1].Replace("_LetterboxSize", string.Empty);
		GameGuideManager.Instance().ShowLobbyUITooltip(name);
	}

	private void OnSendGetMyAccrueJoyRankInfo(bool success)
	{
		if (!success)
		{
			_bFinishResponseRanking = true;
			return;
		}

		// The stored value is the season start saved on the previous call. If it equals
		// lastWeekTime, that week is now the previous one, so last season's result is fetched. For
		// example, stored 100 with lastWeekTime 100 fetches it; 200 is then stored, and later
		// entries that week compare 200 with 100 and skip.
		long accessedWeekYmd = Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsKey.RANK_ACCRUEJOY_SEASON_START_TICK, "0"));
		if (accessedWeekYmd == FriendManager.instance._RankInfoAccrueJoy.lastWeekTime)
		{
			FriendManager.instance.SendGetMyAccrueJoyLastRankInfo((bool success2) => OnSendGetMyAccrueJoyLastRankInfo(success2));
		}
		else
		{
			_bFinishResponseRanking = true;
		}

		// Saved on both branches, so the last season is checked at most once after the season
		// changes.
		PlayerPrefs.SetString(PlayerPrefsKey.RANK_ACCRUEJOY_SEASON_START_TICK, FriendManager.instance._RankInfoAccrueJoy.thisWeekTime.ToString());
	}

	private void OnSendGetMyAccrueJoyLastRankInfo(bool success)
	{
		if (!success)
		{
			_bFinishResponseRanking = true;
			return;
		}

		long myRank = FriendManager.instance._lastSeasonRankInfo.rank;
		long accrueJoy = FriendManager.instance._lastSeasonRankInfo.accrue_joy; // 2018.08.28 기존의 rp를 accrue_joy로 변경

		// A non-null entry means the rank and joy earned a season reward.
		RANK_REWARD_INFO rewardInfo = DataManager.instance.GetContainAccrueJoyRankRewardInfo(myRank, accrueJoy);

		if (rewardInfo != null)
		{
			_bHanRankSeasonInfo = true;
		}

		_bFinishResponseRanking = true;
	}

	private IEnumerator CoStart()
	{
		// Chat room info is shown only on return from a game.
		if (GameGlobal.Instance().GetPrevScene() == GameGlobal.SCENE.SCENE_GAME)
		{
			ChatManager.Instance.DisplayRoomInfo();
		}

		GameGlobal.SetHighestClassType(GameGlobal.Instance().GetCurClassType());

		// Waits one frame before checking the nickname.
		yield return null;

		// 닉네임 미설정 유저..
		bool isFirst = false;
		string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName, -1);
		if (string.IsNullOrEmpty(nickName))
		{
			//A/B테스트 대상이면 바로 자동으로 닉네임을 만들어준다.
			if (ABTest.IsActived("auto_nickname", GameGlobal.Instance().OwnerInfo.accountSeq))
			{
				//랜덤 4자릿수 숫자 만들기.
				int intSuffix = UnityEngine.Random.Range(0, 9999);

				//리소스에 등록된 닉네임 리스트중에 랜덤하게 하나 선택한다.
				string autoNickNameKey = DataManager.instance.GetAutoNickNameKey();
				// Random.Range with ints excludes its upper bound, so the suffix is 0 to 9998,
				// appended without zero padding; for example "Name" and 42 give "Name42".
				string autoNickName = StringManager.Instance().GetString(autoNickNameKey);
				//랜덤 숫자 + 닉네임으로 유저 닉네임을 완성시킨다.
				autoNickName = autoNickName + intSuffix.ToString();

				//욕처리 검사
				if (StringManager.Instance().ProcessCheckNick(autoNickName))
				{
					// The nickname is sent only if the check passes; otherwise nothing is sent,
					// and since isFirst stays false the popups still run.
					NetworkProcess.Instance().Send_CG_BUY_ITEM_CHANGE_NICKNAME(-1, -1, autoNickName);
				}
			}
			else
			{
				// Marks the manual nickname path: the HUD and root are hidden, unless debug
				// auto-create is on, and CheckPopups is deferred to OnMakeCreateFirstNick.
				isFirst = true;

				if (!GameGlobal.Instance()._dbgAutoCreateUser)
				{
					GUIManager.Instance.SetHudActive(false);
					if (_CurrentRoot != null)
					{
						_CurrentRoot.gameObject.SetActive(false);
					}
				}

				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.NICKNAME_INPUT,
					arg = new Nickname_Input_Popup.ARG
					{
						_isCreateFirstNick = true,
						_isAutoCreateNick = GameGlobal.Instance()._dbgAutoCreateUser
					}
				});
			}
		}

		if (!isFirst)
			CheckPopups();

		StartCoroutine(LoadFriend());

		// Cached last-week rankers are fetched again when fewer than three are held.
		if (GuildManager.instance._lstLastWeekRanker.Count < 3)
		{
			GuildManager.instance.SendGuildLastWeekRanker(null);
		}

		if (GuildManager.instance._guildSeasonInfo == null)
		{
			GuildManager.instance.SendGuildSeasonInfo(null, true);
		}

		_guiLobby.RefreshInventoryNewIcon();
		_guiLobby.RefreshNewbieStampIcon();

		// Requests the day buff event only if its limit time has passed.
		GetTodayBuffEvent();
	}

	private IEnumerator LoadFriend()
	{
		// Platform friends are fetched once per session flag; the loop polls friendsWaiting every
		// frame until the fetch ends.
		if (!GameGlobal.Instance().JoypleFriendLoad && JoypleUser.Instance.LocalUser != null)
		{
			JoypleController.instance.GetFriends();

			while (JoypleController.instance.friendsWaiting)
			{
				yield return null;
			}

			GameGlobal.Instance().JoypleFriendLoad = true;
		}

		#region 페이스북이 로그인 되어 있는 경우. 친구 초대 업적 달성 여부를 확인한다.
		FriendManager.instance.LoadFriend(() =>
		{
			if (Aether.Facebook.Manager.userAdapter.HasPermission("user_friends")) // 초대 업적의 경우 프로필 및 친구 퍼미션만 체크하면 됨.
			{
				Aether.Facebook.Manager.friendAdapter.LoadUserInfoForFacebookFriend((bool succes) => {
					if (succes)
					{
						// A copy of the Facebook user map is taken so the count stays fixed while
						// the achievements are checked.
						Dictionary<long, UserInfo> temp = new Dictionary<long, UserInfo>(FriendManager.instance._mapFacebookUserInfo);
						foreach (AchievementInfo achievementInfo in DataManager.instance._mapFacebookAchievementInfo.Values)
						{
							if (achievementInfo.mission_type == (int)Define.MISSION_TYPE.FRIEND_INEVITE)
							{
								// The friend count must be strictly greater than mission_cval; for
								// example, a value of 5 needs 6 friends before the claim is sent.
								if (temp.Count > achievementInfo.mission_cval)
								{
									// 완료 가능한 업적이다.
									ObveVik.WebNetworkMgr.instance.Send_FriendInviteAchievement((packetWrapper) => {
										// A reply without a packet is ignored; a nonzero result
										// shows a server error toast.
										if (packetWrapper._ReceivePacket == null)
											return;
										Receive_FacebookFriendCntAchievement packet = packetWrapper._ReceivePacket as Receive_FacebookFriendCntAchievement;
										if (packet.result != 0)
										{
											PopupManager.ShowToastID("ERROR_SERVER2", packetWrapper._wwwErrorCode);
											MLog.Log("Send_UpdateHatchPlayer error");
										}
									}
								, achievementInfo.seq.ToString(), temp.Count.ToString() );
								}
							}
						}
					}
				}, false);
			}
		}, false);
		#endregion
	}

	private void GetTodayBuffEvent()
	{
		if (GameGlobal.Instance().todayBuffEventLimitTime < TimeManager.GetCurrntUTCTime())
		{
			NetworkProcess.Instance().Send_CG_DAY_BUFF_EVENT();
		}
	}

	//실검 팝업 띄울 시, 그 뒤에 랭킹 승급결과 팝업이 올 수 있으니 getjoy 정보 받아올때까지 기달능
	//팝업 화면만 기달리고 세션 연결은 그냥 통과시킴

	public void CheckPopups()
	{
		// Stopping and starting by name keeps only one ShowPopups running, because StopCoroutine
		// with a string stops only coroutines that were started with a string.
		StopCoroutine("ShowPopups");
		StartCoroutine("ShowPopups");
		// The champion effect starts one second later, and only when the lobby has it and it is
		// not already active.
		if (_guiLobby.HasChanpionFX() && !_guiLobby.GetChampionFXActive())
		{
			StartCoroutine(CoStartButtonFX());
		}
	}

	private IEnumerator CoStartButtonFX()
	{
		yield return new WaitForSeconds(1.0f);
		if (_guiLobby != null)
		{
			_guiLobby.SetChampionFX();
		}
	}

	private IEnumerator ShowPopups()
	{
		while (GUIManager.Instance == null)
		{
			yield return null;
		}

		// Waits while the ranking chain is unfinished and fewer than 3 units of GetCurrntUTCTime
		// have passed since the request; for example, a tick of 1000 stops the wait at 1003 at the
		// latest.
		while (!_bFinishResponseRanking && _rankingRequestTick > 0L && _rankingRequestTick + 3L > TimeManager.GetCurrntUTCTime())
		{
			yield return new WaitForEndOfFrame();
		}

		// UI camera input stays off until the lobby root exists.
		GameGlobal.Instance().SetActiveUICameraInput(false);
		while (_CurrentRoot == null)
		{
			yield return null;
		}
		GameGlobal.Instance().SetActiveUICameraInput(true);

		// A snapshot of the game record taken before any popup; the winning streak result checks
		// below read this copy.
		USER_GAME_RECORD currentGameRecordInfo = GameGlobal.Instance().gameRecordInfo.ShallowCopy();

		while (GameGlobal.Instance()._PopupCnt != 0)
		{
			yield return null;
		}

		{
			// 2019.01.18 구독 쿠폰 할인 해제 대응.
			bool retVal = checkSubscriptionExpired();
			// An expired subscription clears the restore flag and zeroes the expired times, so the
			// restore below runs again.
			if (retVal == true)
			{
				GameGlobal.Instance()._RestoreItemExcuted = false;
				resetSubscriptionExpireTime();
			}
		}

		//Subscription 을 package에서 복원합니다.
		if (!GameGlobal.Instance()._RestoreItemExcuted)
		{
			// The flag is set before the call, so the restore is asked for once until an expiry
			// clears it.
			GameGlobal.Instance()._RestoreItemExcuted = true;
			JoypleBillingController.instance.RestoreItem(new JoypleBillingController.CallbackRestore(OnRestored));
		}

		// After a server reconnect the whole popup chain is skipped; the flag is cleared at the
		// end either way.
		if (!GameGlobal._bReconnectServer)
		{
			// 이미지 공지
			if (!GameGlobal.Instance()._isReviewServer && GameGlobal.Instance()._IsImageNoticePopupShowed == false && GameGlobal.IsAllowedContentByMCC("lobby_show_banner_popup"))
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				List<int> notifyList = GameGlobal.Instance().GetEnableLobbyNoticeIndexList();
				if (Enumerable.Count<int>(notifyList) > 0)
				{
					PopupManager.ShowPopupEx(new PopupInfo
					{
						popupType = PopupManager.POPUPTYPE.IMG_NOTICE,
						arg = new Notice_Popup.ARG
						{
							_IsBannerClick = false,
							_bannerClickIndex = 0
						},
						isLock = true,
					});

					GameGlobal.Instance()._IsImageNoticePopupShowed = true;
				}
			}

			// 신입사관
			if (GameGlobal.Instance().monthStampInfo.isNewbe && !GameGlobal.Instance().isShowMonthStamp)
			{
				// The newbie stamp popup needs a negative remind time and a stamp count still
				// below the number of defined stamps.
				long lRemind = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.NEWBIE_STAMP);
				if (lRemind < 0 && GameGlobal.Instance().monthStampInfo.newbeStampCount < DataManager.instance._newbestampList.Count)
				{
					//다른 팝업이 끝날때까지 기달림.
					while (GameGlobal.Instance()._PopupCnt != 0)
					{
						yield return null;
					}

					PopupManager.ShowPopupEx(new PopupInfo
					{
						popupType = PopupManager.POPUPTYPE.NEWBIE_STAMP,
					});
				}
			}

			if (_bHanRankSeasonInfo)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.RANK_SEASON_REWARD,
				});
			}

			//다른 팝업이 끝날때까지 기달림.
			while (GameGlobal.Instance()._PopupCnt != 0)
			{
				yield return null;
			}

			//연승 주간 보상 결과팝업 ㅇㅇ
			int lastWeekWinningCount = WinningStreaksManager.instance.GetLastWeekRewardInfo();
			// Walks the weekly reward list in order and stops at the first entry whose
			// winningCount exceeds last week's count. For example, with counts 3, 5 and 10 and 7
			// wins, the entry for 5 is kept; with 2 wins none is kept and no popup shows.
			int infoCount = DataManager.instance._lstWinningStreaksWeeklyRewardInfo.Count();
			WINNING_STREAKS_REWARD_INFO lastWeekRewardInfo = null;
			for (int i = 0; i < infoCount; ++i)
			{
				WINNING_STREAKS_REWARD_INFO info = DataManager.instance._lstWinningStreaksWeeklyRewardInfo[i];
				if (info.winningCount > lastWeekWinningCount)
				{
					break;
				}

				lastWeekRewardInfo = info;
			}

			if (lastWeekRewardInfo != null)
			{
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_REWARD_RESULT,
					arg = new WinningStreaks_Reward_Result_Popup.ARG
					{
						_WinningCount = lastWeekWinningCount
					}
				});

				// Cleared so the weekly result is not shown again.
				WinningStreaksManager.instance.ResetLastWeekRewardInfo();
			}

			//Ver.1.4.0 - 오늘의 버프이벤트 연속 출석 이벤트가 아닐 때만 팝업 띄우고 있었으나
			//            이전에 띄웠던 버프 이벤트가 아닐 때만 띄우는 것도 체크하도록 함.
			//2019.09.20 - 오늘의 버프이벤트 = 연속 출석 이벤트가 아니면 팝업 띄우도록 함.
			if (GameGlobal.Instance().todayBuffEvent != Define.DAY_BUFF_EVENT.DAY_BUFF_CONTINUOUS_WIN
				&& GameGlobal.Instance().lastDisplayedBuffEvent != GameGlobal.Instance().todayBuffEvent)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.TODAY_BUFF_EVENT,
				});
			}

			//연승 도전 중 게임튕김 결과 팝업을 띄워준다
			if (GameGlobal.Instance().gameRecordInfo.lastType == (int)Define.GAME_TYPE.GAME_TYPE_DISCONNETED)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}
				// This check reads the live game record, not the snapshot.
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.DISCONNECT_RESULT
				});
			}

			// 연승중 승리 시 결과출력
			if ((currentGameRecordInfo.lastType == (int)Define.GAME_TYPE.GAME_TYPE_DISCONNETED) && (currentGameRecordInfo.lastWin != 0) && currentGameRecordInfo.lastChallengeWinningStreak == true)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_RESULT,
					arg = new WinningStreaks_Result_Popup.ARG
					{
						_winningCount = currentGameRecordInfo.winningStreaksDailyCount,
						_isWeeklyRecord = WinningStreaksManager.instance.IsNewWeeklyRecord(WinningStreaksManager.NEW_WEEKLY_RECORD_CHECKER_TYPE.GAME_RESULT)
					}
				});
			}

			//다른 팝업이 끝날때까지 기달림.
			while (GameGlobal.Instance()._PopupCnt != 0)
			{
				yield return null;
			}

			// 연승중 패배 시 결과출력

			bool bShowLosePopup = false;
			bool bShowTimeoutPopup = false;
			bool bShowDefeatedPopup = false;

			// A streak loss counts only when the snapshot is a disconnected, lost streak challenge
			// from today. A closed streak status then means timeout, all of today's tries lost
			// means defeated, and anything else means a plain loss.
			if ((currentGameRecordInfo.lastType == (int)Define.GAME_TYPE.GAME_TYPE_DISCONNETED) && (currentGameRecordInfo.lastWin == 0) && currentGameRecordInfo.lastChallengeWinningStreak == true && currentGameRecordInfo.winningStreaksDailyTime == WinningStreaksManager.instance.TodayStartTime)
			{
				WinningStreaksManager.Status curStatus = WinningStreaksManager.instance.GetCurrentStatus();
				if (curStatus != WinningStreaksManager.Status.STATUS_OPENED)
				{
					bShowTimeoutPopup = true;
				}
				else
				{
					if (WinningStreaksManager.instance.IsTodayAllDefeated() == true)
					{
						bShowDefeatedPopup = true;
					}
					else
					{
						bShowLosePopup = true;
					}
				}
			}

			// At most one of these popups shows. The loss popup comes first, and
			// _autoWinningStreaksPopupCase values 2 and 3 force the timeout or defeated endings;
			// the case is reset to 0 only in those two branches.
			if (bShowLosePopup == true)
			{
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_LOSE,
					arg = new WinningStreaks_Lose_Popup.ARG
					{
						_curWinningCount = currentGameRecordInfo.winningStreaksDailyCount,
					}
				});
			}
			else if (bShowTimeoutPopup == true || GameGlobal.Instance()._autoWinningStreaksPopupCase == 2)
			{
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_END,
					arg = new WinningStreaks_End_Popup.ARG
					{
						_endingType = WinningStreaks_End_Popup.ENDING_TYPE.TIMEOUT
					}
				});

				GameGlobal.Instance()._autoWinningStreaksPopupCase = 0;
			}
			else if (bShowDefeatedPopup == true || GameGlobal.Instance()._autoWinningStreaksPopupCase == 3)
			{
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_END,
					arg = new WinningStreaks_End_Popup.ARG
					{
						_endingType = WinningStreaks_End_Popup.ENDING_TYPE.DEFEATED
					}
				});

				GameGlobal.Instance()._autoWinningStreaksPopupCase = 0;
			}

			//유저 레벨업 팝업
			if (GameGlobal.Instance().levelUp > 0)
			{
				int level = GameGlobal.Instance().levelUp;
				// Consumed by setting -1, so the level-up popup shows once.
				GameGlobal.Instance().levelUp = -1;

				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.USER_LEVELUP, isLock = true });
				// The popup is initialised with the level after it is shown, because it is looked
				// up as an existing root.
				User_Levelup_Popup popupLevelUp = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.USER_LEVELUP) as User_Levelup_Popup;
				if (popupLevelUp != null)
				{
					popupLevelUp.Initialize(level);
				}
			}

			if (GameGlobal.Instance().GetPrevScene() == GameGlobal.SCENE.SCENE_GAME)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				// A review server always offers the free charge; other servers offer it only when
				// joy is below the rookie grade's minimum.
				if (GameGlobal.Instance()._isReviewServer)
				{
					PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.FREE_CHARGE });
				}
				else
				{
					// XXX : json 파일에서 레벨별 Joy값을 읽어옵니다.
					CLASS_GRADE_INFO rookeyClassInfo = DataManager.instance._classGradeInfoMap[(int)Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE];
					if (GameGlobal.Instance().WalletInfo.joy_value < rookeyClassInfo.limitJoyMin)
					{
						PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.FREE_CHARGE });
					}
				}
			}

			//다른 팝업이 끝날때까지 기달림.
			while (GameGlobal.Instance()._PopupCnt != 0)
			{
				yield return null;
			}

			if (Aether.Facebook.Manager.instance.IsAnyFacebookAcheivementReward())
			{
				var popupInfo = new PopupInfo();
				popupInfo.popupType = PopupManager.POPUPTYPE.FACEBOOK_ACHIEVEMENT_REWARD;
				popupInfo.isLock = true;
				var arg = new Achievement_Reward_Popup.Arg()
				{
					inputType = Achievement_Reward_Popup.INPUT_TYPE.AUTO_POPUP
				};

				popupInfo.arg = arg;
				PopupManager.ShowPopupEx(popupInfo);
			}

			// The class change notice needs both class types between 1 and 7; for example, a drop
			// from 4 to 3 passes the argument "4,3".
			if (GameGlobal.Instance()._lastClassType != GameGlobal.Instance()._curClassType)
			{
				//다른 팝업이 끝날때까지 기달림.
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				var popupInfo = new PopupInfo();
				popupInfo.popupType = PopupManager.POPUPTYPE.CLASS_CHANGE_NOTIFICATION;
				popupInfo.hasCamera = true;
				if (GameGlobal.Instance()._curClassType >= 1
					&& GameGlobal.Instance()._curClassType < 8
					&& GameGlobal.Instance()._lastClassType >= 1
					&& GameGlobal.Instance()._lastClassType < 8)
				{
					popupInfo.arg = string.Format("{0},{1}", GameGlobal.Instance()._lastClassType, GameGlobal.Instance()._curClassType);
					PopupManager.ShowPopupEx(popupInfo);
					// Waits for the class change notice to close before the shop checks.
					while (GameGlobal.Instance()._PopupCnt != 0)
					{
						yield return null;
					}
				}
			}

			//다른 팝업이 끝날때까지 기달림.
			while (GameGlobal.Instance()._PopupCnt != 0)
			{
				yield return null;
			}

			// True when no class-down offer opened on this entry.
			bool bSpecialShop_Show = !(GameGlobal.Instance().bSpecailShopClassDownOpen);
			// 2018.08.08 특정 레벨 이하는 무시하는 걸로 했었으나 278s와 291s가 열린 상태일 때 특정 레벨 이상이 되면 특가상품 팝업이 조건을 만족시키고 팝업이 열리지 않고 있었음.
			// 레벨이 특가상품을 조건 중 하나로 갖지는 않을 것 같으나 그런 일은 일어날 수 있으니 특정 레벨 이하는 무시하는 설명부분을 수정팝업이 열리지 않도록 함.
			bool bLimitedContentLevel = (GameGlobal.Instance().GetMyLevel() < GameGlobal.Instance().GetLimitedContentLevel("SPECIAL_SHOP"));
			// The special shop is skipped below its content level, except on a review server; a
			// class-down offer is shown only when its priority check wins.
			if (bLimitedContentLevel == false || GameGlobal.Instance()._isReviewServer)
			{
				if (bSpecialShop_Show == true)
				{
					ShowSpecialShop();
				}
				else
				{
					if (checkSpecialShopClassDown_HighPriorityCompared() == true)
					{
						ShowSpecialShopClassDown();
					}
					else
					{
						ShowSpecialShop();
					}
				}
			}

			//다른 팝업이 끝날때까지 기달림.
			bool bShowAd = false;
			{
				while (GameGlobal.Instance()._PopupCnt != 0)
				{
					yield return null;
				}

				// Records whether an ad was shown, because the app review prompt requires that
				// none was.
				bShowAd = HatchManager.instance.ShowAd("MainMenuPopup.default");
			}

			{
				// The play count grows only when the last game exists and is not one of the three
				// tutorials.
				int pc = PlayerPrefs.GetInt(PlayerPrefsKey.PLAY_COUNT, 0);

				// 로비 진입시 마지막에 실행한 게임 정보가 튜토리얼이 아닐 때에만 PLAY_COUNT 처리
				if (GameGlobal.Instance().LastGameInfo != null &&
					GameGlobal.Instance().LastGameInfo._playType != (int)Define.BUY_PRODUCT_ID.TUTORIAL_1 &&
					GameGlobal.Instance().LastGameInfo._playType != (int)Define.BUY_PRODUCT_ID.TUTORIAL_2 &&
					GameGlobal.Instance().LastGameInfo._playType != (int)Define.BUY_PRODUCT_ID.TUTORIAL_3)
				{
					pc++;
					PlayerPrefs.SetInt(PlayerPrefsKey.PLAY_COUNT, pc);
				}

				if (!GameGlobal.Instance()._isReviewServer)
				{

					yield return null;

					//다른 팝업이 끝날때까지 기달림.
					while (GameGlobal.Instance()._PopupCnt != 0)
					{
						yield return null;
					}

					// The review prompt needs no earlier review, no class-down offer, no ad, a won
					// last game and at least 5 counted plays.
					if (!GameGlobal.Instance().privileageInfo.app_review)
					{
						if (bSpecialShop_Show == true && bShowAd == false)
						{
							if (GameGlobal.Instance().LastGameInfo != null && GameGlobal.Instance().LastGameInfo._isWin == true)
							{
								if (pc >= 5)
								{
									PopupManager.ShowPopupEx(new PopupInfo
									{
										popupType = PopupManager.POPUPTYPE.APP_REVIEW,
										isLock = true,
									});
								}
							}
						}
					}
				}
			}

			// Cleared so the next lobby entry does not count the same game again.
			GameGlobal.Instance().LastGameInfo = null;

			if (!GameGlobal.Instance().isRegistLocalPush) {
				LocalPushController.instance.LocalPush();
			}
		}

		// Cleared whether or not the popup chain ran, so only the first entry after a reconnect
		// skips it.
		GameGlobal._bReconnectServer = false;
		GUIManager.Instance.UpdateBaseHud();
		NetworkProcess.Instance().Send_CG_USER_GUILD_EVENT_LIST(GuildManager.instance.GetLastEventSeq());
		RestartGameGuide();
	}

	private void OnRestored(int ret)
	{
		// Only a zero result schedules the icon refresh; restarting by name keeps a single pending
		// refresh.
		if (ret == 0)
		{
			StopCoroutine("CoOnRestored");
			StartCoroutine("CoOnRestored");
		}
	}

	private IEnumerator CoOnRestored()
	{
		// After the 2-second wait this object or the lobby UI may be gone or inactive; in that
		// case special shop data is requested with no callback instead of refreshing the icon.
		yield return new WaitForSeconds(2f);

		// 2018.07.31 sleep시간 동안 CurrentSccene 종료 및 전환으로 인하여 this가 파괴되어 버린 상황이면 CoOnRestored()에서 return 한다.
		if (this.gameObject == null || this.gameObject.transform == null || this.gameObject.transform.parent == null || !this.gameObject.activeInHierarchy ||
			_guiLobby == null || _guiLobby.transform == null || _guiLobby.transform.parent == null || _guiLobby.gameObject == null || !_guiLobby.gameObject.activeInHierarchy)
		{
			WebNetworkMgr.instance.SendGetGameToolSpecialShop(null);
			yield break;
		}

		_guiLobby.RefreshSpecialIcon(true, false, true);
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		// Packets are ignored outside the lobby, so a late reply does not touch a lobby UI that is
		// not current.
		if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOBBY)
			return;

		Packet_GC.PACKET_GC type = (Packet_GC.PACKET_GC)packetType;

		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_USER_MAIL_LIST:
				{
					// 편지함에 도착 소리
					P_GC_USER_MAIL_LIST pLmm = packetObj as P_GC_USER_MAIL_LIST;
					if (pLmm != null)
					{
						// A zero lastSeq returns early, which also skips the info refresh at the
						// end of this method.
						if (pLmm.lastSeq == 0L)
						{
							return;
						}

						if (!_mailReceiveSoundPlayed)
						{
							SoundManager.instance.Play(new SoundInfo
							{
								soundName = "Sound/Voice_Lobby_PostTouch",
								isBGM = false,
							});
							_mailReceiveSoundPlayed = true;
						}

						Mailbox_Popup mailboxPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.MAIL) as Mailbox_Popup;
						// When the mailbox popup is open it takes the new mail and the method
						// returns, skipping the lobby icon and the final refresh.
						if (mailboxPopup != null)
						{
							mailboxPopup.OnMailItemReceive();
							return;
						}
			
						_guiLobby.RefreshMailBoxNewIcon();
					}
				}
				break;
			case Packet_GC.PACKET_GC.GC_RECEIVE_MAIL_CHARACTER:
				{
					P_GC_RECEIVE_MAIL_CHARACTER pRmc = packetObj as P_GC_RECEIVE_MAIL_CHARACTER;
					if (pRmc != null)
					{
						List<Character> characterList = new List<Character>();
						for (int i = 0; i < pRmc.userItemInfo.Length; i++)
						{
							if (pRmc.userItemInfo[i].iteminfo_char_ID <= 0)
								continue;

							Character character = GameGlobal.Instance().Inventory.GetCharacter(pRmc.userItemInfo[i].iteminfo_char_ID);
							if (character == null)
								continue;

							characterList.Add(character);
						}
					}
				}
				break;
			case Packet_GC.PACKET_GC.GC_RECEIVE_MAIL_SKILLCARD:
				{
					P_GC_RECEIVE_MAIL_SKILLCARD pRmK = packetObj as P_GC_RECEIVE_MAIL_SKILLCARD;
					if (pRmK != null)
					{
						_guiLobby.RefreshInventoryNewIcon();
					}
				}
				break;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_CHANGE_NICKNAME:
				{
					P_GC_BUY_ITEM_CHANGE_NICKNAME pCin = packetObj as P_GC_BUY_ITEM_CHANGE_NICKNAME;
					string wstrNickName = Utility.ByteToString(pCin.nickName);

					// The new nickname is shown only if the friends popup is open.
					Game_Friends_Popup pNfp = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.GAME_FRIENDS) as Game_Friends_Popup;
					if (pNfp != null)
					{
						pNfp.SetNickName(wstrNickName);
					}
				}
				break;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
				{
					P_GC_BUY_ITEM_WALLET _packet = packetObj as P_GC_BUY_ITEM_WALLET;
					MLog.Log(string.Format("GC_BUY_ITEM_WALLET:product id: {0}", _packet.productID));
					string productName = StringManager.Instance().GetProductName(_packet.productID);
					string ret = StringManager.Instance().GetString("s1174"); // 상품을 영수했다.
					// The message is the product name, a line break, then the received text.
					string message = $"{productName}\n{ret}";


					PopupManager.ShowPopupEx(new PopupInfo { popupType = PopupManager.POPUPTYPE.OK, message = message });

				}
				break;
			case Packet_GC.PACKET_GC.GC_USE_FREE_CHARGE:
				{
					_guiLobby.RefreshShopNewIcon();
				}
				break;
			case Packet_GC.PACKET_GC.GC_UPDATE_USER_NATIONAL_FLAG:
				{
					_guiLobby.UpdateNationalFlag();
				}
				break;
			case Packet_GC.PACKET_GC.GC_USER_DETAIL_INFO:
				{
					P_GC_USER_DETAIL_INFO packet = packetObj as P_GC_USER_DETAIL_INFO;

					var popupInfo = new PopupInfo();
					popupInfo.popupType = PopupManager.POPUPTYPE.USER_CHARACTER_INFO;
					popupInfo.arg = packet;

					// If the user is a known Facebook friend with a non-empty name, that name is
					// stored as UTF-8 bytes in the packet's nickname before the popup opens; the
					// loop stops at the first matching account.
					foreach (KeyValuePair<long, UserInfo> pair in FriendManager.instance._mapFacebookUserInfo)
					{
						if (pair.Key == packet.userInfo.accountSeq)
						{
							Aether.Facebook.FacebookUserInfo info;
							if (Aether.Facebook.Manager.friendAdapter.TryGetFacebookUserInfo(pair.Value.sns_uid, out info))
							{
								if (!string.IsNullOrEmpty(info.name))
								{
									packet.userInfo.nickName = UTF8Encoding.UTF8.GetBytes(info.name);
									popupInfo.arg = packet;
								}
							}
							break;
						}
					}

					PopupManager.ShowPopupEx(popupInfo);
				}
				break;
			case Packet_GC.PACKET_GC.GC_INSERT_USER_MISSION:
			case Packet_GC.PACKET_GC.GC_UPDATE_USER_MISSION:
			case Packet_GC.PACKET_GC.GC_RECEIVE_USER_MISSION_REWARD:
			case Packet_GC.PACKET_GC.GC_DELETE_USER_MISSION:
				{

					if (_guiLobby != null)
						_guiLobby.RefreshMissionNewIcon();
				}
				break;
			case Packet_GC.PACKET_GC.GC_USER_GUILD_EVENT_LIST:
				UpdateCommunityIcon();
				break;
		}

		// Every packet except GC_PING that reaches this point refreshes the player info, inventory
		// and mail icons.
		if (type != Packet_GC.PACKET_GC.GC_PING)
		{
			if (_guiLobby != null)
			{
				_guiLobby.UpdateMyInfo();
				_guiLobby.RefreshInventoryNewIcon();
				_guiLobby.RefreshMailBoxNewIcon();
			}
		}
	}

	public override void Release()
	{
		base.Release();
	}

	// 진입할 때 특정 연출만 꺼준다.
	private void Awake()
	{
		// Text_FX들이 로비씬에서는 보여지지 않도록.
		GameObject objNeonDice = GameObject.Find("SocFX_text_neonDice");
		// These effect objects are found by name and hidden if present, so they do not show in the
		// lobby.
		GameObject objAngryBirds = GameObject.Find("SocFX_text_angryBirds");

		if (objNeonDice)
			objNeonDice.SetActive(false);
		if (objAngryBirds)
			objAngryBirds.SetActive(false);
	}

	/// <summary>
	/// This and the refresh methods below do nothing while _guiLobby is null, that is, before
	/// StartEnable has run.
	/// </summary>
	public void UpdateSpecialIcon(bool rolling)
	{
		if (_guiLobby == null)
		{
			return;
		}

		_guiLobby.RefreshSpecialIcon(rolling);
	}

	public void SoldoutSpecialIcon()
	{
		if (_guiLobby == null)
		{
			return;
		}

		_guiLobby.RefreshSpecialIcon(false, true);
	}

	public void UpdateInventoryIcon()
	{
		if (_guiLobby == null)
		{
			return;
		}

		_guiLobby.RefreshInventoryNewIcon();
	}

	public void UpdateCommunityIcon()
	{
		if (_guiLobby == null)
		{
			return;
		}

		_guiLobby.RefreshCommunityNewIcon();
	}

	public void UpdateNewbieStampIcon()
	{
		if (_guiLobby == null)
		{
			return;
		}

		_guiLobby.RefreshNewbieStampIcon();
	}

	private bool checkSubscriptionExpired()
	{
		// Returns true if any entry has a positive limit earlier than now; for example, a limit of
		// 500 at time 600 is expired, and a limit of 0 is ignored.
		long currentTimeStamp = TimeManager.GetCurrntUTCTime();

		for (int index = 0; index < GameGlobal.Instance().lstSubscriptionInfo.Count; ++index)
		{
			long limitTime = GameGlobal.Instance().lstSubscriptionInfo[index].limitTime;

			if (limitTime <= 0)
				continue;

			if (currentTimeStamp <= limitTime)
				continue;

			return true;
		}
		return false;
	}

	private void resetSubscriptionExpireTime()
	{
		long currentTimeStamp = TimeManager.GetCurrntUTCTime();

		for (int index = 0; index < GameGlobal.Instance().lstSubscriptionInfo.Count; ++index)
		{
			// Every limit earlier than now is set to 0; entries already at 0 stay 0, and later
			// limits are kept.
			if (currentTimeStamp <= GameGlobal.Instance().lstSubscriptionInfo[index].limitTime)
				continue;

			GameGlobal.Instance().lstSubscriptionInfo[index].limitTime = 0;
		}
	}

	private void ShowSpecialShop()
	{
		////////// DURING COOL TIME //////////
		long lSpecialShopCoolTime = GameGlobal.Instance().GetRemindTime(PlayerPrefsKey.SPECIAL_SHOP_COOL_TIME);
		// A positive remaining cool time skips the shop popup.
		if (lSpecialShopCoolTime > 0)
		{
			return;
		}
		/////////////////////////////////////

		SpecialEventID _specialEventID = DataManager.instance._gameToolManager.GetSpecialEventID();
		if (_specialEventID == null)
		{
			return;
		}

		SpecialListID _specialListID = DataManager.instance._gameToolManager.GetSpecialListID(_specialEventID);
		if (_specialListID == null)
		{
			return;
		}

		// The cool time of one DAY_SEC is stored before the region check, so it starts even when
		// the region check blocks the popup.
		PlayerPrefs.SetString(PlayerPrefsKey.SPECIAL_SHOP_COOL_TIME, (TimeManager.GetCurrntUTCTime() + TimeManager.DAY_SEC).ToString());

		int popupShowRegionIdx = _specialEventID.popupShowRegionIdx;
		bool popupShowConditionIsNot = _specialEventID.popupShowConditionIsNot;

		// The popup opens through the lobby's special button handler only when the event's region
		// rule matches.
		if (DataManager.instance.CheckRegionID(popupShowRegionIdx, popupShowConditionIsNot))
		{
			_guiLobby.OnButton_btn_special(null);
		}
	}

	private void ShowSpecialShopClassDown()
	{
		PopupManager.ShowPopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01
		});

		var classDownPopup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SPECIAL_SHOP_SET_01) as Special_Shop_Set_01_Popup;

		if (classDownPopup == null)
			return;

		// Reads the class type saved by checkSpecialShopClassDown_Active when the offer was
		// opened.
		int iClassDownType = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, 0);
		classDownPopup.Show_ClassDownJoy((Define.CLASS_TYPE)iClassDownType);
	}

	private bool checkSpecialShopClassDown_Active()
	{
		if (GameGlobal.IsAllowedContentByMCC("shop_hide_joy"))
		{
			return false;
		}

		if ((int)ResourceManager.LangType == 0) // arc에 홍보 의견 있어서 한국에서 안보이도록 수정 2020-12-29
		{
			return false;
		}

		// The offer applies only to a drop, where the previous class is higher than the current
		// one.
		if (GameGlobal.Instance()._lastClassType <= GameGlobal.Instance()._curClassType)
		{
			return false;
		}

		// 브론즈와 실버에서는 하락 인이벤트 발동 안함
		if (GameGlobal.Instance()._lastClassType < (int)Define.CLASS_TYPE.PROFESSIONAL)
		{// 즉, lest < 3
			return false;
		}

		// 다이아 리그에서는 하락 인이벤트 발동 안함
		if (GameGlobal.Instance()._lastClassType > (int)Define.CLASS_TYPE.UNIVERSE)
		{// 위의 조건과 합치면  3 <=lest <= 6 에서 인이벤트가 발동하도록 한다.
			return false;
		}

		CLASS_DOWN downInfo = DataManager.instance.GetClassDown((Define.CLASS_TYPE)GameGlobal.Instance()._lastClassType);

		if (downInfo == null)
		{
			return false;
		}

		long lRemind = GameGlobal.Instance().GetRemindTime(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME);

		// While an earlier offer is still running, unused purchases remain and the new offer's
		// product ID is not higher, the earlier offer is kept and no new one opens.
		if (lRemind > 0)
		{
			int iClassDownType = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, 0);
			CLASS_DOWN activeInfo = DataManager.instance.GetClassDown((Define.CLASS_TYPE)iClassDownType);

			if (activeInfo != null)
			{
				int iClassDownBuyCount = PlayerPrefs.GetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, 0);

				if (iClassDownBuyCount < activeInfo.buyMax && downInfo.productID <= activeInfo.productID)
				{
					return false;
				}
			}
		}

		// 주사위 값으로 인이벤트 발동 여부를 결정한다.
		int val = UnityEngine.Random.Range(0, 100);
		MLog.LogInfo($"클래스 하락: {GameGlobal.Instance()._lastClassType}>{GameGlobal.Instance()._curClassType} {downInfo.probability}%이하의 경우만 발동. 현재 {val}%");

		// The roll is 0 to 99 and triggers when it is at most the probability; for example, 30
		// passes on 31 of the 100 values.
		if (val > downInfo.probability)
			return false;

		// durationTime is multiplied by 60 and added to now to give the offer's end time; the
		// class type and a zero buy count are stored with it.
		lRemind = TimeManager.GetCurrntUTCTime() + ((long)downInfo.durationTime * 60);
		PlayerPrefs.SetString(PlayerPrefsKey.CLASS_DOWN_DURATION_TIME, lRemind.ToString());
		PlayerPrefs.SetInt(PlayerPrefsKey.CLASS_DOWN_TYPE, GameGlobal.Instance()._lastClassType);
		PlayerPrefs.SetInt(PlayerPrefsKey.CLASS_DOWN_BUY_COUNT, 0);

		return true;
	}

	private bool checkSpecialShopClassDown_HighPriorityCompared()
	{
		var classDown = DataManager.instance.GetClassDown((Define.CLASS_TYPE)GameGlobal.Instance()._lastClassType);

		if (classDown == null)
			return false;

		SpecialEventID _specialEventID = DataManager.instance._gameToolManager.GetSpecialEventID(false);
		if (_specialEventID == null)
		{
			// 진행중인 이벤트가 없으면 무조건 하락 이벤트 실행
			return true;
		}

		// The class-down offer wins when its priority number is less than or equal to the running
		// event's; for example, 2 against 5 shows the class-down offer.
		return (classDown.priority <= _specialEventID.priority);
	}
}
