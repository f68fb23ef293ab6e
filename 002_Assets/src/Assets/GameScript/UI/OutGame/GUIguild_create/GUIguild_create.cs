/*
 * Runs the guild creation and joining screen, with a left panel, a create popup and three
 * right-hand tabs: recommend, invite and search. Each enable waits for the idle animation, builds
 * the components on first use, refreshes the invite alert and left panel, and then opens the
 * recommend tab. SetState shows exactly one tab panel, marks its tab button and runs that panel's
 * Initialize again each time it is selected. ChangeScene_SceneGuild plays the hide animation
 * before moving to the guild scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIguild_create : UIRootEx
{
	public enum State
	{
		NONE,
		RECOMMEND,
		INVITE,
		SEARCH,
	}

	public State _state { get; private set; }

	public GUIguild_create_popup_create _popupCreate;

	public GUIguild_createLeft _guiLeft;

	GUIguild_createRecommend _guiRecommend;

	GUIguild_createInvite _guiInvite;

	GUIguild_createSearch _guiSearch;

	GameObject _goInviteAlert;

	UIPanel _panel;

	bool _initialized;

	UIDefine.BtnTab _btnRecommend = new UIDefine.BtnTab();
	UIDefine.BtnTab _btnInvite = new UIDefine.BtnTab();
	UIDefine.BtnTab _btnSearch = new UIDefine.BtnTab();

	//============================================================
	// Core
	//------------------------------------------------------------
	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	void InitComponent()
	{
		_panel = util.GetComponent<UIPanel>(gameObject, "Anchor/Right");

		_btnRecommend.Init(util.Find(gameObject, "Anchor/Right/tab/btn_tab_recommend"));
		_btnInvite.Init(util.Find(gameObject, "Anchor/Right/tab/btn_tab_invite"));
		_btnSearch.Init(util.Find(gameObject, "Anchor/Right/tab/btn_tab_search"));

		_popupCreate = util.Find(gameObject, "Anchor/pop_create").AddComponent<GUIguild_create_popup_create>();
		_popupCreate.gameObject.SetActive(false);

		_guiLeft = util.Find(gameObject, "Anchor/Left").AddComponent<GUIguild_createLeft>();

		_guiRecommend = util.Find(_panel.gameObject, "recommend").AddComponent<GUIguild_createRecommend>();

		_guiInvite = util.Find(_panel.gameObject, "invite").AddComponent<GUIguild_createInvite>();

		_guiSearch = util.Find(_panel.gameObject, "search").AddComponent<GUIguild_createSearch>();

		_goInviteAlert = util.Find(gameObject, "Anchor/Right/tab/btn_tab_invite/new");
		
		UIEventListener.Get(util.Find(this.gameObject, "AnchorTop/title_title/btn_back")).onClick = OnButton_btn_back;

		UIEventListener.Get(_btnRecommend._Go).onClick = OnButton_btn_tab_recommend;
		UIEventListener.Get(_btnInvite._Go).onClick = OnButton_btn_tab_invite;
		UIEventListener.Get(_btnSearch._Go).onClick = OnButton_btn_tab_search;
	}

	void OnEnable()
	{
		StartCoroutine(CoInitialize());
	}

	IEnumerator CoInitialize()
	{
		// The idle animation is awaited before components are built, so the first InitComponent
		// runs after it ends.
		Animation ani = GetComponent<Animation>();
		if (ani != null) {
			string aniName = "guild_create_idle"+ (ResourceManager.IsLetterboxSize? "_letterboxsize" : string.Empty);
			yield return StartCoroutine( util.WaitAnimation(ani, aniName) );
		}

		// The AddComponent calls in InitComponent must not repeat, so this block runs once per
		// object.
		if (!_initialized)
		{
			InitComponent();
			_guiLeft.Initialize(this);
			_initialized = true;
		}
		RefreshInviteAlert();

		yield return null;

		// Resetting to NONE first keeps SetState(RECOMMEND) from returning early when the screen
		// is enabled again with RECOMMEND left over from the last visit.
		this._state = State.NONE;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_back");
		this._guiLeft.Refresh(null);

		yield return null;

		// After the frame wait, Unity's null comparison detects a destroyed object, and the
		// coroutine stops before touching its panels.
		if (this == null || gameObject == null)
			yield break;

		SetState(State.RECOMMEND);
	}

	public void RefreshInviteAlert()
	{
		// Reads NewIconManager's invite flag on each call.
		_goInviteAlert.SetActive(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.CommunityGuildInvite));
	}

	public void CloseCreatePopup()
	{
		// Close is called only while the popup is active.
		if (_popupCreate.gameObject.activeSelf)
		{
			_popupCreate.Close();
		}
	}

	/// <summary>
	/// 길드 정보 화면으로 전환
	/// </summary>
	public void ChangeScene_SceneGuild()
	{
		// Started by name, so the string must match the coroutine method.
		StartCoroutine("CoChangeScene");
	}

	IEnumerator CoChangeScene()
	{
		Animation ani = GetComponent<Animation>();
		if (ani != null) {
			string aniName = "guild_create_hide"+ (ResourceManager.IsLetterboxSize? "_letterboxsize" : string.Empty);
			yield return StartCoroutine( util.WaitAnimation(ani, aniName) );

			// The scene change sits inside the animation check, so it only happens when this
			// object has an Animation component.
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD, false, false);
		}
	}

	void SetState(State state)
	{
		// Selecting the current tab again returns here, so its panel is not initialized again.
		if (_state == state)
		{
			return;
		}

		_state = state;

		_panel.Refresh();

		_btnRecommend.SetOn(state == State.RECOMMEND);
		_btnInvite.SetOn(state == State.INVITE);
		_btnSearch.SetOn(state == State.SEARCH);
		
		// Each branch hides the other two panels before activating and initializing the chosen
		// one; NONE matches no branch and leaves the panels unchanged.
		if (_state == State.RECOMMEND)
		{
			_guiInvite.gameObject.SetActive(false);
			_guiSearch.gameObject.SetActive(false);

			_guiRecommend.gameObject.SetActive(true);
			_guiRecommend.Initialize(this);
		}
		else if (_state == State.INVITE)
		{
			_guiRecommend.gameObject.SetActive(false);
			_guiSearch.gameObject.SetActive(false);

			_guiInvite.gameObject.SetActive(true);
			_guiInvite.Initialize(this);
		}
		else if (_state == State.SEARCH)
		{
			_guiRecommend.gameObject.SetActive(false);
			_guiInvite.gameObject.SetActive(false);

			_guiSearch.gameObject.SetActive(true);
			_guiSearch.Initialize(this);
		}
	}

	public void Refresh()
	{
		// Only the invite tab gets a refresh call.
		if (_state == State.RECOMMEND)
		{
		}
		else if (_state == State.INVITE)
		{
			_guiInvite.Refresh();
		}
		else if (_state == State.SEARCH)
		{
		}
	}

	//============================================================
	// Event
	//------------------------------------------------------------
	void OnButton_btn_tab_recommend(GameObject goBtn)
	{
		SetState(State.RECOMMEND);
	}

	void OnButton_btn_tab_invite(GameObject goBtn)
	{
		SetState(State.INVITE);
	}

	void OnButton_btn_tab_search(GameObject goBtn)
	{
		SetState(State.SEARCH);
	}

	void OnButton_btn_back(GameObject goBtn)
	{
		// Returns to the previous scene rather than a fixed one.
		GameGlobal.Instance().PrevScene();
	}
}
