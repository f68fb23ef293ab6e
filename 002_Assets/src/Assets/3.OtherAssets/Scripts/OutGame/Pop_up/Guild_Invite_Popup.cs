/*
 * Shows an invitation to join a host's room, built from a P_GC_SUGGEST_GUEST packet and one of
 * three inviter records. SetPopupArg checks the play type and entry conditions and closes at once
 * when they fail; otherwise it fills the message and picture and starts a 30-second auto-close.
 * Accepting copies the packet's room data into GameGlobal, clears all popups, and either enters
 * the room scene for free play types or opens the instance-item purchase popup.
 */
using UnityEngine;
using System.Collections;

public class Guild_Invite_Popup : POPUP_Base
{
	/// <summary>
	/// All three info fields default to new objects, and the inviter is chosen as the first
	/// non-null, so callers must null userInfo to make guild or guest info apply.
	/// </summary>
	public class ARG
	{
		public UserInfo _userInfo = new UserInfo();
		public GuildUserInfo _guildInfo = new GuildUserInfo();
		public UserInfo _guestInfo = new UserInfo();
		public P_GC_SUGGEST_GUEST _Packet = null;
	}

	ARG _arg = null;
	UITexture _texImg = null;
	UILabel _lblName = null;
	
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}
	
	void InitComponent()
	{
		_texImg = util.GetComponent<UITexture>(gameObject, "AnchorTop/message_invite/friend_list/img_char");
		_lblName = util.GetComponent<UILabel>(gameObject, "AnchorTop/message_invite/label");

		GameObject goBtnAcceptance = util.Find(gameObject, "AnchorTop/message_invite/btn_on");
		UIEventListener.Get(goBtnAcceptance).onClick = OnButton_btn_acceptance;
		GameObject goBtnDisRegard = util.Find(gameObject, "AnchorTop/message_invite/btn_off");
		UIEventListener.Get(goBtnDisRegard).onClick = OnButton_btn_disregard;

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_disregard", 0f, null);
    }
	
    public override void Initialize()
	{
        base.Initialize();
		InitComponent();
    }
	
	/// <summary>
	/// All setup is done here rather than in Initialize, and any failed check closes the popup
	/// before the timer starts.
	/// </summary>
	public override void SetPopupArg (object arg)
	{
		base.SetPopupArg(arg);
		_arg = arg as ARG;

		// 가입중인 클랜에서만 초대요청이 가능하다.
		if(util.IsGuildMatch((Define.PLAY_TYPE)_arg._Packet.pt) == false)
		{
			Close();
			return;
		}

		// 요청자가 친구이거나 클랜원인지, 클랜에서 무료로 입장할 수 있는 컨텐츠 타입인지 확인한다.
		Define.CLASS_ENTER_TYPE enterType = util.GetClassEnterType((Define.PLAY_TYPE)_arg._Packet.pt);
		UserInfo userInfo = _arg._userInfo;
		GuildUserInfo guildInfo = _arg._guildInfo;
		UserInfo guestInfo = _arg._guestInfo;
		// Entry-type and missing-inviter checks apply only to play types that are not free.
		if(DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)_arg._Packet.pt) == false)
		{
			if(enterType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE || enterType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_LACK_JOY || enterType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_OVER_JOY)
			{
				Close();
				return;
			}
			else if(userInfo == null && guildInfo == null && guestInfo == null)
			{
				Close();
				return;
			}
		}

		
		// 인벤토리의 아이템 체크
		util.SetUserItemSeqTicket((Define.PLAY_TYPE)_arg._Packet.pt);

		// 방장의 정보를 셋팅한다.
		string friendNickName = userInfo != null ? userInfo.nickname : guildInfo != null ? guildInfo.nickname : guestInfo.nickname;
		long friendAccountSeq = userInfo != null ? userInfo.userkey : guildInfo != null ? guildInfo.account_seq : guestInfo.userkey;
		
		// 게임 이름
		string gameName = StringManager.Instance().GetStringPlayType((Define.PLAY_TYPE)_arg._Packet.pt);

		// 맵이름
		MAP_BASE_INFO baseMap = DataManager.instance._mapBaseInfoList.Find(x=>x.id == _arg._Packet.mapID);
		string mapName = string.Empty;
		if(baseMap != null)
			mapName = StringManager.Instance().GetString(baseMap.name);

		// 텍스트설정
		_lblName.text = StringManager.Instance().GetSpecialString("ROOM_INVITE_GUILD_CONFIRM",
			friendNickName,
			gameName,
			mapName);
		// Arial is used only when the inviter is not the local account.
		if(friendAccountSeq != GameGlobal.Instance().OwnerInfo.accountSeq)
			_lblName.UseArial = true;
		
		
		// 포토 전송
		if(userInfo != null)
		{
			util.SetUserPic(_texImg, _arg._Packet.hostID);
		}
		else if(guildInfo != null)
		{
			util.SetGuildUserPic(_texImg, _arg._Packet.hostID);
		}
		else
		{
			util.SetUserPic(_texImg, _arg._Packet.hostID);
		}
		
		// Stopping first means a repeated SetPopupArg restarts the 30-second timer instead of
		// running two.
		StopCoroutine("CoWaitAndClose");
		StartCoroutine("CoWaitAndClose");
	}
	
    public void OnButton_btn_disregard(GameObject btnobj)
	{
		Close();
	}

	/// <summary>
	/// Room data is written into GameGlobal before popups are cleared and RoomSetting runs, with
	/// this client joining as a guest.
	/// </summary>
	public void OnButton_btn_acceptance(GameObject btnobj)
	{
		GameGlobal.Instance().myRoomIndex = _arg._Packet.slot;
		
		GameGlobal.Instance().joinRoomInfo = new JOIN_ROOM();
		GameGlobal.Instance().joinRoomInfo.hostId = _arg._Packet.hostID;
		GameGlobal.Instance().joinRoomInfo.pt = _arg._Packet.pt;
		GameGlobal.Instance().joinRoomInfo.hostServerId = _arg._Packet.hostServerID;
		GameGlobal.Instance().joinRoomInfo.mapId = _arg._Packet.mapID;
		
		GUIManager.Instance.ClearAllPopup();
		
		GameGlobal.Instance().isHost = false;
		GameGlobal.Instance().RoomSetting( (Define.PLAY_TYPE)_arg._Packet.pt, _arg._Packet.mapID, 1 , Define.ROOM_STATE.ROOM_STATE_WAIT );
		
		if(DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)_arg._Packet.pt) == true)
		{
			GameGlobal.Instance()._curInstanceDic.Clear();
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_ROOM);
		}
		else
		{
     		BuyInstanceItem((Define.PLAY_TYPE)_arg._Packet.pt);
		}

		Close();
	}

    /// <summary>
    /// Opens the purchase popup and then fetches its root to pass the play type; if the root is not
    /// found, no data is set.
    /// </summary>
    public void BuyInstanceItem(Define.PLAY_TYPE playType)
    {
        PopupManager.ShowWaitPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM
        });

        Instance_Item_Buy_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.BUY_INSTANCE_ITEM) as Instance_Item_Buy_Popup;
        if (popup != null)
        {
            popup.SetData(playType, true, false);
        }
    }
	
	/// <summary>
	/// Closes through the GUEST_INVITE popup type, used by every exit path: buttons, failed checks
	/// and the timer.
	/// </summary>
	void Close()
	{
		PopupInfo popupInfo = new PopupInfo();
		popupInfo.popupType = PopupManager.POPUPTYPE.GUEST_INVITE;
		
		PopupManager.ClosePopupEx(popupInfo, gameObject);
	}
	
	IEnumerator CoWaitAndClose()
	{
		yield return new WaitForSeconds(30.0f);
		Close();
	}
}
