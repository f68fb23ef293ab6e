/*
 * Keeps two chat connections for the player: a room-based general chat and a guild chat. One
 * instance is created on first access and survives scene loads. Server lists come from a web
 * request; then the manager picks a server (by client language for general chat, the first entry
 * for guild chat), connects, logs in with the shared auth data, and joins a room. Incoming packets
 * are routed through two handler dictionaries filled in Initialize, and the `_state` field decides
 * what each login, leave, error or disconnect does next. Room chat sends are rate limited by a
 * small token counter refilled by coroutines, and operator notices arrive as JSON and are shown in
 * chat and a popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using GodLib; 
// packet에서 chat 요청, 응답에 대한 영역을 처리한다
// 방 이동, 채팅 구성에 대하여 처리한다

public class ChatManager : MonoBehaviour
{	
	/// <summary>
	/// Holds the GameObject that hosts the component; DontDestroyOnLoad is applied to it so the
	/// manager outlives scene changes.
	/// </summary>
	private static GameObject _container; 
	private static ChatManager _instance = null;
	public static ChatManager Instance
	{
        get {
                // Unity's overloaded bool test also treats a destroyed component as missing, so a
                // new container is built in that case too.
                if ( !_instance )
                {
                        _container = new GameObject();
                        _container.name = "ChattingManagerContainer";
                        _instance = _container.AddComponent( typeof( ChatManager ) ) as ChatManager;
                        // Runs before the instance is handed out, so both dispatch tables are
                        // filled before any packet can be routed.
                        _instance.Initialize();
                        DontDestroyOnLoad( _container );
                        MLog.Log("ChattingManagerContainer was created");
                }

                return _instance;
        }
	}

    /// <summary>
    /// -1 means no room. ProcessCanSendChat refuses to send at -1, and On_HC_LOGIN joins this room
    /// only when it is above 0, so the 0 set by Initialize leads to a random room.
    /// </summary>
    private long _curRoomID = -1;
    public int _curServerID = -1;
    /// <summary>
    /// Index into _lstChatServerInfo. -1 makes ConnectServer choose by language; login errors
    /// increment it to try the next server.
    /// </summary>
    int _curConnectServerIndex = -1;

    /// <summary>
    /// Guild counterparts of the two fields above; -1 on the index makes ConnectGuildServer start
    /// at entry 0.
    /// </summary>
    public int _curGuildServerID = -1;
    int _curConnectGuildServerIndex = -1;


	/// <summary>
	/// Drives the follow-up in On_HC_LOGIN, On_HC_LEAVE_ROOM, On_HC_ERROR and OnDisconnect.
	/// </summary>
	private State _state;
	private GuildState _guildState;
    /// <summary>
    /// True only from HC_JOIN_ROOM until a leave, join error or disconnect clears it.
    /// </summary>
    private bool _joined;
    /// <summary>
    /// Disconnects since the last successful join; at 3 OnDisconnect stops rejoining.
    /// On_HC_JOIN_ROOM resets it.
    /// </summary>
    private int _consecutivelyDisconnectCount;
    
    /// <summary>
    /// Send times of recent room chats, oldest first; used only to show how long the user must
    /// wait.
    /// </summary>
    private Queue<long> _queChatSendTime = new Queue<long>();
    /// <summary>
    /// Send tokens, between 0 and 3: each SendChat takes one and each CoWaitAndPlusChatLimitCount
    /// returns one after 10 seconds.
    /// </summary>
    private int _curChatLimitCount = 3;
    
    public List<ObveVik.Packet.ChatServerInfo> _lstChatServerInfo = new List<ObveVik.Packet.ChatServerInfo>();
    /// <summary>
    /// Packet type to handler for the general chat connection; read by Receiver.
    /// </summary>
    private Dictionary<Packet_HC.PACKET_HC, Action<byte[]>> _dicFunc = new Dictionary<Packet_HC.PACKET_HC, Action<byte[]>>();

    public List<ObveVik.Packet.ChatServerInfo> _lstGuildChatServerInfo = new List<ObveVik.Packet.ChatServerInfo>();
    private Dictionary<Packet_HC.PACKET_HC, Action<byte[]>> _dicGuildFunc = new Dictionary<Packet_HC.PACKET_HC, Action<byte[]>>();

    /// <summary>
    /// Replaced by every server-list response and sent in both CH_LOGIN and CH_GUILD_LOGIN.
    /// </summary>
    public string _authData = string.Empty;

    /// <summary>
    /// Setup is done in Initialize, not here, because the component is created through
    /// AddComponent.
    /// </summary>
    public ChatManager() {
    }

    //#######################################################
    //# 
    //#######################################################
    // 초기화
    public void Initialize()
    {
        // Resets both connections. Room and server ID become 0 here, not -1, so a later login
        // selects a random room.
        _lstChatServerInfo.Clear();
        _dicFunc.Clear();
        _queChatSendTime.Clear();
        _consecutivelyDisconnectCount = 0;
        _curConnectServerIndex = -1;
        _curServerID = 0;
        _curRoomID = 0;
        _joined = false;

        _state = State.NONE;        
        _guildState = GuildState.NONE;

        _lstGuildChatServerInfo.Clear();
        _dicGuildFunc.Clear();
        _curGuildServerID = -1;
        _curConnectGuildServerIndex = -1;

        // The Clear calls above keep a second Initialize from throwing on duplicate keys in these
        // Add calls.
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_ERROR, On_HC_ERROR );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_PING, On_HC_PING );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_CONNECT_OK, On_HC_CONNECT_OK );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_LOGIN, On_HC_LOGIN );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_JOIN_ROOM, On_HC_JOIN_ROOM );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_LEAVE_ROOM, On_HC_LEAVE_ROOM );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_CHAT, On_HC_CHAT );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_USER_MEGAPHONE, On_HC_USER_MEGAPHONE );
        _dicFunc.Add( Packet_HC.PACKET_HC.HC_SYSTEM_MESSAGE, On_HC_SYSTEM_MESSAGE );

        // The guild table reuses the HC_ERROR, HC_PING and HC_CONNECT_OK codes but maps them to
        // the guild handlers, so the same code acts per connection.
        _dicGuildFunc.Add( Packet_HC.PACKET_HC.HC_ERROR, On_HC_GUILD_ERROR);
        _dicGuildFunc.Add( Packet_HC.PACKET_HC.HC_PING, On_HC_GUILD_PING);
        _dicGuildFunc.Add( Packet_HC.PACKET_HC.HC_CONNECT_OK, On_HC_GUILD_CONNECT_OK);
        _dicGuildFunc.Add(Packet_HC.PACKET_HC.HC_GUILD_LOGIN, On_HC_GUILD_LOGIN);
        _dicGuildFunc.Add(Packet_HC.PACKET_HC.HC_GUILD_CHAT, On_HC_GUILD_CHAT);
        _dicGuildFunc.Add(Packet_HC.PACKET_HC.HC_GUILD_HISTORY_NOT, On_HC_GUILD_HISTORY_NOT);
    }

	/// <summary>
	/// Callback for the request sent by ConnectServer. It is ignored unless the state is NONE, so a
	/// late reply cannot restart a connection already in progress. Both lists are rebuilt from
	/// copies of the entries, and each connection starts only if its list has entries.
	/// </summary>
	private void OnReceiveGetChatServerInfo(ObveVik.PacketWrapper packetWrapper) {
		if (_state != State.NONE) return;
        if (!packetWrapper._Success) {
			MLog.LogWarning ("Get chatting server list failed");
            return;
        }

		var receivePacket = packetWrapper._ReceivePacket as ObveVik.Packet.ReceiveGetChatServerInfo;

		_authData = receivePacket.authData;
		_lstChatServerInfo.Clear ();	

		for (int i = 0; i < receivePacket.lstChatServerInfo.Count; ++i) {
			_lstChatServerInfo.Add(receivePacket.lstChatServerInfo[i].ShallowCopy());
		}

        _lstGuildChatServerInfo.Clear();
        for (int i = 0; i < receivePacket.lstGuildChatServerInfo.Count; ++i) {
            _lstGuildChatServerInfo.Add(receivePacket.lstGuildChatServerInfo[i].ShallowCopy());
        }

        // An empty list does not call ConnectServer, which would otherwise send the request again
        // at once.
        if (_lstChatServerInfo.Count > 0) {
            ConnectServer ();
        }

        // ConnectGuildServer returns at once when the owner has no guild.
        if (_lstGuildChatServerInfo.Count > 0) {
            ConnectGuildServer ();
        }
    }

	/// <summary>
	/// Ranges are inclusive and the first match wins: with a server covering 1..100, room 100 maps
	/// to it and room 101 does not. Returns null if no server covers the room.
	/// </summary>
	private ObveVik.Packet.ChatServerInfo GetChatServerInfo(long roomID) {
        for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
            ObveVik.Packet.ChatServerInfo serverInfo = _lstChatServerInfo[i];
            if (serverInfo.startRoomID <= roomID && roomID <= serverInfo.endRoomID)
                return serverInfo;
        }

		return null;
	}

	private ObveVik.Packet.ChatServerInfo GetChatServerInfoByIndex(int index) {
		// Count < index + 1 means index is past the end. With 2 servers, index 2 gives 2 < 3 and
		// returns null; this is where the login-error retries in On_HC_ERROR stop.
		if (_lstChatServerInfo.Count < index + 1) {
			MLog.LogError("GetChatServerInfoByIndex failed. index : " + _curConnectServerIndex );
			return null;
		}		

		return _lstChatServerInfo[index];
	}

	private int GetChatServerIndexByServerID(int serverID) {
		// Returns -1 when no server has this ID.
		return _lstChatServerInfo.FindIndex (
			x => x.serverID == serverID
		);
	}

	/// <summary>
	/// Prefers an exact language match, then an entry marked "empty", and falls back to index 0.
	/// </summary>
	private int GetChatServerIndexByLangType(string langType) {
		for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
			if (_lstChatServerInfo [i].langType == langType)
				return i;
		}

		// 지역구분없음 : empty로 되어있으면 기본 서버로 사용한다
		for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
			if (_lstChatServerInfo [i].langType == "empty")
				return i;
		}
		return 0;
	}

    // 채팅 서버에 접속한다
    public void ConnectServer() {
        // With no list, clears the selection and requests it; OnReceiveGetChatServerInfo calls
        // back here once entries arrive.
        if (_lstChatServerInfo.Count == 0) {
            _curServerID = -1;
            _curRoomID = -1;
            _curConnectServerIndex = -1;
            WebNetworkMgr.instance.SendGetChatServerInfo(OnReceiveGetChatServerInfo);
            return;
        }

		// Only a fresh selection uses the language; an index already set, such as one advanced
		// after a login error, is kept.
		if (_curConnectServerIndex == -1) {
			var t = ResourceManager.GetLanguage (ResourceManager.LangType);
			_curConnectServerIndex = GetChatServerIndexByLangType (t);
        }

        ObveVik.Packet.ChatServerInfo serverInfo = GetChatServerInfoByIndex(_curConnectServerIndex);
        if (serverInfo == null) {
            PopupManager.ShowToastID("r_chat_error", null);
	        MLog.LogError("Cannot find idle chat server index");
            return;
        }
        // Set before connecting so On_HC_CONNECT_OK can find this entry by ID.
        _curServerID = serverInfo.serverID;
        NetworkManager.Instance.Connect_Chat(serverInfo.address, serverInfo.port);
    }
    
    /// <summary>
    /// Picks a room inside the server's range. A result outside the range, or an unknown server ID,
    /// gives -1, which On_HC_LOGIN treats as "do not join".
    /// </summary>
    private int GetRandomRoomID(int serverID) {
        for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
            if (_lstChatServerInfo[i].serverID == serverID) {
                ObveVik.Packet.ChatServerInfo serverInfo = _lstChatServerInfo[i];
                int randNum = util.GetRandomNum(serverInfo.startRoomID, serverInfo.endRoomID);

                if (serverInfo.startRoomID <= randNum && randNum <= serverInfo.endRoomID)
                    return randNum;

                MLog.LogError(string.Format("Invalid roomID:{0}:{1}",serverInfo.serverID, randNum));
                return -1;
            }
        }

        MLog.LogError("Cannot find serverID: " + serverID);
        return -1;
    }

	/// <summary>
	/// Several handlers assign _state directly instead of calling this.
	/// </summary>
	private void SetState(State state) {
		_state = state;
	}

    /// <summary>
    /// Checks in order: connected and in a room, a token left, and the word filter. Each failure
    /// writes a message to the chat log and returns false.
    /// </summary>
    private bool ProcessCanSendChat(string text) {
        if (!NetworkManager.Instance.IsChatServerConnected() || _curRoomID == -1 ) {
            PopupManager.ShowToastID("r_chat_error2", null);
            string str = StringManager.Instance().GetString("s_chat_message3", null);
            GUIManager.Instance.GetChat().AddChat(str);
            return false;
        }

        // Wait shown is 10 minus the age of the oldest send: oldest at 100 and now at 104 gives 6;
        // a gap of 10 or more gives 0.
        if (_curChatLimitCount <= 0) {
            long diff = 0;
            if (_queChatSendTime.Count > 0) {
                diff = TimeManager.GetCurrntUTCTime() - _queChatSendTime.Peek();
            }

            long time = 10 - diff;
            time = Math.Max(0, time);

            string str = StringManager.Instance().GetSpecialString("s_chat_message4", time);
            GUIManager.Instance.GetChat().AddChat(str);
            return false;
        }

        if (!StringManager.Instance().CanUseChatString(text)) {
            string str = StringManager.Instance().GetSpecialString("ERROR_FILTER_STRING");
            GUIManager.Instance.GetChat().AddChat(str);
            return false;
        }

        return true;
    }    

    CHAT_EVENT_INFO GetChatEventInfo(string text)
    {
        // Linear scan comparing the typed text with each event's localized string; the first exact
        // match is returned.
        Dictionary<int, CHAT_EVENT_INFO>.Enumerator it = DataManager.instance._chateventList.GetEnumerator();
        while (it.MoveNext())
        {
            string tbl_str = StringManager.Instance().GetString(it.Current.Value.stringIndex);
            if (text == tbl_str)
                return it.Current.Value;
        }
        return null;
    }

    /// <summary>
    /// Asks the server for a reward only when the typed text matches an event that is enabled, has
    /// an index in 0..29, and is not yet claimed. On_GC_USE_CHAT_EVENT marks it claimed.
    /// </summary>
    void ProcessChatWordReward(string text)
    {
        CHAT_EVENT_INFO info = GetChatEventInfo(text);
        if (info == null)
            return;

        if (info.enable == 0)
            return;

        if ((info.chateventIndex < 0) || (info.chateventIndex >= 30))
        {
            MLog.LogError("wrong chateventindex : " + info.chateventIndex);
            return;
        }

        if (GameGlobal.Instance().privileageInfo.chatevent[info.chateventIndex] == 1)
        {
            PopupManager.ShowToastID("s2342", null);
            return;
        }

        NetworkProcess.Instance().Send_CG_USE_CHAT_EVENT((byte)info.chateventIndex);
    }

    /// <summary>
    /// Empty text and failed checks return before anything is sent. The reward check runs on the
    /// raw text; the sent line is the symbol-stripped text wrapped with the nickname.
    /// </summary>
    public void SendChat(string text) {
        if (text.Length <= 0) return;

        if (!ProcessCanSendChat(text)) return;

        ProcessChatWordReward(text);

        string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
        string filteredText = NGUIText.StripSymbols(text);
        string sendText = null;
        int vipRank = DataManager.instance.GetUiDefineValue(UIDefine.TYPE.CHAT_COLOR_VIP_LEVEL);
        // Players at or above the VIP grade from the UI define table get the Vip9 format key
        // instead of the normal one.
        if(GameGlobal.Instance().curUserVipInfo.grade >=vipRank)
        {
            sendText = StringManager.Instance().GetSpecialString("Chat_Type_User_ID_Vip9", nickName, filteredText);
        }
        else
        {
            sendText = StringManager.Instance().GetSpecialString("Chat_Type_User_ID", nickName, filteredText);
        }
        NetworkProcess.Instance().Send_CH_CHAT(sendText);

        // One token is used and its timestamp queued only after a successful send; the clamp keeps
        // the count from going below 0.
        _queChatSendTime.Enqueue(TimeManager.GetCurrntUTCTime());
        _curChatLimitCount--;
        _curChatLimitCount = Mathf.Max(0, _curChatLimitCount);
        // Each send starts its own timer, so sends at 0, 1 and 2 seconds return tokens at 10, 11
        // and 12.
        StartCoroutine(CoWaitAndPlusChatLimitCount());
    }

    private IEnumerator CoWaitAndPlusChatLimitCount() {
        // After the wait, drops the oldest timestamp and returns one token, capped at 3.
        yield return new WaitForSeconds(10);
        if (_queChatSendTime.Count > 0) {
            _queChatSendTime.Dequeue();
        }
        _curChatLimitCount++;
        _curChatLimitCount = Mathf.Min(3, _curChatLimitCount);
    }

    //#######################################################
    //# 운영툴에서 전송된 Notice 채팅
    //#######################################################
    string ParseNoticeChatArg(string text) {
        // Only args of the form "utc|<time>" or "local|<time>" are converted; anything else,
        // including text with more bars, is returned unchanged.
        string[] lstArgs = text.Split('|');
        if (lstArgs == null) return text;
        if (lstArgs.Length != 2) return text;

        // utc인 경우 로컬 타임존을 적용한 시간으로 변경
        if (lstArgs[0] == "utc") {
            // local - utc
            TimeSpan diff = DateTime.Now - DateTime.UtcNow;
            // A bad time string makes DateTime.Parse throw; the try in OnNoticeChat catches it and
            // drops the whole notice.
            DateTime time = DateTime.Parse(lstArgs[1]);
            return (time + diff).ToShortTimeString();
        }

        if (lstArgs[0] == "local") {
            return DateTime.Parse(lstArgs[1]).ToShortTimeString();
        }
        return text;
    }

    /// <summary>
    /// Each of the four args is converted by ParseNoticeChatArg before being placed into the
    /// localized string for the key.
    /// </summary>
    private string MakeNoticeText(JSONNode nodeRoot, string key) {
        string text = string.Empty;
        string arg1 = nodeRoot["arg1"].Value;
        string arg2 = nodeRoot["arg2"].Value;
        string arg3 = nodeRoot["arg3"].Value;
        string arg4 = nodeRoot["arg4"].Value;

        arg1 = ParseNoticeChatArg(arg1);
        arg2 = ParseNoticeChatArg(arg2);
        arg3 = ParseNoticeChatArg(arg3);
        arg4 = ParseNoticeChatArg(arg4);

        text = StringManager.Instance().GetSpecialString(key, arg1, arg2, arg3, arg4);
        return text;
    }

    /// <summary>
    /// A notice with no language flag is shown everywhere; otherwise only clients whose current
    /// language is flagged show it, so {"KO":1} appears only in Korean.
    /// </summary>
    private bool HasNoticeLangType(JSONNode nodeRoot) {
        bool hasEN = nodeRoot["EN"].AsInt == 1;
        bool hasKO = nodeRoot["KO"].AsInt == 1;
        bool hasJP = nodeRoot["JP"].AsInt == 1;
        bool hasCN = nodeRoot["CN"].AsInt == 1;
        bool hasTW = nodeRoot["TW"].AsInt == 1;

        // 언어 설정이 하나도 없는 경우에는 모든 언어에서 볼 수 있는 것으로 처리한다
        if (hasEN == false && hasKO == false && hasJP == false && hasCN == false && hasTW == false)
            return true;

        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_ENGLISH && hasEN == true)
            return true;
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_KOREAN && hasKO == true)
            return true;
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_JAPANESE && hasJP == true)
            return true;
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_CHINESE && hasCN == true)
            return true;
        if (ResourceManager.LangType == ResourceManager.LANGUAGE_TYPE.LT_TAIWAN && hasTW == true)
            return true;

        return false;
    }

    /// <summary>
    /// Flow: parse, filter by target account and language, build the text from a localized key or
    /// fall back to the raw "rare" text, then show it. Any exception while parsing logs and drops
    /// the notice.
    /// </summary>
    public void OnNoticeChat(string jsonString) {
        MLog.Log(jsonString);

        // 1. 유효성 검증
        // 2. key, arg 값 파싱.
        // 3. 패킷의 type값을 Notice_Realtime_Popup.ARG의 _Type 멤버로 설정.
        // 4. 패킷의 rare값을 Notice_Realtime_Popup.ARG의 _Notice 멤버로 설정.
        // 5. 실시간 뉴스 팝업 노출.
        long account_seq = 0;
        string innerMsg = string.Empty;
        string noticeType = string.Empty;
        string noticeTitleHead = string.Empty;

        try {
            JSONNode jsonRoot = JSON.Parse(jsonString);
            account_seq = jsonRoot["uid"].AsLong;

            // 특정 대상에게 보여야하는 경우
            if (account_seq > 0) {
                // A uid above 0 targets one account: other players drop the notice and the target
                // gets a star prefix.
                if (account_seq != GameGlobal.Instance()._account_Seq) return;
                noticeTitleHead = "★";
            }

            if (HasNoticeLangType(jsonRoot) == false) 
                return;

            noticeType = jsonRoot["type"].Value;

            string keyString = jsonRoot["key"].Value;
            // "key" takes priority; "rare" is used only when key is absent, and a notice with
            // neither is dropped.
            if (string.IsNullOrEmpty(keyString)) {
                string rareString = jsonRoot["rare"].Value;
	            if (string.IsNullOrEmpty(rareString)) {
                    MLog.LogError("OnNoticeChat failed. key and rare both null");
                    return;
                }

                innerMsg = rareString;
            }
            else {
            	// A key unknown to the string table drops the notice instead of showing the raw
            	// key.
            	if (StringManager.Instance().StringList.ContainsKey(keyString) == false) {
                    MLog.LogError("OnNoticeChat failed. StringManager.Instance().StringList.ContainsKey(key) == false");
                    return;
                }

                innerMsg = MakeNoticeText(jsonRoot, keyString);
            }
        }
        catch (Exception ex) {
            MLog.LogError(string.Format("OnNoticeChat Exception: ex:{0}, jsonString:{1}", ex, jsonString));
            return;
        }

        // The game scene skips the chat log and HUD, but the popup below is still shown there.
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME) {
        }
        else {
            string text = StringManager.Instance().GetSpecialString("Chat_Type_Notice_ID", innerMsg);
            GUIManager.Instance.GetChat().AddChat(text);
            GUIManager.Instance.UpdateHudChat(text);
        }

        Notice_Realtime_Popup.ARG arg = new Notice_Realtime_Popup.ARG();
        arg._Notice = noticeTitleHead + innerMsg;
        arg._Type = noticeType;

        PopupInfo info = new PopupInfo();
        info.popupType = PopupManager.POPUPTYPE.REALTIME_NOTICE;
        // Shown on top of other popups and without locking input.
        info.alwaysOnTop = true;
        info.isLock = false;
        info.arg = arg;
        PopupManager.ShowPopupEx(info);
    }
    //#######################################################
    //#######################################################
    public void JoinRoom(long roomID) {
        // Joining the current room again does nothing. The state is set to JOIN_ROOM before any
        // check, so a later login or disconnect keeps trying to reach this room.
        if (_joined == true && _curRoomID == roomID) return;
        if (roomID == -1) {
            MLog.LogError("invalid roomID");
            return;
        }

        SetState(State.JOIN_ROOM);

        ObveVik.Packet.ChatServerInfo serverInfo = GetChatServerInfo(roomID);
        // With no server covering the room, the state stays JOIN_ROOM but nothing is sent.
        if (serverInfo == null) {
            PopupManager.ShowToastID("r_chat_error3", null);
            return;
        }

        if (NetworkManager.Instance.IsChatServerConnected() == false) {
            // When not connected, only records the room if the connect call reports success; the
            // login that follows joins it.
            if (NetworkManager.Instance.Connect_Chat(serverInfo.address, serverInfo.port) == true) {
                _curRoomID = roomID;
            }
            return;
        }

        if (_joined) {
            // A room on another server switches the state, so On_HC_LEAVE_ROOM will reconnect to
            // the new server's address instead of just sending a join.
            if (serverInfo.serverID != _curServerID) {          // Change Server
                SetState(State.JOIN_ROOM_CHANGE_SERVER);
				_curServerID = serverInfo.serverID;
				_curConnectServerIndex = GetChatServerIndexByServerID (_curServerID);
            }

            // The target room is stored before the leave request, which carries the old ID;
            // On_HC_LEAVE_ROOM then joins _curRoomID.
            long oldRoomID = _curRoomID;
            _curRoomID = roomID;
            NetworkProcess.Instance().Send_CH_LEAVE_ROOM(oldRoomID);
        }
        else {
            _curRoomID = roomID;
            NetworkProcess.Instance().Send_CH_JOIN_ROOM(_curRoomID);
        }
    }

    // 채팅류 룸에서 나간다
    public void LeaveRoom() {
        // LEAVE_ROOM makes On_HC_LEAVE_ROOM neither rejoin nor reconnect; _curRoomID is kept.
        SetState(State.LEAVE_ROOM);
        NetworkProcess.Instance().Send_CH_LEAVE_ROOM(_curRoomID);
    }

    /// <summary>
    /// Highest endRoomID over all servers, or -1 when the list is empty.
    /// </summary>
    public int GetMaxRoomID() {
        int maxRoomID = -1;
        for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
            if (_lstChatServerInfo[i].endRoomID > maxRoomID)
                maxRoomID = _lstChatServerInfo[i].endRoomID;
        }

        return maxRoomID;
    }

    //#######################################################
    //# Process
    //#######################################################
    public void OnDisconnect() {
        MLog.Log("ChattingManger:OnDisconnect");
        // The third disconnect in a row without a successful join shows an error and stops.
        // Otherwise a join in progress is retried, and since _joined is now false JoinRoom
        // reconnects first.
        _consecutivelyDisconnectCount++;
        _joined = false;
        if (_consecutivelyDisconnectCount >= 3) {
            PopupManager.ShowToastID("r_chat_error", null);
            return;
        }

        if (_state == State.JOIN_ROOM)                        JoinRoom(_curRoomID);
        else if (_state == State.JOIN_ROOM_CHANGE_SERVER)     JoinRoom(_curRoomID);
    }

    public void DisplayRoomInfo() {
        // Not in a room: the chat UI is told -1 and no message is added.
        if (_joined == false) {
            GUIManager.Instance.GetChat().SetRoomID(-1);
            return;
        }

        string str = StringManager.Instance().GetString("s_chat_message1");
        string text = string.Format(str, _curRoomID);
        GUIManager.Instance.GetChat().AddChat(text);
        GUIManager.Instance.GetChat().SetRoomID(_curRoomID);
    }

    public void On_GC_USE_CHAT_EVENT(P_GC_USE_CHAT_EVENT packet)
    {
        // Marks the event claimed, so ProcessChatWordReward will not request it again, and adds
        // the reward mail; the toast is skipped in the game scene.
        GameGlobal.Instance().privileageInfo.chatevent[packet.chateventIndex] = 1;
        GameGlobal.Instance().Inventory.AddMail(packet.userMailInfo);

        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;

        var ceInfo = DataManager.instance._chateventList[packet.chateventIndex];
        string itemCountString = StringManager.Instance().GetItemCountString((Define.ITEM_TYPE)ceInfo.rewardItemInfo.reward_ItemType, ceInfo.rewardItemInfo.reward_iteminfo_value, ceInfo.rewardItemInfo.reward_iteminfoID);
        PopupManager.ShowToastID("hiddenchat_reward", itemCountString);
    }

    //#######################################################
    //# Receiver Functions
    //#######################################################
    private T Decoding<T>(byte[] packet) where T : PACKET_BASE, new() {
        // Any decode exception is logged and turned into null; every handler returns on null.
        try {
            T msg = new T();
            msg.Decoding(packet, 0);
            return msg;
        }
        catch (Exception ex) {
            MLog.LogError(ex);
        }

        return null;
    }

    public bool Receiver(Packet_HC.PACKET_HC packetType, byte[] packet) {
        // Unknown packet types are logged and reported as false.
        if (_dicFunc.ContainsKey(packetType)) {
            _dicFunc[packetType](packet);
        } else {
            MLog.LogError("Invalid packet type: " + packetType);
            return false;
        }

        return true;
    }

    // error, ping, connect_ok, login, join_room, leave_room, chat, megaphone, system_message
    //#######################################################
    //# Receiver
    //#######################################################
    void On_HC_ERROR(byte[] packet) {
        P_HC_ERROR packetHC = Decoding<P_HC_ERROR>(packet);
        if (packetHC == null) return;

        PACKET_ERROR_CODE errorCode = (PACKET_ERROR_CODE)packetHC.errorCode;
        MLog.LogWarning(string.Format("On_HC_ERROR:{0}:{1}", errorCode, packetHC.errorValue));

        switch (errorCode) {
            case PACKET_ERROR_CODE.ERROR_SERVER_DISCONNECT: {
                // Only acts once a connection attempt has begun; going through OnDisconnect counts
                // toward the three-disconnect limit and rejoins if mid-join.
                if (_state != State.NONE) {
                    NetworkManager.Instance.Disconnect_Chat();
                    OnDisconnect();
                }
                break;
            }
            case PACKET_ERROR_CODE.ERROR_CHAT_JOIN_ROOM: {
                // A failed join clears the room and drops the connection without calling
                // OnDisconnect, so no rejoin is attempted.
                PopupManager.ShowToastID("r_chat_error5", null);
                _curRoomID = -1;
                _joined = false;
                NetworkManager.Instance.Disconnect_Chat();
                break;
            }
            case PACKET_ERROR_CODE.ERROR_CHAT_LEAVE_ROOM: {
                // A failed leave is treated as already out of the room; because _joined is false,
                // JoinRoom sends a join for the target room directly.
                _joined = false;
                if (_state == State.JOIN_ROOM || _state == State.JOIN_ROOM_CHANGE_SERVER) {
                    JoinRoom(_curRoomID);
                }

                break;
            }
            case PACKET_ERROR_CODE.ERROR_ALREADY_LOGIN: {
				break;
            }
            case PACKET_ERROR_CODE.ERROR_OVER_MAX_USERS:
            case PACKET_ERROR_CODE.ERROR_LOGIN_ERROR: {
                // Only during login does this move to the next server in the list; past the last
                // entry ConnectServer shows an error toast.
                if (_state == State.CONNECT_SERVER) {
                    _curConnectServerIndex++;
                    ConnectServer();
                }

                break;
            }
        }
    }

    void On_HC_PING(byte[] packet) {
        P_HC_PING packetHC = Decoding<P_HC_PING>(packet);
        if (packetHC == null) return;

        NetworkProcess.Instance().Send_CH_PONG();
    }

    /// <summary>
    /// Confirms the server being connected is still in the list, then logs in with the auth data.
    /// Setting CONNECT_SERVER here makes the next HC_LOGIN use its CONNECT_SERVER branch.
    /// </summary>
    void On_HC_CONNECT_OK(byte[] packet) {
        P_HC_CONNECT_OK packetHC = Decoding<P_HC_CONNECT_OK>(packet);
        if (packetHC == null) return;

        ObveVik.Packet.ChatServerInfo info = null;
        for (int i = 0; i < _lstChatServerInfo.Count; ++i) {
            if (_lstChatServerInfo[i].serverID == _curServerID) {
                info = _lstChatServerInfo[i];
                break;
            }
        }

        if (info == null) {
            MLog.LogError("can't find chat server info. serverID: " + _curServerID);
            PopupManager.ShowToastID("r_chat_error6", null);
            return;
        }

		NetworkProcess.Instance().Send_CH_LOGIN(_authData);
        _state = State.CONNECT_SERVER;
    }

    void On_HC_LOGIN(byte[] packet) {
        P_HC_LOGIN packetHC = Decoding<P_HC_LOGIN>(packet);
        if (packetHC == null) return;

        if (_state == State.JOIN_ROOM) {
            JoinRoom(_curRoomID);
            return;
        }

        if (_state == State.CONNECT_SERVER) {
            // A stored room above 0 is joined directly; otherwise a random room on the current
            // server goes through JoinRoom, which, being connected but not joined, sends the join.
            if (_curRoomID > 0) {       // Join Room
                NetworkProcess.Instance().Send_CH_JOIN_ROOM(_curRoomID);
            }
            else {                      // Select Random Room
                ObveVik.Packet.ChatServerInfo info = GetChatServerInfoByIndex(_curConnectServerIndex);
                if (info == null) return;

                int roomID = GetRandomRoomID(info.serverID);
                if (roomID == -1) return;

                JoinRoom(roomID);
            }
        }
    }

    void On_HC_JOIN_ROOM(byte[] packet) {
        P_HC_JOIN_ROOM packetHC = Decoding<P_HC_JOIN_ROOM>(packet);
        if (packetHC == null) return;

        // The room ID from the server replaces the requested one, and a successful join resets the
        // disconnect counter.
        _consecutivelyDisconnectCount = 0;
        _curRoomID = packetHC.roomID;
        _joined = true;

        // In JOIN_ROOM_FINISH, OnDisconnect and leave errors no longer rejoin on their own.
        SetState(State.JOIN_ROOM_FINISH);
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return;

        DisplayRoomInfo();
    }

    void On_HC_LEAVE_ROOM(byte[] packet) {
        P_HC_LEAVE_ROOM packetHC = Decoding<P_HC_LEAVE_ROOM>(packet);
        if (packetHC == null) return;

        _joined = false;

        // Room change on the same server: join the target stored by JoinRoom.
        if (_state == State.JOIN_ROOM) {           // 룸 변경시
            NetworkProcess.Instance().Send_CH_JOIN_ROOM(_curRoomID);
        }
        else if (_state == State.JOIN_ROOM_CHANGE_SERVER) {		// 방 변경, 채팅 서버 변경
            // Server change: drop the connection, return to NONE, and connect to the server
            // covering the target room; the login that follows joins _curRoomID.
            NetworkManager.Instance.Disconnect_Chat();

            _state = State.NONE;
            ObveVik.Packet.ChatServerInfo info = GetChatServerInfo(_curRoomID);
            NetworkManager.Instance.Connect_Chat(info.address, info.port);
        }

        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME) 
            return;

        string str = StringManager.Instance().GetString("s_chat_message2");
        // Uses the room ID from the packet, which is the room that was left, not the target.
        string text = string.Format(str, packetHC.roomID);
        GUIManager.Instance.GetChat().AddChat(text);
        GUIManager.Instance.GetChat().SetRoomID(-1);
    }

    void On_HC_CHAT(byte[] packet) {
        // Chat lines are dropped in the game and login scenes before decoding.
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME) return;
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOGIN) return;

        P_HC_CHAT packetHC = Decoding<P_HC_CHAT>(packet);
        if (packetHC == null) return;
        string msg = Utility.ByteToString(packetHC.chatData);

		// 채팅 로그 텍스트 however, HUD에 전달하여 팝업을 띄울 수 있어야 하기 때문에 NGUIText.StripSymbols(~)는 사용하지 않습니다.
		GUIManager.Instance.GetChat().AddChat(msg);
        GUIManager.Instance.UpdateHudChat(msg);
        MLog.Log("On_HC_CHAT:" + msg);
    }

    /// <summary>
    /// Decoded to check it is well formed, with no further effect.
    /// </summary>
    void On_HC_USER_MEGAPHONE(byte[] packet) {
        P_HC_USER_MEGAPHONE packetHC = Decoding<P_HC_USER_MEGAPHONE>(packet);
        if (packetHC == null) return;
    }

    /// <summary>
    /// Server system message: a string-table key plus up to four parameters, read from "string_key"
    /// and "params".
    /// </summary>
    public class SystemMessage {
        public string stringID;
        public List<string> lstParams = new List<string>();
        public void ParseJson(SimpleJSON.JSONNode node) {
            stringID = node["string_key"].Value;
            var jsonArray = node["params"].AsArray;
            foreach (JSONNode p in jsonArray) {
                // Each parameter node is stored through SimpleJSON's implicit string conversion.
                lstParams.Add(p);
            }
        }

        public string GetMessage() {
			// A GetString result equal to the key itself is taken as an unknown key and gives an
			// empty message. Missing parameters are passed as null and any beyond four are
			// ignored.
			if (StringManager.Instance().GetString(stringID).CompareTo(stringID) != 0) {
                return StringManager.Instance().GetSpecialString(stringID
                    , lstParams.Count >= 1 ? lstParams[0] : null
                    , lstParams.Count >= 2 ? lstParams[1] : null
                    , lstParams.Count >= 3 ? lstParams[2] : null
                    , lstParams.Count >= 4 ? lstParams[3] : null
                    );
            } else {
                return string.Empty;
            }
        }
    }

    private void On_HC_SYSTEM_MESSAGE(byte[] packet) {
        P_HC_SYSTEM_MESSAGE packetHC = Decoding<P_HC_SYSTEM_MESSAGE>(packet);
        if (packetHC == null) return;
        Debug.Log("SystemMessage : " + System.Text.Encoding.UTF8.GetString(packetHC.jsonData));
        // The UTF-8 text above is only logged; parsing uses Utility.ByteToString. An empty result
        // from GetMessage is still added to the chat log.
        string msg = Utility.ByteToString(packetHC.jsonData);

        SimpleJSON.JSONNode json_root = SimpleJSON.JSONNode.Parse(msg);
        SystemMessage systemMessage = new SystemMessage();
		systemMessage.ParseJson (json_root);
        var text = systemMessage.GetMessage();
        GUIManager.Instance.GetChat().AddChat(text);
        GUIManager.Instance.UpdateHudChat(text);
    }

    // Guild Update //

    private ObveVik.Packet.ChatServerInfo GetGuildChatServerInfoByIndex(int index) {
        // Same past-the-end rule as GetChatServerInfoByIndex.
        if (_lstGuildChatServerInfo.Count < index + 1) {
            MLog.LogError("GetGuildChatServerInfoByIndex failed. index : " + _curGuildServerID);
            return null;
        }

        return _lstGuildChatServerInfo[index];
    }

    /// <summary>
    /// Unlike the general callback there is no state gate, and only the guild list is replaced; the
    /// auth data is still overwritten. An empty list refreshes the guild UI, if open, instead of
    /// connecting.
    /// </summary>
    private void OnReceiveGetGuildChatServerInfo(ObveVik.PacketWrapper packetWrapper) {
        if (!packetWrapper._Success) {
            MLog.LogWarning("Get chatting server list failed");
            return;
        }

        var receivePacket = packetWrapper._ReceivePacket as ObveVik.Packet.ReceiveGetChatServerInfo;

        _authData = receivePacket.authData;

        // guild
        _lstGuildChatServerInfo.Clear();
        for (int i = 0; i < receivePacket.lstGuildChatServerInfo.Count; ++i) {
            _lstGuildChatServerInfo.Add(receivePacket.lstGuildChatServerInfo[i].ShallowCopy());
        }
        if (_lstGuildChatServerInfo.Count > 0) {
            ConnectGuildServer();
        } else {
            MLog.LogInfo("Guild Chat Server Info is NULL");
            GUIguild guild = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild>();
            if (guild != null) {
                guild.RefreshGuildChat();
            }
        }
    }

    public void ConnectGuildServer() {
        // Players without a guild (guildSeq 0 or less) never connect.
        if (GameGlobal.Instance().OwnerInfo.guildSeq <= 0) return;

        if (_lstGuildChatServerInfo.Count == 0) {
            _curGuildServerID = -1;
            _curConnectGuildServerIndex = -1;
            WebNetworkMgr.instance.SendGetChatServerInfo(OnReceiveGetGuildChatServerInfo);
            return;
        }

        // Guild chat has no language selection; it starts at entry 0, and ERROR_LOGIN_ERROR
        // retries the same index.
        if (_curConnectGuildServerIndex == -1) {
            _curConnectGuildServerIndex = 0;
        }

        ObveVik.Packet.ChatServerInfo serverInfo = GetGuildChatServerInfoByIndex(_curConnectGuildServerIndex);
        if (serverInfo == null) {
            PopupManager.ShowToastID("r_chat_error", null);
            MLog.LogError("Cannot find idle guild chat server index");
			return;
		}

        _curGuildServerID = serverInfo.serverID;
        // Reset before connecting so a disconnect error does nothing until On_HC_GUILD_CONNECT_OK
        // sets CONNECT.
        _guildState = GuildState.NONE;
        NetworkManager.Instance.Connect_GuildChat(serverInfo.address, serverInfo.port);
		
    }

    /// <summary>
    /// Pending guild send: when the connection is not ready, the fail callback and text are stored,
    /// and On_HC_GUILD_LOGIN resends them after the reconnect. The success callback runs once on
    /// the next HC_GUILD_CHAT.
    /// </summary>
    Action _guildChat_Retry_FailCb;
    Action _guildChat_SuccessCb;
    string _guildChat_Retry_Text;
    public void SendGuildChat(Action failCb, Action successCb, string text) {
        // Empty text calls the fail callback at once; in the not-ready case below, the fail
        // callback is stored rather than called.
        if (text.Length <= 0) {
            if (failCb != null) {
                failCb();
            }
            return;
        }
        this._guildChat_SuccessCb = successCb;
        // Not ready: store the retry data and reconnect instead of sending.
        if (!ProcessCanSendGuildChat(text, true)) {
            this._guildChat_Retry_FailCb = failCb;
            this._guildChat_Retry_Text = text;
            Instance.ConnectGuildServer();
            return;
        }

        // Text blocked by the word filter shows an OK popup and is not sent.
        if (!StringManager.Instance().CanUseChatString(text)) {
            string str = StringManager.Instance().GetSpecialString("ERROR_FILTER_STRING");
            PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.OK, message = str });
            return;
        }
        // The retry data is cleared before sending, so a send that succeeded is not repeated after
        // a later guild login.
        this._guildChat_Retry_FailCb = null;
        this._guildChat_Retry_Text = string.Empty;

        string nickName = Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName);
        string filteredText = NGUIText.StripSymbols(text);
        // Only the symbol-stripped text is sent; the message appears when the server sends it back
        // as HC_GUILD_CHAT.
        NetworkProcess.Instance().Send_CH_GUILD_CHAT(filteredText);
    }

    private bool ProcessCanSendGuildChat(string text, bool isGuildChat = false) {
        if (!NetworkManager.Instance.IsGuildChatServerConnected()) {
            return false;
        }

        // Shares the room chat token count, but SendGuildChat never takes a token, so only room
        // chat sends can block guild chat.
        if (_curChatLimitCount <= 0) {
            return false;
        }

        return true;
    }

    public bool Receiver_Guild(Packet_HC.PACKET_HC packetType, byte[] packet) {
        // Same routing as Receiver, using the guild table.
        if (_dicGuildFunc.ContainsKey(packetType)) {
            _dicGuildFunc[packetType](packet);
        } else {
            MLog.LogError("Invalid packet type: " + packetType);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same check and login as On_HC_CONNECT_OK, against the guild list, with GuildState.CONNECT in
    /// place of the room state.
    /// </summary>
    void On_HC_GUILD_CONNECT_OK(byte[] packet) {
        P_HC_CONNECT_OK packetHC = Decoding<P_HC_CONNECT_OK>(packet);
        if (packetHC == null) return;

        ObveVik.Packet.ChatServerInfo info = null;
        for (int i = 0; i < _lstGuildChatServerInfo.Count; ++i) {
            if (_lstGuildChatServerInfo[i].serverID == _curGuildServerID) {
                info = _lstGuildChatServerInfo[i];
                break;
            }
        }

        if (info == null) {
            MLog.LogError("can't find guild chat server info. serverID: " + _curGuildServerID);
            PopupManager.ShowToastID("r_chat_error6", null);
            return;
        }

        NetworkProcess.Instance().Send_CH_GUILD_LOGIN(_authData);
        _guildState = GuildState.CONNECT;
    }

    void On_HC_GUILD_LOGIN(byte[] packet) {
        // Ignored outside the guild scene, so a pending retry waits for a login that arrives while
        // that scene is open.
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GUILD) return;
        P_HC_GUILD_LOGIN packetHC = Decoding<P_HC_GUILD_LOGIN>(packet);
        if (packetHC == null) return;
        MLog.Log("On_HC_GUILD_LOGIN: Success");

        // 연결지연 재시도
        if (this._guildChat_Retry_FailCb != null && this._guildChat_Retry_Text != string.Empty)
            Instance.SendGuildChat(this._guildChat_Retry_FailCb, this._guildChat_SuccessCb, this._guildChat_Retry_Text);
    }

    /// <summary>
    /// Each guild chat line, parsed as board info, is appended to GuildManager's list, and the
    /// guild UI refreshes if it is the current root.
    /// </summary>
    void On_HC_GUILD_CHAT(byte[] packet) {
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GUILD) return;
        P_HC_GUILD_CHAT packetHC = Decoding<P_HC_GUILD_CHAT>(packet);
        if (packetHC == null) return;

        string msg = Utility.ByteToString(packetHC.jsonData);

        SimpleJSON.JSONNode json_root = SimpleJSON.JSONNode.Parse(msg);
        GuildBoardInfo info = new GuildBoardInfo();
        info.ParseJson(json_root);
        GuildManager.instance._lstGuildBoardInfo.Add(info);
        
        GUIguild guild = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild>();
        if (guild != null) {
            guild.RefreshGuildChat();
        }

        // The success callback is one-shot, cleared after its first call.
        if (this._guildChat_SuccessCb != null) {
            this._guildChat_SuccessCb();
            this._guildChat_SuccessCb = null;
        }
        MLog.Log("On_HC_GUILD_CHAT:" + msg);

    }

    void On_HC_GUILD_HISTORY_NOT(byte[] packet) {
        // History notices are accepted in the guild, room and class scenes.
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GUILD
            && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_ROOM
            && GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_CLASS) return;
        P_HC_GUILD_HISTORY_NOT packetHC = Decoding<P_HC_GUILD_HISTORY_NOT>(packet);
        if (packetHC == null) return;

        string msg = Utility.ByteToString(packetHC.jsonData);

        SimpleJSON.JSONNode json_root = SimpleJSON.JSONNode.Parse(msg);
        MLog.Log("On_HC_GUILD_CHAT:" + msg);
        GuildHistoryInfo info = new GuildHistoryInfo();
        info.ParseJson(json_root);

        // When the owner is banished, popups close and the scene changes to the lobby; the entry
        // is not recorded.
        if (info.type == Define.GUILD_HISTORY_TYPE.GUILD_HISTORY_BANISH
            && info.userKey == GameGlobal.Instance().OwnerInfo.accountSeq) {
            GUIManager.Instance.ClearAllPopup();
            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
            return;
        }
        GuildManager.instance._lstGuildHistoryInfo.Add(info);

        GUIguild guild = GUIManager.Instance._goCurrentRootUI.GetComponent<GUIguild>();
        if (guild != null) {
            guild.RefreshGuildChat();
        }
    }

    void On_HC_GUILD_PING(byte[] packet) {
        P_HC_PING packetHC = Decoding<P_HC_PING>(packet);
        if (packetHC == null) return;

        // Answers the guild ping on the guild connection.
        NetworkProcess.Instance().Send_CH_GUILD_PONG();
    }


    void On_HC_GUILD_ERROR(byte[] packet) {
        P_HC_ERROR packetHC = Decoding<P_HC_ERROR>(packet);
        if (packetHC == null) return;

        PACKET_ERROR_CODE errorCode = (PACKET_ERROR_CODE)packetHC.errorCode;
        MLog.LogWarning(string.Format("On_HC_ERROR:{0}:{1}", errorCode, packetHC.errorValue));

        switch (errorCode) {
            case PACKET_ERROR_CODE.ERROR_SERVER_DISCONNECT: {
                // Unlike the room handler, this only drops the connection: no retry count and no
                // reconnect.
                if (_guildState != GuildState.NONE) {
                    NetworkManager.Instance.Disconnect_GuildChat();
                }
                break;
            }
            case PACKET_ERROR_CODE.ERROR_ALREADY_LOGIN: {
                break;
            }
            // Reconnects to the same guild server index; ERROR_OVER_MAX_USERS has no case here.
            case PACKET_ERROR_CODE.ERROR_LOGIN_ERROR: {
                ConnectGuildServer();

                break;
            }
        }
    }

    /// <summary>
    /// NONE is set before connecting and CONNECT after guild connect OK; only NONE changes how
    /// errors are handled.
    /// </summary>
    private enum GuildState {
        NONE,
        CONNECT,
        DISCONNECT,
    }

    /// <summary>
    /// Progress of the room chat connection; see the _state field for which handlers read it.
    /// </summary>
    private enum State
    {
    	NONE,
    	/// <summary>
    	/// Set in On_HC_CONNECT_OK once CH_LOGIN has been sent; login errors advance the server
    	/// index only in this state.
    	/// </summary>
    	CONNECT_SERVER,						// CHATTING 서버에 접속
    	JOIN_ROOM,
    	/// <summary>
    	/// A join that needs the old room left and a new server connected.
    	/// </summary>
    	JOIN_ROOM_CHANGE_SERVER,
    	JOIN_ROOM_FINISH,
    	/// <summary>
    	/// Set by LeaveRoom so the leave reply neither joins nor reconnects.
    	/// </summary>
    	LEAVE_ROOM,
    }
}
