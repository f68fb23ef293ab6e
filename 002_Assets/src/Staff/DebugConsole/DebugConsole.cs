using System;
using UnityEngine;

using GodLib;

using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;



public class DebugConsole
{

	private const string _szModelPath = "ExcludeAssetBundle/DebugConsole/UI_DebugConsole";

	private GameObject _goDebugConsole;
	private DebugConsoleMono _debugConsoleMono;
	private StringBuilder _sb;


	private GameObject _prefab;


	private Dictionary<string, CommandInfo> _lstCommand;
	private Dictionary<string, CommandInfo> _lstHiddenCommand;
	


	private static bool _bIsPopupCheat;
	private static bool _bIsToastCheat;

    public DebugConsole()
    {
        _lstCommand = new Dictionary<string, CommandInfo>();
        _lstHiddenCommand = new Dictionary<string, CommandInfo>();
        _sb = new StringBuilder();
	}
	// --------------------------------------------------------------------------------------------
	//	Static
	// --------------------------------------------------------------------------------------------
	public static DebugConsole _instance = null;

	public static DebugConsole Instance {
		get { 
			if (_instance == null) {
				_instance = new DebugConsole ();
			}
			return _instance;
		}
	}

	public bool Init() {

		if (_prefab == null) {
			_prefab = (ResourceManager.Load (_szModelPath) as GameObject);
		}

		InitUI();
		
		RegisterCommands();
		RegisterHiddenCommands();
		
		return true;
	}

	public void Open(bool isOpenThenClose)
    {
		if(BuildSetting._isUseDebugConsole == false){
			return;
		}

		if (_goDebugConsole == null)
			InitUI ();

		if (isOpenThenClose)
		{
			if(_goDebugConsole.activeSelf == true){
				Close ();
				return;
			}
		}
		_goDebugConsole.SetActive (true);
	}
	
	public void Close()
    {
		_goDebugConsole.SetActive (false);
	}

