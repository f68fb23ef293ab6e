/*
 * Fills one row of the ranking grid from a UserInfo: name, guild, score, portrait, rank badge and
 * national flag. Ranking_Popup calls Initialize whenever the grid shows a row whose ranker is
 * loaded, so one object is refilled for different rankers. The widget lookups in InitComponent are
 * repeated on every call.
 */
using UnityEngine;
using DataTable;

public class Ranking_Popup_Item : UIRootEx
{
    public int                  userkey;

	UITexture                   _texPortrait;
	UILabel                     _lblName;
	UILabel						_lblGuildName;
	UITexture                   _texNationalFlag;
	UILabel                     _lblJoy;
	
    GameObject                  _goRank;
    GameObject                  _goTopRank;
    UISprite                    _spTopRank;
    UILabel                     _lblTopRank;
    UILabel                     _lblNormalRank;

    void InitComponent()
    {
        _texPortrait            = util.GetComponent<UITexture>(gameObject, "char_frame/img_pic/txt_img");
        _lblName                = util.GetComponent<UILabel>(gameObject, "lb_nickname");
        _lblGuildName           = util.GetComponent<UILabel>(gameObject, "lb_guild_name");
        _texNationalFlag        = util.GetComponent<UITexture>(gameObject, "char_frame/national_flag/flag");
        _lblJoy                 = util.GetComponent<UILabel>(gameObject, "joy/lb_joy");

        _goRank                 = util.Find(gameObject, "rank");
        _lblNormalRank          = util.GetComponent<UILabel>(_goRank, "lbl_normal_rank");
        _goTopRank              = util.Find(gameObject, "top_rank");
        _spTopRank              = util.GetComponent<UISprite>(_goTopRank, "sp_bg");
        _lblTopRank             = util.GetComponent<UILabel>(_goTopRank, "lbl_top_rank");
    }

    public void Initialize(UserInfo info, int rank)
    {
        this.InitComponent();

        // Updated on every Initialize so the field matches the ranker this reused row now shows.
        userkey                 = info._userkey32;

        SetInfo(info);
        SetPortrait(info);
        SetGradeInfo(info, rank);
        SetNationalFlag(info);
    }

    void SetPortrait(UserInfo info)
    {
        util.SetRankUserPic(_texPortrait, info.userkey);
    }

    void SetInfo(UserInfo info)
    {
        // Only other players' names are switched to Arial; the owner's row leaves UseArial as it
        // was.
        if (info.userkey != GameGlobal.Instance().OwnerInfo.accountSeq )
        {
            _lblName.UseArial = true;
        }
        
        _lblName.text           = info.nickname;        
		// The guild name is hidden when guildseq is zero or below.
		_lblGuildName.gameObject.SetActive(info.guildseq > 0 );
		// 유저명 그림자효과 영문 폰트
		_lblGuildName.UseArial  = true;
		_lblGuildName.text      = info.guildname;
		_lblJoy.text            = StringManager.Instance().GetStringFromMoney(info.score);
    }

    void SetGradeInfo(UserInfo info, int rank)
    {
        // Ranks 1 to 3 get the top badge and a medal sprite. Every other rank shows its number in
        // the normal badge, and both use the RankingReward_Mark format.
        if (1 <= rank && rank <= 3)
        {
            _goRank.SetActive(false);
            _goTopRank.SetActive(true);
            _lblTopRank.text = string.Format(StringManager.Instance().GetString("RankingReward_Mark"), rank);

            switch (rank)
            {
                case 1: _spTopRank.spriteName = "icon_ranking_1st"; break;
                case 2: _spTopRank.spriteName = "icon_ranking_2nd"; break;
                case 3: _spTopRank.spriteName = "icon_ranking_3rd"; break;
            }
        }
        else
        {
            _goRank.SetActive(true);
            _goTopRank.SetActive(false);
            _lblNormalRank.text = string.Format(StringManager.Instance().GetString("RankingReward_Mark"), rank);
        }
    }

    void SetNationalFlag(UserInfo info)
    {
        NationalFlagInfo data   = DataManager.instance.GetNationalFlagInfo(info.nationalFlag);

        // An unknown flag id hides the flag. It is shown again when a later ranker in this reused
        // row has one.
        if (null == data)
        {
            _texNationalFlag.gameObject.SetActive(false);
            return;
        }

        _texNationalFlag.gameObject.SetActive(true);
        string flagTextureName  = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, 
                                                                                data.resourcePath);
        UtilForNGUI.SetTexture2(_texNationalFlag, flagTextureName);
    }
}
