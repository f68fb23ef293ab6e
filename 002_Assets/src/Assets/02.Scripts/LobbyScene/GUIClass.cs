/*
 * Builds and drives the lobby screen for choosing a play class, where each class has a button in a
 * scrolling grid. Each button is wrapped in a BtnClass that finds its on/off/lock child objects,
 * works out whether the class can be entered, and shows that state. Some buttons run countdown
 * timers that call back into the same state logic when a guild match or winning-streak window
 * opens or ends. The outer class fills the dictionary of wrappers on first enable, refreshes every
 * button, and scrolls the grid so a suitable class is in view. Taps go through EnterGame, which
 * checks each entry condition before it opens the matching popup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GodLib;

public class GUIclass : UIRootEx {
	/// <summary>
	/// One wrapper per CLASS_UI_TYPE from START up to MAX. Initialize fills it, and every other
	/// method indexes it directly, so it assumes each key is present.
	/// </summary>
	Dictionary<UIDefine.CLASS_UI_TYPE, BtnClass> _lstBtn;
	/// <summary>
	/// Per-button state. Init must run first because every other member reads the objects it finds.
	/// SetInfo then sets the labels and recomputes the enter state.
	/// </summary>
	class BtnClass{
		Define.CLASS_TYPE _classType;
		UIDefine.CLASS_UI_TYPE _classUIType;
		Define.PLAY_TYPE _playType;
		Define.CLASS_ENTER_TYPE _classEnterType;
		/// <summary>
		/// Root object of the button. The "on" and "off" children below it are shown one at a time
		/// by SetOn.
		/// </summary>
		GameObject _Go;
		GameObject _goOn;
		GameObject _goOff;
		GameObject _goLimitedAdmission;
		GameObject _goLock;
		UILabel _lbOnJoy;
		UILabel _lbOnTime;
		UILabel _lbOnWins;
		UILabel _lbOffJoy;
		UILabel _lbOffTime;
		UILabel _lbOffWins;
		/// <summary>
		/// The notice object is not a child of the button. The outer class passes it in through
		/// SetNotice; it is the bottom-bar open button for guild and winning-streak classes.
		/// </summary>
		GameObject _goNotice;
		public Define.CLASS_TYPE GetClassType(){ return _classType; }
		public UIDefine.CLASS_UI_TYPE GetClassUIType(){ return _classUIType; }
		public Define.PLAY_TYPE GetClassPlayType(){ return _playType; }
		public Define.CLASS_ENTER_TYPE GetClassEnterType(){ return _classEnterType; }
		public Transform GetTransform() { return _Go.transform; }
		public bool IsActive() { return _Go.activeSelf; }
		/// <summary>
		/// The class and play types come from the UI type through GameGlobal. The enter type is
		/// left at its default until SetEnterType runs.
		/// </summary>
		public void Init(GameObject go, UIDefine.CLASS_UI_TYPE classUIType, UIEventListener.VoidDelegate func){
			_classUIType = classUIType;
			_classType = GameGlobal.Instance().GetClassType(_classUIType);
			_playType = GameGlobal.Instance().GetPlayType(_classUIType);
			_Go = go;
			_goOn = util.Find(_Go, "on");
			_lbOnJoy = util.GetComponent<UILabel>(_goOn, "limited_admission/lb_price", true);
			_lbOnTime = util.GetComponent<UILabel>(_goOn, "time/lb_time", true);
			_lbOnWins = util.GetComponent<UILabel>(_goOn, "sprite_bg/sprite_char/lb_wins", true);
			_goOff = util.Find(_Go, "off");
			_goLock = util.Find(_goOff, "lock", true);
			_lbOffTime = util.GetComponent<UILabel>(_goOff, "time/lb_time", true);
			_lbOffWins = util.GetComponent<UILabel>(_goOff, "sprite_bg/sprite_char/lb_wins", true);
			_goLimitedAdmission = util.Find(_goOff, "limited_admission", true);
			_lbOffJoy = util.GetComponent<UILabel>(_goLimitedAdmission, "lb_price", true);
			// The click handler is attached to the root, so a tap anywhere on the button reaches
			// the outer EnterGame handler.
			UIEventListener.Get(_Go).onClick = func;
		}
		public void SetActive(bool bActive){
			_Go.SetActive(bActive);
		}
		/// <summary>
		/// Visibility by case. When active, "on" is shown and lock and limited-admission are
		/// hidden. When inactive and locked, only the lock is shown. When inactive and not locked,
		/// the limited-admission panel is shown. The notice appears only while active and only if
		/// bNotice is true.
		/// </summary>
		public void SetOn(bool bActive, bool bLock, bool bNotice = false){
			_goOn.SetActive(bActive);
			_goOff.SetActive(!bActive);
			if(_goLock != null)
				_goLock.SetActive(!bActive && bLock);
			if(_goLimitedAdmission != null)
				_goLimitedAdmission.SetActive( !bActive && !bLock);
			if(_goNotice != null)
				_goNotice.SetActive( bActive && bNotice);
		}
		/// <summary>
		/// Both the "on" and "off" price labels get the same text. START and GUILD show fixed
		/// strings, and every other class shows the formatted minimum joy. After that the enter
		/// state is always recomputed, so each refresh re-evaluates it.
		/// </summary>
		public void SetInfo(string limitMinJoy, string limitMaxJoy, bool isFree = false){
			if(_lbOnJoy != null && _lbOffJoy != null){
				//참여조건 표시 문구가 정확하게 정해지지 않아 참가조건이라고 표시
				string sText = null;
				if(_classUIType == UIDefine.CLASS_UI_TYPE.START)
					sText = StringManager.Instance().GetString("s2451");//자유참여
				else if(_classUIType == UIDefine.CLASS_UI_TYPE.GUILD)
					sText = StringManager.Instance().GetString("join_the_guild");
				else
					sText = limitMinJoy;
				_lbOnJoy.text = sText;
				_lbOffJoy.text = sText;
				
			}
			// Runs even when the price labels are missing, so buttons without them still get their
			// on/off state.
			SetEnterType();
		}
		/// <summary>
		/// Hides the notice at once. It becomes visible again only when a later SetOn call passes
		/// bNotice true while active.
		/// </summary>
		public void SetNotice(GameObject go){
			_goNotice = go;
			if(_goNotice != null)
				_goNotice.SetActive(false);
		}
		/// <summary>
		/// Decides which branch sets the visible state. Guild and winning-streak buttons use their
		/// own schedule-based logic. Closed classes show the lock. All other classes use the enter
		/// type from util.GetClassEnterType. The timer callbacks call this method again when their
		/// countdown ends.
		/// </summary>
		void SetEnterType(){
			if( _classUIType == UIDefine.CLASS_UI_TYPE.GUILD){
				SetGuildType();
				return;
			}
			if(_classUIType == UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS){
				SetWinningStreaksType();
				return;
			}
			if(GameGlobal.Instance().IsOpenedClass(_classType) == false){
				SetOn(false, true);	// 열리지 않은 클래스
				return;
			}
			
			// The enter type is stored here because EnterGame reads it later to choose which
			// warning to show.
			_classEnterType = util.GetClassEnterType(_playType);
			SetOn(_classEnterType == Define.CLASS_ENTER_TYPE.POSSIBLE, false);
					
		}
		/// <summary>
		/// Chains two server requests, owner guild info and then season info. The enter type is
		/// computed only after both succeed. If a disconnect popup is up, or the season request
		/// fails, the button keeps its earlier state.
		/// </summary>
		void SetGuildType(){

			// 길드매치 오픈시간 계산을위해 timeturn 을 받아온후 세팅
			GuildManager.instance.SendOwnerGuildInfo(()=>{
				if(this == null || NetworkProcess.Instance()._showDisconnectPopup == true)
					return;
				GuildManager.instance.SendGuildSeasonInfo((bool success)=>{
					if(this == null || success == false || NetworkProcess.Instance()._showDisconnectPopup == true)
						return;
					_classEnterType = util.GetClassEnterType(_playType);
					// In non-live builds, an owner nickname containing "fake" makes the button
					// enterable no matter what the schedule says.
					if(BuildSetting._isLiveBinary == false && Encoding.UTF8.GetString(GameGlobal.Instance().OwnerInfo.nickName).Contains("fake") == true)
					{//fake 계정일경우 test길드매치에 들어갈수있도록 실행
						SetOn(true, false, true);
						WaitGuildMatchEndTimeSetting();
						return;
					}
					// When entry is possible, a countdown runs to the guild reward time. When it
					// is not, a countdown runs to the next match. Either countdown calls
					// SetEnterType again when it ends.
					if(_classEnterType == Define.CLASS_ENTER_TYPE.POSSIBLE){
						SetOn(true, false, true);
						WaitGuildMatchEndTimeSetting();
					}else {
						SetOn(false, false, true);
						WaitGuildMatchTimeSetting();
					}
				}, true);
			}, false);
		}
		/// <summary>
		/// Is winning streaks time.
		/// </summary>
		void SetWinningStreaksType(){
			// The bottom-bar notice for winning streaks is kept hidden while it is guild match
			// time, so both notices never show together from this path.
			bool bNotice = true;
			if(GuildManager.instance.IsGuildMatchTime()){
				bNotice =false;
			}
			
			// 윈스 모드에 대한 상황을 확인해서 상태를 판단해야 한다.	
			Singleton<WinningStreaksManager>.instance.MakeStatusInfo();

			// The status is rebuilt just before it is read. Entry is possible only in
			// STATUS_OPENED, and every other status counts as impossible.
			_classEnterType = Define.CLASS_ENTER_TYPE.IMPOSSIBLE;
			if(Singleton<WinningStreaksManager>.instance.GetCurrentStatus() == WinningStreaksManager.Status.STATUS_OPENED){
				_classEnterType = Define.CLASS_ENTER_TYPE.POSSIBLE;
			}
			
			if(_classEnterType == Define.CLASS_ENTER_TYPE.POSSIBLE){
				SetOn(true, false, bNotice);
				WaitWinnigStreaksEndTimeSetting();
				
				// Picks the label by count. A count of 3 uses the plural string key, 1 uses the
				// singular key, and 0 or below shows the literal "0".
				int nDailyMaxCount = Singleton<WinningStreaksManager>.instance.GetDailyMaxCount();
				if(nDailyMaxCount > 1){
					_lbOnWins.text = StringManager.Instance().GetString("Winning_Streak_Class_No", nDailyMaxCount);
				}
				else if(nDailyMaxCount == 1){
					_lbOnWins.text = StringManager.Instance().GetString("Winning_Streak_Class_No_1", nDailyMaxCount);
				}
				else{
					_lbOnWins.text = "0";
				}
			}else {
				SetOn(false, false, bNotice);
				WaitWinnigStreaksTimeSetting();
			}
		}
		/// <summary>
		/// Stops the timers on both time labels and on the "on" root. The guild-reward countdown is
		/// attached to _goOn rather than to a label. The back button calls this before it leaves
		/// the scene.
		/// </summary>
		public void StopTime(){
			if(_lbOffTime != null){
				Timer timer = _lbOffTime.GetComponent<Timer>();
				if(timer != null)
					timer.StopTimer();
			}
			if(_lbOnTime != null){
				Timer timer = _lbOnTime.GetComponent<Timer>();
				if(timer != null)
					timer.StopTimer();
			}
			if(_goOn != null){
				Timer timer = _goOn.GetComponent<Timer>();
				if(timer != null)
					timer.StopTimer();
			}
		}
		
		/// <summary>
		/// Arms a countdown only when time remains. When the remaining time is 0 or below, no timer
		/// is set and the button keeps its current state until the next refresh.
		/// </summary>
		public void WaitGuildMatchTimeSetting(){
			long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.GUILD_MATCH);
			if(remindTime  > 0){
				GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.GUILD_MATCH, _lbOffTime, string.Empty, ()=>{
					SetEnterType();
				});
			}
		}
		
		/// <summary>
		/// Uses the SetTimer overload that targets the _goOn object, which is why StopTime also
		/// checks _goOn for a Timer.
		/// </summary>
		public void WaitGuildMatchEndTimeSetting(){
			long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.GUILD_REWARD);
			if(remindTime  > 0){
				GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.GUILD_REWARD, _goOn, ()=>{
					SetEnterType();
				});
			}
		}
		
		/// <summary>
		/// The countdown goes on the "off" time label because this path runs while winning streaks
		/// cannot be entered.
		/// </summary>
		public void WaitWinnigStreaksTimeSetting(){
			long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.WINNINGSTREAKS_MATCH);
			if(remindTime  > 0){
				GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.WINNINGSTREAKS_MATCH, _lbOffTime, string.Empty, ()=>{
					SetEnterType();
				});
			}
		}
		
		/// <summary>
		/// The countdown goes on the "on" time label because this path runs while winning streaks
		/// are open.
		/// </summary>
		public void WaitWinnigStreaksEndTimeSetting(){
			long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.WINNINGSTREAKS_REWARD);
			if(remindTime  > 0){
				GameGlobal.Instance().SetTimer(GameGlobal.TIMER_TYPE.WINNINGSTREAKS_REWARD, _lbOnTime, string.Empty, ()=>{
					SetEnterType();
				});
			}
		}
	}
	/// <summary>
	/// Shows the player's current joy. It is rewritten on every Refresh.
	/// </summary>
	UILabel _lbMyJoy;
	GameObject _goBtnCollection;
	GameObject _goBtnGuildMatchOpen;
	GameObject _goBtnWinningStreaksOpen;
	
	
	UIScrollView _scrollView;
	UIGrid _grid;
	SpringVal _springVal;
	/// <summary>
	/// Scroll view x position and panel clip offset x, read once in InitComponent. Both scroll
	/// routines measure every move from these values, so the panel must not already be scrolled
	/// when they are captured.
	/// </summary>
	float _scrollViewOriginPosX;
	float _clipOffsetOriginPosX;
	public int _CurNewbieTryCount;
	/// <summary>
	/// Set to true after the first Initialize, so later enables skip creating the dictionary and
	/// looking up components.
	/// </summary>
	bool _initiazlied;
	System.Action _endCb;
	
	/// <summary>
	/// _BindComponent is set before base.Awake() runs.
	/// </summary>
	protected override void Awake() {
		_BindComponent = false;
		base.Awake();
	}
	
	/// <summary>
	/// Finds the scroll view, grid and buttons by hierarchy path, then binds each wrapper to its
	/// grid child and click handler. The START class uses the child named "practice".
	/// </summary>
	void InitComponent(){
		_scrollView = util.GetComponent<UIScrollView>(gameObject, "Anchor/class_list/ScrollView");
		// Adds or reuses a SpringVal on the scroll view. The selection effect animates a plain
		// number with it and applies that number to the position itself.
		_springVal = util.GetOrAddComponent<SpringVal>(_scrollView.gameObject);
		_springVal._ImmediatelyMoveIfTargetValLessThanCurVal = false;
		_scrollViewOriginPosX = _scrollView.transform.localPosition.x;
		_clipOffsetOriginPosX = _scrollView.GetComponent<UIPanel>().clipOffset.x;
		
		_grid = util.GetComponent<UIGrid>(gameObject, "Anchor/class_list/ScrollView/Grid");
		GameObject goGrid = _grid.gameObject;
		// Each Init needs the wrapper already created in the dictionary, so Initialize must add
		// all keys before this runs.
		_lstBtn[UIDefine.CLASS_UI_TYPE.ROOKIE].Init( util.Find(goGrid, "rookie"), UIDefine.CLASS_UI_TYPE.ROOKIE, OnButton_btn_rookie);
		_lstBtn[UIDefine.CLASS_UI_TYPE.ADVANCED].Init(util.Find(goGrid, "advanced"), UIDefine.CLASS_UI_TYPE.ADVANCED, OnButton_btn_advance);
		_lstBtn[UIDefine.CLASS_UI_TYPE.PROFESSIONAL].Init(util.Find(goGrid, "professional"), UIDefine.CLASS_UI_TYPE.PROFESSIONAL, OnButton_btn_pro);
		_lstBtn[UIDefine.CLASS_UI_TYPE.MASTER].Init(util.Find(goGrid, "master"), UIDefine.CLASS_UI_TYPE.MASTER, OnButton_btn_master);
		_lstBtn[UIDefine.CLASS_UI_TYPE.GRANDSLAM].Init(util.Find(goGrid, "grandslam"), UIDefine.CLASS_UI_TYPE.GRANDSLAM, OnButton_btn_grandSlam);
		_lstBtn[UIDefine.CLASS_UI_TYPE.UNIVERS].Init(util.Find(goGrid, "univers"), UIDefine.CLASS_UI_TYPE.UNIVERS, OnButton_btn_univers);
		_lstBtn[UIDefine.CLASS_UI_TYPE.START].Init(util.Find(goGrid, "practice"), UIDefine.CLASS_UI_TYPE.START, OnButton_btn_practice);
		_lstBtn[UIDefine.CLASS_UI_TYPE.GUILD].Init(util.Find(goGrid, "guild"), UIDefine.CLASS_UI_TYPE.GUILD, OnButton_btn_guildMatch);
		
		_goBtnGuildMatchOpen = util.Find(gameObject, "AnchorBottom/btn_guildmatch_open");
		UIEventListener.Get(_goBtnGuildMatchOpen).onClick = OnButton_btn_guildmatch_open;
		
		_lstBtn[UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS].Init(util.Find(goGrid, "winning_streaks"), UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS, OnButton_btn_winningstreaks);
		
		_goBtnWinningStreaksOpen = util.Find(gameObject, "AnchorBottom/btn_winning_streaks_open");
		UIEventListener.Get(_goBtnWinningStreaksOpen).onClick = OnButton_btn_winningstreaks_open;
		
		_lbMyJoy = util.GetComponent<UILabel>(gameObject, "AnchorBottom/Joy_info/money/lb_num");
		
		
		_goBtnCollection = util.Find(gameObject, "AnchorBottom/btn_collection");
		UIEventListener.Get(_goBtnCollection).onClick = OnButton_btn_collection;
		
		GameObject btnBack = util.Find( gameObject, "AnchorTop/title_title/btn_back");
		UIEventListener.Get(btnBack).onClick = OnButton_btn_back;
		
		// The winning-streak button has its own guide child, which opens the guide popup without
		// starting entry.
		GameObject winningStreakBtn = _lstBtn[UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS].GetTransform().gameObject;
		
		UIEventListener.Get(util.Find(winningStreakBtn, "btn_guide")).onClick = (btnObj)=>{
			PopupManager.ShowPopupEx(new PopupInfo(){
				popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_GUIDE
			});
		};

	}
	
	/// <summary>
	/// Runs on every enable, so returning to this screen refreshes the buttons and scroll position
	/// each time.
	/// </summary>
	void OnEnable(){
		Initialize();
	}
	
	void Initialize(){
		if(_initiazlied == false){
			// Adds one wrapper per enum value from START up to MAX. Because Dictionary.Add throws
			// on a duplicate key, this block must run only once, which _initiazlied ensures.
			if(_lstBtn == null) _lstBtn = new Dictionary<UIDefine.CLASS_UI_TYPE, GUIclass.BtnClass>();
			
			for(UIDefine.CLASS_UI_TYPE i = UIDefine.CLASS_UI_TYPE.START; i < UIDefine.CLASS_UI_TYPE.MAX; i++){
				_lstBtn.Add(i, new BtnClass());
			}
			
			InitComponent();
		}
		
		// Notices are attached before Refresh. Refresh calls SetInfo and then SetOn, and those
		// calls decide whether the notice is visible.
		_lstBtn[UIDefine.CLASS_UI_TYPE.GUILD].SetNotice(_goBtnGuildMatchOpen);
		_lstBtn[UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS].SetNotice(_goBtnWinningStreaksOpen);
		
		// Reset on each enable. IsNewbie compares it against the configured try limit.
		_CurNewbieTryCount = 0;
		Refresh();

		_initiazlied = true;
		
		// 백버튼 처리
		BackButtonController.instance.AddComponentEvent( this, "OnButton_btn_back");
		
		// 인게임에서 돌아온경우에는 
		if(GameGlobal.Instance()._autoWinningStreaksPopupCase == 1){
			// The flag is cleared before EnterGame, so the automatic winning-streak entry happens
			// only once per return to this screen.
			GameGlobal.Instance()._autoWinningStreaksPopupCase = 0;
			EnterGame(UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS);
		}
		
	}
	/// <summary>
	/// Updates the joy label, then each button from START to MAX, then moves the view to the class
	/// chosen by GetCurClassUIType.
	/// </summary>
	public void Refresh(){
		_lbMyJoy.text = StringManager.Instance().GetStringFromMoney( GameGlobal.Instance().WalletInfo.joy_value, true);
		for(UIDefine.CLASS_UI_TYPE i = UIDefine.CLASS_UI_TYPE.START; i < UIDefine.CLASS_UI_TYPE.MAX; i++){
			RefreshClassButton(i);
		}
		UIDefine.CLASS_UI_TYPE curClassUIType = GetCurClassUIType();
		SetFocusing(curClassUIType);	
	}
	
	/// <summary>
	/// True while the selection coroutine is running. Both open-button handlers return early while
	/// it is set, so two animations never fight over the scroll view.
	/// </summary>
	bool bSelectButtonEffect;
	/// <summary>
	/// Scrolls the grid so the given class's cell ends at the right edge of the clip region. The
	/// target is limited by how far the active buttons can scroll. Example: cellWidth 300, 9 active
	/// buttons and clip width 1280 give a maximum of 1420. Slot 7 with clip origin 0 gives
	/// 300×8−1280=1120, so the view moves to origin−1120.
	/// </summary>
	IEnumerator CoSelectButtonEffect(UIDefine.CLASS_UI_TYPE classUIType){
		// 크게 보이는 버튼을 움직이려고 하는 버튼보다 더 크게만 해주면 쉽게 구현 가능하다..
		
		UIPanel panel = _scrollView.GetComponent<UIPanel>();
		
		// 최대한 오른쪽으로 움직일 수 있는 크기를 구하기 위해..
		int totalActiveBtnCount = 0;
		// Only active buttons count, because hidden ones take no grid space and should not add to
		// the scrollable width.
		foreach (KeyValuePair<UIDefine.CLASS_UI_TYPE, BtnClass> kvp in _lstBtn){
            if (kvp.Value.IsActive()) {
                totalActiveBtnCount++;
            }
        }
		
		// If all active cells fit inside the clip width, this is 0 and the view cannot move.
		float diffMaxX = Mathf.Max(0, _grid.cellWidth * totalActiveBtnCount - panel.baseClipRegion.z);
		
		// 잘리기 시작하는 지점부터 마우스 다운 지점 까지의 베스 길이가 
		int index = (int)classUIType;
		// The enum's integer value is used as the button's slot in the grid.
		float diffX = _grid.cellWidth * (index + 1) - panel.baseClipRegion.z + _clipOffsetOriginPosX;
		diffX = Mathf.Max(0, diffX);
		diffX = Mathf.Min(diffMaxX, diffX);
		
		// Moving left by diffX brings later cells into view.
		float targetX = _scrollViewOriginPosX - diffX;
		bool moveFinished = false;
		
		// An NGUI SpringPanel, if present, is given the same target so it does not pull the view
		// back to an older position.
		SpringPanel springPanel = _scrollView.GetComponent<SpringPanel>();
		if (springPanel != null) {
			springPanel.target = new Vector3(targetX, _scrollView.transform.localPosition.y, _scrollView.transform.localPosition.z);
		}
		
		// The spring animates from the current x to the target. _OnFinished ends the loop below.
		_springVal._CurVal = _scrollView.transform.localPosition.x;
		_springVal._TargetVal = targetX;
		_springVal.enabled = true;
		_springVal._ImmediatelyMoveIfTargetValLessThanCurVal = false;
		_springVal._OnFinished = ()=>{
			moveFinished = true;
		};
		
		float diffClipOffsetX = 0f;
		// Each frame the position comes from the spring value, and the clip offset is raised by
		// the same amount the view moved left. This keeps the visible window fixed on screen while
		// the content slides under it.
		while(moveFinished == false){
			_scrollView.transform.localPosition = new Vector3(_springVal._CurVal, _scrollView.transform.localPosition.y, _scrollView.transform.localPosition.z);
			diffClipOffsetX = _scrollViewOriginPosX - _scrollView.transform.localPosition.x;
			panel.clipOffset = new Vector2(_clipOffsetOriginPosX + diffClipOffsetX, panel.clipOffset.y);
			
			yield return null;
		}
		
		// 마지막 값을 정확하게 맞추어 준다.
		_scrollView.transform.localPosition = new Vector3(_springVal._TargetVal, _scrollView.transform.localPosition.y, _scrollView.transform.localPosition.z);
		// After the loop the position is set exactly to the target, and the clip offset is synced
		// again so no leftover spring error remains.
		diffClipOffsetX = _scrollViewOriginPosX - _scrollView.transform.localPosition.x;
		panel.clipOffset = new Vector2(_clipOffsetOriginPosX + diffClipOffsetX, panel.clipOffset.y);
		
		bSelectButtonEffect = false;
	}
	
	/// <summary>
	/// Sets the focusing.
	/// </summary>
	void SetFocusing(UIDefine.CLASS_UI_TYPE classUIType){
		// Sets the scroll position instantly, with no animation. ROOKIE and ADVANCED stay at the
		// origin. PROFESSIONAL and MASTER shift left by the ADVANCED cell's x. Every other class
		// shifts left by the GUILD cell's x minus the clip origin. Both shifts are stopped at the
		// GUILD-based bound.
		MLog.Log("SetFocusing:" + classUIType);
		UIPanel panel = _scrollView.GetComponent<UIPanel>();
		
		// 포커싱은 아래의 세가지 형태의 조합으로 이루어진다.
		// 1. 리스트 맨 왼쪽부터 시작
		//		- 루키 ~ 에드밴티스 코드가 들어있다.
		// 2. 중앙에 안보이는 상태서 시작
		//		- 프로 ~ 마스터 코드가 들어있다.
		// 3. 리스트 맨 오른쪽부터 시작
		//		- 그 이상 코드가 들어있다..
		
		float localPosX = 0f, clipPosX = 0f;
		
		// Low classes are visible without scrolling, so the view stays at its captured origin.
		if(classUIType == UIDefine.CLASS_UI_TYPE.ROOKIE || classUIType == UIDefine.CLASS_UI_TYPE.ADVANCED){
			localPosX = _scrollViewOriginPosX;
		}
		else if(classUIType == UIDefine.CLASS_UI_TYPE.PROFESSIONAL || classUIType == UIDefine.CLASS_UI_TYPE.MASTER){
			
			float maxCliping = 0f, minCliping = 0f;
			
			// 왼쪽 유저스크롤 뷰의 왼쪽 table유저 이미지 시작 위치에서 부터
			// 오른쪽 길드 시작 위치까지 중점에 위치 한도록 구하자..
			minCliping = _clipOffsetOriginPosX - _lstBtn[UIDefine.CLASS_UI_TYPE.GUILD].GetTransform().localPosition.x;
			
			// Example: origin 0, ADVANCED at x 300 and GUILD at x 2100 give max(-2100, 0-300) =
			// -300, so the view moves 300 left.
			float advencedClassPos = _lstBtn[UIDefine.CLASS_UI_TYPE.ADVANCED].GetTransform().localPosition.x;
			
			// maxCliping is 0 here, so a negative ADVANCED x never scrolls the view to the right.
			float minusClippingPos = Mathf.Max(maxCliping, advencedClassPos);
			localPosX = Mathf.Max(minCliping, _scrollViewOriginPosX - minusClippingPos);
		}
		else{
			
			float maxCliping = 0f, minCliping = 0f;
			
			// 왼쪽 유저스크롤 뷰의 왼쪽 table유저 이미지 시작 위치에서 부터
			// 오른쪽 길드 시작 위치까지 중점에 위치 한도록 구하자..
			minCliping = _clipOffsetOriginPosX - _lstBtn[UIDefine.CLASS_UI_TYPE.GUILD].GetTransform().localPosition.x;
			
			float guildPos = _lstBtn[UIDefine.CLASS_UI_TYPE.GUILD].GetTransform().localPosition.x;
			
			// Shifts by the GUILD cell's distance past the clip origin, floored at 0, so the right
			// end of the list comes into view.
			float minusClippingPos = guildPos - _clipOffsetOriginPosX;
			minusClippingPos = Mathf.Max(maxCliping, minusClippingPos);
			
			localPosX = Mathf.Max(minCliping, _scrollViewOriginPosX - minusClippingPos);
		}
		
		// Only x changes, and y and z are kept.
		_scrollView.transform.localPosition = new Vector3(localPosX, _scrollView.transform.localPosition.y, _scrollView.transform.localPosition.z);
		
		// 배경 짤림을 딱 맞게 설정해준다..
		panel.clipOffset = new Vector2(_clipOffsetOriginPosX + _scrollViewOriginPosX - _scrollView.transform.localPosition.x, panel.clipOffset.y);
		
		// The clip offset gets the same compensation as in the selection effect: origin offset
		// plus the distance the view moved left.
		MLog.Log("SetFocusing:localPosition:" + _scrollView.transform.localPosition);
		MLog.Log("SetFocusing:clipOffset: "+ panel.clipOffset);
	}

	#region [UI Event Handler]
	/// <summary>
	/// Timers are stopped on every button before the scene changes, so their callbacks do not run
	/// on this screen after it leaves.
	/// </summary>
	void OnButton_btn_back(GameObject btnobj){		
		for(UIDefine.CLASS_UI_TYPE i = UIDefine.CLASS_UI_TYPE.START; i < UIDefine.CLASS_UI_TYPE.MAX; i++){
			_lstBtn[i].StopTime();
		}
		GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);			
	}
	
	void OnButton_btn_practice(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.START);
	}
	
	void OnButton_btn_guildMatch(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.GUILD);
	}
	void OnButton_btn_winningstreaks(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS);
	}
	void OnButton_btn_rookie(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.ROOKIE);
	}
	void OnButton_btn_advance(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.ADVANCED);
	}
	void OnButton_btn_pro(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.PROFESSIONAL);
	}
	void OnButton_btn_master(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.MASTER);
	}
	void OnButton_btn_grandSlam(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.GRANDSLAM);
	}
	void OnButton_btn_univers(GameObject btnobj){
		EnterGame(UIDefine.CLASS_UI_TYPE.UNIVERS);
	}
	void OnButton_btn_collection(GameObject btnobj){
		PopupManager.ShowPopupEx(new PopupInfo(){
			isLock = true,
			popupType = PopupManager.POPUPTYPE.SKILL_BOOK
		});
	}
	/// <summary>
	/// Animates toward the guild button instead of entering, unless an animation is already
	/// running.
	/// </summary>
	void OnButton_btn_guildmatch_open(GameObject btnobj){
		if(bSelectButtonEffect == true)
			return;
		
		bSelectButtonEffect = true;
		
		StartCoroutine(CoSelectButtonEffect(UIDefine.CLASS_UI_TYPE.GUILD));
	}
	
	void OnButton_btn_winningstreaks_open(GameObject btnobj){
		if(bSelectButtonEffect == true)
			return;
		
		bSelectButtonEffect = true;
		
		StartCoroutine(CoSelectButtonEffect(UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS));
	}
	#endregion
	
	/// <summary>
	/// Checks entry in this order: class open, joy too low or too high, then guild-only and
	/// winning-streak-only checks. The first failure shows a message and returns. Only after every
	/// check passes are the grade type set and the class popup opened.
	/// </summary>
	void EnterGame(UIDefine.CLASS_UI_TYPE classUIType){
		Define.CLASS_ENTER_TYPE eType = _lstBtn[classUIType].GetClassEnterType();
		Define.CLASS_TYPE classType = _lstBtn[classUIType].GetClassType();
		// The closed-class check comes first, so a locked class always shows the closed message,
		// even when the joy checks would also fail.
		if(GameGlobal.Instance().IsOpenedClass(classType) == false){
			string sText = StringManager.Instance().GetString("class_closed", StringManager.Instance().GetStringClassType(classType));
			PopupManager.ShowToast(sText);
			return;
		}
		// These enter types come from the value cached by SetEnterType, so they reflect the last
		// refresh rather than the wallet right now.
		if(eType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_LACK_JOY){
			NoticeLackJoy(classUIType);
			return;
		}else if(eType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_OVER_JOY){
			NoticeOverJoy(classUIType);
			return;
		}
		// 길드 참여중 아니면 입장 불가.
		if(classUIType == UIDefine.CLASS_UI_TYPE.GUILD){
			// A missing guild info object or a guild_seq of 0 or below both mean the player has no
			// guild.
			if(GuildManager.instance._ownerGuildInfo == null || GuildManager.instance._ownerGuildInfo.guild_seq <= 0){
				PopupManager.ShowToast(StringManager.Instance().GetString("not_join_guild"));
				return;
			}
			if(eType == Define.CLASS_ENTER_TYPE.IMPOSSIBLE_CLOSE_GUILD_MATCH){
				PopupManager.ShowToast(StringManager.Instance().GetString("not_open_guildmatch"));
				return;
			}
		}
		if(classUIType == UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS){
			// Map logic entry 3 supplies the level limit for winning streaks.
			MAP_LOGIC_INFO mapInfo = DataManager.instance.GetMapLogicInfo(3);
			
			if(GameGlobal.Instance().GetMyLevel() < mapInfo.limitLevel){
				PopupManager.ShowToast( StringManager.Instance().GetString("notice_small_map_limit_lv", mapInfo.limitLevel));
				return;
			}
			
			if(GameGlobal.Instance().GetCurClassType() < WinningStreaksManager.MINIMUM_CLASS_TYPE){
				PopupManager.ShowToast(StringManager.Instance().GetString("Winning_Streak_Toast1"));
				return;
			}
			
			if(Singleton<WinningStreaksManager>.instance.GetCurrentStatus() != WinningStreaksManager.Status.STATUS_OPENED){
				PopupManager.ShowToast(StringManager.Instance().GetString("Winning_Streak_Toast4"));
				return;
			}
			
			// Entry is refused once today's count reaches MaxWinningCount, so the count must be
			// below it.
			if(Singleton<WinningStreaksManager>.instance.GetDailyMaxCount() >= Singleton<WinningStreaksManager>.instance.MaxWinningCount){
				PopupManager.ShowToast(StringManager.Instance().GetString("Winning_Streak_Toast2"));
				return;
			}
			
			if(Singleton<WinningStreaksManager>.instance.IsTodayAllDefeated() == true){
				PopupManager.ShowToast(StringManager.Instance().GetString("Winning_Streak_Toast3"));
				return;
			}
		}
		
		// Set before any popup opens. The newbie branch below may replace it with the newbie
		// rookie variant.
		GameGlobal.Instance().SetCurGradeType( _lstBtn[classUIType].GetClassPlayType());
		
		if(UIDefine.CLASS_UI_TYPE.START == classUIType){
			PopupManager.ShowPopupEx(new PopupInfo(){
				popupType = PopupManager.POPUPTYPE.SETTINGS,
				arg = new Setting_Popup.ARG(){
					_IsFree = true,
				}
			});
		}else if(classUIType == UIDefine.CLASS_UI_TYPE.GUILD){
			PopupManager.ShowPopupEx(new PopupInfo(){ 
				popupType = PopupManager.POPUPTYPE.SETTINGS,
				arg = new Setting_Popup.ARG(){
					_IsGuild = true,
				}
			});
			// Clears old guild events and asks the server for events after the last sequence. The
			// callback closes the settings popup if the player is no longer in a guild.
			GuildManager.instance.ClearEvent();
			NetworkProcess.Instance().Send_CG_USER_GUILD_EVENT_LIST(GuildManager.instance.GetLastEventSeq());
			GuildManager.instance.SetGuildEvnetCb(()=>{
				if(util.Disconnected(this))
					return;
				
				if(GameGlobal.Instance().OwnerInfo.guildSeq <= 0){
					Setting_Popup popup = GUIManager.Instance.GetPopupRoot<Setting_Popup>();
					if(popup != null){
						PopupManager.ClosePopupEx(popup._PopupInfo, popup.gameObject);
					}
				}	
			});
		}
		else if(classUIType == UIDefine.CLASS_UI_TYPE.WINNINGSTREAKS){
			PopupManager.ShowPopupEx(new PopupInfo(){
				popupType = PopupManager.POPUPTYPE.WINNING_STREAKS_TRY
			});
		}
		else{
			// 뉴비 확인 로직
			GameGlobal.Instance()._IsNewbieClass = IsNewbie();
			// Only the rookie grade has a newbie variant, so players who count as newbies in
			// higher classes keep the normal grade.
			if(
				GameGlobal.Instance()._IsNewbieClass
				&& GameGlobal.Instance().currentGradeType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE
			){
				GameGlobal.Instance().SetCurGradeType(Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE);
			}
			PopupManager.ShowPopupEx(new PopupInfo(){
				popupType = PopupManager.POPUPTYPE.SETTINGS,
				arg = new Setting_Popup.ARG(){
					_IsFree = false,
				}
			});
			
			// The voice line plays after the settings popup has been asked to open.
			StartCoroutine(PlayVoiceSound(classUIType));
		}
	}

	/// <summary>
	/// Waits half a second, then plays the voice clip for the six ranked classes. Any other class
	/// type plays nothing.
	/// </summary>
	private IEnumerator PlayVoiceSound(UIDefine.CLASS_UI_TYPE classUIType)
	{
		yield return new WaitForSeconds(0.5f);
		switch(classUIType)
		{
		case UIDefine.CLASS_UI_TYPE.ROOKIE:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_RookieTouch",
			});
			break;
		case UIDefine.CLASS_UI_TYPE.ADVANCED:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_AdvancedTouch",
			});
			break;
		case UIDefine.CLASS_UI_TYPE.PROFESSIONAL:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_ProTouch",
			});
			break;
		case UIDefine.CLASS_UI_TYPE.MASTER:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_MasterTouch",
			});
			break;
		case UIDefine.CLASS_UI_TYPE.GRANDSLAM:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_GrandTouch",
			});
			break;
		case UIDefine.CLASS_UI_TYPE.UNIVERS:
			SoundManager.instance.Play(new SoundInfo()
			{
				isBGM = false,
				soundName = "Sound/Voice_Mode_UniverseTouch",
			});
			break;
		}
	}
	
	/// <summary>
	/// 뉴비 판단
	/// </summary>
	/// <returns>뉴비이면 true, 뉴비가 아니면 false.</returns>
	private bool IsNewbie()
	{
		// 뉴비 테스트 횟수. 일반전 한번 할때는 최대 몇번 들어가자는 것이 무의미하기 때문에 고정
		int nNewbieTryCountLimit = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.NEWBIE_TRY_COUNT_LIMIT);
		// Checks in order: try limit reached, no level limit set (0 or below), and equipped skill
		// levels too high. Any of these means the player is not a newbie. A player under the level
		// limit, or with no games played, is a newbie.
		if(nNewbieTryCountLimit <= _CurNewbieTryCount)
			return false;
			
		// 기본 제어 값
		int nNewbieLevelLimit = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.NEWBIE_LEVEL_LIMIT);
		if(nNewbieLevelLimit <= 0)
			return false;
		
		// 장착 스킬 수치 관련 계산
		int nCurrentTotalEquipSkillLevel = 0;
		// Adds up the card levels of all equipped skills. A skill ID missing from
		// _itemSkillCardMap would throw here.
		for(int i = 0; i < GameGlobal.Instance().EquipInfo.skillList.skillList.Length; i++)
		{
			USER_ITEM_SKILL itemSkill = GameGlobal.Instance().EquipInfo.skillList.skillList[i];
			ITEM_SKILLCARD itemSkillInfo = DataManager.instance._itemSkillCardMap[itemSkill.iteminfo_skill_ID];
			
			nCurrentTotalEquipSkillLevel += itemSkillInfo.level;
		}
		
		int nNewbieSkillLevelLimit = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.NEWBIE_SKILL_LEVEL_LIMIT);
		if(nNewbieSkillLevelLimit <= nCurrentTotalEquipSkillLevel)
			return false;
			
		// 로직 해석
		int myNowLevel = util.GetUserLevel(GameGlobal.Instance().OwnerInfo.exp);
		if(nNewbieLevelLimit > myNowLevel)
			return true;
		
		long nWin = GameGlobal.Instance().gameRecordInfo.totalWin;
		long nTotal = nWin + GameGlobal.Instance().gameRecordInfo.totalLose;
		
		// With no games there is no win rate to compute, and this check also prevents dividing by
		// zero.
		if(nTotal == 0)
			return true;
			
		// Truncates toward zero. 3 wins and 7 losses give 30, and 2 wins of 3 give 66. A limit of
		// 40 makes the first case a newbie.
		long nWinRate = (long)((double)nWin / (double)nTotal * 100.0);
		int nWinRateLimit = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.NEWBIE_WIN_RATE_LIMIT);
		if(nWinRateLimit > nWinRate)
			return true;
			
		return false;
	}
	
	/// <summary>
	/// The class grade entry stored under key 3 sets the baseline minimum. Below that minimum the
	/// player is sent to the free-charge flow. Otherwise the tapped class's own minimum is checked.
	/// </summary>
	void NoticeLackJoy(UIDefine.CLASS_UI_TYPE classUIType){
		long myJoy = GameGlobal.Instance().WalletInfo.joy_value;
		CLASS_GRADE_INFO gradeInfo = DataManager.instance._classGradeInfoMap[3];
		if(gradeInfo == null)
			return;
		
		// Under the "shop_hide_joy" content flag or English language, the wallet check is never
		// opened. Only the free-charge popup or a toast is shown.
		bool bLegalUs = false;
		if(GameGlobal.IsAllowedContentByMCC("shop_hide_joy") == true || ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_ENGLISH){
			// 미국MCC는 무조건
			bLegalUs = true;
		}
		
		if(bLegalUs){
			if(myJoy < gradeInfo.limitJoyMin){
				// 루키조건으로 판단되기 때문에 무료충전으로 보낸다.
				PopupManager.ShowPopupEx(new PopupInfo(){
					popupType = PopupManager.POPUPTYPE.FREE_CHARGE,
				});
			}else{
				CLASS_GRADE_INFO cinfo = DataManager.instance.GetClassGradeInfo((int)_lstBtn[classUIType].GetClassPlayType());
				if(cinfo == null)
					return;
				if(myJoy < cinfo.limitJoyMin)
					PopupManager.ShowToast(StringManager.Instance().GetString("not_enough_joy"));
			}
		}else{
			if(myJoy < gradeInfo.limitJoyMin){
				// The free-charge popup appears only while charges remain. Otherwise the wallet
				// check is given the baseline minimum.
				if(GameGlobal.Instance().GetFreeChargeCount() > 0)
				{
					PopupManager.ShowPopupEx(new PopupInfo(){
						popupType = PopupManager.POPUPTYPE.FREE_CHARGE,
					});
				}else{
					util.CheckWallet(Define.ITEM_TYPE.ITEM_TYPE_JOY, gradeInfo.limitJoyMin);
				}
			}else{
				CLASS_GRADE_INFO cinfo = DataManager.instance.GetClassGradeInfo((int)_lstBtn[classUIType].GetClassPlayType());
				if(cinfo == null)
					return;
				if(myJoy < cinfo.limitJoyMin)
					util.CheckWallet(Define.ITEM_TYPE.ITEM_TYPE_JOY, cinfo.limitJoyMin);		
			}				
		}
	}
	
	/// <summary>
	/// A limitJoyMax of -1 means no upper limit and is shown as long.MaxValue. The formatted amount
	/// fills the first placeholder of the message string.
	/// </summary>
	void NoticeOverJoy(UIDefine.CLASS_UI_TYPE classUIType){
		long myJoy = GameGlobal.Instance().WalletInfo.joy_value;
		CLASS_GRADE_INFO gradeInfo = DataManager.instance.GetClassGradeInfo((int)_lstBtn[classUIType].GetClassPlayType());
		if(gradeInfo == null)
			return;
		long limit = gradeInfo.limitJoyMax == -1? long.MaxValue: gradeInfo.limitJoyMax;
		string sLimit = StringManager.Instance().GetSimpleStringFromMoney(limit);
		string sText = StringManager.Instance().GetString("b1087");
		PopupManager.ShowToast(string.Format(sText, sLimit));		
	}
	
	/// <summary>
	/// The guild button is hidden while guild matches are closed, and any class without grade info
	/// is hidden. Visible buttons start in the off state, and SetInfo then sets their real state.
	/// </summary>
	public void RefreshClassButton(UIDefine.CLASS_UI_TYPE type){
		
		if(_lstBtn[type].GetClassUIType() == UIDefine.CLASS_UI_TYPE.GUILD){
			if(GuildManager.instance.IsGuildMatchOpen() == false){
				_lstBtn[type].SetActive(false);
				return;
			}
		}
		CLASS_GRADE_INFO gradeInfo = DataManager.instance.GetClassGradeInfo((int)_lstBtn[type].GetClassPlayType());
		if(gradeInfo == null){
			_lstBtn[type].SetActive(false);
			return;
		}
		
		_lstBtn[type].SetActive(true);
		
		// 기본값은 Off
		_lstBtn[type].SetOn(false, false);
		
		// The maximum is formatted and passed along like the minimum, but only the minimum text is
		// shown on the label.
		string limitMinJoy = StringManager.Instance().GetStringFromMoney( gradeInfo.limitJoyMin, true);
		string limitMaxJoy = StringManager.Instance().GetStringFromMoney(gradeInfo.limitJoyMax, true);	
		_lstBtn[type].SetInfo(limitMinJoy, limitMaxJoy);
	}

	/// <summary>
	/// Walks from UNIVERS down to ROOKIE and returns the highest open class whose minimum joy the
	/// wallet meets. Example: with 5000 joy, a MASTER minimum of 10000 and a PROFESSIONAL minimum
	/// of 3000, it returns PROFESSIONAL. If none match, it returns ROOKIE.
	/// </summary>
	UIDefine.CLASS_UI_TYPE GetCurClassUIType(){
		for(UIDefine.CLASS_UI_TYPE i = UIDefine.CLASS_UI_TYPE.UNIVERS; i >= UIDefine.CLASS_UI_TYPE.ROOKIE; i--){
			if(GameGlobal.Instance().IsOpenedClass(_lstBtn[i].GetClassType()) == false){	// 닫힌 클래스 일 경우 아래 클래스로 포커싱
				continue;				
			}
			Define.PLAY_TYPE playType =GameGlobal.Instance().GetPlayType(i);
			CLASS_GRADE_INFO gradeInfo = DataManager.instance.GetClassGradeInfo((int)playType);
			if(gradeInfo == null)
				continue;
			// Reads the wallet live on each pass, unlike EnterGame, which uses the enter types
			// cached at refresh.
			long curJoy = GameGlobal.Instance().WalletInfo.joy_value;
			if(curJoy >= gradeInfo.limitJoyMin)
				return i;
		}
		return UIDefine.CLASS_UI_TYPE.ROOKIE;
	}
}
