/*
 * Runs the guild main screen. On each enable it requests owner, season, rank, member, stamp, board
 * and history data from GuildManager. Once all eight finish callbacks have reported, it
 * initializes the left info panel and the right chat panel. It then waits for the two public ready
 * flags before playing the show animation. Each finish callback only sets its own flag, and the
 * coroutine polls the flags once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 길드 UI 메인
/// </summary>
public class GUIguild : UIRootEx
{
	/// <summary>
	/// 현재 상태
	/// </summary>
	public enum State
	{
		NONE,
		MEMBER,
		BOARD,
		HISTORY,
	}

	public State _state { get; private set; }

	GUIGuildChat _guiGuildChat;
	GUIGuildInfo _guiGuildInfo;
	bool _initialized;

	bool _bOwnerGuildInfo = false;
	bool _bOwnerInfo = false;
	bool _bGuildSeasonInfo = false;
	bool _bGuildRankInfo = false;
	bool _bGuildUserInfoList = false;
	bool _bGuildStampInfo = false;
	bool _bGuildBoardList = false;
	bool _bGuildHistory = false;
	public bool _bGuildInfoReady = false;
	public bool _bGuildChatReady = false;

	//============================================================
	// Core
	//------------------------------------------------------------
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
		
		Animation ani = GetComponent<Animation>();
		if (ani != null) {
			// The suffix selects the letterbox variant of the clip when ResourceManager reports
			// letterbox size.
			string aniName = "guild_ready"+ (ResourceManager.IsLetterboxSize? "_letterboxsize" : string.Empty);
			ani.Play(aniName);
		}
	}

	void InitComponent()
	{
		_guiGuildInfo = util.Find(gameObject, "Anchor/Left").AddComponent<GUIGuildInfo>();
		_guiGuildChat = util.Find(gameObject, "Anchor/Right").AddComponent<GUIGuildChat>();

		UIEventListener.Get(util.Find(this.gameObject, "AnchorTop/title_title/btn_back")).onClick = OnButton_btn_back;
	}

	void OnEnable()
	{
		Singleton<NewIconManager>.Instance.SetServerSync(NewIconManager.Type.CommunityGuild, false);
		// StartCoroutine runs CoInitialize synchronously up to its first yield, so its requests
		// are sent before the flag resets below run.
		StartCoroutine(CoInitialize());

		this._bOwnerGuildInfo = false;
		this._bOwnerInfo = false;
		this._bGuildSeasonInfo = false;
		this._bGuildRankInfo = false;
		this._bGuildUserInfoList = false;
		this._bGuildStampInfo = false;
		this._bGuildInfoReady = false;
		this._bGuildChatReady = false;
	}

	IEnumerator CoInitialize()
	{
		this._state = State.NONE;		
		
		// The child panels are added once, and later enables reuse them.
		if (!_initialized)
		{
			this.InitComponent();
			_initialized = true;
		}

		GuildManager.instance.SendOwnerGuildInfo
		(
			finishCb: () =>
			{
				this._bOwnerGuildInfo = true;
			},
			isLock: true
		);

		GuildManager.instance.SendOwnerInfo
		(
			finishCb: (bool s) =>
			{
				this._bOwnerInfo = true;
			},
			isLock: false
		);

		GuildManager.instance.SendGuildSeasonInfo
		(
			finishCb: (bool s) =>
			{
				this._bGuildSeasonInfo = true;
			},
			isLock: true
		);

		GuildManager.instance.SendGuildRankInfo
		(
			finishCb: (bool s) =>
			{
				this._bGuildRankInfo = true;
			}
		);

		GuildManager.instance.SendGuildUserInfoList
		(
			finishCb: (bool s) =>
			{
				this._bGuildUserInfoList = true;
			},
			isLock: true
		);

		GuildManager.instance.SendGuildStampInfo
		(
			finishCb: (bool pw) =>
			{
				this._bGuildStampInfo = true;
			}
		);

		GuildManager.instance.SendGuildBoardList
		(
			finishCb: () =>
			{
				this._bGuildBoardList = true;
			},
			isLock: true
		);

		GuildManager.instance.SendGuildHistory
		(
			finishCb: () =>
			{
				this._bGuildHistory = true;
			},
			isLock: true
		);

		// Runs on every entry to the screen, after the requests are sent.
		GuildManager.instance.ClearUserDetailInfo();

		// The back handler is registered by method name, so renaming OnButton_btn_back means
		// changing this string too.
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");

		yield return null;

		bool bWait = true;
		// The do-while yields before its first check, so the panels are initialized no earlier
		// than the next frame even if every flag is already set.
		do {
			yield return null;
			bWait = !(
				this._bOwnerGuildInfo
				&& this._bOwnerInfo
				&& this._bGuildSeasonInfo
				&& this._bGuildRankInfo
				&& this._bGuildUserInfoList
				&& this._bGuildStampInfo
				&& this._bGuildBoardList
				&& this._bGuildHistory
			);
		} while (bWait);

		this._guiGuildInfo.Initialize(this);
		this._guiGuildChat.Initialize(this);

		// _bGuildInfoReady and _bGuildChatReady are public, and this class only resets them; this
		// loop waits until other code sets both.
		do {
			yield return null;
			bWait = !(
				this._bGuildInfoReady
				&& this._bGuildChatReady
			);
		} while (bWait);

		// Started by name, so the string must match the coroutine method.
		StartCoroutine("CoAnimation_Scene");
	}

	IEnumerator CoAnimation_Scene()
	{
		Animation ani = GetComponent<Animation>();
		if (ani != null) {
			string aniName = "guild_show"+ (ResourceManager.IsLetterboxSize? "_letterboxsize" : string.Empty);
			yield return StartCoroutine( util.WaitAnimation(ani, aniName) );
		}
	}

	public void ShowDetailInfo(SkillCard skillCard)
	{
	}
	
	public void SendGuildUserInfoList()
	{
		_guiGuildInfo.SendGuildUserInfoList();
	}

	//============================================================
	// Event
	//------------------------------------------------------------
	void OnButton_btn_back(GameObject goBtn)
	{
		// Goes straight to the lobby scene.
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false);
	}

	public void RefreshGuildChat()
	{
		_guiGuildChat.RefreshGuildChat();
	}
}