	public void OnHandleUnityLog(string log, string stackTrace, LogType type)
    {
		
		_sb.Length = 0;
		_sb.AppendFormat ("{0} - {1}\n{2}\n",
		        
						DateTime.Now,
        				type,
        				log);
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void InitUI()
    {
		if (_goDebugConsole != null)
			return;

		_goDebugConsole = UnityEngine.Object.Instantiate (_prefab) as GameObject;
		_goDebugConsole.name = "UI_DebugConsole";			
		_goDebugConsole.transform.position = new Vector3(1000, 0, 0);

		GameObject goButtonClose = UnityUtil.Find(_goDebugConsole.transform, "AnchorCenter/ConsoleWindow/TitleField/BtnExit").gameObject;
		UIEventListener.Get(goButtonClose).onClick = OnClickExit;

		//script initialize
		_debugConsoleMono = _goDebugConsole.GetComponent<DebugConsoleMono> ();			
		_debugConsoleMono.SetDebugConsole (this);

		ExceptionManager.Instance ().MakeInstance ();
#if UNITY_STANDALONE || UNITY_EDITOR
		MLog._useLogcatch = false;
		MLog._useExceptionCatch = false;
#endif
		_goDebugConsole.SetActive(false);
	}

  

#region OnEvents
	private void OnClickExit(GameObject go)
    {
		Close ();		
	}


	public void OnCommand(string cmd)
    {
		ParsingCommand(cmd);
	}
	
#endregion

	public void ParsingCommand(string cmd)
    {
		string[] commands = cmd.Split(' ');
		string front = commands[0].ToLower();
		string parameters = string.Empty;
		
		parameters = cmd.Remove(0, front.Length);
		parameters = parameters.Trim();
		
		bool isHelp = front.Equals("help");
		if(isHelp){
			if(commands.Length > 1)
				front = commands[1];
			else
			{
				ProcessHelp(cmd);
				return;	
			}				
		}
		bool findCommand = false;
		foreach (KeyValuePair<string, CommandInfo> command in _lstCommand) {
			
			if(front.Equals(command.Key.ToLower()))
            {
				findCommand = true;		
			
				if(isHelp && command.Value.helpAction != null)
                {
                    command.Value.helpAction();
				}
                else
                {
                    command.Value.processAction(parameters);
                }
					
				break;
			}				
		}
		
		if(findCommand == false) {
			foreach (KeyValuePair<string, CommandInfo> command in _lstHiddenCommand)
            {
				
				if(front.Equals(command.Key.ToLower()))
                {
					findCommand = true;		
				
					if(isHelp && command.Value.helpAction != null)
                    {
                        command.Value.helpAction();
					}
                    else
                    {
                        command.Value.processAction(parameters);
                    }
						
					break;
				}					
			}
		}
		
		if(findCommand == false)
        {
			ProcessHelp(cmd);
		}		
	}

	public void ForceUpdateResolution(){
        if (_debugConsoleMono == null)
        {
            return;
        }

		if (_debugConsoleMono.GUIUpdateResolution == null)
		{
			return;
		}

		_debugConsoleMono.GUIUpdateResolution.UpdateResolution ();		
	}

	public static void Destory() {
        if(_instance != null) {
            if(_instance._goDebugConsole != null) {
                GameObject.DestroyImmediate(_instance._goDebugConsole);
            }

            if(_instance._debugConsoleMono!=null) {
                GameObject.DestroyImmediate(_instance._debugConsoleMono);
            }
        }
	}

	// ====================================================
	// Command Implements
	// ====================================================
	private void RegisterCommands() {
		
		_lstCommand.Clear();
		
		_lstCommand.Add("showfps", new CommandInfo(this.Process_ShowFps,this.Help_ShowFps));
		_lstCommand.Add("showlog", new CommandInfo(this.Process_ShowLog, this.Help_ShowLog));
		_lstCommand.Add("showresolution", new CommandInfo(this.Process_ShowResolution, this.Help_ShowResolution));
		_lstCommand.Add("clear", new CommandInfo(this.Process_Clear, this.Help_Clear));
		_lstCommand.Add("showtime", new CommandInfo(this.Process_ShowTime, this.Help_ShowTime));
		_lstCommand.Add("timescale", new CommandInfo(this.Process_TimeScale, this.Help_TimeScale));
		_lstCommand.Add("showblocktoll", new CommandInfo(this.Process_ShowBlockToll, this.Help_ShowBlockToll));
		_lstCommand.Add("exception", new CommandInfo(this.Process_Exception, this.Help_Exception));
		_lstCommand.Add("forceupdateresolution", new CommandInfo(this.Process_ForceUpdateResolution, this.Help_ForceUpdateResolution));
		_lstCommand.Add("showmissionlist", new CommandInfo(this.Process_MissionList, this.Help_MissionList));
		_lstCommand.Add("showstringkey", new CommandInfo(this.Process_ShowStringKey, this.Help_ShowStringKey));
		_lstCommand.Add("showlock", new CommandInfo(this.Process_ShowLock, this.Help_ShowLock));
		_lstCommand.Add("developerlog", new CommandInfo(this.Process_DeveloperLog, this.Help_DeveloperLog));
		_lstCommand.Add("logfilter", new CommandInfo(this.Process_LogFilter, this.Help_LogFilter));
		_lstCommand.Add("timeout", new CommandInfo(this.Process_Timeout, this.Help_Timeout));
		_lstCommand.Add("deferredexception", new CommandInfo(this.Process_DeferredException, this.Help_DeferredException));
		_lstCommand.Add("boastalways", new CommandInfo(this.Process_BoastAlways, this.Help_BoastAlways));


		if(BuildSetting._isUseDebugConsole == true){
			
			_lstCommand.Add("billingrestoreitem", new CommandInfo(this.Process_BillingRestoreItem, this.Help_BillingRestoreItem));
			_lstCommand.Add("skipmovie", new CommandInfo(this.Process_SkipMovie, this.Help_SkipMovie));
			_lstCommand.Add("fcs", new CommandInfo(this.Process_FastChangeScene, this.Help_FastChangeScene));

			_lstCommand.Add("shc", new CommandInfo(this.Process_ShowHiddenCommand, this.Help_ShowHiddenCommand));



			_lstCommand.Add("debugngui", new CommandInfo(this.Process_DebugNGUI, this.Help_DebugNGUI));
			_lstCommand.Add("loginserverjoypleskip", new CommandInfo(this.Process_LoginServerJoypleSkip, this.Help_LoginServerJoypleSkip));
			_lstCommand.Add("fakeiap", new CommandInfo(this.Process_FakeIAP, this.Help_FakeIAP));
			_lstCommand.Add("diceclass", new CommandInfo(this.Process_DiceClassChange, this.Help_DiceClassChange));
			_lstCommand.Add("rescaching", new CommandInfo(this.Process_ResourceCaching, this.Help_ResourceCaching));
			_lstCommand.Add("mcc", new CommandInfo(this.Process_MCC, this.Help_MCC));
			_lstCommand.Add("daybuf", new CommandInfo(this.Process_DayBuf, this.Help_DayBuf));
			_lstCommand.Add("fixchar", new CommandInfo(this.Process_FixChar, this.Help_FixChar));
			_lstCommand.Add("developing", new CommandInfo(this.Process_Developing, this.Help_Developing));



			//숨김, 특정문자로 시작하면 서버로 보냄.
			//Send_CG_CHEAT_COMMAND
			_lstCommand.Add("/", new CommandInfo(this.Process_SendCheatCommand, null));

			//Open Cheat Popup
			_lstCommand.Add("P", new CommandInfo(this.ProcessPopupCommand, null));
			_lstCommand.Add("Pt", new CommandInfo(this.ProcessToastCommand, null));

			_lstCommand.Add("analytics", new CommandInfo(this.Process_Analytics, null));
			_lstCommand.Add("localpush", new CommandInfo(this.ProcessLocalPushCommand, null));
			_lstCommand.Add("openspec", new CommandInfo(this.ProcessOpenSpecCommand, null));
			_lstCommand.Add("errcode", new CommandInfo(this.ProcessErrCodeCommand, null));

			_lstCommand.Add("notab", new CommandInfo(this.Process_NotABTest, this.Help_NotABTest));

			_lstCommand.Add("reconnect", new CommandInfo(this.Process_Reconnect, null));		
			_lstCommand.Add("tutorial", new CommandInfo(this.ProcessTutorial, null));
			
			_lstCommand.Add("restoretest", new CommandInfo(this.Process_RestoreTest, this.Help_RestoreTest));
			_lstCommand.Add("LGP", new CommandInfo(this.Process_LatestGamePacket, null));

			//2014.09.23 Game Center
			_lstCommand.Add("gl", new CommandInfo(this.Process_GameCenterLogin, this.Help_GameCenterLogin));
			_lstCommand.Add("gsa", new CommandInfo(this.Process_GameCenterShowAchievements, this.Help_GameCenterShowAchievements));
			_lstCommand.Add("gsl", new CommandInfo(this.Process_GameCenterShowLeaderboard, this.Help_GameCenterShowLeaderboard));
			_lstCommand.Add("grp", new CommandInfo(this.Process_GameCenterReportProgress, this.Help_GameCenterReportProgress));
			_lstCommand.Add("grs", new CommandInfo(this.Process_GameCenterReportScore, this.Help_GameCenterReportScore));
		}
	}

	public static bool _showStringKey = false;

	private void RegisterHiddenCommands() {
		
		_lstHiddenCommand.Add("webserverinfo", new CommandInfo(this.Process_WebServerInfo, this.Help_WebServerInfo));
		_lstHiddenCommand.Add("joypleserverinfo", new CommandInfo(this.Process_JoypleServerInfo, this.Help_JoypleServerInfo));
		_lstHiddenCommand.Add("chatserverinfo", new CommandInfo(this.Process_ChatServerInfo, this.Help_ChatServerInfo));
		_lstHiddenCommand.Add("debugshop", new CommandInfo(this.Process_DebugShop, this.Help_DebugShop));
		_lstHiddenCommand.Add("debugpurchaseevent", new CommandInfo(this.Process_DebugPurchaseEvent, this.Help_DebugPurchaseEvent));
		_lstHiddenCommand.Add("debuglastseasonranking", new CommandInfo(this.Process_DebugLastSeasonRanking, this.Help_DebugLastSeasonRanking));
		_lstHiddenCommand.Add("debugtodaybuff", new CommandInfo(this.Process_DebugTodayBuff, this.Help_DebugTodayBuff));
		_lstHiddenCommand.Add("showappreview", new CommandInfo(this.Process_ShowAppReview, this.Help_ShowAppReview));
		_lstHiddenCommand.Add("buymileagemall", new CommandInfo(this.Process_BuyMileageMall, this.Help_BuyMileageMall));
		_lstHiddenCommand.Add("deleteplayerprefs", new CommandInfo(this.Process_DeletePlayerPrefebs, this.Help_DeletePlayerPrefebs));
		_lstHiddenCommand.Add("reducemissiontick", new CommandInfo(this.Process_ReduceMissionTick, this.Help_ReduceMissionTick));
		_lstHiddenCommand.Add("feedbackforum", new CommandInfo(this.Process_FeedbackForum, this.Help_FeedbackForum));
		_lstHiddenCommand.Add("checkupdate", new CommandInfo(this.Process_CheckUpdate, this.Help_CheckUpdate));
		_lstHiddenCommand.Add("crash", new CommandInfo(this.Process_Crash, this.Help_Crash));
		_lstHiddenCommand.Add("null", new CommandInfo(this.Process_NullException, this.Help_NullException));

		_lstHiddenCommand.Add("simplegui", new CommandInfo(this.Process_SimpleGUI, null));
	}

	#region Command Help
	private void Help_ShowFps() {
		_sb.Length = 0;
		_sb.AppendLine( "function : show frames per second display." );
		_sb.AppendLine( "usage : showfps [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}

	GameObject _goShowFPS = null;
	private void Process_ShowFps(string parameters) {
		
		if (_goShowFPS == null) {
			
			GameObject prefab = ResourceManager.Load("ExcludeAssetBundle/ShowFPS") as GameObject;
			_goShowFPS = GameObject.Instantiate(prefab) as GameObject;
			
			_goShowFPS.SetActive(false);
		}
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("showfps : " + _goShowFPS.activeSelf.ToString());
			return;
		}

		bool value = false;
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowFps();
			return;
		}
		
		_debugConsoleMono.Print("showfps Applied as "+ value.ToString() );
		_goShowFPS.SetActive(value);
	}

	private void Help_ShowLog() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : enable/disable logs on the console display." );
		_sb.AppendLine( "usage : showlog [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_ShowLog(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("showlog : " + MLog.Enable.ToString());			
			return;
		}
		
		bool value = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			Help_ShowLog();
			return;
		}
		
