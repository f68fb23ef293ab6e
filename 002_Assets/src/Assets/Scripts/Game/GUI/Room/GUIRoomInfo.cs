/*
 * Shows a room's settings (style, team or solo mode, starting money, map) and runs the pre-match
 * countdown that moves the player into the game scene. Initialize reads the play type and map from
 * GameGlobal's RoomInfo and fills the labels, and the nested Alarm switches one panel between a
 * description label and a countdown number. StartCount is called once the room is ready to begin.
 * It starts the CoCount coroutine, which ticks once per second and then either changes scene,
 * shows a waiting popup and polls, or shows a match popup, depending on GameGlobal flags.
 * StopCount cancels the countdown.
 */
using System.Collections;
using GodLib;
using UnityEngine;

public class GUIRoomInfo : MonoBehaviour
{
    private GUIroom _guiRoom;

    //--- room info
    private UILabel _lbStyle;
    private UILabel _lbMode;
    private UILabel _lbStartMoney;
    private UILabel _lbMap;
    /// <summary>
    /// Created in Initialize and must exist before InitComponent runs, because InitComponent binds
    /// its labels.
    /// </summary>
    private Alarm _alarm;

    /// <summary>
    /// Holds the alarm panel, where the description label and the countdown group are shown one at
    /// a time.
    /// </summary>
    private class Alarm
    {
        private UILabel _lbDesc;
        private GameObject _goCount;
        private UILabel _lbCount;

        public Alarm()
        {
        }

        public void InitComponent(GameObject go)
        {
            _goCount = util.Find(go, "alarm_num");
            _lbDesc = util.GetComponent<UILabel>(go, "lb_alarm");
            _lbCount = util.GetComponent<UILabel>(go, "alarm_num/lb_count");
            // Starts in description mode, so the countdown number stays hidden until CoCount turns
            // it on.
            SetActiveCount(false);
        }

        /// <summary>
        /// Keeps the two views exclusive: true shows the count group and hides the description, and
        /// false does the reverse.
        /// </summary>
        public void SetActiveCount(bool flag)
        {
            _goCount.SetActive(flag);
            _lbDesc.gameObject.SetActive(!flag);
        }

        /// <summary>
        /// Both guild grade types get one description string and every other play type gets the
        /// other, the same pair of types that IsGuild tests.
        /// </summary>
        public void SetDesc(Define.PLAY_TYPE playType)
        {
            if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR ||
                playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
            {
                _lbDesc.text = StringManager.Instance().GetString("s2499");
            }
            else
            {
                _lbDesc.text = StringManager.Instance().GetString("s1871");
            }
        }

        public void SetCount(string count)
        {
            _lbCount.text = count;
        }
    }

    private void InitComponent()
    {
        GameObject go = util.Find(gameObject, "AnchorBottom/room_info");

        _lbStyle = util.GetComponent<UILabel>(go, "style/lb_style");
        _lbMode = util.GetComponent<UILabel>(go, "mode/lb_mode");
        _lbStartMoney = util.GetComponent<UILabel>(go, "start_money/lb_money");
        _lbMap = util.GetComponent<UILabel>(go, "map/lb_map");

        // Looked up from the root gameObject, not from the room_info node used above, so the alarm
        // can sit under a different anchor.
        _alarm.InitComponent(util.Find(gameObject, "Anchor/room_alarm"));
    }

    public void Initialize(GUIroom guiRoom)
    {
        _guiRoom = guiRoom;
        util.Unused(_guiRoom);

        // The Alarm must be constructed before InitComponent, which calls _alarm.InitComponent.
        _alarm = new Alarm();
        InitComponent();

        Define.PLAY_TYPE playType = (Define.PLAY_TYPE) GameGlobal.Instance().RoomInfo.playType;

        // The grade-info row for this play type supplies startJoy, which is shown in the short
        // money format.
        CLASS_GRADE_INFO info = DataManager.instance.GetClassGradeInfo((int) playType);
        _lbStartMoney.text = StringManager.Instance().GetSimpleStringFromMoney(info.startJoy);
        SetMapData();
        SetStyleData(playType);
        SetModeData(playType);

        _alarm.SetDesc(playType);
    }

    /// <summary>
    /// True only for the two guild grade play types.
    /// </summary>
    private bool IsGuild(Define.PLAY_TYPE playType)
    {
        if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
        {
            return true;
        }

        return false;
    }

    private void SetMapData()
    {
        MAP_BASE_INFO info = DataManager.instance.GetMapBaseInfo(GameGlobal.Instance().RoomInfo.mapID);
        _lbMap.text = StringManager.Instance().GetString(info.name);
    }

