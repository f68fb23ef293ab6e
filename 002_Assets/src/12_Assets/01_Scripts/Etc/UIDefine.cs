/*
 * Holds shared UI constants: timings, limits, colors, resource paths and format strings that use
 * NGUI color tags. It also holds two small helpers and two enums. BtnTab switches a pair of
 * "on"/"off" child objects. ScrollAlways repositions an NGUI grid and scroll view, then pins the
 * grid to the panel's clip edge.
 */
using UnityEngine;

public static class UIDefine 
{
	public const float	CharacterProgressAddVal							= 20f;
	public const float	CharacterProgressAccelVal						= 180f;
	public const float	CharacterUpgradeProgressAddVal					= 4f;
	/// <summary>
	/// Each Color32 converts implicitly to Color, so every channel is divided by 255; for example,
	/// 128 becomes about 0.502.
	/// </summary>
	public static readonly Color CharacterCompareLabelColorPlus			= new Color32(128, 203, 255, 255);
	public static readonly Color CharacterCompareLabelColorMinus		= new Color32(235, 53, 43, 255);
	public static readonly Color CharacterCompareLabelColorDefault		= new Color32(255, 255, 255, 255);
	public static readonly Color CharacterStatLabelColorDefault			= new Color32(255, 217, 65, 255);
	public static readonly Color CharacterStatLabelColorOver			= new Color32(163, 58, 251, 255);
	public const int	CharacterStatMax								= 200;
	public const int	CharacterStatOver								= 100;
	public const float	CharacterSellResultPopupDissaperTime			= 2f;
	public const int	CharacterPrefabDepth							= 23;
	public const string	CharacterSmallListTexSmallStarBronze			= "Sprite/icon_group/icon_star/common_icon_star_bronze";
	public const string	CharacterSmallListTexSmallStarBlue				= "Sprite/icon_group/icon_star/common_icon_star_blue";
	public const string	CharacterSmallListTexSmallStarPurple			= "Sprite/icon_group/icon_star/common_icon_star_purple";
	public const string	CharacterSmallListTexSmallStarGold				= "Sprite/icon_group/icon_star/common_icon_star_gold";
	public const string	CharacterSmallListTexSmallStar					= "Sprite/icon_group/icon_star/common_icon_star";
	public const string	CharacterSmallListSpFrameGold					= "frame_grade_gold";
	public const string	CharacterSmallListSpFramePlatinum				= "frame_grade_platinum";
	public const string	CharacterSmallListSpFrameDiamond				= "frame_grade_diamond";
	public const float	SkillCardSmallDragUpPosY						= 30f;
	public const float	SkillCardSmallDragAlpha							= 0.5f;
	public const float	SkillCardLargeDragAlpha							= 0.5f;
	public const int	SkillCardBookColumnCount						= 6;
	public const int	SkillCardBookLowCount							= 2;
	/// <summary>
	/// The NGUI tag "[ffd941]...[-]" colors only the first argument;
	/// string.Format(SkillCardBookCountFormat, 3, 10) gives "[ffd941]3[-] / 10".
	/// </summary>
	public const string	SkillCardBookCountFormat						= "[ffd941]{0}[-] / {1}";
	public const float	ScrollViewDragDeltaWeightX						= 2.7f;
	public const float	DragSpringStrength								= 20f;
	public const float	StartDragWaitTime								= 0.45f;
	public const float	LobbyCharacterClickSoundWaitTime				= 5f;
	public const int	LobbyImageNoticeMax								= 10;
	public const int	LobbyImportantImageNoticeMax					= 2;
	public const float	ShopBannerRolliingTime							= 5f;
	public const string	ShopVipExpFormat								= "[e5bb59]{0}[-] / {1}";
	public const float	ChatLimitTime									= 10f;
	public const int	ChatLimitCountMax								= 3;
	public const int	AiModeCharacterPrefabDepth						= 10;
	public const float	MatchTipRollingTime								= 10f;
	public const float	MailAllReceiveDelay								= 0.5f;
	public const float	NotcieRealtimeRemainTime						= 3f;
	public const float	InviteRoomPopupShowDuration						= 30f;
	public const int	MaxPopupSize									= 5;
	public const int	VipCard1LimitGrade								= 4;
	public const int	VipCard2LimitGrade								= 7;
	/// <summary>
	/// GuildMemberCountFormat2 differs from GuildMemberCountFormat only in the color tag around the
	/// slash and the total.
	/// </summary>
	public const string	GuildMemberCountFormat							= "[ffde47]{0}[-] [f3edcb]/ {1}[-]";
	public const string GuildMemberCountFormat2							= "[ffde47]{0}[-] [ffffff]/ {1}[-]";
	public const int	GuildCreateLevelLlmit							= 5;
	public const int	GuildNameMin									= 2;
	public const int	GuildDisplayMax									= 10;
	public const int	GuildBoardMaxLen								= 50;
	public const int	GuildUserNameMax								= 12;
	public static readonly Vector3 CommonPopupInAniStartScale			= new Vector3(0.6f, 0.6f, 0.6f);
    /// <summary>
    /// Init must run before SetOn or GetOn, because _goOn and _goOff stay null until then. GetOn
    /// reads only the "on" child, so its answer follows that object even if "off" was changed
    /// elsewhere.
    /// </summary>
    public class BtnTab
    {
        public GameObject _Go;
        private GameObject _goOn;
        private GameObject _goOff;