		_debugConsoleMono.Print("showlog Applied as "+ value.ToString() );
		MLog.Enable = value;
	}

	private void Help_ShowResolution() {
				
		_sb.Length = 0;
		_sb.AppendLine( "function : show current width, height and screen ratio." );
		_sb.AppendLine( "usage : showresolution" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_ShowResolution(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowResolution();
			return;
		}
		
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		_debugConsoleMono.Print("showresolution: width:" + Screen.width + ", height:" + Screen.height + ", ratio:" + aspectRatio);
	}

	private void Help_MissionList() {

        _sb.Length = 0;
        _sb.AppendLine( "function : show the missions information on console." );
        _sb.AppendLine("usage : showmissionlist");
        _debugConsoleMono.Print(_sb.ToString());

	}


	private void Process_MissionList(string parameters) {

		if(string.IsNullOrEmpty(parameters) == false) {

			_debugConsoleMono.Print("invalid parameters.");
			Help_MissionList();
			return;
		}

		List<USER_MISSION_INFO> missionTaskAbInfoList = GameGlobal.Instance()._missionManager.GetTaskAB_List();

		foreach (USER_MISSION_INFO missionTaskAbInfo in missionTaskAbInfoList)
		{

			_debugConsoleMono.Print("mission_seq : "+ missionTaskAbInfo.mission_seq + "  status : " + missionTaskAbInfo.state);
		}
	}
	
	private void Help_Clear() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : clear console screen." );
		_sb.AppendLine( "usage : clear" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_Clear(string parameters) {
		
		_debugConsoleMono.ClearContents();
	}

	private void Help_ShowTime() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : show current time and UTC time." );
		_sb.AppendLine( "usage : showtime" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_ShowTime(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {

			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowTime();
		}

		_sb.Length = 0;
		_sb.AppendLine( string.Format("Now : {0}, UTC : {1}", DateTime.Now, DateTime.UtcNow ) );
		_debugConsoleMono.Print(_sb.ToString());
		
		
	}

	private void Help_TimeScale() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : rescale time." );
		_sb.AppendLine( "usage : tiemscale [float:0.0f~10.0f]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_TimeScale(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("timescale : " + Time.timeScale.ToString());
			return;
		}

		float value = 0.0f;
		if(float.TryParse(parameters, out value) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_TimeScale();
			return;
		}

		Time.timeScale = value;
	}

	private void Help_ShowBlockToll() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : switch the effect that show movable blocks on my turn. this cheat is only used in the game scene.");
		_sb.AppendLine( "usage : showblocktoll [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_ShowBlockToll(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowBlockToll();
			return;
		}
		if(GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME){
			Help_ShowBlockToll();
			return;
		}
		ingame_main ingameMain = GameObject.Find("MainMessage").GetComponent<ingame_main>();
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("showblocktoll : " + ingameMain.IsEnableBlockTollUIByDice.ToString());
			return;
		}
		
		bool value = false;
		
		if( (parameters.Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowBlockToll();
			return;
		}

		ingameMain.ShowBlockTollUIByDice(false);
		ingameMain.IsEnableBlockTollUIByDice = value;
	}


	private void Help_Exception() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : throw an exception." );
		_sb.AppendLine( "usage : exception [0:occurred only | 1:send the log to the server]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_Exception(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_Exception();
			return;
		}

		if(parameters == "0"){
            UIInput.current = null;
			_debugConsoleMono.Print("make exception");			
			throw new Exception("Test Exception");
			
		}

		if( parameters == "1"){
			
			MLog.LogCritical("Exception Test");
			_debugConsoleMono.Print("send exception to: " + ExceptionManager.Instance()._url);
			ExceptionManager.Instance().SendLog();
		}
		else {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_Exception();
			return;
		}		
	}

	private void Help_ForceUpdateResolution() {
		_sb.Length = 0;
		_sb.AppendLine( "function : Immediately Force Run UpdateResolution." );
		_sb.AppendLine( "usage : forceupdateresolution" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_ForceUpdateResolution(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_ForceUpdateResolution();
			return;
		}
				
		GameGlobal.Instance().ForceUpdateResolution();

		_debugConsoleMono.Print("forceupdateresolution Applied.");
	}

	private void Help_ShowStringKey() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : switch between string key and string value." );
		_sb.AppendLine( "usage : showstringkey [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_ShowStringKey(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("showstringkey : " + _showStringKey.ToString());			
			return;
		}
		
		bool value = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowStringKey();
			return;
		}
		
		_debugConsoleMono.Print("showstringkey Applied as "+ value.ToString() );
		_showStringKey = value;
	}

	private void Help_ShowLock() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : switch showing the layer that blocks user's touch.");
		_sb.AppendLine( "usage : showstringkey [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_ShowLock(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowLock();
			return;
		}
		
		bool value = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowLock();
			return;
		}
		
		if( value )
			PopupManager.ShowWaitLockPacket();
		else
			PopupManager.HideWaitLockPacket();
	}

	private void Help_DeveloperLog() {
		_sb.Length = 0;
		_sb.AppendLine( "function : switch showing developer logs.");
		_sb.AppendLine( "usage : developerlog [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}

	private void Help_LogFilter() {
		_sb.Length = 0;
		_sb.AppendLine( "function : set log filter.");
		_sb.AppendLine( "usage : logfilter [str]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_DeveloperLog(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("developerlog : " + GameGlobal.Instance()._dbgDeveloperLog.ToString());			
			return;
		}
		
		bool value = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			Help_DeveloperLog();
			return;
		}
		
		_debugConsoleMono.Print("developerlog Applied as "+ value.ToString() );
		GameGlobal.Instance()._dbgDeveloperLog = value;
		MLog.LogEnable = value;
	}

	private void Process_LogFilter(string parameters) {
		if(string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("Log Filter "+" Clear");
			MLog._filter = parameters;
			return;			
		}		
		_debugConsoleMono.Print("Log Filter :" + parameters.ToString() );
		MLog._filter = parameters;
	}
	
	private void Help_Timeout() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : force timeout" );
		_sb.AppendLine( "usage : timeout" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_Timeout(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			Help_Timeout();
			return;
		}
		
		SystemManager.Instance().CheatTimeout();
		
		_debugConsoleMono.Print("Timeout Applied");
	}

	/// <summary>
	/// Forces an exception in the deferredRun coroutine.
	/// </summary>
	public static bool _bookDeferredException = false;

	private void Help_DeferredException() {
		_sb.Length = 0;
		_sb.AppendLine( "function : force occur an exception in the deferredRun coroutine.");
		_sb.AppendLine( "usage : deferredexception" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_DeferredException(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			Help_DeferredException();
			return;
		}
		
		_bookDeferredException = true;

		_debugConsoleMono.Print("deferredexception Applied");
	}

	public static bool _isBoastAlways = false;

	private void Help_BoastAlways() {
		_sb.Length = 0;
		_sb.AppendLine( "function : force occur a boast popup after battle ");
		_sb.AppendLine( "usage : boastalways [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Process_BoastAlways(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			Help_BoastAlways();
			return;
		}

		bool value = false;
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			Help_BoastAlways();
			return;
		}
		
		_isBoastAlways = value;		
		_debugConsoleMono.Print("boastalways Applied as "+ value.ToString() );
	}

	private void Help_BillingRestoreItem() {
		_sb.Length = 0;
		_sb.AppendLine( "function : request item restoring to the server." );
		_sb.AppendLine( "usage : billingrestoreitem" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_BillingRestoreItem(string parameters)
	{
		
		if(string.IsNullOrEmpty(parameters) == false)
		{
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_BillingRestoreItem();
			return;
		}

		JoypleBillingController.instance.RestoreItem (null);
		
		_sb.Length = 0;
		_sb.AppendLine( "billingrestoreitem Called." );
		_debugConsoleMono.Print(_sb.ToString());		
	}
	
	private void Help_SkipMovie() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : skip the opening movie." );
		_sb.AppendLine( "usage : skipmovie [int: 0 | 1]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	public void Process_SkipMovie(string parameters) {
		
		if( string.IsNullOrEmpty(parameters) ) {
			
			_debugConsoleMono.Print("skipmovie : " + GameGlobal.Instance().movieTexture._SkipMovie.ToString());
			return;
		}
		
		int value = 0;
		if(int.TryParse(parameters, out value) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_SkipMovie();
			return;
		}
		
		
		GameGlobal.Instance().movieTexture._SkipMovie = (value == 1);
		
		_debugConsoleMono.Print("skipmovie Applied as  " + value.ToString());
		
	}
	
	private void Help_FastChangeScene() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : set the variables _FastChangeScene value." );
		_sb.AppendLine( "usage : fcs [0 | 1 | 2]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_FastChangeScene(string parameters) {
		
		if( string.IsNullOrEmpty(parameters) ) {
			
			_debugConsoleMono.Print("fcs : " + GameGlobal.Instance()._FastChangeScene.ToString());
			return;
		}
		
		int value = 0;
		if(int.TryParse(parameters, out value) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_FastChangeScene();
			return;
		}
		
		GameGlobal.Instance()._FastChangeScene = value;
		_debugConsoleMono.Print("fcs Applied as "+ GameGlobal.Instance()._FastChangeScene.ToString( ) );
		
	}

	private void Help_DayBuf() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : show the targeted daily buff popup." );
		_sb.AppendLine( "usage : daybuf [0 | 1 | 2]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}

	private void Process_DayBuf(string parameters) {
		if(string.IsNullOrEmpty(parameters)) {

			_debugConsoleMono.Print("invalid parameters.");
			Help_DayBuf();
			return;
		}	

		if(  GameGlobal.Instance()._PopupCnt != 0) {
			
			_debugConsoleMono.Print("Please close all popups.");
			
			return;
		}

		int paramValue;

		if(int.TryParse(parameters, out paramValue) == false) {
			_debugConsoleMono.Print("Please input parameter.");
			return;
		}

		int minLimit = 0;
		int maxLimit = 8;
		if(  paramValue >= maxLimit || paramValue <= minLimit) {
			
			_debugConsoleMono.Print(string.Format("parameter is {0} ~ {1}", (minLimit + 1), (maxLimit-1))  );
			return;
		}


		if(  paramValue == 1) {
			
		}
		else {
						
			PopupManager.ShowPopupEx(new PopupInfo() {								 
				popupType = PopupManager.POPUPTYPE.TODAY_BUFF_EVENT,
				arg = paramValue
			});
		}
	}
		
	private void Help_DiceClassChange() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : change dice class." );
		_sb.AppendLine( "usage : diceclass [0 ~ 6]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_DiceClassChange(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("diceclass : " + GameGlobal.diceClassNum.ToString());
			return;
		}
		
		GameGlobal.diceClassNum = int.Parse(parameters);
		if(GameGlobal.diceClassNum > 6 || GameGlobal.diceClassNum < 0){
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_DiceClassChange();
			return;
		}
		if( GameGlobal.diceClassNum == 0 ){
			GameGlobal.IsClassChange = true;
		}
		_debugConsoleMono.Print("diceclass Applied as " + GameGlobal.diceClassNum.ToString());
	}
	
	private void Help_ResourceCaching() {
		_sb.Length = 0;
		_sb.AppendLine( "usage : rescaching [0 : 1]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	private void Process_ResourceCaching(string parameters) {

		if( string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ResourceCaching();
			return;
		}
		
		if ( parameters == "1") {

			GameGlobal.UseResourceCaching = true;
			_debugConsoleMono.Print("Now ResourceCaching Is On Status.");

		}else if ( parameters == "0"){
			
			GameGlobal.UseResourceCaching = false;
			_debugConsoleMono.Print("Now ResourceCaching Is Off Status.");
			ResourceManager.ClearResourceCache();			
		}
		else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ResourceCaching();
		}
	}

	private void Help_MCC() {
		
		_sb.Length = 0;
		_sb.AppendLine( "usage : mcc [-1: not use fake mcc | 0: mcc can be zero | 111 ~ 999]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	private void Process_MCC(string parameters) {
		
		if( string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("Real MCC : " + JoypleController.instance.GetMCC(false));
			_debugConsoleMono.Print("Fake MCC : " + PlayerPrefs.GetString("FAKE_MCC","-1"));
			return;
		}

		
		int value = 0;
		if( int.TryParse(parameters, out value) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			return;
		}
		
		if ( value == -1 ) {
			
			PlayerPrefs.SetString("FAKE_MCC", "-1");
			
		} else if( value == 0 ) {
			
			PlayerPrefs.SetString("FAKE_MCC", parameters );
			
		} else if (value >=0 ){
			if(parameters.Length == 3){	
				PlayerPrefs.SetString("FAKE_MCC", parameters);
			}
			else {
				_debugConsoleMono.Print("invalid parameters.");
				Help_MCC();
				return;
			}
			
		} else {
			_debugConsoleMono.Print("invalid parameters.");
			Help_MCC();
			return;
		}
		
		_debugConsoleMono.Print("Real MCC : " + JoypleController.instance.GetMCC(false));
		_debugConsoleMono.Print("Fake MCC : " + PlayerPrefs.GetString("FAKE_MCC","-1"));
	}

	// ==============================================================
	// command
	// ==============================================================
	private void ProcessPopupCommand( string parameters)
	{
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("p : " + _bIsPopupCheat.ToString());
			return;
		}
		
		if( !Regex.IsMatch( parameters, "[0-1]" ) )
		{
			_debugConsoleMono.Print("You have to enter 0 or 1.");
			return;
		}
		
		_bIsPopupCheat = ( parameters == "1" )? true : false;
		
		_debugConsoleMono.Print("p : " + _bIsPopupCheat.ToString());
		
		if( _bIsPopupCheat )
		{
			PopupManager.Instance.ShowPopup( new PopupInfo() {		
				popupType = PopupManager.POPUPTYPE.CHEAT,
				arg = null
			});			
		}
		else
		{
			Cheat_Popup popupRoot = GUIManager.Instance.GetPopupRoot<Cheat_Popup>();
			
			if( popupRoot != null )
			{
               PopupManager.ClosePopupEx(popupRoot._PopupInfo, popupRoot.gameObject);
			}
		}
	}
	
	private void ProcessToastCommand( string parameters)
	{
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("Pt : " + _bIsToastCheat.ToString());
			return;
		}
		
		if( !Regex.IsMatch( parameters, "[0-1]" ) )
		{
			_debugConsoleMono.Print("You have to enter 0 or 1.");
			return;
		}
		
		_bIsToastCheat = ( parameters == "1" )? true : false;
		
		_debugConsoleMono.Print("Pt : " + _bIsToastCheat.ToString());
		
		if( _bIsToastCheat )
		{
			PopupManager.Instance.ShowPopup( new PopupInfo() {		
				popupType = PopupManager.POPUPTYPE.CHEAT_TOAST,
				arg = null
			});			
		}
		else
		{
			Cheat_Toast_Popup popupRoot = GUIManager.Instance.GetPopupRoot<Cheat_Toast_Popup>();
			
			if( popupRoot != null )
			{
				PopupManager.ClosePopupEx(popupRoot._PopupInfo, popupRoot.gameObject);
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////
	// Analytics
	///////////////////////////////////////////////////////////////////////
	private void Process_Analytics( string parameters)
	{
		Aether.AnalyticsHelper.TrackEvent(Aether.AnalyticsHelper.AnalyticsType.AppsFlyer, Aether.AnalyticsHelper.EventType.TutorialComplete);
	}

	///////////////////////////////////////////////////////////////////////////
	// LocalPush
	//////////////////////////////////////////////////////////////////////////
	private void Help_LocalPush()	
	{
		_sb.Length = 0;
		_sb.AppendLine("function : The ability to manually push the local push 'x' minute later.");
		_sb.AppendLine("usage : localpush [int:1 ~ ]");
		_debugConsoleMono.Print(_sb.ToString());
	}

	private void ProcessLocalPushCommand(string parameters)
	{
		if(string.IsNullOrEmpty(parameters)) 
		{
			_debugConsoleMono.Print("invalid parameters.");
			Help_LocalPush();
			return;
		}
		
		if( !Regex.IsMatch( parameters, "[0-9]" ) )
		{
			_debugConsoleMono.Print("Please enter only numbers.");
			return;
		}
		int parseValue = int.Parse(parameters);
		_debugConsoleMono.Print("localpush : The push will come in "+parseValue+" minutes.");
		LocalPushController.instance.SetLocalPush_AddMinute( 10100, "TEST", "This is a test push.", parseValue );
	}

	//////////////////////////////////////////////////////////////////////////
	// Open Spec
	//////////////////////////////////////////////////////////////////////////
	private void Help_OpenSpec()
	{
		_sb.Length = 0;
		
		if( GameGlobal.IsOpenSpec)
		{
			_sb.AppendLine("OpenSpec Mode Is On.");			
		}
		else
		{
			_sb.AppendLine("OpenSpec Mode Is Off.");
		}
		_sb.AppendLine("Ex) openspec [1 or 0]");
		_sb.AppendLine("Ex) openspec [1 or 0]");
		_sb.AppendLine("Ex) openspec 1");
		_sb.AppendLine("Ex) 1 is OpenSpec Mode is On / 0 is OpenSpec Mode is Off.");
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void ProcessOpenSpecCommand(string parameters)
	{
		if( string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("openspec : " + PlayerPrefs.GetInt("IS_OPENSPEC_MODE", 0).ToString() );
			return;
		}
		
		int value = 0;
		if(int.TryParse(parameters, out value) == false) {

			if( GameGlobal.IsOpenSpec)
			{
				_debugConsoleMono.Print("Now OpenSpec Mode Is On.");			
			}
			else
			{
				_debugConsoleMono.Print("Now OpenSpec Mode Is Off.");
			}
		
			return;
		}

		if( value == 1 )
		{
			_debugConsoleMono.Print("OpenSpec Mode Is On !!");
			GameGlobal.IsOpenSpec = true;
			PlayerPrefs.SetInt("IS_OPENSPEC_MODE", 1 );
		}
		else if( value == 0 )
		{
			_debugConsoleMono.Print("OpenSpec Mode Is Off !!");
			GameGlobal.IsOpenSpec = false;
			PlayerPrefs.SetInt("IS_OPENSPEC_MODE", 0 );
		}
		else
		{
			_debugConsoleMono.Print("Invalid openspec param : " + value );
			
			Help_OpenSpec();
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	// Error Code
	//////////////////////////////////////////////////////////////////////////
	private void Help_ErrorCode()
	{
		_sb.Length = 0;
		_sb.AppendLine( "Please Input GameServer Error Code For Test" );
		_sb.AppendLine( "Ex) errcode ERROR_SERVER_DISCONNECT" );
		_debugConsoleMono.Print(_sb.ToString());
	}

	private void ProcessErrCodeCommand(string parameters)
	{
		if( string.IsNullOrEmpty(parameters) )
		{
			Help_ErrorCode();
			return;
		}

		if( Enum.IsDefined( typeof(PACKET_ERROR_CODE), parameters ) == false )
		{
			_sb.AppendLine("Can't find Error Code ["+parameters+"]");
			Help_ErrorCode();
			return;
		}
		object enumErrCode = Enum.Parse( typeof(PACKET_ERROR_CODE), parameters );
		
		NetworkProcess.Instance().TestProcessError( (PACKET_ERROR_CODE)enumErrCode );

		// 디버그 콘솔창을 끈다.
		_goDebugConsole.SetActive(false);
	}

	/// <summary>
	/// 강제 재접속
	/// </summary>
	/// <param name="parameters">Parameters.</param>
	private void Process_Reconnect( string parameters ){
		// web패킷 끊음
		NetworkProcess.Instance().Clear();
		// 끊김을 알림.
		NetworkProcess.Instance().ShowDisconnectPopup( string.Empty, false );
	}

	private void Help_SkipTutorial() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : skip the tutorial until a targeted step." );
		_sb.AppendLine( "usage : skiptutorial [n:0 ~ 9 or 999=all temp skip]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}

	private void ProcessTutorial( string parameters){
		
		_sb.Length = 0;
		_sb.AppendLine( "\n============== Tutorial Info ==============" );
		_sb.AppendLine( "_dbgIgnoreTutorial : " + (GameGlobal.Instance()._dbgIgnoreTutorial ? "true" : "false") );
		_sb.AppendLine( "Tutorial is total " + DataManager.instance._lstGameGuideOverviewInfo.Count );

		int count = 1;
		foreach( GAME_GUIDE_OVERVIEW_INFO tutorial in DataManager.instance._lstGameGuideOverviewInfo ){
			
			int type = tutorial.type;
			int idx = tutorial.index;
			int id = tutorial.tutorial_ID;
			bool isFinished = GameGuideManager.Instance().IsFinishedTutorial( id );
			
			_sb.Append ( "ID " + id+ " (" + type + "," + idx + ") :" + (isFinished ? "Finished" : "-           ") );
			
			if( count%3==0)
			{
				_sb.Append ( "\n" );	
			}
			else
			{
				_sb.Append ( "                  " );
			}
			
			count++;
		}
		_sb.AppendLine( "==============================================\n" );
		
		_debugConsoleMono.Print(_sb.ToString());
	}

	private void Help_RestoreTest() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : if param is 1(true), app reconnect gameserver without buying-item notification to gameserver." );
		_sb.AppendLine( "usage : restoretest [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
		
	}
	
	private void Process_RestoreTest(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("restoretest : " + GameGlobal.Instance()._dbgRestoreItemTest.ToString());			
			return;
		}
		
		bool value = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value = false;
		else {
			
			Help_RestoreTest();
			return;
		}
		
		_debugConsoleMono.Print("restoretest Applied as "+ value.ToString() );
		GameGlobal.Instance()._dbgRestoreItemTest = value;
	}

	private void Help_NotABTest(){

		_sb.Length = 0;
		_sb.AppendLine( "function : ignore all ABTest missions." );
		_sb.AppendLine( "usage : notab [int: 0 | 1]" );
		_debugConsoleMono.Print(_sb.ToString());	
	}

	private void Process_NotABTest(string parameters){
		
		if(string.IsNullOrEmpty(parameters)) {
			
			string value = string.Format("notab : {0}", ABTest._IgnoreAllMission.ToString());
			_debugConsoleMono.Print( value );			
			return;
		}
		
		bool value2 = false;
		
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value2 = true;
		else if( (parameters.ToLower().Equals("false")) || (parameters.Equals("0")) )
			value2 = false;
		else {
			Help_NotABTest();
			return;
		}
		
		ABTest._IgnoreAllMission = value2;
		_debugConsoleMono.Print("notab Applied as "+ ABTest._IgnoreAllMission.ToString() );
	}

	private void Help_FixChar() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : set \"Prefab/INGAME_CHARACTER_{0:D2}\"." );
		_sb.AppendLine( "usage : fixchar [int]" );
		_debugConsoleMono.Print(_sb.ToString());		
	}

	
	private void Process_FixChar(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_FixChar();
			return;
		}
		
		int value = 0;
		if( int.TryParse(parameters, out value) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_FixChar();
			return;
		}
				
		GameGlobal.Instance().fixCharID = value;
		
		return;
	}	

	private void Help_Developing() {
		_sb.Length = 0;
		
		if( GameGlobal.IsDeveloping)
		{
			_sb.AppendLine("Developing Mode Is On.");			
		}
		else
		{
			_sb.AppendLine("Developing Mode Is Off.");
		}
		_sb.AppendLine("Ex) Developing [1 or 0]");
		_sb.AppendLine("Ex) 1 is Developing Mode is On / 0 is Developing Mode is Off.");
		_debugConsoleMono.Print(_sb.ToString());		
	}

	
	private void Process_Developing(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_Developing();
			return;
		}
		
		int value = 0;
		if( int.TryParse(parameters, out value) == false) {
			if( GameGlobal.IsDeveloping)
			{
				_debugConsoleMono.Print("Now Developing Mode Is On.");			
			}
			else
			{
				_debugConsoleMono.Print("Now Developing Mode Is Off.");
			}
			return;
		}
		
		if( value == 1 )
		{
			_debugConsoleMono.Print("Developing Mode Is On !!");
			GameGlobal.IsDeveloping = true;
		}
		else if( value == 0 )
		{
			_debugConsoleMono.Print("Developing Mode Is Off !!");
			GameGlobal.IsDeveloping = false;
		}
		else
		{
			_debugConsoleMono.Print("Invalid developing param : " + value );
			
			Help_Developing();
		}
	}	
	
	private void Process_LatestGamePacket( string parameters) {
		
		GameObject mainMessageObject = GameObject.Find( "MainMessage" );
		
		if( mainMessageObject != null && GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME )
		{
			ingame_main ingameMain = mainMessageObject.GetComponent<ingame_main>();
			
			_debugConsoleMono.Print("LatestGamePacket is " + ingameMain._latest_DeferrendRun_GamePacket_type);
		}
		else
		{
			_debugConsoleMono.Print("CurrentScene is Not SCENE_GAME");
		}
	}
		
	private void Process_SendCheatCommand(string parameters) {
		
		if( parameters.Equals( "help exp" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for exp increase to server." );
			_sb.AppendLine( "usage : exp [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help vipexp" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for vipexp increase to server." );
			_sb.AppendLine( "usage : vipexp [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help gold" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for gold increase to server." );
			_sb.AppendLine( "usage : gold [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help joy" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for joy increase to server." );
			_sb.AppendLine( "usage : joy [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help cash" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for cash increase to server." );
			_sb.AppendLine( "usage : cash [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help mileage" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for mileage increase to server." );
			_sb.AppendLine( "usage : mileage [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help dbuff" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for setting today's buff to server." );
			_sb.AppendLine( "usage : dbuff [int]" );
			_debugConsoleMono.Print(_sb.ToString());			
		}
		else if( parameters.Equals( "help mission" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for refreshing all missions or modifying specific mission's progress value" );
			_sb.AppendLine( "usage : mission [0: delete all missions and get new missions]" );
			_sb.AppendLine( "usage : mission [int:seq] [int:value]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help achievement" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for achievement progress modification to server." );
			_sb.AppendLine( "usage : achievement [int:seq] [int:value]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help ggreset" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for initializing the dradual group information of user." );
			_sb.AppendLine( "usage : ggreset" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help skillcarddust" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for getting skill card dust to the server." );
			_sb.AppendLine( "usage : skillcarddust [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help weekend_rank" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : request for weekend rank modification to server." );
			_sb.AppendLine( "usage : weekend_rank [int]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help fd" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : fix dice number" );
			_sb.AppendLine( "usage : fd [dice1 number] [dice2 number]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help ts" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : take skill card" );
			_sb.AppendLine( "usage : ts [skill card number]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help wt" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : fix user weak type" );
			_sb.AppendLine( "usage : wt [0-3]" );
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help mm" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : move money" );
			_sb.AppendLine( "usage : mm [from user idx] [to user idx] [money amount]");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help gc" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : fix game cycle(turn)" );
			_sb.AppendLine( "usage : gc [game cycle]");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help mv" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : move character" );
			_sb.AppendLine( "usage : mv [user idx] [distance]");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help go" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : game over on the next turn" );
			_sb.AppendLine( "usage : go");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help tf" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : current player turn fix" );
			_sb.AppendLine( "usage : tf");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help tl" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : current player turn limit time" );
			_sb.AppendLine( "usage : tl");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else if( parameters.Equals( "help draw" ) )
		{
			_sb.Length = 0;
			_sb.AppendLine( "function : draw the game" );
			_sb.AppendLine( "usage : darw");
			_debugConsoleMono.Print(_sb.ToString());
		}
		else
		{
			string[] commandParsingByBlank = parameters.Split(' ');
			
			if( commandParsingByBlank.Length != 1 && ( commandParsingByBlank[0].Equals( "go" ) || commandParsingByBlank[0].Equals( "tf" ) || commandParsingByBlank[0].Equals( "tl" )
			    || commandParsingByBlank[0].Equals( "draw" ) || commandParsingByBlank[0].Equals( "ggreset" )  ) )
			{
				_sb.Length = 0;
				_sb.AppendLine("invalid parameters");
				_debugConsoleMono.Print(_sb.ToString());
			}
			else if( commandParsingByBlank.Length != 2 && ( commandParsingByBlank[0].Equals( "ts" ) || commandParsingByBlank[0].Equals( "wt" )
			    || commandParsingByBlank[0].Equals( "gc" ) || commandParsingByBlank[0].Equals( "exp" ) || commandParsingByBlank[0].Equals( "vipexp" )
			    || commandParsingByBlank[0].Equals( "gold" ) || commandParsingByBlank[0].Equals( "joy" ) || commandParsingByBlank[0].Equals( "cash" )
			    || commandParsingByBlank[0].Equals( "mileage" )  || commandParsingByBlank[0].Equals( "dbuff" ) || commandParsingByBlank[0].Equals( "skillcarddust" )
			    || commandParsingByBlank[0].Equals( "weekend_rank" ) ) )
			{
				_sb.Length = 0;
				_sb.AppendLine("invalid parameters");
				_debugConsoleMono.Print(_sb.ToString());
			}
			else if( commandParsingByBlank.Length != 3 && ( commandParsingByBlank[0].Equals( "fd" ) || commandParsingByBlank[0].Equals( "mv" ) || commandParsingByBlank[0].Equals( "achievement") ) )
			{
				_sb.Length = 0;
				_sb.AppendLine("invalid parameters");
				_debugConsoleMono.Print(_sb.ToString());
			}
			else if( commandParsingByBlank.Length != 4 && commandParsingByBlank[0].Equals( "mm" ) )
			{
				_sb.Length = 0;
				_sb.AppendLine("invalid parameters");
				_debugConsoleMono.Print(_sb.ToString());
			}
			else if (commandParsingByBlank.Length != 5 && commandParsingByBlank[0].Equals("us")) {
				_sb.Length = 0;
				_sb.AppendLine("invalid parameters");
				_debugConsoleMono.Print(_sb.ToString());
			}
			else
			{
				if( commandParsingByBlank[0].Equals( "mv" ) || commandParsingByBlank[0].Equals( "move" ) )
				{
					GameObject mainMessageObject = GameObject.Find( "MainMessage" );
					ingame_main ingameMain = mainMessageObject.GetComponent<ingame_main>();
					ingameMain.ShowBlockTollUIByDice(false);
				}
				else if( commandParsingByBlank[0].Equals( "tl" ) )
				{
					GameObject mainMessageObject = GameObject.Find( "MainMessage" );
					
					ingame_main ingameMain = mainMessageObject.GetComponent<ingame_main>();
					
					ingameMain.MapLogicInfo.playerTurnLimiTime = 3600;
					
					ingameMain._diceControl.StopProcessLimitTime();
				}
				
				if( !string.IsNullOrEmpty( parameters ) )
				{
					NetworkProcess.Instance().Send_CG_CHEAT_COMMAND(parameters);
				}
			}
		}
	}

	//2014.0923 Game Center
	private void Help_GameCenterLogin() {
		
		_sb.Length = 0;
		_sb.AppendLine("function : try log GameCenter or GooglePlayService in.");
		_sb.AppendLine( "usage : gl" );
		_debugConsoleMono.Print(_sb.ToString());
	
	}
	
	private void Process_GameCenterLogin(string parameters) {
		if(string.IsNullOrEmpty(parameters) == false) {
			
			_debugConsoleMono.Print("invalid parameters.");
			Help_GameCenterLogin();
			return;
		}
		
		GPGSController.instance.Login();
	}
	
	
	private void Help_GameCenterShowAchievements() {
		_sb.Length = 0;
		_sb.AppendLine("function : show GameCenter achievement or GooglePlayService achievement.");
		_sb.AppendLine( "usage : gsa" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_GameCenterShowAchievements(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			
			Help_GameCenterShowAchievements();
			return;
		}
		
		GPGSController.instance.ShowAchivement();
	}
	
	
	private void Help_GameCenterShowLeaderboard() {
		_sb.Length = 0;
		_sb.AppendLine("function : show GameCenter leaderboard or GooglePlayService leaderboard.");
		_sb.AppendLine( "usage : gsl" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_GameCenterShowLeaderboard(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			Help_GameCenterShowLeaderboard();
			return;
		}
		GPGSController.instance.ShowLeaderBoard();
	}
	
	
	private void Help_GameCenterReportProgress() {
		_sb.Length = 0;
		_sb.AppendLine("function : progress GameCenter achievement or unlock GooglePlayService achievement until a targeted step.");
		_sb.AppendLine( "usage : grp [int:achievement_id] [int:progress_step]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_GameCenterReportProgress(string parameters) {
		if(string.IsNullOrEmpty(parameters)) {			
			Help_GameCenterReportProgress();
			return;
		}
		
		GPGSController.instance.Achievement_Unlock(parameters);
	}
	
	
	private void Help_GameCenterReportScore() {
		_sb.Length = 0;
		_sb.AppendLine("function : report a score to GameCenter or GooglePlayService.");
		_sb.AppendLine( "usage : grs [int:leaderboard_id] [int:progress_step]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_GameCenterReportScore(string parameters) {
		GPGSController.instance.Leaderboard_SetScore(Convert.ToInt64(parameters));
	}	
	
	private void Help_DebugNGUI() {
		
		_sb.Length = 0;
		_sb.AppendLine( "processdebugngui [0 | 1]" );
		_debugConsoleMono.Print(_sb.ToString());
		
		
	}
	
	
	private void Process_DebugNGUI( string parameters ){
		
		int value = 0;
		if(int.TryParse ( parameters, out value ) == false){			
			Help_DebugNGUI();	
			return;
		}
		
		NGUIDebug.debugRaycast = ( value == 1 ) ? true : false;
		
		_debugConsoleMono.Print("debugngui Applied as "+ value );
		
	}

	private void Help_LoginServerJoypleSkip() {
		_sb.Length = 0;
		_sb.AppendLine( "usage : loginserverjoypleskip [string:password]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_LoginServerJoypleSkip( string parameters ){
				
		if(string.IsNullOrEmpty(parameters)){
			Help_LoginServerJoypleSkip();
			return;
		}
		
		GameGlobal.Instance()._JoypleSkipPassWord =  "&pw=" + parameters;
		_debugConsoleMono.Print("LoginServerJoypleSkip pw:"+GameGlobal.Instance()._JoypleSkipPassWord);
	}

	private void Help_FakeIAP()
	{
		_sb.Length = 0;
		_sb.AppendLine("usage : fakeiap [0 | 1]");
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_FakeIAP( string parameters )
	{
		if(string.IsNullOrEmpty(parameters))
		{
			Help_FakeIAP();
			return;
		}
		
		if( parameters.Equals("1") == false && parameters.Equals("0") == false)
		{			
			Help_FakeIAP();
			return;
		}	
		
		GameGlobal.IsFakeIAP = parameters == "1";
			
		_debugConsoleMono.Print("fakeiap Applied as "+ GameGlobal.IsFakeIAP );
		
	}

	private void ProcessHelp(string cmd) {
		if (BuildSetting._isUseDebugConsole == true)
		{
			_sb.Length = 0;
			_sb.AppendLine("Invalid command:" + cmd);
			_sb.AppendLine("==== Command List =============================");
			
			foreach( string key in _lstCommand.Keys )
			{
				_sb.AppendLine(key);
			}
			
			_debugConsoleMono.Print(_sb.ToString());
		}
	}

	private void Help_ShowHiddenCommand() {
		
	}
	
	private void Process_ShowHiddenCommand(string parameters) {
		
		_sb.Length = 0;
		_sb.AppendLine("==== Hidden Command List =============================");
		
		foreach( string key in _lstHiddenCommand.Keys )
		{
			_sb.AppendLine(key);
		}
		
		_debugConsoleMono.Print(_sb.ToString());
	}

	private void Help_WebServerInfo() {
		_sb.Length =0;
		_sb.AppendLine( "function: show web servers information." );
		_sb.AppendLine( "usage : webserverinfo" );
		_debugConsoleMono.Print(_sb.ToString());
	}

	private void Process_WebServerInfo( string parameters ) {
		if(string.IsNullOrEmpty(parameters) == false){
			_debugConsoleMono.Print("Invalid Parameters");
			Help_WebServerInfo();
			return;			
		}		
		
		_sb.Length = 0;	
		_sb.AppendLine("LoginServerURL:" + WebDefineURL.LoginServerURL);
		_sb.AppendLine("FriendServerURL:" + WebDefineURL.FriendServerURL);
		_sb.AppendLine("GuildServerURL:" + WebDefineURL.GuildServerURL);
		_sb.AppendLine("MiscServerURL:" + WebDefineURL.MiscServerURL);
		_sb.AppendLine("BillingServerURL:" + WebDefineURL.BillingServerURL);
		_sb.AppendLine("MissionAddress:" + WebDefineURL.MissionAddress);
		_sb.AppendLine("ExceptionReportURL:" + WebDefineURL.ExceptionReportURL);
		_sb.AppendLine("BundlePath:" + WebDefineURL.BundlePath);

		_debugConsoleMono.Print(_sb.ToString());
	}

	private void Help_JoypleServerInfo() {
		
		_sb.Length = 0;
		_sb.AppendLine( "function : show joyple server information." );
		_sb.AppendLine( "usage : joypleserverinfo" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_JoypleServerInfo( string parameters ) {
		if(string.IsNullOrEmpty(parameters) == false){
			_debugConsoleMono.Print("Invalid Parameters");
			Help_JoypleServerInfo();
			return;			
		}		
		
		_sb.Length = 0;	
		_sb.AppendLine("IsSetting:" + Welmeza.JoypleInfoSettings.Instance.Server.isSetting);
		_sb.AppendLine("game_cdn:" + Welmeza.JoypleInfoSettings.Instance.Server.game_cdn);
		_sb.AppendLine("game_server:" + Welmeza.JoypleInfoSettings.Instance.Server.game_server);
		_sb.AppendLine("bill:" + Welmeza.JoypleInfoSettings.Instance.Server.bill);
		_sb.AppendLine("sys:" + Welmeza.JoypleInfoSettings.Instance.Server.sys);
		_sb.AppendLine("account:" + Welmeza.JoypleInfoSettings.Instance.Server.account);
		_sb.AppendLine("content:" + Welmeza.JoypleInfoSettings.Instance.Server.content);
		_sb.AppendLine("push:" + Welmeza.JoypleInfoSettings.Instance.Server.push);

		_debugConsoleMono.Print(_sb.ToString());
	}

	private void Help_ChatServerInfo() {
		_sb.Length = 0;
		_sb.AppendLine( "function : show chat server information." );
		_sb.AppendLine( "usage : chatserverinfo" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_ChatServerInfo( string parameters ) {
		if(string.IsNullOrEmpty(parameters) == false){

			_debugConsoleMono.Print("invalid parameters.");
			Help_ChatServerInfo();
			return;			
		}	

		_sb.Length = 0;

		foreach( ObveVik.Packet.ChatServerInfo info in ChatManager.Instance._lstChatServerInfo ) {
			_sb.AppendLine("========================================");
			_sb.AppendLine(string.Format("serverID: {0}", info.serverID ) );
			_sb.AppendLine(string.Format("authData: {0}", ChatManager.Instance._authData ) );
			_sb.AppendLine(string.Format("address: {0}", info.address ) );
			_sb.AppendLine(string.Format("port: {0}", info.port ) );
			_sb.AppendLine(string.Format("startRoomID: {0}", info.startRoomID ) );
			_sb.AppendLine(string.Format("endRoomID: {0}", info.endRoomID ) );
		}
		_sb.AppendLine("========================================");
		_sb.AppendLine(string.Format("curSeverID: {0}", ChatManager.Instance._curServerID ) );
		
		
		_debugConsoleMono.Print(_sb.ToString());	
		_sb.Length = 0;
	}

	public static bool _isDebugShop = false;
	private	void Help_DebugShop(){
		_sb.Length = 0;
		_sb.AppendLine( "function : show the labels for product_id in shop." );
		_sb.AppendLine( "usage : debugshop [true | false]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_DebugShop(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_DebugShop();
			return;
		}
		
		bool value = false;
		if( (parameters.ToLower().Equals("true")) || (parameters.Equals("1")) )
			value = true;
		
		_isDebugShop = value;
		_debugConsoleMono.Print("debugshop Applied as "+ value.ToString() );

	}

	private	void Help_DebugPurchaseEvent(){
		_sb.Length = 0;
		_sb.AppendLine( "function : send purchase event to all analytics services." );
		_sb.AppendLine( "usage : debugpurchaseevent [double:dollar], [string:orderID], [string:productID]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_DebugPurchaseEvent(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_DebugPurchaseEvent();
			return;
		}
		
		string[] commandParsingByBlank = parameters.Split(',');
		if(commandParsingByBlank.Length != 3) {
			_debugConsoleMono.Print("invalid parameters.");
			return;
		}

		double dollar = 0.0;
		double.TryParse( commandParsingByBlank[0], out dollar );
		string orderID = commandParsingByBlank[1].Trim( );
		string productID = commandParsingByBlank[2].Trim( );
		Aether.AnalyticsHelper.TrackPurchase(Aether.AnalyticsHelper.AnalyticsType.ALL, (float)dollar, productID );
		_debugConsoleMono.Print("debugpurchaseevent applied as dollar:" + dollar + ", orderID:" + orderID + ", productID:" + productID);
	}

	private	void Help_DebugLastSeasonRanking(){
		_sb.Length = 0;
		_sb.AppendLine( "function : show season ranking information." );
		_sb.AppendLine( "usage : debuglastseasonranking" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_DebugLastSeasonRanking(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_DebugLastSeasonRanking();
			return;
		}

		string value = GameGlobal.Instance().lastSeasonRankRecord.thisWeekRankTime;
		_sb.Length = 0;
		_sb.AppendLine("thisWeekRankTime:" + value );
		
		_debugConsoleMono.Print(_sb.ToString());
	}

	private	void Help_DebugTodayBuff(){
		_sb.Length = 0;
		_sb.AppendLine( "function : show today buff information." );
		_sb.AppendLine( "usage : debugtodaybuff" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_DebugTodayBuff(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_DebugTodayBuff();
			return;
		}

		_sb.Length = 0;
		
		_sb.AppendLine("debugtodaybuff" );
		_sb.AppendLine("todayBuffLimitTime:" + GameGlobal.Instance().todayBuffEventLimitTime );
		_sb.AppendLine("currentTime_______:" + TimeManager.GetCurrntUTCTime() );
		
		_sb.AppendLine( "lastDisplayedBuffEvent:" +  GameGlobal.Instance().lastDisplayedBuffEvent);
		_sb.AppendLine( "todayBuffEvent:" +  GameGlobal.Instance().todayBuffEvent);

		_debugConsoleMono.Print(_sb.ToString());
	}

	private	void Help_ShowAppReview(){
		_sb.Length = 0;
		_sb.AppendLine( "function : show the popup for app review." );
		_sb.AppendLine( "usage : showappreview" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_ShowAppReview(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_ShowAppReview();
			return;
		}

		PopupManager.ShowPopupEx(new PopupInfo() {								 
			popupType = PopupManager.POPUPTYPE.APP_REVIEW,
		    isLock = true
		});
	}

	private	void Help_BuyMileageMall(){
		_sb.Length = 0;
		_sb.AppendLine( "function: send Send_CG_BUY_MILEAGE_MALL packet to the server." );
		_sb.AppendLine( "usage : buymileagemall [int:mileageMallType] [int:productID]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_BuyMileageMall(string parameters) {
		
		string[] splitParams = parameters.Split(',');

		if(splitParams.Length != 2) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_BuyMileageMall();
			return;
		}

		int mileageMallType = 0;
		int.TryParse( splitParams[0], out mileageMallType );

		int productID = 0;
		int.TryParse( splitParams[1], out productID );

		NetworkProcess.Instance().Send_CG_BUY_MILEAGE_MALL( (MILEAGE_MALL_TYPE)mileageMallType, productID );

		_debugConsoleMono.Print("Sent MileageMall Packet. mileageMallType:" + mileageMallType + ", productID:" + productID);
	}

	private	void Help_DeletePlayerPrefebs(){
		_sb.Length = 0;
		_sb.AppendLine( "function : delete all PlayerPrefs." );
		_sb.AppendLine( "usage : deleteplayerprefs" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_DeletePlayerPrefebs(string parameters) {
		
		if(string.IsNullOrEmpty(parameters)) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_DeletePlayerPrefebs();
			return;
		}

		GameGlobal.DeleteAllPlayerPrefs();
		_debugConsoleMono.Print("deleteplayerprefs Applied.");
	}

	private	void Help_ReduceMissionTick(){
		_sb.Length = 0;
		_sb.AppendLine( "function : recude a mission tick time in 10 seconds." );
		_sb.AppendLine( "usage : reducemissiontick [int:mission_id]" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_ReduceMissionTick(string parameters) {
		
		int mission_id;
		if(int.TryParse(parameters, out mission_id ) == false){
			_debugConsoleMono.Print("invalid parameters.");
			Help_ReduceMissionTick();
			return;
		}

		USER_MISSION_INFO user_mission_info = GameGlobal.Instance()._missionManager.GetTaskAB(mission_id);		
		
		if (user_mission_info == null) {
			_debugConsoleMono.Print("can't find mission info (" + mission_id + ")");
			return;
		}
		else {
			
			user_mission_info.expire_time = TimeManager.GetCurrntUTCTime() + 10;
			_debugConsoleMono.Print("reducemissiontick Applied, remained 10 seconds now.");
		}		
	}

	private	void Help_FeedbackForum(){
		_sb.Length = 0;
		_sb.AppendLine( "function : show the feedback form for hockeyApp." );
		_sb.AppendLine( "usage : feedbackforum" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_FeedbackForum(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_FeedbackForum();
			return;
		}
		HockeyAppAndroid.ShowFeedbackForm();
	}

	private	void Help_CheckUpdate(){
		_sb.Length = 0;
		_sb.AppendLine( "function : check for update hockeyApp." );
		_sb.AppendLine( "usage : checkupdate" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_CheckUpdate(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_CheckUpdate();
			return;
		}
		HockeyAppAndroid.CheckForUpdate();
	}

	private	void Help_Crash(){
		_sb.Length = 0;
		_sb.AppendLine( "function : make crash." );
		_sb.AppendLine( "usage : crash " );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_Crash(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_Crash();
			return;
		}
				
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject exampleClass = new AndroidJavaObject("net.hockeyapp.exampleunityplugin.ExampleClass");
		
		exampleClass.Call("forceAppCrash", new object[] { activity });

	}
	
	private	void Help_NullException(){
		_sb.Length = 0;
		_sb.AppendLine( "function : make null exception." );
		_sb.AppendLine( "usage : null" );
		_debugConsoleMono.Print(_sb.ToString());
	}
	
	private void Process_NullException(string parameters) {
		
		if(string.IsNullOrEmpty(parameters) == false) {
			_debugConsoleMono.Print("invalid parameters.");
			Help_NullException();
			return;
		}
		
		throw new NullReferenceException("throw NullReferenceException");
	}
	
	private void Process_SimpleGUI(string parameters){
		ingame_main gameMain = GameObject.Find( "MainMessage" ).GetComponent<ingame_main>();
		if( gameMain){
			bool bSimpleMode = gameMain.simpleGUI = !gameMain.simpleGUI;
		
			Transform top =  util.FindChildRecursive(gameMain.GetUIRoot().transform,"AnchorTop", false);
			Transform bottom = util.FindChildRecursive(gameMain.GetUIRoot().transform,"AnchorBottom", false);
			for ( int i = 0; i < 4; ++i ){
				if( i < 2 ){
					bottom.FindChild( 
						""+string.Format("HUD_0{0}",(i+1))).gameObject.SetActive( !bSimpleMode );
				}else{
					top.FindChild( 
						""+string.Format("HUD_0{0}",(i+1))).gameObject.SetActive( !bSimpleMode );
				}			
			}
			
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"skill_history", false).gameObject.SetActive( !bSimpleMode );
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"btn_movable_tolls",false).gameObject.SetActive( !bSimpleMode );
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"new_emoticon",true).gameObject.SetActive( !bSimpleMode );
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"count_flip",true).gameObject.SetActive( !bSimpleMode );
			
			var obj = util.FindChildRecursive(gameMain.GetUIRoot().transform,"bg_turn",false).gameObject;
			util.Find(obj,"bg",false).SetActive( !bSimpleMode );
			util.Find(obj,"Label",false).SetActive( !bSimpleMode );
			
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"txt_type_betting",false).gameObject.SetActive( !bSimpleMode );
			util.FindChildRecursive(gameMain.GetUIRoot().transform,"txt_type_default",false).gameObject.SetActive( !bSimpleMode );
		}
	}
	#endregion
}
