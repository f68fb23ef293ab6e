/*
 * Shows one stack of identical skill cards as a large list entry that can be dragged onto small
 * equip or mix slots. Initialize wraps the card data, looks up the child widgets, then fills in
 * the name, description, stars, event banner and count. A drag runs on a copy whose _OriginItem is
 * the listed entry, and the start, release and drop are reported to the GUIskill root of the skill
 * scene. While a card's event window is open, a coroutine counts down the remaining time and
 * refreshes the entry when the window ends. Clicks on the entry and on the disassemble plus and
 * minus buttons are passed to callbacks that the owner sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ITEM_skillcard_large_list : GUIGodDragDropItem
{
    /// <summary>
    /// The displayed stack. Its _Count drives the "xN" label, and its _SkillCard supplies every
    /// text, image and star lookup.
    /// </summary>
    private GUIskill.SkillCardItem _skillCardItem = null;
    private GameObject _goBlind = null;
    private GameObject _goSelected = null;
    private GameObject _goDragHighlight = null;
    private UITexture _texImg = null;
    private UILabel _lblName = null;
    private UILabel _lblDesc = null;
    private UILabel _lblCount = null;
    private UILabel _lblEventBuff = null;
    private UILabel _lblEventTime = null;
    private GameObject _goCount = null;
    public GameObject _goDisenchant = null;
    /// <summary>
    /// Star rows keyed by level 2 to 6. SetStar shows only the row whose key equals the level, so
    /// level 0 (used for unique cards) or any level outside 2..6 hides them all.
    /// </summary>
    private Dictionary<int, GameObject> _dicGoStar = new Dictionary<int, GameObject>();
    private GameObject _goDisassembleSelect = null;
    private GameObject _goUnique = null;
    private UILabel _lblDisassembleCount = null;
    private UIButton _btnDisassembleAdd = null;
    private GameObject _goDisassembleAddNoUse = null;
    private UIButton _btnDisassembleReduce = null;

    public GUIskill.SkillCardItem _SkillCardItem
    {
        get { return _skillCardItem; }
    }

    private System.Action<ITEM_skillcard_large_list> _clickCb = null;
    private System.Action<ITEM_skillcard_large_list> _clickDiassembleAddCb = null;
    private System.Action<ITEM_skillcard_large_list> _clickDiassembleReduceCb = null;

    public override void InitComponent()
    {
        _lblName = util.GetComponent<UILabel>(gameObject, "name");
        _lblDesc = util.GetComponent<UILabel>(gameObject, "desc");
        _lblCount = util.GetComponent<UILabel>(gameObject, "name/Count/label");
        _lblEventBuff = util.GetComponent<UILabel>(gameObject, "event_hologram/event");
        _lblEventTime = util.GetComponent<UILabel>(gameObject, "event_hologram/time");

        _goCount = util.Find(gameObject, "name/Count");

        _goBlind = util.Find(gameObject, "black_cover");
        _goBlind.SetActive(false);
        _goSelected = util.Find(gameObject, "frame_select");
        _goSelected.SetActive(false);
        _goDragHighlight = util.Find(gameObject, "drag");
        _goDragHighlight.SetActive(false);
        _texImg = util.GetComponent<UITexture>(gameObject, "IMG_SKILL");


        // Clearing first lets InitComponent run again on every Initialize without Add throwing on
        // a duplicate key.
        _dicGoStar.Clear();
        for (int i = 2; i <= 6; i++)
        {
            GameObject goStar = util.Find(gameObject, string.Format("{0}star", i));
            _dicGoStar.Add(i, goStar);
        }

        _goUnique = util.Find(gameObject, "unique_star");

        _goDisenchant = util.Find(gameObject, "disenchant");
        UIEventListener.Get(util.Find(gameObject, "disenchant")).onClick = OnClickDisenchant;

        UIEventListener.Get(gameObject).onClick = OnClickItem;

        _goDisassembleSelect = util.Find(gameObject, "disassemble_select");
        _lblDisassembleCount = util.GetComponent<UILabel>(gameObject, "disassemble_select/lb_value");
        _btnDisassembleAdd = util.GetComponent<UIButton>(gameObject, "disassemble_select/btn_plus");
        _goDisassembleAddNoUse = util.Find(gameObject, "disassemble_select/btn_plus_disable");
        _btnDisassembleReduce = util.GetComponent<UIButton>(gameObject, "disassemble_select/btn_minus");
        UIEventListener.Get(_btnDisassembleAdd.gameObject).onClick = OnClickDisassembleAdd;
        UIEventListener.Get(_btnDisassembleReduce.gameObject).onClick = OnClickDisassembleReduce;

        // A press records this entry's origin in GUIskill. SetClickCb removes this handler outside
        // the skill scene, where GetGuiSkill returns null.
        UIEventListener.Get(gameObject).onPress = OnPressSkillCard;
    }

    /// <summary>
    /// Passing isSkillScene as false clears onPress, so OnPressSkillCard, which dereferences the
    /// skill scene's GUIskill, never runs elsewhere.
    /// </summary>
    public void SetClickCb(System.Action<ITEM_skillcard_large_list> cb, bool isSkillScene = true)
    {
        _clickCb = cb;

        if (!isSkillScene)
            UIEventListener.Get(gameObject).onPress = null;
    }

    public void SetClickDeassembleAddCb(System.Action<ITEM_skillcard_large_list> cb)
    {
        _clickDiassembleAddCb = cb;
    }

    public void SetClickDeassembleReduceCb(System.Action<ITEM_skillcard_large_list> cb)
    {
        _clickDiassembleReduceCb = cb;
    }

    /// <summary>
    /// The order matters. Base registration and the accepted drop types come first. _skillCardItem
    /// must be set before InitComponent, SetInfo and SetImg read it. The selection, drag highlight,
    /// disenchant and disassemble overlays are reset last, so a reused entry starts clean.
    /// </summary>
    public void Initialize(GUIskill.SkillCardItem skillCardItem, int slotIndex)
    {
        base.Initialize(GUIGodDragDropItem.Type.SKILL_LARGE, slotIndex);
        RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP);
        RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_SMALL_MIX);

        _skillCardItem = skillCardItem;
        InitComponent();
        SetInfo();
        SetImg();
        SetSelected(false);
        SetDragHighlight(false);
        SetDisenchant(false);
        ClearDisassemble();
    }

    /// <summary>
    /// Same setup for a single card. The card is wrapped in a new SkillCardItem holding only that
    /// card.
    /// </summary>
    public void Initialize(SkillCard skillcard, int slotIndex)
    {
        base.Initialize(GUIGodDragDropItem.Type.SKILL_LARGE, slotIndex);
        RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_SMALL_EQUIP);
        RegisterDropPossibleType(GUIGodDragDropItem.Type.SKILL_SMALL_MIX);

        GUIskill.SkillCardItem skillCardItem = new GUIskill.SkillCardItem();
        skillCardItem.Add(skillcard);

        _skillCardItem = skillCardItem;
        InitComponent();
        SetInfo();
        SetImg();
        SetSelected(false);
        SetDragHighlight(false);
        SetDisenchant(false);
        ClearDisassemble();
    }

    /// <summary>
    /// Logs an error and returns null outside SCENE_SKILL. Callers use the result without a null
    /// check, so the drag and press handlers assume the skill scene.
    /// </summary>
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

    public void SetSelected(bool flag)
    {
        _goSelected.SetActive(flag);
    }

    public void SetDragHighlight(bool flag)
    {
        _goDragHighlight.SetActive(flag);
    }

    /// <summary>
    /// Ticks once a second toward eventEndTime. With more than 24*3600 left (a day, so these times
    /// are in seconds), the label shows days; otherwise it shows hours, minutes and seconds. At or
    /// past expiry it calls SetInfo, which then hides the event banner and does not restart the
    /// timer, and the loop ends.
    /// </summary>
    IEnumerator EventTimer()
    {
        long expiredTime = _skillCardItem._SkillCard.skillCardInfo.eventEndTime;
        while (true)
        {
            long remainTime = expiredTime - TimeManager.GetCurrntUTCTime();

            if (remainTime <= 0)
            {
                this.SetInfo();

                yield break;
            }

            if (remainTime > (24 * 3600))
            {
                _lblEventTime.text = StringManager.Instance().TimeToStrDay(remainTime, "SKILL_EVENT_TIME");
            }
            else
            {
                _lblEventTime.text = string.Format(StringManager.Instance().GetString("SKILL_EVENT_TIME_HOUR"), StringManager.Instance().TimeToStrHMS(remainTime));
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void OnEnable()
    {
        // Unity stops coroutines when an object is disabled, so an event that is still running
        // restarts its countdown here. Starting by name lets StopCoroutine("EventTimer") cancel
        // any earlier run first.
        if (_skillCardItem != null && TimeManager.GetCurrntUTCTime() < _skillCardItem._SkillCard.skillCardInfo.eventEndTime)
        {

            StopCoroutine("EventTimer");
            StartCoroutine("EventTimer");
        }
    }

    private void SetInfo()
    {
        // A single "now" snapshot is used for the description and the event check, so both see the
        // same moment.
        long now = TimeManager.GetCurrntUTCTime();

        // 이름
        _lblName.text = StringManager.Instance().GetString(_skillCardItem._SkillCard.skillCardInfo.nameStrID);

        // 설명
        _lblDesc.text = StringManager.Instance().GetSkillCardDesc(_skillCardItem._SkillCard.skillCardInfo, now);

        // 등급
        int level = _SkillCardItem._SkillCard.skillCardInfo.level;
        // Unique cards show the unique marker and pass 0 to hide every star row.
        if (_SkillCardItem._SkillCard.skillCardInfo.isUnique > 0)
        {
            _goUnique.SetActive(true);
            SetStar(0);
        }
        else
        {
            _goUnique.SetActive(false);
            SetStar(level);
        }


        // 이벤트 스킬이라면
        bool flag = now < _skillCardItem._SkillCard.skillCardInfo.eventEndTime;
        // The event banner is visible only while now is before eventEndTime.
        util.Find(gameObject, "event_hologram").SetActive(flag);
        if (flag)
        {
            // 이벤트 설명
            if (_skillCardItem._SkillCard.skillCardInfo.eventScriptList.Count > 0)
            {
                // For each event script, the first argument that differs from the matching normal
                // script argument sets the value to event minus normal, and a later script with a
                // difference overwrites an earlier one. For example, "30" against "20" gives 10.
                // An argument that does not parse as an int counts as 0. scriptList needs at least
                // as many entries and args as eventScriptList.
                int chageBuff = 0;

                int scriptCount = _skillCardItem._SkillCard.skillCardInfo.eventScriptList.Count;
                for (int k = 0; k < scriptCount; k++)
                {
                    int buffCount = _skillCardItem._SkillCard.skillCardInfo.eventScriptList[k].args.Length;
                    for (int j = 0; j < buffCount; j++)
                    {
                        if (_skillCardItem._SkillCard.skillCardInfo.eventScriptList[k].args[j] != _skillCardItem._SkillCard.skillCardInfo.scriptList[k].args[j])
                        {
                            int tempNum;
                            int.TryParse(_skillCardItem._SkillCard.skillCardInfo.eventScriptList[k].args[j], out tempNum);
                            int curNum;
                            int.TryParse(_skillCardItem._SkillCard.skillCardInfo.scriptList[k].args[j], out curNum);

                            chageBuff = tempNum - curNum;

                            break;
                        }
                    }
                }
                _lblEventBuff.text = string.Format(StringManager.Instance().GetString(_skillCardItem._SkillCard.skillCardInfo.eventStrID), chageBuff);
            }
            else if (_skillCardItem._SkillCard.skillCardInfo.eventBuffList.Count > 0)
            {
                // When no event scripts exist, the third argument of the first event buff fills
                // the event text instead.
                _lblEventBuff.text = string.Format(StringManager.Instance().GetString(_skillCardItem._SkillCard.skillCardInfo.eventStrID), _skillCardItem._SkillCard.skillCardInfo.eventBuffList[0].args[2]);
            }

            util.Find(gameObject, "event_sticker").SetActive(!string.IsNullOrEmpty(_skillCardItem._SkillCard.skillCardInfo.eventSticker));

            // StartCoroutine cannot run on an inactive object. In that case OnEnable starts the
            // timer once the entry is shown.
            if (gameObject.activeInHierarchy)
            {
                StopCoroutine("EventTimer");
                StartCoroutine("EventTimer");
            }
        }
        else
        {
            util.Find(gameObject, "event_sticker").SetActive(false);
        }

        // 카드갯수
        int count = _SkillCardItem._Count;
        _lblCount.text = string.Format("x{0}", count);
        // A stack of one hides the count; the "xN" badge appears only from 2 upward.
        _goCount.SetActive(count > 1);
    }

    /// <summary>
    /// Changes only the displayed count and leaves the stack untouched; SetInfo later restores the
    /// real value. Drag handling uses this.
    /// </summary>
    public void SetCountForce(int forceCount)
    {
        int count = forceCount;
        _lblCount.text = string.Format("x{0}", count);
        _goCount.SetActive(count > 1);
    }

    private void SetImg()
    {
        string imgPath = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _SkillCardItem._SkillCard.skillCardInfo.spriteName);
        UtilForNGUI.SetTexture2(_texImg, imgPath);
    }

    /// <summary>
    /// Walks every star row, activating the one whose key matches and deactivating the rest.
    /// </summary>
    private void SetStar(int level)
    {
        Dictionary<int, GameObject>.Enumerator enumerator = _dicGoStar.GetEnumerator();
        while (enumerator.MoveNext())
        {
            bool flag = enumerator.Current.Key == level;
            enumerator.Current.Value.SetActive(flag);
        }
    }

    private void OnClickItem(GameObject go)
    {
        if (_clickCb != null)
        {
            _clickCb(this);
        }
    }

    void OnClickDisenchant(GameObject go)
    {
        // Grade 4 and above asks for confirmation in an OK/Cancel popup before sending. Lower
        // grades check the dust cap instead.
        if (4 <= _skillCardItem._SkillCard.grade)
        {
            PopupInfo info = new PopupInfo();
            info.okAction = delegate ()
            {
                SendDisenchatSkillcard();
            };
            info.popupType = PopupManager.POPUPTYPE.OKCANCEL;
            info.message = StringManager.Instance().GetString("skill_div_alert");

            PopupManager.ShowPopupEx(info);
        }
        else
        {
            // The global data entry at index 7 is the cap compared with the wallet's skill-card
            // dust. At or above it, only an OK popup is shown.
            long dustMax = DataManager.instance._globalDataList[7].value;
            long dustCurrent = GameGlobal.Instance().WalletInfo.skillcard_dust_value;

            if (dustMax <= dustCurrent)
            {
                PopupInfo info = new PopupInfo();
                info.popupType = PopupManager.POPUPTYPE.OK;
                info.message = StringManager.Instance().GetString("skill_dust_full");
                PopupManager.ShowPopupEx(info);
                return;
            }

            SendDisenchatSkillcard();
        }
    }

    void SendDisenchatSkillcard()
    {
    }

    /// <summary>
    /// Runs on the dragged copy, which turns half transparent and shows a count of 1. The listed
    /// origin shows one fewer. For example, a stack of 3 shows x2, and a stack of 2 shows 1, which
    /// hides its badge.
    /// </summary>
    protected override void OnDragDropStart(GameObject goOrigin)
    {
        base.OnDragDropStart(goOrigin);

        _uiWidget.alpha = 0.5f;

        ITEM_skillcard_large_list originItem = this._OriginItem as ITEM_skillcard_large_list;

        int count = originItem._SkillCardItem._Count;
        count -= 1;
        originItem.SetCountForce(count);

        this.SetCountForce(1);

        GetGuiSkill().OnSkillCardDragStart(originItem);
    }

    /// <summary>
    /// Restores opacity and the origin's real count through SetInfo, then reports the release. A
    /// drop outside any target (null) stops there. Otherwise the origin's highlight is cleared and
    /// GUIskill handles the drop onto targetItem.
    /// </summary>
    protected override void ProcessOnDragDropRelease(GUIGodDragDropItem targetItem)
    {
        base.ProcessOnDragDropRelease(targetItem);

        _uiWidget.alpha = 1.0f;

        ITEM_skillcard_large_list originItem = this._OriginItem as ITEM_skillcard_large_list;

        originItem.SetInfo();

        GetGuiSkill().OnSkillCardRelease(originItem);

        if (targetItem == null)                         // 드래그하다가 바깥으로 빠져나온 경우
        {
            return;
        }

        originItem.SetDragHighlight(false);

        GetGuiSkill().OnSkillCardDrop(originItem, targetItem);
    }

    public void PlayEquipEffect()
    {
    }

    protected override void OnFinishMoveSpring()
    {
        SetDragHighlight(false);
    }

    public void SetDisenchant(bool flag)
    {
        _goDisenchant.SetActive(flag);
    }

    void OnClickDisassembleAdd(GameObject go)
    {
        if (_clickDiassembleAddCb != null)
        {
            _clickDiassembleAddCb(this);
        }
    }

    void OnClickDisassembleReduce(GameObject go)
    {
        if (_clickDiassembleReduceCb != null)
        {
            _clickDiassembleReduceCb(this);
        }
    }

    /// <summary>
    /// A 0/0 selection hides the disassemble selector and restores the normal count badge.
    /// </summary>
    public void ClearDisassemble()
    {
        SetDisassembleCount(0, 0);
    }

    /// <summary>
    /// Shows the disassemble selector as "cur/max", with cur clamped to max. For example, (5, 3)
    /// shows 3/3 with plus swapped for its disabled look. If either value is zero, the selector is
    /// hidden and the count badge returns for stacks above 1. While the selector is shown, the
    /// count badge stays hidden.
    /// </summary>
    public void SetDisassembleCount(int curCount, int maxCount)
    {
        if (curCount > maxCount)
        {
            curCount = maxCount;
        }

        if (maxCount == 0 || curCount == 0)
        {
            _goDisassembleSelect.SetActive(false);
            _lblDisassembleCount.text = string.Empty;
            _btnDisassembleAdd.gameObject.SetActive(false);
            _goDisassembleAddNoUse.SetActive(false);
            _btnDisassembleReduce.gameObject.SetActive(false);

            bool setActiveCount = true;
            if (_SkillCardItem._Count <= 1)
                setActiveCount = false;

            _goCount.SetActive(setActiveCount);
        }
        else
        {
            _goDisassembleSelect.SetActive(true);
            _lblDisassembleCount.text = string.Format("{0}/{1}", curCount, maxCount);

            if (curCount == maxCount)
            {
                _btnDisassembleAdd.gameObject.SetActive(false);
                _goDisassembleAddNoUse.SetActive(true);
                _btnDisassembleReduce.gameObject.SetActive(true);
            }
            else if (curCount == 0)
            {
                _btnDisassembleAdd.gameObject.SetActive(true);
                _goDisassembleAddNoUse.SetActive(false);
                _btnDisassembleReduce.gameObject.SetActive(false);
            }
            else
            {
                _btnDisassembleAdd.gameObject.SetActive(true);
                _goDisassembleAddNoUse.SetActive(false);
                _btnDisassembleReduce.gameObject.SetActive(true);
            }

            _goCount.SetActive(false);
        }
    }

    void OnPressSkillCard(GameObject go, bool state)
    {

        // The stored item is the drag origin, not necessarily this object.
        ITEM_skillcard_large_list originItem = this._OriginItem as ITEM_skillcard_large_list;

        GUIskill guiSkill = GetGuiSkill();

        guiSkill.clicked_Item = originItem;

        // The UI root name depends on the letterbox size, so it is resolved through
        // ResourceManager before the lookup. The isLargeSkill flag is set only if that root
        // exists.
        string rootName = ResourceManager.Get_ConsiderLetterboxSize("Skill_UI_Root");
        GameObject obj = GameObject.Find(rootName);
        if (obj != null)
        {
            obj.GetComponent<GUIskill>().isLargeSkill = true;
        }

    }
}