    private void SetStyleData(Define.PLAY_TYPE playType)
    {
        // Stays empty when no branch below matches, and that empty key is then passed to the final
        // lookup.
        string strStyle = string.Empty;

        bool isFreeMatch = DataManager.instance.IsPlayTypeFree(playType);

        // Free play types are checked first, so they get the invitational label whatever their
        // grade.
        if (isFreeMatch)
        {
            strStyle = StringManager.Instance().GetString("class_invitational");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ROOKIE ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE)
        {
            strStyle = StringManager.Instance().GetString("s2227");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ADVANCED ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_ADVANCED ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED)
        {
            strStyle = StringManager.Instance().GetString("class_name_advanced");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_PRO ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_PRO ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO)
        {
            strStyle = StringManager.Instance().GetString("s2228");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_MASTER ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_MASTER ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER)
        {
            strStyle = StringManager.Instance().GetString("s2229");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_GRAND ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_GRAND ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND)
        {
            strStyle = StringManager.Instance().GetString("s2230");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_UNIVERS ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_DUEL_2_UNIVERS ||
                 playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS)
        {
            strStyle = StringManager.Instance().GetString("class_name_universe");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
        {
            strStyle = StringManager.Instance().GetString("s2494");
        }
        else if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR)
        {
            strStyle = StringManager.Instance().GetString("s2495");
        }

        _lbStyle.text = StringManager.Instance().GetString(strStyle);
    }

    /// <summary>
    /// Every team-of-four play type, graded or free, gets one mode string, and all others get the
    /// other.
    /// </summary>
    private void SetModeData(Define.PLAY_TYPE playType)
    {
        if (playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ROOKIE ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_ADVANCED ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_PRO ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_MASTER ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GRAND ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_UNIVERS ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MINOR ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4 ||
            playType == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4)
        {
            _lbMode.text = StringManager.Instance().GetString("s1210");
        }
        else
        {
            _lbMode.text = StringManager.Instance().GetString("s1209");
        }
    }

    public void StartCount()
    {
        // Records the room's play type as the current grade type before anything else reads it.
        GameGlobal.Instance().SetCurGradeType((Define.PLAY_TYPE) GameGlobal.Instance().RoomInfo.playType);

        // Only the host sends the auto-match request, using the room's play type and
        // GameGlobal.curMapID.
        if (GameGlobal.Instance().isHost)
        {
            //--- host send auto_match package
            NetworkProcess.Instance()
                .Send_CG_AUTO_MATCH((Define.PLAY_TYPE) GameGlobal.Instance().RoomInfo.playType,
                    GameGlobal.Instance().curMapID);
        }

        // Stopping first makes a repeated call restart the countdown instead of running two at
        // once; both calls use the string form so the stop can find it.
        StopCoroutine("CoCount");
        StartCoroutine("CoCount", 5);
    }

    public void StopCount()
    {
        StopCoroutine("CoCount");
    }

    /// <summary>
    /// Displays the integer part of the remaining time and plays a numbered voice clip each second.
    /// For example, a duration of 5 shows 5, 4, 3, 2, 1, one second apart, and the loop ends after
    /// about five seconds.
    /// </summary>
    private IEnumerator CoCount(float duration)
    {
        _alarm.SetActiveCount(true);

        while (duration > 0f)
        {
            _alarm.SetCount(((int) duration).ToString());

            // audio : countdown
            string sName = string.Format("Sound/Voice_Ingame_Dice_{0}", duration);
            // The clip name is built from the current duration value, so each tick asks for a
            // differently numbered clip.
            SoundManager.instance.Play(new SoundInfo {
                isBGM = false,
                soundName = sName
            });

            yield return new WaitForSeconds(1f);
            duration -= 1;
        }

        // If the disconnect popup is up, the coroutine ends without changing scene or showing
        // popups.
        if (NetworkProcess.Instance()._showDisconnectPopup)
        {
            yield break;
        }

        // The ready flag is cleared before the scene change, so a later countdown does not see a
        // stale true.
        if (GameGlobal.Instance().isInGameReady)
        {
            GameGlobal.Instance().isInGameReady = false;

            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GAME, false);
        }
        else
        {
            Define.PLAY_TYPE playType = (Define.PLAY_TYPE) GameGlobal.Instance().RoomInfo.playType;

            // This is a range test on the enum's numeric order, from the rookie-newbie value
            // through the guild-major value; types outside that range fall to the common match
            // popup.
            if (playType >= Define.PLAY_TYPE.PLAY_TYPE_GRADE_INDIVIDUAL_3_ROOKIE_NEWBE &&
                playType <= Define.PLAY_TYPE.PLAY_TYPE_GRADE_TEAM_4_GUILD_MAJOR)
            {
                var info = new PopupInfo();
                info.popupType = PopupManager.POPUPTYPE.ROOM_WAITING_USER;
                PopupManager.ShowPopupEx(info);

                // Polls once a second for the ready flag, and once it is set, closes the waiting
                // popup if one is found.
                while (true)
                {
                    yield return new WaitForSeconds(1f);

                    if (GameGlobal.Instance().isInGameReady)
                    {
                        Room_Waiting_User_Popup popup =
                            PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.ROOM_WAITING_USER) as
                                Room_Waiting_User_Popup;
                        if (popup)
                        {
                            popup.Close();
                            // The short wait after closing the popup gives it a moment before the
                            // scene change.
                            yield return new WaitForSeconds(.1f);
                        }

                        GameGlobal.Instance().isInGameReady = false;
                        GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GAME, false);
                    }
                }
            }
            else
            {
                var info = new PopupInfo();
                info.popupType = PopupManager.POPUPTYPE.COMMON_MATCH;
                PopupManager.ShowPopupEx(info);
            }
        }
    }
}