        public void Init(GameObject go)
        {
            _Go = go;
            _goOn = util.Find(go, "on");
            _goOff = util.Find(go, "off");
        }

        public void SetOn(bool flag)
        {
            _goOn.SetActive(flag);
            _goOff.SetActive(!flag);
        }

        public bool GetOn()
        {
            return _goOn.activeSelf;
        }
    }

	/// <summary>
	/// The first call, or any call with firstCheck true, always repositions the grid and resets the
	/// scroll view. Later calls do each step only while that component's seeAllItemInViewSize is
	/// false. Either path then moves the grid so that its first cell sits half a cell inside the
	/// panel's clip edge.
	/// </summary>
	public class ScrollAlways
	{
		public UIScrollView	_scrollview;
		public UIGrid		_grid;
		
		private bool isFirstCheck = true;
		
		public void Reposition(bool firstCheck = false)
		{
			if(firstCheck)
				isFirstCheck = true;
			
			if(isFirstCheck)
			{
				if(_grid != null)		_grid.Reposition();
				if(_scrollview != null)	_scrollview.ResetPosition();
				isFirstCheck = false;
			}
			else
			{
				if(_grid != null && _grid.seeAllItemInViewSize == false)			_grid.Reposition();
				if(_scrollview != null && _scrollview.seeAllItemInViewSize == false)	_scrollview.ResetPosition();
			}

			if(_scrollview != null && _grid != null)
			{
				UIPanel panel = NGUITools.FindInParents<UIPanel>(_scrollview.gameObject);
				// baseClipRegion.z and .w are the clip width and height; halving them gives the
				// distance from the clip center to its edge.
				Vector3 scrollSize = new Vector3(panel.baseClipRegion.z * 0.5f, panel.baseClipRegion.w * 0.5f, 1f);

				if(_scrollview.movement == UIScrollView.Movement.Horizontal)
				{
					// Horizontal example: with a clip width of 800 and a cell width of 200, x =
					// 100 - 400 = -300. The y value is kept and z is set to 0.
					scrollSize = new Vector3(_grid.cellWidth * 0.5f - scrollSize.x, _grid.transform.localPosition.y, 0f);
					_grid.transform.localPosition = scrollSize;
				}

                if (_scrollview.movement == UIScrollView.Movement.Vertical)
				{
					// Vertical example: with a clip height of 600 and a cell height of 100, y =
					// 300 - 50 = 250. The x value is kept.
					scrollSize = new Vector3(_grid.transform.localPosition.x, scrollSize.y - _grid.cellHeight * 0.5f, 0f);
					_grid.transform.localPosition = scrollSize;
				}
			}
		}
	}

	/// <summary>
	/// START and PRACTICE share the value 0, so PRACTICE through GUILD take the values 0 to 8, and
	/// MAX equals 9, the count of those values.
	/// </summary>
	public enum CLASS_UI_TYPE
	{
		START = 0,

		PRACTICE = 0,
		ROOKIE,
		ADVANCED,
		PROFESSIONAL,
		MASTER,
		GRANDSLAM,
		UNIVERS,
		WINNINGSTREAKS,
		GUILD,

		MAX,
	}

	public enum TYPE
	{
		USE_FRIEND_RANK,
		MAX_GUILD_NAME,
		NEWBIE_LEVEL_LIMIT,
		NEWBIE_WIN_RATE_LIMIT,
		NEWBIE_SKILL_LEVEL_LIMIT,
		NEWBIE_TRY_COUNT_LIMIT,
		MATCH_DISCONNECT_WAIT_TIME,
		SIDEMENU_UNFOLD_LEVEL,
		CHAT_COLOR_VIP_LEVEL,
		INVITE_DELAY,
		TIME_OUT,
		MAX_IMG_NOTICE_COUNT,
		IMG_NOTICE_ROLLING_TIME,
	}
}
