/*
 * Runs an app-wide, scene-persistent component that is built on the first call to Instance. That
 * call also sets the log flags, adds an immersive-mode component and initialises the debug
 * console. Each frame, Update accumulates idle time and disconnects with a popup once the
 * configured timeout passes outside the title, login and game scenes. Single touches reset the
 * idle time and are matched against two four-corner gestures: one opens the debug console, and the
 * other, on the login scene, turns logging on.
 */
using UnityEngine;
using System.Collections;
using GodLib;
using DralaTo;

public class SystemManager : MonoBehaviour
{
	private static SystemManager _instance = null;
	private static GameObject _container;

	/// <summary>
	/// One step of a corner gesture: a point in screen-fraction coordinates plus the side of it on
	/// which a touch must fall.
	/// </summary>
	class DebugConsoleTouchDrawingPos
	{
		public Vector2	_Pos;
		public bool 	_IsXLeft;
		public bool 	_IsYUp;

		public DebugConsoleTouchDrawingPos(float x, float y, bool isXLeft, bool isYUp)
		{
			_Pos = new Vector2( x, y );
			_IsXLeft = isXLeft;
			_IsYUp = isYUp;
		}
	}

	/// <summary>
	/// The open gesture runs clockwise: top-left, top-right, bottom-right, bottom-left. The
	/// show-log array runs counter-clockwise, starting at top-right.
	/// </summary>
	DebugConsoleTouchDrawingPos[] _arrDebugConsoleOpenPos = new DebugConsoleTouchDrawingPos[4];
	DebugConsoleTouchDrawingPos[] _arrDebugConsoleShowLogPos = new DebugConsoleTouchDrawingPos[4];

	/// <summary>
	/// Seconds since the last single touch, compared in Update against the TIME_OUT UI define
	/// value.
	/// </summary>
	private double _lastTouchElapsed = 0;

	int _curCheckDebugConsoleOpenPosIndex = 0;

	int _curCheckDebugConsoleShowLogPosIndex = 0;

	bool controlRank = false;


	void Start()
	{
		Input.multiTouchEnabled = false;

		_arrDebugConsoleOpenPos[0] = new DebugConsoleTouchDrawingPos( 0.2f, 0.8f, true, true );
		_arrDebugConsoleOpenPos[1] = new DebugConsoleTouchDrawingPos( 0.8f, 0.8f, false, true );
		_arrDebugConsoleOpenPos[2] = new DebugConsoleTouchDrawingPos( 0.8f, 0.2f, false, false );
		_arrDebugConsoleOpenPos[3] = new DebugConsoleTouchDrawingPos( 0.2f, 0.2f, true, false );
		
		_arrDebugConsoleShowLogPos[0] = new DebugConsoleTouchDrawingPos( 0.8f, 0.8f, false, true );
		_arrDebugConsoleShowLogPos[1] = new DebugConsoleTouchDrawingPos( 0.2f, 0.8f, true, true );
		_arrDebugConsoleShowLogPos[2] = new DebugConsoleTouchDrawingPos( 0.2f, 0.2f, true, false );
		_arrDebugConsoleShowLogPos[3] = new DebugConsoleTouchDrawingPos( 0.8f, 0.2f, false, false );

		DontDestroyOnLoad(this);
	}

	public static SystemManager Instance()
	{
		// Unity's overloaded bool treats a destroyed instance as missing too, so a fresh container
		// is built in that case.
		if(!_instance)
		{
			MLog.Enable = BuildSetting._isShowLog;
			Debug.isShowLog =  BuildSetting._isShowLog;
			// A stored LOG_ON preference of 1 turns MLog.LogEnable on even when
			// BuildSetting._isShowLog is false.
			if(PlayerPrefs.GetInt ( PlayerPrefsKey.LOG_ON, 0 ) == 1)
			{
				MLog.LogEnable = true;
			}
			_container = new GameObject();
			_container.name = "SystemManagerContainer";
			_instance = _container.AddComponent<SystemManager>();


			// AOS 소프트 네비게이션바 숨기기 & 다시 출력하지 않도록 세팅
			_container.AddComponent<ImmersiveModeEnabler>();

			// Debug 콘솔 초기화
			DebugConsole.Instance.Init();
			MLog.Log( "SystemManager was created" );
			MLog.Log("graphicDeviceType : " + SystemInfo.graphicsDeviceType);
			MLog.Log("graphicDeviceVersion : " + SystemInfo.graphicsDeviceVersion);
		}
		return _instance;
	}
	
	public void ShouldExist()
	{

	}

