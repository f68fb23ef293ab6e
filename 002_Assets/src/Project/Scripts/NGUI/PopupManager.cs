/*
 * Builds, places, tracks and removes modal popups from prefabs picked by a POPUPTYPE, and also
 * runs a shared toast and a packet-wait lock overlay. ShowPopup gets a path from GetPopupName,
 * instantiates the prefab and adds a POPUP_Base component named after it. It then parents the
 * popup under the in-game AlwaysOnTop panel or through GUIManager, optionally adds a full-screen
 * click-blocking back board, and starts the opening animation. Last, it records the type in the
 * static _popupTypes map and GameGlobal's _PopupCnt. ClosePopupEx and the coroutines after it
 * reverse that, destroying at once or after a closing clip. Coroutines are started by name on the
 * lazily created singleton, so a new request of the same kind replaces a pending one.
 */
using GodLib;
using Ev;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Popup types that still get the full-screen back board and its collider, but whose board gets
    /// no OnButton_back handler, so tapping outside them does nothing.
    /// </summary>
    private POPUPTYPE[] ArrNoBgColliderPopup = new POPUPTYPE[]
    {
        POPUPTYPE.INVENTORY,
        POPUPTYPE.COMMUNITY,
        POPUPTYPE.SETTINGS,
        POPUPTYPE.BUY_INSTANCE_ITEM,
        POPUPTYPE.SKILLCARD_GACHA_RESULT,
        POPUPTYPE.CHARACTER_GACHA_RESULT,
        POPUPTYPE.WINNING_STREAKS_TRY,
    };

    /// <summary>
    /// Member order matters: ShowPopup treats only values strictly between COMMON_BEGIN and
    /// COMMON_END (BLOCK_USER through SHOP_BUY_FOOL) as common popups. A value inserted inside that
    /// range changes how it is shown. Any member without a case in GetPopupName resolves to an
    /// empty path and cannot be shown.
    /// </summary>
    public enum POPUPTYPE
    {
        /// <summary>
        /// Default value of the enum, which is also what Array.Find yields when
        /// ArrNoBgColliderPopup has no match.
        /// </summary>
        NONE,
        /// <summary>
        /// Range marker only; it has no prefab.
        /// </summary>
        COMMON_BEGIN,
        BLOCK_USER,
        OK,                         // Button:OK
        OK_TITLE,                   // Button:OK Title:True
        OKCANCEL,                   // Button:Ok/Cancel
        OKCANCEL_TITLE,             // Button:Ok/Cancel Title:True
        SHOP_BUY,                   // Button:After Time.Set Title:True
        SHOP_BUY_FOOL,              // Button:After Time X.Set Title:True
        /// <summary>
        /// Closing range marker; it and everything after it are not treated as common popups.
        /// </summary>
        COMMON_END,

        NICKNAME_INPUT,
        BOAST_JOY,
        ENDING,
        GRANDSLAM_ALLERT,
        COMMON_MATCH,               // Button:After time.Set

        FACEBOOK_ALERT,

        RANK,
        RANK_REWARD,
        RANK_REWARD_INFO,
        RANK_SEASON_REWARD,                 //시즌 보상 팝업

        FRIENDS,                    // 게임 친구
        GAME_FRIENDS,               // 게임 회원
        MAIL,
        GUEST_INVITE,
        GUEST_GUILD_INVITE,

        MISSION,
        MISSION_REWARD,
        MISSION_RESET,

        SETTINGS,
        OPTION,
        OPTION_POPUP_VIDEO,
        OPTION_POPUP_VIDEO_TOP,

        USER_LEVELUP,
        IAP_POPUP_STORE,
        DISCONNECT_RESULT,          //게임 결과 팝업

        USER_INFO,                  // 유저 인포        
        VIP,                        // VIP
        VIP_LEVEL_UP,               // VIP LEVEUP
        VIP_INFO,                   // VIP 혜택 보기
        STAMP,                      // 출첵 (미사용)
        NEWBIE_STAMP,               // 뉴비출첵
        APP_REVIEW,                    // App 리뷰 보상               

        INVENTORY, //캐릭터, 스킬카드 인벤토리, 메인에서 진입 Page 처리만 주의
        COMMUNITY, // 유저 Community, 메인에서 진입
        CHARACTER_GUIDE, // 캐릭터 정보
        CHARACTER_COMPARE,
        CHARACTER_BUY,
        CHARACTER_BOOK,
        CHARACTER_SPECIAL_ABILITY,
        SKILLCARD_BUY,
        SKILLCARD_GUIDE,
        SKILLCARD_DISASSEMBLE_GUIDE,
        SKILLCARD_DRAWING,
        SKILLCARD_DRAWING_INFO,
        COMMON_GACHA_RESULT,
        SKILLCARD_GACHA_RESULT,
        CHARACTER_GACHA_RESULT,

        IMG_NOTICE,
        IMG_BANNER_NOTICE,

        REALTIME_NOTICE,//실시간 공지 팝업

        // Dice Dust
        DICE_DUST_COMPOSE,
        DICE_DUST_INFORMATION,
        DICE_INFO_POPUP, // 다이스 더스트 정보
        DICE_TREASURE,
        DICE_TREASURE_REWARD,
        DICE_DUST_INVEN,
        DICE_DUST_SELL_POPUP,
        DICE_DUST_GACHA,
        DICE_DUST_GACHA_RESULT,

        BUY_INSTANCE_ITEM,
        NOTIFY_INSTANCE_ITEM,
        FREE_CHARGE,
         FREE_AD_CHARGE,        // 무료 충전 팝업
        CLASS_CHANGE_NOTIFICATION,
        FACEBOOK_ACHIEVEMENT_MISSION,
        FACEBOOK_ACHIEVEMENT_REWARD,
        FACEBOOK_CONNECT_ALERT,

        SKILL_BOOK, //스킬카드 도감, 메인에서 진입

        WAITING_LOCK_PACKET,//패킷 락 중일경우 유저 인풋 막기 팝업
        TOAST, //토스트 메세지
        WRAP,

        LOGOUT,

        TODAY_BUFF_EVENT,

        URGENT_RESTART,
        URGENT_NOTICE, // 긴급 공지 팝업

        NATIONAL_FLAG_SETTING, // 국기 설정

        SCREENSHOT,    //스크린샷

		EMERGENCY_SUPPORT, // 긴급 보급

        BLACK_MARKET,//혜택 상점
        PROMOTION_CHARACTER_BUY,//프로모션 캐릭터 구매 팝업
        GUILD_STAMP_REWARD,
        GUILD_RANKING,//길드 랭킹
        GUILD_RANKING_REWARD,//길드 랭킹 기간 보상
        GUILD_RANKING_REWARD_VIEW,//길드 랭킹 보상 보기 팝업
        GUILD_RANKING_REWARD_RESULT,//길드 랭킹 보상 결과 팝업
        GUILD_INFO_SIMPLE,//길드 인포
        GUILD_INFO,//길드 인포
        GUILD_WRITE, //글쓰기 팝업

        SKILL_LARGE, // 스킬 크게 보기

        RANDOM_BOX, // 랜덤 박스 상품 구매 팝업
        TODAY_TREASURE,
        TODAY_TREASURE_RESULT,

        ROOM_INVITE,

        HATCH_CROSS_PROMOTION,
        USER_CHARACTER_INFO,//유저닉네임 눌러서 나오는 인포

        MANAGEMENT_JOYPLE_ACCOUNT,//조이풀 통합계정 연동 할일들 모아놓은 팝업

        EMAIL_LOGIN,
        EMAIL_JOIN,
        EMAIL_TEMP_PASSWORD,

        FACEBOOK_ACCOUNT_MERGE,

        SPECIAL_SHOP_SET_01,           //특별상점-01
        SPECIAL_SHOP_SET_02,           //특별상점-02
        SPECIAL_SHOP_SET_03,           //특별상점-03
        SPECIAL_SHOP_PACKAGE,
        INC_SKILLCARD_INVENTORY,

        SKILLCARD_DETAIL,
        SKILLCARD_RATING,               // 스킬카드 특성
        CHEAT,                          // 치트 팝업
        CHEAT_TOAST,                    // 치트 토스트

        SHOP_SUBSCRIPTION_INFO,  // 정기결제 설명 팝업

        ROOM_WAITING_USER,

        ACCOUNT_CONNECTION_CHECK, //계정 연결 확인 팝업

        MEGAPHONE,                  //전체메세지 팝업 창
        WINNING_STREAKS_TRY,        // 난이도 설정 팝업
        WINNING_STREAKS_GUIDE,      // 안내 팝업
        WINNING_STREAKS_REWARD_RESULT,      // 보상 결과 팝업
        WINNING_STREAKS_END,        // 연승 종료 팝업
        WINNING_STREAKS_LOSE,       // 연승 결과(패배) 팝업
        WINNING_STREAKS_RESULT,     // 연승 결과(승리) 팝업
        SETTING_SKILL,              // 세팅 스킬
        /// <summary>
        /// Sentinel with no prefab path.
        /// </summary>
        MAX,
    };

    /// <summary>
    /// Per-popup click callback kept in _delegateList; OnSelectBtn calls it with the popup object
    /// and the pressed button instead of closing the popup.
    /// </summary>
    public delegate void PopupMessage(GameObject popupObj, UIButton btn);
    public enum UILayerTypes
    {
        POPUP = 0,
        POPUPPOPUP,
        ALWAYSONTOP,
        UI,
    }

    /// <summary>
    /// Static so every static helper reaches the same manager; Unity's overloaded bool makes a
    /// destroyed instance count as missing.
    /// </summary>
    private static PopupManager _instance = null;
    /// <summary>
    /// Creates a fresh container object and component whenever no live instance exists, so the
    /// first static call in a scene can build the manager on demand.
    /// </summary>
    public static PopupManager Instance
    {
        get
        {
            if (!_instance)
            {
                GameObject obj = new GameObject("PopupManagerContainer");
                _instance = obj.AddComponent<PopupManager>();
                MLog.Log("PopupManager was created");
            }
            return _instance;
        }
    }

    /// <summary>
    /// Open popup type to its component, at most one entry per type. Only the call that adds an
    /// entry increments _PopupCnt, and the close paths decrement it only when they remove one,
    /// which keeps the counter paired with the map. It is static, so entries outlive a re-created
    /// singleton.
    /// </summary>
    private static Dictionary<POPUPTYPE, UIRootEx> _popupTypes = new Dictionary<POPUPTYPE, UIRootEx>();

    /// <summary>
    /// Entries are looked up by OnSelectBtn and removed by DestroyClosePopup; nothing in this class
    /// adds them, so callers fill it.
    /// </summary>
    public Dictionary<GameObject, PopupMessage> _delegateList = new Dictionary<GameObject, PopupMessage>();

    /// <summary>
    /// Single toast object created on first use by InitToast and reused afterwards. Only this field
    /// is checked for null, and _toastPopup is assumed to be set alongside it.
    /// </summary>
    private static GameObject _goToast = null;
    private static Resize_Toast_Popup _toastPopup = null;

    /// <summary>
    /// Packet-wait overlay built once by InitLockPacket and afterwards only toggled active or
    /// inactive.
    /// </summary>
    private static GameObject _goWaitLockPacketPopup = null;

    /// <summary>
    /// Keeps the manager, and the coroutines it hosts, alive across scene loads.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns the resource path passed to ResourceManager.Load. Types with no case, such as NONE,
    /// the range markers, STAMP and MAX, return an empty string, which makes ShowPopup log an error
    /// and return null. The last path segment is also reused as the game-guide key.
    /// </summary>
    public static string GetPopupName(POPUPTYPE popup)
    {
        switch (popup)
        {
            // 관리
            case POPUPTYPE.MANAGEMENT_JOYPLE_ACCOUNT: return "UI/Prefab/OutGame/Management_Popup";
            case POPUPTYPE.BLOCK_USER: return "UI/Prefab/Common/Block_User_Popup";
            case POPUPTYPE.BOAST_JOY: return "UI/Prefab/OutGame/Boast_Popup";

            case POPUPTYPE.FACEBOOK_ACHIEVEMENT_MISSION: return "UI/Prefab/OutGame/Achievement_Popup";
            case POPUPTYPE.FACEBOOK_ACHIEVEMENT_REWARD: return "UI/Prefab/OutGame/Achievement_Reward_Popup";
            case POPUPTYPE.FACEBOOK_ALERT: return "UI/Prefab/OutGame/Facebook_Alert_Popup";
            case POPUPTYPE.FACEBOOK_CONNECT_ALERT: return "UI/Prefab/OutGame/Facebook_Connect_Alert_Popup";
            case POPUPTYPE.HATCH_CROSS_PROMOTION: return "UI/Prefab/OutGame/Hatch_Cross_Promo_Popup";

            case POPUPTYPE.FRIENDS: return "UI/Prefab/OutGame/Friends_Popup";
            case POPUPTYPE.NICKNAME_INPUT: return "UI/Prefab/OutGame/Nickname_Input_Popup";

            case POPUPTYPE.BUY_INSTANCE_ITEM: return "UI/Prefab/OutGame/Instance_Item_Buy_Popup";
            case POPUPTYPE.NOTIFY_INSTANCE_ITEM: return "UI/Prefab/OutGame/Instance_Item_Notify_Popup";
            case POPUPTYPE.GAME_FRIENDS: return "UI/Prefab/OutGame/Game_Friends_Popup";
            case POPUPTYPE.MISSION: return "UI/Prefab/OutGame/Mission_Popup";
            case POPUPTYPE.MISSION_REWARD: return "UI/Prefab/OutGame/Mission_Achievements_Reward_Popup";
            case POPUPTYPE.MISSION_RESET: return "UI/Prefab/OutGame/Mission_Reset_Popup";
            case POPUPTYPE.SETTINGS: return "UI/Prefab/OutGame/Setting_Popup";

            case POPUPTYPE.OK_TITLE: return "UI/Prefab/Common/Resize_Ok_Title_Popup";
            case POPUPTYPE.OK: return "UI/Prefab/Common/Resize_Ok_Popup";
            case POPUPTYPE.OKCANCEL_TITLE: return "UI/Prefab/Common/Resize_Yes_No_Title_Popup";
            case POPUPTYPE.OKCANCEL: return "UI/Prefab/Common/Resize_Yes_No_Popup";

            case POPUPTYPE.MAIL: return "UI/Prefab/Outgame/Mailbox_Popup";
            case POPUPTYPE.INVENTORY: return "UI/Prefab/OutGame/Inventory_Popup";
            case POPUPTYPE.COMMUNITY: return "UI/Prefab/OutGame/Community_Popup";

            case POPUPTYPE.GUEST_INVITE: return "UI/Prefab/OutGame/Invite_Popup";
            case POPUPTYPE.GUEST_GUILD_INVITE: return "UI/Prefab/OutGame/Guild_Invite_Popup";
            case POPUPTYPE.CHARACTER_BOOK: return "UI/Prefab/OutGame/Character_Book_Popup";
            case POPUPTYPE.CHARACTER_COMPARE: return "UI/Prefab/OutGame/Character_Compare_Popup";
            case POPUPTYPE.CHARACTER_BUY: return "UI/Prefab/OutGame/Character_Buy_Popup";
            case POPUPTYPE.CHARACTER_GUIDE: return "UI/Prefab/OutGame/Character_Guide_Popup";
            case POPUPTYPE.CHARACTER_SPECIAL_ABILITY: return "UI/Prefab/OutGame/Character_Special_Ability_Popup";
            case POPUPTYPE.SKILL_BOOK: return "UI/Prefab/OutGame/Skillcard_Book_Popup";
            case POPUPTYPE.SKILLCARD_GUIDE: return "UI/Prefab/OutGame/Skillcard_Guide_Popup";
            case POPUPTYPE.SKILLCARD_DISASSEMBLE_GUIDE: return "UI/Prefab/OutGame/Skillcard_Disassemble_Guide_Popup";
            case POPUPTYPE.SKILLCARD_DRAWING: return "UI/Prefab/OutGame/Skillcard_Drawing_Popup";
            case POPUPTYPE.SKILLCARD_DRAWING_INFO: return "UI/Prefab/OutGame/Skillcard_Drawing_Info_Popup";
            case POPUPTYPE.COMMON_GACHA_RESULT: return "UI/Prefab/OutGame/Gacha_Result_Popup";
            case POPUPTYPE.SKILLCARD_GACHA_RESULT: return "UI/Prefab/OutGame/Skillcard_Gacha_Result_Popup";
            case POPUPTYPE.CHARACTER_GACHA_RESULT: return "UI/Prefab/OutGame/Character_Gacha_Result_Popup";

            case POPUPTYPE.RANK_REWARD: return "UI/Prefab/OutGame/Ranking_Reward_Popup";
            case POPUPTYPE.RANK: return "UI/Prefab/Outgame/Ranking_Popup";
            case POPUPTYPE.RANK_SEASON_REWARD: return "UI/Prefab/Outgame/Ranking_Season_Reward_Popup";

            case POPUPTYPE.OPTION: return "UI/Prefab/OutGame/Option_Popup";
            case POPUPTYPE.OPTION_POPUP_VIDEO: return "ExcludeAssetBundle/Video_Popup";
            case POPUPTYPE.OPTION_POPUP_VIDEO_TOP: return "ExcludeAssetBundle/Video_Top_Popup";

            case POPUPTYPE.IMG_NOTICE: return "UI/Prefab/OutGame/Notice_Popup";
            case POPUPTYPE.REALTIME_NOTICE: return "UI/Prefab/OutGame/Notice_Realtime_Popup";

            case POPUPTYPE.DICE_DUST_COMPOSE: return "UI/Prefab/OutGame/Dice_Dust_Compose_Popup";
            case POPUPTYPE.DICE_DUST_INFORMATION: return "UI/Prefab/OutGame/Dice_Dust_Information_Popup";
            case POPUPTYPE.DICE_INFO_POPUP: return "UI/Prefab/OutGame/Dice_Info_Popup";
            case POPUPTYPE.DICE_TREASURE: return "UI/Prefab/OutGame/Dice_Treasure_Popup";
            case POPUPTYPE.DICE_TREASURE_REWARD: return "UI/Prefab/OutGame/Dice_Treasure_Reward_Popup";
            case POPUPTYPE.DICE_DUST_INVEN: return "UI/Prefab/OutGame/Dice_Dust_Inven_Popup";
            case POPUPTYPE.DICE_DUST_SELL_POPUP: return "UI/Prefab/OutGame/Dice_Dust_Sell_Popup";
            case POPUPTYPE.DICE_DUST_GACHA: return "UI/Prefab/OutGame/Dice_Dust_Gacha_Popup";
            case POPUPTYPE.DICE_DUST_GACHA_RESULT: return "UI/Prefab/OutGame/Dice_Dust_Gacha_Result_Popup";
            case POPUPTYPE.FREE_CHARGE: return "UI/Prefab/OutGame/Free_Joy_Popup";
            case POPUPTYPE.FREE_AD_CHARGE: return "UI/Prefab/OutGame/Free_Joy_Ad_Popup";

            case POPUPTYPE.CLASS_CHANGE_NOTIFICATION: return "UI/Prefab/OutGame/Class_Change_Notification_Popup";
            case POPUPTYPE.EMAIL_LOGIN: return "UI/Prefab/Outgame/Login_Popup";
            case POPUPTYPE.EMAIL_JOIN: return "UI/Prefab/Outgame/Join_Popup";
            case POPUPTYPE.EMAIL_TEMP_PASSWORD: return "UI/Prefab/Outgame/Temporary_Password_Popup";

            case POPUPTYPE.COMMON_MATCH: return "UI/Prefab/OutGame/Match_Popup";

            case POPUPTYPE.USER_LEVELUP: return "UI/Prefab/OutGame/User_Levelup_Popup";
            case POPUPTYPE.SHOP_BUY: return "UI/Prefab/OutGame/Shop_Buy_Popup";
            case POPUPTYPE.SHOP_BUY_FOOL: return "UI/Prefab/OutGame/Shop_Buy_Fool_Popup";

            case POPUPTYPE.DISCONNECT_RESULT: return "UI/Prefab/OutGame/Disconnect_Result_Popup";

            case POPUPTYPE.USER_INFO: return "UI/Prefab/OutGame/User_Info_Popup";
            case POPUPTYPE.VIP: return "UI/Prefab/OutGame/Vip_Popup";
            case POPUPTYPE.VIP_LEVEL_UP: return "UI/Prefab/OutGame/Vip_Levelup_Popup";
            case POPUPTYPE.VIP_INFO: return "UI/Prefab/OutGame/Vip_Info_Popup";
            case POPUPTYPE.NEWBIE_STAMP: return "UI/Prefab/Outgame/Newbie_Stamp_Popup";
            case POPUPTYPE.APP_REVIEW: return "UI/Prefab/OutGame/App_Review_Popup";
            case POPUPTYPE.ENDING: return "UI/Prefab/OutGame/Ending_Popup";

            case POPUPTYPE.WAITING_LOCK_PACKET: return "ExcludeAssetBundle/Waiting_Lock_Packet_Popup";
            case POPUPTYPE.TOAST: return "UI/Prefab/Common/Resize_Toast_Popup";

            case POPUPTYPE.LOGOUT: return "UI/Prefab/OutGame/Logout_Popup";
            case POPUPTYPE.TODAY_BUFF_EVENT: return "UI/Prefab/Outgame/Todaybuff_Popup";
            case POPUPTYPE.URGENT_RESTART: return "UI/Prefab/OutGame/Urgent_Restart_Popup";
            case POPUPTYPE.URGENT_NOTICE: return "UI/Prefab/Common/Urgent_Notice_Popup";

            case POPUPTYPE.NATIONAL_FLAG_SETTING: return "UI/Prefab/OutGame/National_Flag_Setting_Popup";

            case POPUPTYPE.SCREENSHOT: return "UI/Prefab/OutGame/Screenshot_Popup";
			case POPUPTYPE.EMERGENCY_SUPPORT: return "UI/Prefab/OutGame/Emergency_Support_Popup";

            case POPUPTYPE.GUILD_STAMP_REWARD:return "UI/Prefab/OutGame/Guild_Stamp_Reward_Popup";
            case POPUPTYPE.GUILD_RANKING: return "UI/Prefab/OutGame/Guild_Ranking_Popup";
            case POPUPTYPE.GUILD_RANKING_REWARD: return "UI/Prefab/OutGame/Guild_Ranking_Reward_Popup";
            case POPUPTYPE.GUILD_RANKING_REWARD_VIEW: return "UI/Prefab/OutGame/Guild_Ranking_Reward_View_Popup";
            case POPUPTYPE.GUILD_RANKING_REWARD_RESULT: return "UI/Prefab/OutGame/Guild_Ranking_Reward_Result_Popup";
            case POPUPTYPE.GUILD_INFO_SIMPLE: return "UI/Prefab/OutGame/Guild_Info_Simple_Popup";
            case POPUPTYPE.GUILD_INFO: return "UI/Prefab/OutGame/Guild_Info_Popup";
            case POPUPTYPE.GUILD_WRITE:return "UI/Prefab/OutGame/Guild_Write_Popup";
            case POPUPTYPE.SKILL_LARGE: return "UI/Prefab/OutGame/Skill_Large_Popup";
            case POPUPTYPE.TODAY_TREASURE: return "UI/Prefab/OutGame/Treasurebox_Popup";
            case POPUPTYPE.TODAY_TREASURE_RESULT: return "UI/Prefab/OutGame/Treasurebox_Result_Popup";

            case POPUPTYPE.ROOM_INVITE: return "UI/Prefab/OutGame/Room_Invite_Popup";

            case POPUPTYPE.USER_CHARACTER_INFO: return "UI/Prefab/OutGame/User_Character_Popup";
            
            case POPUPTYPE.FACEBOOK_ACCOUNT_MERGE: return "UI/Prefab/OutGame/Account_Overlap_Popup";

            case POPUPTYPE.SHOP_SUBSCRIPTION_INFO: return "UI/Prefab/OutGame/Shop_Subscription_Popup";

            case POPUPTYPE.ROOM_WAITING_USER: return "UI/Prefab/OutGame/Room_Waiting_User_Popup";

            case POPUPTYPE.ACCOUNT_CONNECTION_CHECK: return "UI/Prefab/OutGame/Account_Connection_Check_Popup";

            // MEGAPHONE deliberately shares the toast prefab; ShowPopup renames its instance so a
            // different component type is attached.
            case POPUPTYPE.MEGAPHONE: return "UI/Prefab/Common/Resize_Toast_Popup";

            case POPUPTYPE.INC_SKILLCARD_INVENTORY: return "UI/Prefab/OutGame/Skillcard_Expend_Popup";

            case POPUPTYPE.SKILLCARD_DETAIL: return "UI/Prefab/OutGame/Skillcard_Detail_Popup";

            case POPUPTYPE.SKILLCARD_RATING: return "UI/Prefab/OutGame/Skillcard_Rating_Popup";

            case POPUPTYPE.CHEAT: return "UI/Prefab/Common/Cheat_Popup";

            case POPUPTYPE.CHEAT_TOAST: return "UI/Prefab/Common/Cheat_Toast_Popup";

            case POPUPTYPE.SETTING_SKILL: return "UI/Prefab/OutGame/Setting_Skill_Popup";

            case POPUPTYPE.SPECIAL_SHOP_SET_01: return "UI/Prefab/OutGame/Special_Shop_Set_01_Popup";
            case POPUPTYPE.SPECIAL_SHOP_SET_02: return "UI/Prefab/OutGame/Special_Shop_Set_02_Popup";
            case POPUPTYPE.SPECIAL_SHOP_SET_03: return "UI/Prefab/OutGame/Special_Shop_Set_03_Popup";
            case POPUPTYPE.SPECIAL_SHOP_PACKAGE: return "UI/Prefab/OutGame/Special_Shop_Package_Popup";
            case POPUPTYPE.WINNING_STREAKS_TRY: return "UI/Prefab/OutGame/WinningStreaks_Try_Popup";
            case POPUPTYPE.WINNING_STREAKS_GUIDE: return "UI/Prefab/OutGame/WinningStreaks_Guide_Popup";
            case POPUPTYPE.WINNING_STREAKS_REWARD_RESULT: return "UI/Prefab/OutGame/WinningStreaks_Reward_Result_Popup";
            case POPUPTYPE.WINNING_STREAKS_END: return "UI/Prefab/OutGame/WinningStreaks_End_Popup";
            case POPUPTYPE.WINNING_STREAKS_LOSE: return "UI/Prefab/OutGame/WinningStreaks_Lose_Popup";
            case POPUPTYPE.WINNING_STREAKS_RESULT: return "UI/Prefab/OutGame/WinningStreaks_Result_Popup";
        }
        return string.Empty;
    }

    /// <summary>
    /// In the game scene this always returns null, so the one-per-type check in ShowPopup never
    /// blocks there. Elsewhere, GUIManager reports any existing root for the type.
    /// </summary>
    public static UIRootEx GetPopupRoot(POPUPTYPE type)
    {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
            return null;
        return GUIManager.Instance.GetPopupRoot(type);
    }

    /// <summary>
    /// Polls once per frame until GUIManager reports zero open popups, then shows the popup. If
    /// none are open, it shows in the same call that started it.
    /// </summary>
    IEnumerator CoShowPopupWaitEx(PopupInfo popupInfo)
    {
        //애니메이션도중 활성화 시키니 애니가 깨진다.
        while (GUIManager.Instance.GetPopupCount() > 0)
        {
            yield return null;
        }
        Instance.ShowPopup(popupInfo);
    }

    /// <summary>
    /// Stopping by name first means only the latest waiting request survives; an earlier queued
    /// popupInfo is dropped without being shown.
    /// </summary>
    public static void ShowWaitPopupEx(PopupInfo popupInfo)
    {
        Instance.StopCoroutine("CoShowPopupWaitEx");
        Instance.StartCoroutine("CoShowPopupWaitEx", popupInfo);
    }

    /// <summary>
    /// Bundles three arguments because a coroutine started by name accepts a single parameter.
    /// </summary>
    private class ArgCloseAndShow
    {
        public PopupInfo _CloseInfo;
        public GameObject _CloseGo;
        public PopupInfo _OpenInfo;
    }
    /// <summary>
    /// ClosePopupEx runs synchronously inside the StartCoroutine call. The loop then relies on
    /// Unity treating a destroyed object as null, so the next popup opens only after the old one is
    /// gone, including any closing clip. If the object is already null, the loop ends at once.
    /// </summary>
    IEnumerator CoCloseAndShowPopupEx(ArgCloseAndShow arg)
    {
        ClosePopupEx(arg._CloseInfo, arg._CloseGo);

        while (arg._CloseGo != null)
            yield return null;

        Instance.ShowPopup(arg._OpenInfo);
    }
    /// <summary>
    /// A struct is copied into the coroutine. It still works because the GameObject field is a
    /// reference, whose destruction the WaitWhile predicate observes.
    /// </summary>
    private struct ArgClosePopupAndCallback
    {
        public PopupInfo closePopupInfo;
        public GameObject closePopupGo;
        public Action callback;
    }
    /// <summary>
    /// Close-then-callback counterpart of CloseAndShowPopupEx. A second call cancels the first
    /// one's wait, so the first callback never runs, although its close has already started.
    /// </summary>
    public static void ClosePopupAndCallback(PopupInfo closePopupInfo, GameObject closeGo, Action callback)
    {
        ArgClosePopupAndCallback arg;
        arg.closePopupInfo = closePopupInfo;
        arg.closePopupGo = closeGo;
        arg.callback = callback;

        Instance.StopCoroutine("Co_ClosePopupAndCallback");
        Instance.StartCoroutine("Co_ClosePopupAndCallback", arg);
    }
    /// <summary>
    /// WaitWhile re-evaluates the predicate every frame until the popup object has been destroyed.
    /// </summary>
    private IEnumerator Co_ClosePopupAndCallback(ArgClosePopupAndCallback arg)
    {
        ClosePopupEx(arg.closePopupInfo, arg.closePopupGo);

        yield return new WaitWhile(()=>
        {
            return arg.closePopupGo != null;
        });

        // Runs at the earliest one frame after the close starts, because Destroy only takes effect
        // at the end of the frame.
        arg.callback();
    }

    /// <summary>
    /// Restarting cancels only the pending open of a previous call; that call's close was already
    /// issued when its coroutine first ran.
    /// </summary>
    public static void CloseAndShowPopupEx(PopupInfo closePopupInfo, GameObject closeGo, PopupInfo openPopupInfo)
    {
        ArgCloseAndShow arg = new ArgCloseAndShow();
        arg._CloseGo = closeGo;
        arg._CloseInfo = closePopupInfo;
        arg._OpenInfo = openPopupInfo;
        Instance.StopCoroutine("CoCloseAndShowPopupEx");
        Instance.StartCoroutine("CoCloseAndShowPopupEx", arg);
    }

    /// <summary>
    /// Static entry point; going through Instance makes sure the manager exists before ShowPopup
    /// runs.
    /// </summary>
    public static GameObject ShowPopupEx(PopupInfo popupInfo)
    {
        MLog.Log("ShowPopupEx:" + popupInfo.popupType);

        return Instance.ShowPopup(popupInfo);
    }

    /// <summary>
    /// Returns the new popup, or null if popupInfo is null, a popup of this type is already open
    /// outside the game scene, the prefab or component cannot be resolved, or GUIManager is absent.
    /// The order is fixed: component and info first, then placement, layer callback, arguments,
    /// back board, animation, registration, initialization, button replacement and game guide.
    /// Later steps read state that earlier steps set.
    /// </summary>
    public GameObject ShowPopup(PopupInfo popupInfo)
    {
        if (popupInfo == null)
            return null;

        //공통 팝업을 생성하기 전에 이미 만들어져 있는 공통 팝업들은 먼저 파괴시킨다
        if (POPUPTYPE.COMMON_BEGIN < popupInfo.popupType && popupInfo.popupType < POPUPTYPE.COMMON_END)
        {
            if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME)
            {
                GUIManager.Instance.DestroyCommonPopup();
            }
        }

        //한개만 뜨도록(ex:OKPOPUP)
        if (GetPopupRoot(popupInfo.popupType))
            return null;

        string popopName = GetPopupName(popupInfo.popupType);
        // An empty path from GetPopupName ends here with a logged error.
        GameObject popopPrefab = ResourceManager.Load(popopName) as GameObject;

        if (popopPrefab == null)
        {
            MLog.LogError("ShowPopupEx Error!! popopPrefab is null. popupType:[" + popupInfo.popupType.ToString() + "]");
            return null;
        }

        GameObject newPopup = Instantiate(popopPrefab) as GameObject;
        if (newPopup == null)
        {
            MLog.LogError("ShowPopupEx Error!! newPopup is null. popupType:[" + popupInfo.popupType.ToString() + "]");
            return null;
        }

        // MEGAPHONE and TOAST load the same prefab, so the megaphone instance is renamed to get
        // its own component type below. Every other popup keeps the prefab's name.
        if (popupInfo.popupType == POPUPTYPE.MEGAPHONE)
        {
            newPopup.name = "Megaphone_Popup";
        }
        else
        {
            newPopup.name = popopPrefab.name;
        }
        string componentName = newPopup.name;

        // The instance name is used as a type name. Type.GetType with a bare name only finds a
        // type without a namespace in this assembly or the core library, so each prefab name must
        // equal the name of a POPUP_Base subclass.
        POPUP_Base popupBase = newPopup.AddComponent(Type.GetType(componentName)) as POPUP_Base;
        if (popupBase == null)
        {
            MLog.LogError("ShowPopupEx Error!! popupBase is null. componentName:[" + componentName + "]");
            return null;
        }

        // Assigned before placement so every callback below can read the popup's options.
        popupBase._PopupInfo = popupInfo;

        //부모가 정해져있는 경우.
        bool bSeted = false;

        // Stays a default value on the in-game path. The always-on-top paths fill in only _Layer.
        GUIManager.PopupInfo gPopupInfo = new GUIManager.PopupInfo();

        // In game, the popup gets its own UIPanel, and its depth ends as the larger of 200 and one
        // above the deepest panel under AlwaysOnTop/Panel. For depths 150, 205 and 210 in any
        // order, the result is 211; with only 150, it stays 200.
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            // The in-game UI root is found through the object named MainMessage.
            ingame_main ingame = GameObject.Find("MainMessage").GetComponent<ingame_main>();
            if (ingame != null)
            {
                GameObject uiRoot = ingame.GetUIRoot();
                if (uiRoot != null)
                {
                    UIPanel pPanel = newPopup.AddComponent(typeof(UIPanel)) as UIPanel;
                    pPanel.depth = 200;

                    Transform panel = uiRoot.transform.Find("AlwaysOnTop/Panel");
                    UIPanel[] panelArray = panel.GetComponentsInChildren<UIPanel>();
                    foreach (UIPanel p in panelArray)
                    {
                        if (pPanel.depth <= p.depth)
                            pPanel.depth = p.depth + 1;
                    }

                    // Reparenting keeps world scale, so scale and position are reset into the
                    // panel's local space.
                    newPopup.transform.parent = panel;
                    newPopup.transform.localScale = Vector3.one;
                    newPopup.transform.localPosition = Vector3.zero;

                    // 레이어를 수정해줌
                    NGUITools.SetLayer(newPopup, panel.gameObject.layer);
                    bSeted = true;
                }
            }
        }

        // Without a GUIManager the instance is destroyed before it is registered or counted.
        if (bSeted == false)
        {
            if (GUIManager.isNull() == true)
            {
                Destroy(newPopup);
                return null;
            }

            if (popupInfo.alwaysOnTop == true)
            {
                // hasCamera chooses between placing the whole popup on top and placing only its
                // pivot; either way, only the resulting layer is recorded.
                if (popupInfo.hasCamera == false)
                {
                    GUIManager.Instance.SetAlwaysOnTop(newPopup);
                    gPopupInfo._Layer = newPopup.layer;
                }
                else
                {
                    GUIManager.Instance.SetAlwaysOnTopOnlyPivot(newPopup);
                    gPopupInfo._Layer = newPopup.layer;
                }
            }
            else
            {
                if (popupInfo.forceDepth1 == true)
                {
                    // The GUIManager placement calls return the depth and layer information handed
                    // to OnLayerChanged.
                    gPopupInfo = GUIManager.Instance.SetPopupDepth1(newPopup);
                }
                else
                {
                    bool isPositionZero = popupInfo.hasCamera ? true : true;
                    gPopupInfo = GUIManager.Instance.SetPopup(newPopup, isPositionZero);
                }
            }
        }

        //팝업을 만들고 그것을 감싸는 패널 생성및 충돌키및 텍스쳐
        popupBase.OnLayerChanged(gPopupInfo);
        popupBase.SetPopupArg(popupInfo.arg);

        // A locked popup gets colliders on its background sprites, so clicks on the popup body are
        // caught. It also gets a back_board panel whose full-screen collider swallows clicks
        // outside the popup.
        if (popupInfo.isLock == true)
        {
            // The background is found either directly or under Anchor; without it, only the back
            // board is added.
            GameObject goBG = util.Find(newPopup, "popup_bg", true);

            if (goBG == null)
            {
                goBG = util.Find(newPopup, "Anchor/popup_bg", true);
            }

            if (goBG != null)
            {
                //팝업에서는 알아서 콜라이더를 추가해준다
                foreach (GameObject obj in goBG.GetChildAll())
                {
                    UISprite spr = obj.GetComponent<UISprite>();
                    if (spr == null) continue;
                    NGUITools.AddWidgetCollider(spr.gameObject);
                    spr.autoResizeBoxCollider = true;
                }
            }

            //font 때문에 ui 버튼에 붙은 font에 콜라이더 때문에 panel 안쪽에 넣도록 설정
            GameObject goPanel = new GameObject("back_board");

            // Same layer as the popup, so the same UI camera renders the board and raycasts into
            // it.
            goPanel.layer = newPopup.layer;
            goPanel.transform.parent = newPopup.transform;
            goPanel.AddComponent<UIPanel>();
            UIPanel panel = goPanel.GetComponent<UIPanel>();

            //faceboodk merge팝업 뒤 배경을 가려! 
            if(popupInfo.popupType == POPUPTYPE.FACEBOOK_ACCOUNT_MERGE)
            {
                panel.depth = 4;
            }
            if(panel != null && newPopup != null)
            {
                UIPanel popupPanel = newPopup.GetComponent<UIPanel>();
                if (popupPanel != null)
                {
                    // One below the popup's panel, so the board draws and hits just under the
                    // popup. For example, a popup panel at depth 12 gives the board depth 11.
                    panel.depth = newPopup.GetComponent<UIPanel>().depth - 1;
                }
            }

            // A 10000 by 10000 texture and collider cover the screen at any normal resolution;
            // depth 0 is relative to the board's own panel.
            UITexture tex = NGUITools.AddChild<UITexture>(goPanel);
            tex.width = 10000;
            tex.height = 10000;
            tex.depth = 0;

            // Without tinting, the texture is made almost fully transparent, but its collider
            // still blocks clicks.
            if (popupInfo.tintBackBoard == false)
            {
                Color color = tex.color;
                color.a = 0.01f;
                tex.color = color;
            }
            BoxCollider box = tex.gameObject.AddComponent<BoxCollider>();
            box.center = new Vector3(0.0f, 0.0f, 0.0f);
            box.size = new Vector3(10000.0f, 10000.0f, 0.0f);
            box.isTrigger = true;

            // Array.Find returns the matching element or NONE, so the handler is attached only for
            // types missing from ArrNoBgColliderPopup. OnButton_back depends on the layout built
            // here, where the texture's grandparent is the popup.
            if (Array.Find(ArrNoBgColliderPopup, (p) => p == popupInfo.popupType) != popupInfo.popupType)
                UIEventListener.Get(tex.gameObject).onClick = this.OnButton_back;

            UtilForNGUI.SetTexture2(tex, "Sprite/bg_black_screen");
            //종료나 뒤로가기버튼처리

            NGUITools.SetLayer(goPanel, newPopup.layer);
        }

        // Called even when the popup has no Animation, so the generic opening sound still plays
        // for default types.
        string ani = CheckInAnimation(popupInfo.popupType);

        if ((newPopup.GetComponent<Animation>() != null) && string.IsNullOrEmpty(ani) == false)
        {
            bool locked = false;

            // Common popups block input until their opening clip finishes.
            if (POPUPTYPE.COMMON_BEGIN < popupInfo.popupType && popupInfo.popupType < POPUPTYPE.COMMON_END)
            {
                locked = true;
            }

            // Arguments are packed as an object array because a coroutine started by name takes
            // one parameter.
            StartCoroutine("CoShowAniLock", new object[] { popupBase, ani, locked });
        }
        else
        {
            // Without a clip, the open is reported finished at once, with a null clip name.
            popupBase.OpenAnimationEnd(null);
        }
        // A type already registered, which can happen in the game scene where the duplicate check
        // is skipped, is neither re-registered nor counted again.
        if (!_popupTypes.ContainsKey(popupInfo.popupType))
        {
            _popupTypes.Add(popupInfo.popupType, popupBase);

            // Started through CoroutineEx with this popup's info.
            CoroutineEx.StartCoroutineEx(this, "WaitForClose", new object[] { popupInfo }, null, null);

            GameGlobal.Instance()._PopupCnt++;
        }

        if (popupInfo.popupType == POPUPTYPE.OK ||
            popupInfo.popupType == POPUPTYPE.OK_TITLE ||
            popupInfo.popupType == POPUPTYPE.OKCANCEL ||
            popupInfo.popupType == POPUPTYPE.OKCANCEL_TITLE)
        {
            SetResizePopup(popupBase, popupInfo);
        }

        // Runs after arguments, layer and animation start are set, so initialization sees the
        // final placement.
        popupBase.OnInitialized();

        // When requested, every button's original handlers are discarded in favour of simply
        // closing the popup.
        if (popupInfo.replace_BtnEventListener)
            Replace_BtnEventListener(popupBase);

        // The guide key is the last path segment; for example, "UI/Prefab/OutGame/Setting_Popup"
        // gives "Setting_Popup". FindEnterUIGameGuide fills in the group and index used to start
        // the guide.
        if (CheckGameGuide(popupInfo.popupType))
        {
            int groupId = 0;
            int index = 0;

            string[] popupName = popopName.Split('/');
            string s_popupType = popupName[popupName.Length - 1];

            if(GameGuideManager.Instance().FindEnterUIGameGuide(s_popupType, ref groupId, ref index))
                GameGuideManager.Instance().StartGameGuide(groupId, index);
        }

        //팝업을 닫을때 가장 상단에 있는 바탕화면을 활성화 시킨다
        Instance.StartCoroutine("ActivatePopupBackBoardOnlyOne");    
        return newPopup;
    }

    /// <summary>
    /// Expects a popup, a clip name and a lock flag; malformed or already destroyed input ends the
    /// coroutine silently.
    /// </summary>
    IEnumerator CoShowAniLock(object[] args)
    {
        if (args == null || args.Length < 3)
        {
            yield break;
        }

        POPUP_Base popupBase = args[0] as POPUP_Base;

        if (popupBase == null || popupBase.gameObject == null || popupBase.gameObject.transform == null)
        {
            yield break;
        }

        string aniName = args[1] as string;
        bool locked = (bool)args[2];

        GameObject goLockInput = null;

        // A child widget at depth 1000 with a 10000 by 10000 trigger collider sits above the
        // popup's own widgets and absorbs all clicks while the clip plays.
        if (locked == true)
        {
            goLockInput = new GameObject("LockInput");
            goLockInput.layer = popupBase.gameObject.layer;
            goLockInput.transform.parent = popupBase.gameObject.transform;
            UIWidget uiWidget = goLockInput.AddComponent<UIWidget>();
            uiWidget.depth = 1000;

            BoxCollider boxCollider = goLockInput.AddComponent<BoxCollider>();
            boxCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
            boxCollider.size = new Vector3(10000.0f, 10000.0f, 0.0f);
            boxCollider.isTrigger = true;
        }

        Animation ani = popupBase.gameObject.GetComponent<Animation>();
        if (ani != null)
        {
            // The clip is stopped first, then the coroutine waits on the named clip through
            // util.WaitAnimation before continuing.
            ani.Stop();
            yield return StartCoroutine(util.WaitAnimation(ani, aniName));
        }

        // The popup may have been destroyed during the clip; its lock child is then destroyed with
        // it, so there is nothing left to do.
        if (popupBase == null || popupBase.gameObject == null || popupBase.gameObject.transform == null)
        {
            yield break;
        }

        // Reports the clip name, unlike the null passed when a popup opens without animation, and
        // only then removes the input lock.
        popupBase.OpenAnimationEnd(aniName);
        if (goLockInput != null)
        {
            Destroy(goLockInput);
        }

        yield break;
    }
    //ClosePopup에서 파괴되는 상황의 종료를 받는다.
    //exit_bt_close 버튼 , exit_touch 우선순위, 파괴해도 되는 버튼 지정 가능하게 변경
    //이 함수는 변경 금지 
    IEnumerator WaitForClose(PopupInfo popupInfo)
    {
        yield return new WaitForCondition(() => !CoroutineEx.IsCoroutineEx(this, "DestroyClosePopupEx"));        
    }

    private void SetResizePopup(POPUP_Base popup, PopupInfo popupInfo)
    {
    }

    /// <summary>
    /// Static close path. Without a clip, or with skipAnimation set, it destroys the popup at once;
    /// otherwise it plays the closing clip under an input lock and hands destruction to
    /// DestroyClosePopupEx. Null arguments are logged and ignored.
    /// </summary>
    public static void ClosePopupEx(PopupInfo popupInfo, GameObject popupObj, bool skipAnimation = false)
    {
        if (popupInfo == null)
        {
            MLog.LogCritical("ClosePopupEx Failed. popupInfo is null");
            return;
        }

        if (popupObj == null)
        {
            MLog.LogCritical("ClosePopupEx Failed. popupObj is null");
            return;
        }

        // Notifies the game guide with the same last-path-segment key used when opening, but only
        // for scenes whose enum value is above 2.
        if ((int)GameGlobal.Instance().GetCurrentScene() > 2)
        {
            string[] popupName = PopupManager.GetPopupName(popupInfo.popupType).Split('/');
            string s_popupType = popupName[popupName.Length - 1];
            GameGuideManager.Instance().OnClosePopup(s_popupType);
        }

        // Called before skipAnimation is checked, so the generic closing sound still plays for
        // default types when the animation is skipped.
        string ani = Instance.CheckOutAnimation(popupInfo.popupType);
        if (skipAnimation || popupObj.GetComponent<Animation>() == null || string.IsNullOrEmpty(ani))
        {
            // Remove reports whether the type was registered, and only then is the counter
            // lowered, keeping it paired with ShowPopup's increment.
            bool counted = _popupTypes.Remove(popupInfo.popupType);

            UIRootEx rootEx = popupObj.GetComponent<UIRootEx>();
            if (rootEx != null)
            {
                rootEx.ReleaseTexture();
            }

            // Destroy takes effect at the end of the frame; the coroutine started next waits a
            // frame and so sees the popup gone.
            Destroy(popupObj);
            if (counted) GameGlobal.Instance()._PopupCnt--;
            Instance.StartCoroutine("ActivatePopupBackBoardOnlyOne");
        }
        else
        {
            popupObj.GetComponent<Animation>().Play(ani);
            // Same full-screen lock as during opening, so nothing behind or inside the popup can
            // be pressed while it animates out.
            GameObject goLockInput = new GameObject("LockInput");
            goLockInput.layer = popupObj.layer;
            goLockInput.transform.parent = popupObj.transform;
            UIWidget uiWidget = goLockInput.AddComponent<UIWidget>();
            uiWidget.depth = 1000;

            BoxCollider boxCollider = goLockInput.AddComponent<BoxCollider>();
            boxCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
            boxCollider.size = new Vector3(10000.0f, 10000.0f, 0.0f);
            boxCollider.isTrigger = true;

            Instance.StartCoroutine("DestroyClosePopupEx", new object[] { popupInfo, popupObj });
        }
    }

    //팝업을 닫을때 가장 상단에 있는 바탕화면을 활성화 시킨다 Coroutine
    
   IEnumerator ActivatePopupBackBoardOnlyOne()
    {
        if(GUIManager.isNull())
        {
            yield break;
        }

        yield return null;

        GUIManager.Instance.ActivatePopupBackBoardOnlyOne();
    }

    /// <summary>
    /// Takes the popup info and the object, waits for the closing clip, and then unregisters and
    /// destroys the popup.
    /// </summary>
    IEnumerator DestroyClosePopupEx(object[] args)
    {
        PopupInfo popupInfo = args[0] as PopupInfo;
        GameObject popupObj = args[1] as GameObject;

        if (popupObj == null)
            yield break;

        string ani = CheckOutAnimation(popupInfo.popupType);

        yield return StartCoroutine(util.WaitAnimation(popupObj.GetComponent<Animation>(), ani));

        //팝업을 닫으면 그에 붙어있는 배경화면을 닫아줌((배경화면을 따로 끈다는건 기존 방식보다 처리 시간이 개선됨)
        if (popupObj == null)
        {
            GameGlobal.Instance().SetActiveUICameraInput(true);
            yield break;
        }

        UIRootEx popupRoot = popupObj.GetComponent<UIRootEx>();
        if (popupRoot != null)
        {
            popupRoot.ReleaseTexture();
        }

        if (_popupTypes.ContainsKey(popupInfo.popupType))
        {
            _popupTypes.Remove(popupInfo.popupType);
        }

        Destroy(popupObj);
        GameGlobal.Instance()._PopupCnt--;

        // Book popups are followed by unloading unused bundles and a forced garbage collection;
        // the time is measured with realtimeSinceStartup and logged in seconds.
        if (popupInfo.popupType == POPUPTYPE.CHARACTER_BOOK || popupInfo.popupType == POPUPTYPE.SKILL_BOOK)
        {
            float startTime = Time.realtimeSinceStartup;
            ResourceManager.UnloadUnusedBundle(false);
            GC.Collect();
            float dTime = Time.realtimeSinceStartup - startTime;
            MLog.Log(string.Format("GC.Collect() time : {0}", dTime));
        }
        Instance.StartCoroutine("ActivatePopupBackBoardOnlyOne");
    }

    /// <summary>
    /// Private close path used by OnSelectBtn and by the replaced button handlers; it does not go
    /// through ClosePopupEx.
    /// </summary>
    private void ClosePopup(GameObject popupObj)
    {
        StartCoroutine(DestroyClosePopup(popupObj));
    }

    /// <summary>
    /// Waits for the closing clip only when the object has a POPUP_Base. It drops any delegate for
    /// the object, and it lowers the counter only if the type was actually registered.
    /// </summary>
    IEnumerator DestroyClosePopup(GameObject popupObj)
    {
        POPUP_Base popupBase = popupObj.GetComponent<POPUP_Base>();

        if (popupBase != null)
        {
            string ani = CheckOutAnimation(popupBase._PopupInfo.popupType);
            yield return StartCoroutine(util.WaitAnimation(popupObj.GetComponent<Animation>(), ani));
        }

        if (_delegateList.ContainsKey(popupObj))
        {
            _delegateList.Remove(popupObj);
        }

        if (popupBase != null && popupBase._PopupInfo != null && _popupTypes.Remove(popupBase._PopupInfo.popupType))
            GameGlobal.Instance()._PopupCnt--;

        Destroy(popupObj);
    }

    // animator change animation
    private string CheckInAnimation(POPUPTYPE popup)
    {
        switch (popup)
        {
            case POPUPTYPE.SETTINGS:
                return "common_popup_setting_step1_in";
            case POPUPTYPE.DICE_DUST_GACHA:
                return "dice_piece_gacha_machine_on";
            case POPUPTYPE.DICE_DUST_INVEN:
                return "dice_inven_in";
            case POPUPTYPE.COMMON_GACHA_RESULT:
            case POPUPTYPE.SKILLCARD_GACHA_RESULT:
            case POPUPTYPE.CHARACTER_GACHA_RESULT:
            case POPUPTYPE.REALTIME_NOTICE:
            case POPUPTYPE.DICE_DUST_GACHA_RESULT:
            case POPUPTYPE.SKILL_LARGE:
            case POPUPTYPE.TODAY_TREASURE_RESULT:
            case POPUPTYPE.MISSION_RESET:
            case POPUPTYPE.BOAST_JOY:
            case POPUPTYPE.RANK_SEASON_REWARD:
            case POPUPTYPE.VIP_LEVEL_UP:
            case POPUPTYPE.TODAY_BUFF_EVENT:
            case POPUPTYPE.MEGAPHONE:
                return string.Empty;
            default:
                {
                    SoundInfo info = new SoundInfo();
                    info.isBGM = false;
                    info.soundName = "ExcludeAssetBundle/Sound/FX_Popup_In";
                    SoundManager.instance.Play(info);
                }
                return "common_popup_in";
        }
    }

    /// <summary>
    /// Returns the closing clip name, where empty means the popup is destroyed at once. SETTINGS
    /// opens with its own clip but closes without one. Each call for a default type plays the
    /// closing sound.
    /// </summary>
    private string CheckOutAnimation(POPUPTYPE popup)
    {
        switch (popup)
        {
            case POPUPTYPE.DICE_DUST_INVEN:
                return "dice_inven_out";
            case POPUPTYPE.COMMON_GACHA_RESULT:
            case POPUPTYPE.SKILLCARD_GACHA_RESULT:
            case POPUPTYPE.CHARACTER_GACHA_RESULT:
            case POPUPTYPE.REALTIME_NOTICE:
            case POPUPTYPE.MISSION_RESET:
            case POPUPTYPE.SETTINGS:
            case POPUPTYPE.RANK_SEASON_REWARD:
            case POPUPTYPE.VIP_LEVEL_UP:
            case POPUPTYPE.BUY_INSTANCE_ITEM:
            case POPUPTYPE.TODAY_BUFF_EVENT:
            case POPUPTYPE.SKILL_LARGE:
            case POPUPTYPE.MEGAPHONE:
                return string.Empty;
            default:
                {
                    SoundInfo info = new SoundInfo();
                    info.isBGM = false;
                    info.soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out";
                    SoundManager.instance.Play(info);
                }
                return "common_popup_out";
        }
    }

    /// <summary>
    /// Types whose opening looks up and starts an entry game guide.
    /// </summary>
    private bool CheckGameGuide(POPUPTYPE popup)
    {
        switch (popup)
        {
            case POPUPTYPE.SETTINGS:
            case POPUPTYPE.COMMUNITY:
            case POPUPTYPE.CHARACTER_SPECIAL_ABILITY:
            case POPUPTYPE.DICE_DUST_COMPOSE:
            case POPUPTYPE.BUY_INSTANCE_ITEM:
                return true;
            default:
                return false;
        }
    }
    
    /// <summary>
    /// A registered, non-null delegate handles the click instead of closing; a missing or null
    /// entry closes the popup.
    /// </summary>
    void OnSelectBtn(GameObject obj, UIButton btn)
    {
        if (_delegateList.ContainsKey(obj))
        {
            if (_delegateList[obj] != null)
            {
                _delegateList[obj](obj, btn);
            }
            else
            {
                ClosePopup(obj);
            }
        }
        else
        {
            ClosePopup(obj);
        }
    }

    /// <summary>
    /// Click handler on the back board texture, whose parent is back_board and whose grandparent is
    /// the popup. It forwards the tap to btn_ok on OK popups, to btn_cancel on yes/no popups, and
    /// to btn_close for the rest. It does nothing if that button is missing or inactive.
    /// </summary>
    void OnButton_back(GameObject obj)
    {
        if (obj == null || obj.transform.parent == null ||
            obj.transform.parent.parent == null)
        {
            return;
        }
        GameObject goPopup = obj.transform.parent.parent.gameObject;

        if (goPopup == null)
        {
            return;
        }

        POPUP_Base pBase = goPopup.GetComponent<Resize_Ok_Popup>();
        if (pBase == null)
        {
            pBase = goPopup.GetComponent<Resize_Ok_Title_Popup>();
        }

        if (pBase != null)
        {
            GameObject goBtn = util.Find(goPopup, "Anchor/btn_ok", true);
            if (goBtn == null || goBtn.activeSelf == false)
            {
                return;
            }

            // SendMessage goes to every component on the button's object that has OnClick, as if
            // the button had been pressed.
            UIEventListener.Get(goBtn).SendMessage("OnClick");
            return;
        }

        POPUP_Base pBase2 = goPopup.GetComponent<Resize_Yes_No_Popup>();
        if (pBase2 == null)
        {
            pBase2 = goPopup.GetComponent<Resize_Yes_No_Title_Popup>();
        }

        if (pBase2 != null)
        {
            GameObject goBtn = util.Find(goPopup, "Anchor/btn_cancel", true);
            if (goBtn == null || goBtn.activeSelf == false)
            {
                return;
            }

            UIEventListener.Get(goBtn).SendMessage("OnClick");
            return;
        }

        GameObject goTmp = util.Find(goPopup, "btn_close", true);

        if (goTmp == null)
        {
            goTmp = util.Find(goPopup, "Anchor/btn_close", true);
        }

        if (goTmp == null || goTmp.activeSelf == false)
        {
            return;
        }

        UIEventListener.Get(goTmp).SendMessage("OnClick");

    }

    /// <summary>
    /// Includes inactive buttons. Each button's UIButton handlers are cleared, and its listener is
    /// made to close the nearest parent that util.FindParentRecursive finds for "_Popup". The
    /// second loop then covers listeners the first loop did not create and reassigns the same close
    /// action to those it did.
    /// </summary>
    private void Replace_BtnEventListener(POPUP_Base obj)
    {
        if (obj == null)
        {
            return;
        }

        UIButton[] arr1 = obj.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton uiBtn in arr1)
        {
            uiBtn.onClick = null;
            UIEventListener.Get(uiBtn.gameObject).onClick = (x) =>
            {
                Transform trParent = util.FindParentRecursive(uiBtn.transform, "_Popup");
                if (trParent != null)
                {
                    ClosePopup(trParent.gameObject);
                }
            };
        }

        UIEventListener[] arr2 = obj.GetComponentsInChildren<UIEventListener>(true);
        foreach (UIEventListener uiEl in arr2)
        {
            uiEl.onClick = null;
            UIEventListener.Get(uiEl.gameObject).onClick = (x) =>
            {
                Transform trParent = util.FindParentRecursive(uiEl.transform, "_Popup");
                if (trParent != null)
                {
                    ClosePopup(trParent.gameObject);
                }
            };
        }
    }

    /// <summary>
    /// Does nothing in the game scene; otherwise the message is added to the toast's queue rather
    /// than shown at once.
    /// </summary>
    public static void ShowToastQueue(string msg)
    {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            return;
        }

        if (_goToast == null)
        {
            InitToast();
        }
        _toastPopup.Queue(msg, Resize_Toast_Popup.TYPE.COMMON);
    }

    /// <summary>
    /// Shows the message on the shared toast right away; it does nothing in the game scene.
    /// </summary>
    public static void ShowToast(string msg)
    {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            return;
        }

        if (_goToast == null)
        {
            InitToast();
        }
        SetToastText(msg);
    }

    /// <summary>
    /// Looks the text up in StringManager; a non-null arg fills placeholder {0}, so a table string
    /// "Got {0}" with arg 5 shows "Got 5".
    /// </summary>
    public static void ShowToastID(string index, object arg = null)
    {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            return;
        }

        if (_goToast == null)
        {
            InitToast();
        }

        if (arg != null)
        {
            string parseStr = StringManager.Instance().GetString(index);

            SetToastText(string.Format(parseStr, arg));
        }
        else
            SetToastText(StringManager.Instance().GetString(index));
    }

    /// <summary>
    /// The count is passed through StringManager's thousand marking before being shown with the
    /// item's type and optional info id.
    /// </summary>
    public static void ShowToastGetItem(Define.ITEM_TYPE item_type, int count, int iteminfoID = 0)
    {
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            return;
        }

        if (_goToast == null)
        {
            InitToast();
        }

        string s_count = StringManager.Instance().GetStringThousandMarking(count);

        _toastPopup.Show(s_count, Resize_Toast_Popup.TYPE.GET_ITEM, item_type, iteminfoID);

    }
    private static void SetToastText(string msg)
    {
        _toastPopup.Show(msg, Resize_Toast_Popup.TYPE.COMMON);
    }

    /// <summary>
    /// The toast is not added to _popupTypes or counted in _PopupCnt; GUIManager.SetToast places it
    /// instead.
    /// </summary>
    private static void InitToast()
    {
        string popupName = PopupManager.GetPopupName(PopupManager.POPUPTYPE.TOAST);
        GameObject prefab = ResourceManager.Load(popupName) as GameObject;
        _goToast = Instantiate(prefab) as GameObject;
        _goToast.name = prefab.name;
        // Init시 바로 팝업에 add 해준다.
        // 왜냐하면 PopupManager를 shared로 이동시켰기 때문에 파티클이 이상해진다.
        _toastPopup = _goToast.AddComponent<Resize_Toast_Popup>();
        GUIManager.Instance.SetToast(_goToast);
    }

    /// <summary>
    /// If the prefab cannot be loaded, the field stays null and the next ShowWaitLockPacket tries
    /// again. Placement depends on the scene at creation time only, because later calls reuse the
    /// same object.
    /// </summary>
    private static void InitLockPacket()
    {
        string path = GetPopupName(POPUPTYPE.WAITING_LOCK_PACKET);

        GameObject prefab = ResourceManager.Load(path) as GameObject;
        if (prefab == null)
        {
            return;
        }

        _goWaitLockPacketPopup = Instantiate(prefab) as GameObject;
        _goWaitLockPacketPopup.name = prefab.name;

        //인게임의 경우 레이아웃이 다름으로 각 SCENE에 맞는 작업을 해줌 
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GAME)
        {
            UIPanel panel = _goWaitLockPacketPopup.GetComponent<UIPanel>();
            // In game the overlay is given depth 300 and parented under AlwaysOnTop/Panel.
            panel.depth = 300;
            GameObject goIngameMain = GameObject.Find("MainMessage");
            if (goIngameMain != null)
            {
                ingame_main ingameMain = goIngameMain.GetComponent<ingame_main>();

                if (ingameMain != null)
                {
                    GameObject uiRoot = ingameMain.GetUIRoot();
                    _goWaitLockPacketPopup.transform.parent = util.Find(uiRoot, "AlwaysOnTop/Panel", false).transform;
                    _goWaitLockPacketPopup.transform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            GUIManager.Instance.SetWaitLockPacket(_goWaitLockPacketPopup);
        }

        _goWaitLockPacketPopup.SetActive(true);
    }

    public static void ShowWaitLockPacket()
    {
        //캐릭터 생성씬은 사라짐, 오른쪽 상단 조이 차지 팝업이 이어서 나오는 현상을 수정.
        //현재 해당 씬에서 바로접속 진행시 멈추는 현상 수정 됨.
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_CHARCREATE)
            return;
        // The first call only creates and activates the overlay, without the delayed spinner;
        // later calls restart the delay and reactivate it.
        if (_goWaitLockPacketPopup == null)
        {
            InitLockPacket();
            return;
        }

        Instance.StopCoroutine("DelayLockMark");
        Instance.StartCoroutine("DelayLockMark");
        _goWaitLockPacketPopup.SetActive(true);
    }

    /// <summary>
    /// Deactivates without destroying, so the overlay is reused by the next show.
    /// </summary>
    public static void HideWaitLockPacket()
    {
        if (_goWaitLockPacketPopup == null)
        {
            return;
        }

        _goWaitLockPacketPopup.SetActive(false);
    }

    /// <summary>
    /// Hides the loading image for 0.1 seconds and then shows it. The overlay therefore blocks
    /// input at once, but the image becomes visible only if the overlay stays up longer than that.
    /// The coroutine runs on the manager, so it keeps going while the overlay is hidden.
    /// </summary>
    IEnumerator DelayLockMark()
    {
        GameObject goLock = util.Find(_goWaitLockPacketPopup, "PivotLoading/img_loading", false);
        if (goLock == null)
        {
            yield break;
        }
        goLock.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        if (goLock != null)
        {
            goLock.SetActive(true);
        }
    }

}
