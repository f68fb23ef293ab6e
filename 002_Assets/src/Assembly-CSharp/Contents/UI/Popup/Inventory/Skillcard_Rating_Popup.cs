/*
 * Lets the player rate a skill card from one to five stars and sends the rating to the server.
 * Initialize binds the star and button objects and keeps the owning detail popup. Show records the
 * skill type and whether this is a re-rating, and shows the matching button. For a first rating it
 * also shows the reward read from misc server data. Picking a star refills the star sprites.
 * Sending posts either a rating-with-reward request or an update request; on success it stores the
 * rating, refreshes the skill scene's book and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using ObveVik.Packet;
public class Skillcard_Rating_Popup : POPUP_Base
{
    private List<UISprite> _lstSpStarPoint = new List<UISprite>();
    /// <summary>
    /// True when the card was already rated; it selects the update request and the re-rating
    /// button.
    /// </summary>
    private bool _re = false;
    /// <summary>
    /// Number of stars selected; zero means nothing has been picked yet and blocks sending.
    /// </summary>
    private float _curRating = 0f;
    private int _skillType = 0;
    private Skillcard_Detail_Popup _owner;
    private GameObject _goBtnRating;
    private GameObject _goBtnRatingRe;
    private UITexture _texRewardIco;
    private UILabel _lblRewardValue;
    void InitComponent()
    {
        for (int i = 1; i <= 5; i++)
        {
            // The star objects are named 1 to 5, and OnButton_btn_star parses the clicked parent's
            // name to get the rating.
            UISprite sp = util.GetComponent<UISprite>(gameObject, string.Format("5star/{0}/Foreground", i));
            _lstSpStarPoint.Add(sp);
            UIEventListener.Get(sp.transform.parent.gameObject).onClick = OnButton_btn_star;
        }
        _goBtnRating = util.Find(gameObject, "btn_rating");
        _goBtnRatingRe = util.Find(gameObject, "btn_rating_re");
        _texRewardIco = util.GetComponent<UITexture>(_goBtnRating, "gem/tx_ico");
        _lblRewardValue = util.GetComponent<UILabel>(_goBtnRating, "gem/lb_num");
        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
    }
    public void Initialize(Skillcard_Detail_Popup owner)
    {
        InitComponent();
        _owner = owner;
    }
    public void Show(int skillType, bool re)
    {
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
        _skillType = skillType;
        _re = re;
        gameObject.SetActive(true);
        _goBtnRating.SetActive(!_re);
        _goBtnRatingRe.SetActive(_re);
        if (_goBtnRating.activeSelf)
        {
            // The reward type, info and amount are stored as strings, and int.Parse throws on a
            // value that is not numeric.
            int itemType = int.Parse(DataManager.instance._mapMiscServerData[MISC_SERVER_DATA.SkillCardRating_Reward_ItemType.ToString()]);
            int itemInfo = int.Parse(DataManager.instance._mapMiscServerData[MISC_SERVER_DATA.SkillCardRating_Reward_ItemInfo.ToString()]);
            int itemValue = int.Parse(DataManager.instance._mapMiscServerData[MISC_SERVER_DATA.SkillCardRating_Reward_ItemValue.ToString()]);
            string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)itemType, itemInfo);
            UtilForNGUI.SetTexture2(_texRewardIco, (texName));
            _lblRewardValue.text = string.Format("+{0}", itemValue);
        }
    }
    private void RefreshRating()
    {
        // Each star gets a full, empty or partial fill. With a rating of 2.5, stars 0 and 1 fill
        // to 1, star 2 fills to 0.5, and stars 3 and 4 stay at 0.
        for (int i = 0; i < _lstSpStarPoint.Count; i++)
        {
            UISprite sp = _lstSpStarPoint[i];
            float f = (float)i;
            float f2 = f + 1f;
            if (f2 <= _curRating)
            {
                sp.fillAmount = 1f;
                continue;
            }
            if (f >= _curRating)
            {
                sp.fillAmount = 0f;
                continue;
            }
            sp.fillAmount = _curRating - (float)i;
        }
    }
    private void RefreshOwner(int skillType, float rating)
    {
        // Stores the server-confirmed rating, then refreshes the book only when the current skill
        // scene's root is a GUIskill.
        GameGlobal.Instance().Inventory.AddOrUpdateSkillCardRating(skillType, rating);
        Skillcard_Book_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.SKILL_BOOK) as Skillcard_Book_Popup;
        if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_SKILL)
        {
            GUIskill gui = GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIskill;
            if (gui != null)
                gui.RefreshBookNew();
        }
    }
    public void SendRating(bool re)
    {
        // Zero means no star was chosen, so a toast is shown and no request goes out.
        if (_curRating == 0f)
        {
            PopupManager.ShowToastID("ERROR_SKILLCARD_RATING_FAIL2");
            return;
        }
        if (!re)
        {
            WebNetworkMgr.instance.SendMiscSkillCardRatingAndReward( pw =>
            {
                // Ignores the response if this popup is gone or the request failed. Otherwise the
                // type and rating returned by the server update local state.
                if (util.Disconnected(this))
                    return;
                if (!pw._Success)
                    return;
                PopupManager.ShowToastID("SKILLCARD_RATING_SUCCESS");
                PacketReceiveMiscSkillCardRatingAndReward rec = pw._ReceivePacket as PacketReceiveMiscSkillCardRatingAndReward;
                RefreshOwner(rec.item.skillcardType, rec.item.rating);
                Close();
            },  _skillType,  _curRating, true);
        }
        else
        {
            WebNetworkMgr.instance.SendMiscSkillCardRatingUpdate( pw =>
            {
                if (util.Disconnected(this))
                    return;
                if (!pw._Success)
                    return;
                PopupManager.ShowToastID("SKILLCARD_RATING_SUCCESS");
                PacketReceiveMiscSkillCardRatingUpdate rec = pw._ReceivePacket as PacketReceiveMiscSkillCardRatingUpdate;
                RefreshOwner(rec.item.skillcardType, rec.item.rating);
                Close();
            },  _skillType,  _curRating, true);
        }
    }
    void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }
    void OnButton_btn_close(GameObject goBtn)
    {
        Close();
    }
    void OnButton_btn_rating(GameObject goBtn)
    {
        SendRating(false);
    }
    void OnButton_btn_rating_re(GameObject goBtn)
    {
        SendRating(true);
    }
    void OnButton_btn_star(GameObject goBtn)
    {
        int star = 0;
        // A name that is not a number leaves star at 0, which empties every star and blocks
        // sending.
        int.TryParse(goBtn.name, out star);
        _curRating = star;
        RefreshRating();
    }
}