	private bool CheckDebugConsoleOpenCondition( Vector2 touchPos )
	{
		// The touch is turned into a 0..1 fraction of the screen. Unity's touch origin is
		// bottom-left, so a larger y ratio means higher up.
		float xRatio = touchPos.x/Screen.width;
		float yRatio = touchPos.y/Screen.height;

		DebugConsoleTouchDrawingPos cur = _arrDebugConsoleOpenPos[ _curCheckDebugConsoleOpenPosIndex ];

		bool xCond	= false;
		bool yCond	= false;

		// 왼쪽에서 체크합니다.
		if( cur._IsXLeft == true && xRatio <= cur._Pos.x )
		{
			xCond = true;
		}
		// 오른쪽에서 배크합니다.
		if( cur._IsXLeft == false && xRatio >= cur._Pos.x )
		{
			xCond = true;
		}

		// 위쪽에서 체크합니다.
		if( cur._IsYUp ==true && yRatio >= cur._Pos.y )
		{
			yCond = true;
		}
		// 아래쪽에서 체크합니다.
		if( cur._IsYUp == false && yRatio <= cur._Pos.y )
		{
			yCond = true;
		}

		// 조건을 성공시 다음단계로 변경합니다.
		if( xCond && yCond )
		{
			++_curCheckDebugConsoleOpenPosIndex;

			// 현재 인덱스포지션이 마지막 위치가 되면 true입니다.
			if( _curCheckDebugConsoleOpenPosIndex == _arrDebugConsoleOpenPos.Length )
			{
				_curCheckDebugConsoleOpenPosIndex = 0;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Runs the same corner test as CheckDebugConsoleOpenCondition, but with its own array and
	/// index, so the two gestures advance independently.
	/// </summary>
	private bool CheckDebugConsoleShowLogCondition( Vector2 touchPos )
	{
		float xRatio = touchPos.x/Screen.width;
		float yRatio = touchPos.y/Screen.height;

		DebugConsoleTouchDrawingPos cur = _arrDebugConsoleShowLogPos[ _curCheckDebugConsoleShowLogPosIndex ];
		
		bool xCond	= false;
		bool yCond	= false;
		
		// 왼쪽에서 체크합니다.
		if( cur._IsXLeft == true && xRatio <= cur._Pos.x )
		{
			xCond = true;
		}
		// 오른쪽에서 배크합니다.
		if( cur._IsXLeft == false && xRatio >= cur._Pos.x )
		{
			xCond = true;
		}
		
		// 위쪽에서 체크합니다.
		if( cur._IsYUp ==true && yRatio >= cur._Pos.y )
		{
			yCond = true;
		}
		// 아래쪽에서 체크합니다.
		if( cur._IsYUp == false && yRatio <= cur._Pos.y )
		{
			yCond = true;
		}
		
		// 조건을 성공시 다음단계로 변경합니다.
		if( xCond && yCond )
		{
			++_curCheckDebugConsoleShowLogPosIndex;
			
			// 현재 인덱스포지션이 마지막 위치가 되면 true입니다.
			if( _curCheckDebugConsoleShowLogPosIndex == _arrDebugConsoleShowLogPos.Length )
			{
				_curCheckDebugConsoleShowLogPosIndex = 0;
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Sets the idle counter straight to the timeout value. The next Update then adds delta time,
	/// exceeds it, and disconnects if data is loaded and the scene qualifies.
	/// </summary>
	public void CheatTimeout()
	{
		_lastTouchElapsed = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.TIME_OUT);
	}

	void Update()
	{
		_lastTouchElapsed = _lastTouchElapsed + Time.deltaTime;

		// Until DataManager has loaded, the timeout is not read and idle time just keeps
		// accumulating.
		if( DataManager.instance.isLoad )
		{

			double timeElapsedForTimeOutSeconds = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.TIME_OUT);
			
			if( _lastTouchElapsed > timeElapsedForTimeOutSeconds
			    && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_TITLE
			    && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOGIN
			    && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME )
			{
				HatchManager.instance.HideAds();

				// Resetting here stops the popup from being raised again on the next frame.
				_lastTouchElapsed = 0.0f;
				
				// 공지가 오는중에 게임종료 되면 에러난다
				NetworkProcess.Instance().DoDisconnect(false);
				
				PopupManager.Instance.ShowPopup( new PopupInfo{
					popupType = PopupManager.POPUPTYPE.OK,
					message = StringManager.Instance().GetString("TIME_OUT_DISCONNECT")
				});
			}
		}


		// 터치가 한개만 일어나고 있을때 체크합니다.
		if( Input.touchCount == 1 )
		{
			// A single touch in any phase counts as activity.
			_lastTouchElapsed = 0.0f;

			switch( Input.GetTouch(0).phase )
			{
				// 터치가 시작했거나 ( 손가락이 서피스에 닿거나 )
				// 손가락으로 서피스를 드래그 하고 있을때 체크합니다.
				case TouchPhase.Began:
				case TouchPhase.Moved:
				{
					if( CheckDebugConsoleOpenCondition( Input.GetTouch(0).position ) )
					{
						DebugConsole.Instance.Open(false);
					}


					if( CheckDebugConsoleShowLogCondition( Input.mousePosition ) && GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOGIN )
					{
						BuildSetting._isShowLog = true;
						GodLib.MLog.Log ( "Force Set isShowLog = true " );
					}
				}
				break;
			
				// 터치가 끝났거나 ( 손가락이 서피스에서 떨어짐 )
				// 터치가 취소되었다 ( 조건이 해결되거나 또는 플레이어가 시스템을 이탈 )
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
				{
					// Lifting or cancelling the finger restarts both gestures, so each must be
					// drawn in one continuous stroke.
					_curCheckDebugConsoleOpenPosIndex = 0;
					_curCheckDebugConsoleShowLogPosIndex = 0;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows the same locked OK popup twice, a tenth of a second apart.
	/// </summary>
	private IEnumerator CoTest()
	{
		PopupManager.ShowPopupEx(new PopupInfo
		                         {
			popupType = PopupManager.POPUPTYPE.OK,
			message = StringManager.Instance().GetString("ERROR_SERVER_VERSION_UP_RENEWAL"),
			okAction = () => { },
			isLock = true
		} );

		yield return new WaitForSeconds(0.1f);

		PopupManager.ShowPopupEx(new PopupInfo
		                         {
			popupType = PopupManager.POPUPTYPE.OK,
			message = StringManager.Instance().GetString("ERROR_SERVER_VERSION_UP_RENEWAL"),
			okAction = () => { },
			isLock = true
		} );
	}




}
