/*
 * Shows one skill card in the book popup, with optional new, rate and blind markers and a click
 * callback. It is built either from a SkillCardItem directly or from a book entry, which is
 * resolved to the item of its type at max level and turned into a temporary card. A nonzero order
 * stacks the widgets' depths, so overlapping cards draw in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skillcard_Popup_Book_Card : MonoBehaviour
{
    private GUIskill.SkillCardItem _skillCardItem = null;
    private GameObject _goBlind = null;
    private GameObject _goNew = null;
    private GameObject _goRate = null;
    private UITexture _texImg = null;
    private UILabel _lblName = null;
    private UILabel _lblDesc = null;
    private Dictionary<int, GameObject> _dicGoStar = new Dictionary<int, GameObject>();
    /// <summary>
    /// Base widget depth. 0 leaves the prefab depths unchanged.
    /// </summary>
    private int _skillCardOrder = 0;
    private GameObject _goUnique = null;



    public GUIskill.SkillCardItem _SkillCardItem
    {
        get { return _skillCardItem; }
    }

    private System.Action<Skillcard_Popup_Book_Card> _clickCb = null;

    private void InitComponent()
    {
        _lblName = util.GetComponent<UILabel>(gameObject, "name");
        _lblDesc = util.GetComponent<UILabel>(gameObject, "desc");

        _goBlind = util.Find(gameObject, "black_cover");
        _goBlind.SetActive(false);

        _goNew = util.Find(gameObject, "ico_new");
        _goNew.SetActive(false);

        _goRate = util.Find(gameObject, "ico_point");
        _goRate.SetActive(false);

        _texImg = util.GetComponent<UITexture>(gameObject, "IMG_SKILL");

        _dicGoStar.Clear();
        for (int i = 2; i <= 5; i++)
        {
            GameObject goStar = util.Find(gameObject, string.Format("{0}star", i));
            _dicGoStar.Add(i, goStar);
        }

        _goUnique = util.Find(gameObject, "unique_star");

        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    public void SetClickCb(System.Action<Skillcard_Popup_Book_Card> cb)
    {
        _clickCb = cb;
    }

    public void Initialize(GUIskill.SkillCardItem skillCardItem, int skillCardOrder = 0)
    {
        _skillCardItem = skillCardItem;
        _skillCardOrder = skillCardOrder;
        InitComponent();
        SetInfo();
        SetImg();
    }

    /// <summary>
    /// Scans the skill card item map for an entry with the same type whose level equals max_level,
    /// and the first match wins. With no match it returns before InitComponent, leaving the card
    /// unfilled.
    /// </summary>
    public void Initialize(SkillCardBookInfo info, int skillCardOrder = 0)
    {
        ITEM_SKILLCARD data = null;

        var temp = DataManager.instance._itemSkillCardMap.GetEnumerator();
        while (temp.MoveNext())
        {
            if(temp.Current.Value.type == info.type)
            {
                if(temp.Current.Value.level == info.max_level)
                {
                    data = temp.Current.Value;
                    break;
                }
            }
        }

        if(data == null)
        {
            return;
        }

        // A temporary user item with only the item id set is built from the matched data and
        // passed to SkillCard.Create.
        USER_ITEM_SKILL tempUserItem = new USER_ITEM_SKILL();
        tempUserItem.iteminfo_skill_ID = data.id;

        SkillCard skillCard = SkillCard.Create(tempUserItem);

        var skillCardItem = new GUIskill.SkillCardItem();

        skillCardItem.Add(skillCard);

        _skillCardItem = skillCardItem;
        _skillCardOrder = skillCardOrder;
        InitComponent();
        SetInfo();
        SetImg();
    }

    private GUIskill GetGuiSkill()
    {
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_SKILL)
        {
            GodLib.MLog.LogError("Current Scene must be SCENE_SKILL");
            return null;
        }

        return GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIskill;
    }

    public void SetBlind(bool flag)
    {
        _goBlind.SetActive(flag);
    }

    public void SetNew(bool flag)
    {
        _goNew.SetActive(flag);
    }

    public void SetRate(bool flag)
    {
        _goRate.SetActive(flag);
    }

    private void SetInfo()
    {
        long now = TimeManager.GetCurrntUTCTime();

        // 이름
        _lblName.text = StringManager.Instance().GetString(_skillCardItem._SkillCard.skillCardInfo.nameStrID);

        // 설명
        _lblDesc.text = StringManager.Instance().GetSkillCardDesc(_skillCardItem._SkillCard.skillCardInfo, now);

        // 등급
        int level = _SkillCardItem._SkillCard.skillCardInfo.level;

        UIWidget widget = null;
        // level is used directly as a key into rows 2..5, so any other level throws
        // KeyNotFoundException, unique cards included.
        GameObject goCustomFrame = util.Find(_dicGoStar[level], "Background", false);
        GameObject goNGUIFrame = util.Find(gameObject, "custom_frame", false);


        // Layers the depths from the order. For example, order 10 gives the image 10, the star row
        // background 11, description and name 12, and the star icons 13 in SetStar.
        if (_skillCardOrder != 0)
        {
            widget = _texImg.gameObject.GetComponent<UIWidget>();
            widget.depth = _skillCardOrder;

            widget = goCustomFrame.GetComponent<UIWidget>();
            widget.depth = _skillCardOrder + 1;

            widget = _lblDesc.gameObject.GetComponent<UIWidget>();
            widget.depth = _skillCardOrder + 2;

            widget = _lblName.gameObject.GetComponent<UIWidget>();
            widget.depth = _skillCardOrder + 2;
        }


        if (_SkillCardItem._SkillCard.skillCardInfo.isUnique > 0)
        {
            _goUnique.SetActive(true);
            SetStar(widget, 0);
        }
        else
        {
            _goUnique.SetActive(false);

            SetStar(widget, level);
        }

        // A non-empty customFrame replaces the star row's Background with an NGUI sprite of that
        // name.
        if (!string.IsNullOrEmpty(_skillCardItem._SkillCard.skillCardInfo.customFrame))
        {
            goCustomFrame.SetActive(false);
            goNGUIFrame.SetActive(true);

            UtilForNGUI.SetSprite2(goNGUIFrame.GetComponent<UISprite>(), _skillCardItem._SkillCard.skillCardInfo.customFrame);
        }
        else
        {
            goCustomFrame.SetActive(true);
            goNGUIFrame.SetActive(false);
        }

        
    }

    private void SetImg()
    {
        string imgPath = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _SkillCardItem._SkillCard.skillCardInfo.spriteName);
        UtilForNGUI.SetTexture2(_texImg, imgPath);
    }

    /// <summary>
    /// widget serves only as a scratch variable here. For the matching row with a nonzero order,
    /// icons ico_1 through ico_level are raised, so level 4 raises ico_1 to ico_4. Level 0 matches
    /// no row, so no depth changes.
    /// </summary>
    private void SetStar(UIWidget widget, int level)
    {
        Dictionary<int, GameObject>.Enumerator enumerator = _dicGoStar.GetEnumerator();
        while (enumerator.MoveNext())
        {
            bool flag = enumerator.Current.Key == level;
            enumerator.Current.Value.SetActive(flag);

            if (flag)
            {
                if (_skillCardOrder != 0)
                {
                    for( int i=1; i<=level; ++i )
                    {
                        GameObject goStar = util.Find(enumerator.Current.Value.gameObject, string.Format("ico_{0}", i));
                        widget = goStar.GetComponent<UIWidget>();
                        widget.depth = _skillCardOrder + 3;
                    }
                }
            }
        }
    }

    private void OnClickItem(GameObject go)
    {
        if (_clickCb != null)
        {
            _clickCb(this);
        }
    }
}
