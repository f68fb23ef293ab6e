/*
 * Runs the room waiting screen: Initialize builds three child panels, hides them all, then Show
 * reveals the one that matches the current play type, and later friend or user info packets go to
 * that same panel. GetPlayType reads the play type from the room info when this client is the host
 * and from the join info otherwise. GetRoomType maps that value onto RoomType, which every branch
 * here uses. The start countdown sits behind a flag, so StartCount only acts once while the flag
 * stays set.
 */
using GodLib;
using UnityEngine;
using UnityEngine.UI;

public class GUIroom : UIRootEx
{
	/// <summary>
	/// Only StartCount sets this and StopCount leaves it set, so after a stop, StartCount returns
	/// early until other code clears it.
	/// </summary>
	public bool _IsStartCounted = false;
	private GUIRoomInfo _guiRoomInfo;

	private GUIRoomTeamVsOther _guiRoomTeamVsOther;
	private GUIRoomFreeIndivisual _guiRoomFreeIndivisual;
	private GUIRoomFreeTeam _guiRoomFreeTeam;

	public GameObject _goPrefab_User;

	public enum RoomType
	{
		NONE,
		FREE_INDIVISUAL,
		FREE_TEAM,
		FREE_DUO,
		RANK_TEAM,
		GUILD_TEAM,
	}

	protected override void Awake()
	{
		_BindComponent = false;

		base.Awake();
	}

	private void InitComponent()
	{
		_guiRoomInfo = gameObject.AddComponent<GUIRoomInfo>() as GUIRoomInfo;

		_goPrefab_User = ResourceManager.Load("UI/Prefab/OutGame/Room_User_List") as GameObject;

        GameObject goPanel = null;

		goPanel = util.Find(this.gameObject, "Anchor/guild_match", false);
		_guiRoomTeamVsOther = goPanel.AddComponent<GUIRoomTeamVsOther>() as GUIRoomTeamVsOther;

		goPanel = util.Find(this.gameObject, "Anchor/single_match", false);
		_guiRoomFreeIndivisual = goPanel.AddComponent<GUIRoomFreeIndivisual>() as GUIRoomFreeIndivisual;

		goPanel = util.Find(this.gameObject, "Anchor/team_match", false);
		_guiRoomFreeTeam = goPanel.AddComponent<GUIRoomFreeTeam>() as GUIRoomFreeTeam;

		GameObject btn_back = util.Find(this.gameObject, "AnchorTop/title_title/btn_back", false);
		UIEventListener.Get(btn_back).onClick = OnButton_btn_back;
	}

	public override void Initialize()
	{
		base.Initialize();

		// Runs before the child Initialize calls below, because it creates the components and
		// fields they use.
		InitComponent();

		MLog.Log("guiroom:Initialize:" + GameGlobal.Instance().currentGradeType);

		_guiRoomInfo.Initialize(this);

		_guiRoomTeamVsOther.Initialize(this);
		_guiRoomFreeIndivisual.Initialize(this);
		_guiRoomFreeTeam.Initialize(this);

		// All panels start hidden so that Show at the end reveals only the one for this room type.
		_guiRoomTeamVsOther.Hide();
		_guiRoomFreeIndivisual.Hide();
		_guiRoomFreeTeam.Hide();

		SoundManager.instance.Play(new SoundInfo() { soundName = "Sound/Voice_Room_Waiting2", isBGM = false });

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");

		// Only a joining client sends the join request; the host already owns the room.
		if (false == GameGlobal.Instance().isHost)
		{
			NetworkProcess.Instance().Send_CG_JOIN_HOST();
		}

        Show();
    }

	private void Show()
	{
		// For example, PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR maps to GUILD_TEAM, so the guild-match
		// panel opens in GUILD mode; for NONE no panel is shown.
		if (RoomType.GUILD_TEAM == GetRoomType())
			_guiRoomTeamVsOther.Show(GUIRoomTeamVsOther.TYPE.GUILD);
		else if (RoomType.RANK_TEAM == GetRoomType())
			_guiRoomTeamVsOther.Show(GUIRoomTeamVsOther.TYPE.RANK);
		else if (RoomType.FREE_INDIVISUAL == GetRoomType())
			_guiRoomFreeIndivisual.Show();
		else if (RoomType.FREE_TEAM == GetRoomType())
			_guiRoomFreeTeam.Show();
		else if (RoomType.FREE_DUO == GetRoomType())
			_guiRoomTeamVsOther.Show(GUIRoomTeamVsOther.TYPE.FREE);
	}

	public Define.PLAY_TYPE GetPlayType()
	{
		if (GameGlobal.Instance().isHost)
			return (Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType;
		else
			return (Define.PLAY_TYPE)GameGlobal.Instance().joinRoomInfo.pt;
	}

	public RoomType GetRoomType()
	{
		var type = GetPlayType();

		// Guild types are tested first, so they map to GUILD_TEAM even if their values fall inside
		// the rank range. The range tests rely on the enum order, so any value from ROOKIE to
		// HEAVEN counts as RANK_TEAM.
		if (type == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR || type == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
			return RoomType.GUILD_TEAM;
		else if (Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE <= type && type <= Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_HEAVEN)
			return RoomType.RANK_TEAM;
		else if (Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2 <= type && type <= Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_4)
			return RoomType.FREE_INDIVISUAL;
		else if (type == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4 || type == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4)
			return RoomType.FREE_TEAM;
		else
			return RoomType.NONE;
	}

	public void OnReceiveFriendInfo(P_GC_FRIENDS_INFO packet)
	{
		// One panel serves rank, duo and guild rooms, so all three refresh the same invite list.
		if (RoomType.RANK_TEAM == GetRoomType()
			|| RoomType.FREE_DUO == GetRoomType()
			|| RoomType.GUILD_TEAM == GetRoomType())
		{
			_guiRoomTeamVsOther.RefreshInvite();
		}
		else if (RoomType.FREE_INDIVISUAL == GetRoomType())
		{
			_guiRoomFreeIndivisual.RefreshInvite();
		}
		else if (RoomType.FREE_TEAM == GetRoomType())
		{
			_guiRoomFreeTeam.RefreshInvite();
		}
	}

	public void OnReceiveUserInfo(P_GC_USER_INFO packet)
	{
		if (RoomType.RANK_TEAM == GetRoomType()
			|| RoomType.FREE_DUO == GetRoomType()
			|| RoomType.GUILD_TEAM == GetRoomType())
		{
			_guiRoomTeamVsOther.RefreshUserInfo();
		}
		else if (RoomType.FREE_INDIVISUAL == GetRoomType())
		{
			_guiRoomFreeIndivisual.RefreshUserInfo();
		}
		else if (RoomType.FREE_TEAM == GetRoomType())
		{
			_guiRoomFreeTeam.RefreshUserInfo();
		}
	}

	public void StartCount()
	{
		if (_IsStartCounted)
		{
			return;
		}

		_IsStartCounted = true;

		_guiRoomInfo.StartCount();
	}

	public void StopCount()
	{
		_guiRoomInfo.StopCount();
	}

	public void OnInviteClick(int slotNum)
	{
		if (GameGlobal.Instance().isHost == false)
			return;

		// The slot is kept globally for the invite popup, which also gets the room type as its
		// argument.
		GameGlobal.Instance().roomInviteIndex = slotNum;
		PopupManager.ShowWaitPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.ROOM_INVITE, arg = GetRoomType() });
	}

	void OnButton_btn_back(GameObject btnobj)
	{
		// Only sends the leave request; this method does not close the screen itself.
		NetworkProcess.Instance().Send_CG_LEAVE_MATCH();
	}
}
