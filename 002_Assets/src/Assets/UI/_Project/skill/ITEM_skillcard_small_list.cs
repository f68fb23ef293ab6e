/*
 * Shows one skill card, or an empty placeholder, as a small slot that can be dragged between the
 * equip and mix areas. SetEmpty switches between the card look and the placeholder. The
 * component's enabled flag doubles as the drag switch, as SetDraggable shows. A dragged copy
 * empties its origin slot when the drag starts and reports to GUIskill on release, and GUIskill
 * decides what the drop does. SetState drives the highlight and blind looks used when one selected
 * card is picked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ITEM_skillcard_small_list : GUIGodDragDropItem
{
    public enum State
    {
        NONE = 0,
        NORMAL,     //!< 평소 상태
        HIGHLIGHT,  //!< 선택된 스킬 중에 누른 스킬
        BLIND,      //!< 선택된 스킬 중에 누르지 않은 스킬
    }

    private SkillCard _skillCard = null;
    private GameObject _goHighlight = null;
    private GameObject _goBlind = null;
    private UITexture _texImg = null;
    private GameObject _goEmpty = null;
    private GameObject _goSelectEffect = null;
    /// <summary>
    /// When false, highlighting shows the select frame without its line effect.
    /// </summary>
    public bool _ShowEffect = true;
    private Dictionary<int, GameObject> _dicGoStar = new Dictionary<int, GameObject>();
    private GameObject _goUnique = null;

    private System.Action<ITEM_skillcard_small_list> _clickCb = null;

    public SkillCard _SkillCard
    {
        get { return _skillCard; }
    }

    public State _State
    {
        get;
        private set;
    }

    public override void InitComponent()
    {
        _goHighlight = util.Find(gameObject, "select");
        _goHighlight.SetActive(false);

        _goSelectEffect = util.Find(gameObject, "select/eff_line");

        _goBlind = util.Find(gameObject, "black_cover");
        _goBlind.SetActive(false);
        _texImg = util.GetComponent<UITexture>(gameObject, "texture");
        _goEmpty = util.Find(gameObject, "Empty");
        _goEmpty.SetActive(false);


        _dicGoStar.Clear();
        // Star rows here cover levels 2 to 5. Level 0, or any other value, hides them all.
        for (int i = 2; i <= 5; i++)
        {
            GameObject goStar = util.Find(gameObject, string.Format("{0}star", i));
            _dicGoStar.Add(i, goStar);
        }

        _goUnique = util.Find(gameObject, "unique_star");

        UIEventListener.Get(gameObject).onClick = OnItemClick;

    }

    /// <summary>
    /// Full setup including drag type and slot index. A null card produces an empty slot.
    /// </summary>
    public void Initialize(GUIGodDragDropItem.Type type, SkillCard skillCard, int slotIndex)
    {
        base.Initialize(type, slotIndex);
        InitComponent();
        _skillCard = skillCard;
        SetEmpty(_skillCard == null);
    }

    /// <summary>
    /// Refreshes widgets and the card without base.Initialize, so type and slot index keep their
    /// earlier values.
    /// </summary>
    public void Initialize(SkillCard skillCard, int slotIndex)
    {
        InitComponent();
        _skillCard = skillCard;
        SetEmpty(_skillCard == null);
    }

    public void SetClickCb(System.Action<ITEM_skillcard_small_list> cb)
    {
        _clickCb = cb;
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

    /// <summary>
    /// Only waits, once a second, until eventEndTime passes; it changes no widget.
    /// </summary>
    IEnumerator EventTimer()
    {
        long expiredTime = _skillCard.skillCardInfo.eventEndTime;
        while (true)
        {
            long remainTime = expiredTime - TimeManager.GetCurrntUTCTime();

            if (remainTime <= 0)
                yield break;

            yield return new WaitForSeconds(1.0f);
        }
    }

    private void OnEnable()
    {
        if (_skillCard != null && TimeManager.GetCurrntUTCTime() < _skillCard.skillCardInfo.eventEndTime)
        {
            StopCoroutine("EventTimer");
            StartCoroutine("EventTimer");
        }
    }

    /// <summary>
    /// An empty slot (flag set or no card) hides the stars and image, turns dragging off and shows
    /// the placeholder. Otherwise the object is reactivated, drag is enabled, image and stars are
    /// refreshed, the highlight is cleared and an ongoing event restarts the timer.
    /// </summary>
    public void SetEmpty(bool flag)
    {

        if (flag || _skillCard == null)
        {
            SetStar(0);

            _texImg.gameObject.SetActive(false);
            enabled = false;
            _goEmpty.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);

            enabled = true;
            _goEmpty.SetActive(false);

            SetImg();

            if (_SkillCard.skillCardInfo.isUnique > 0)
            {
                _goUnique.SetActive(true);
                SetStar(0);
            }
            else
            {
                _goUnique.SetActive(false);

                SetStar(_SkillCard.skillCardInfo.level);
            }

            SetHighlight(false);

            if (TimeManager.GetCurrntUTCTime() < _skillCard.skillCardInfo.eventEndTime)
            {
                StopCoroutine("EventTimer");
                StartCoroutine("EventTimer");
            }
        }
    }

    public void SetBlind(bool flag)
    {
        // Slots without a card ignore blind, and likewise highlight below.
        if (_SkillCard == null)
            return;

        _goBlind.SetActive(flag);
    }

    public void SetHighlight(bool flag)
    {
        if (_SkillCard == null)
            return;

        _goHighlight.SetActive(flag);
        _goSelectEffect.SetActive(_ShowEffect && flag);
    }

    public void SetDraggable(bool flag)
    {
        enabled = flag;
    }

    /// <summary>
    /// First resets both overlays, drag and the collider, so every state starts from the same base.
    /// NONE behaves like NORMAL. BLIND shows the cover and turns off dragging, but the collider
    /// stays enabled, so clicks still arrive.
    /// </summary>
    public void SetState(State state)
    {
        _State = state;

        _goHighlight.SetActive(false);
        _goBlind.SetActive(false);
        enabled = true;
        GetComponent<Collider>().enabled = true;

        switch (state)
        {
            case State.NORMAL:
                break;
            case State.HIGHLIGHT:
                SetHighlight(true);
                break;
            case State.BLIND:
                _goBlind.SetActive(true);
                enabled = false;
                break;
        }
    }

    private void SetImg()
    {
        _texImg.gameObject.SetActive(true);
        string imgPath = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, _SkillCard.skillCardInfo.spriteName);
        UtilForNGUI.SetTexture2(_texImg, imgPath);
    }

    private void SetStar(int level)
    {
        Dictionary<int, GameObject>.Enumerator enumerator = _dicGoStar.GetEnumerator();
        while (enumerator.MoveNext())
        {
            bool flag = enumerator.Current.Key == level;
            enumerator.Current.Value.SetActive(flag);
        }
    }

    private void OnItemClick(GameObject go)
    {
        if (_skillCard == null)
            return;

        if (_clickCb != null)
        {
            _clickCb(this);
        }
    }

    protected override void OnDragDropStart(GameObject goOrigin)
    {
        base.OnDragDropStart(goOrigin);

        // The dragged copy is lifted 30 units and made half transparent.
        _uiWidget.alpha = 0.5f;

        Vector3 position = transform.localPosition;
        position.y += 30.0f;
        transform.localPosition = position;

        ITEM_skillcard_small_list originItem = this._OriginItem as ITEM_skillcard_small_list;
        // The origin is emptied, but its placeholder is hidden too, so the slot looks blank while
        // dragging.
        originItem.SetEmpty(true);
        originItem._goEmpty.SetActive(false);

        GetGuiSkill().OnSkillCardDragStart(originItem);
    }

    protected override void ProcessOnDragDropRelease(GUIGodDragDropItem targetItem)
    {
        base.ProcessOnDragDropRelease(targetItem);

        _uiWidget.alpha = 1.0f;

        ITEM_skillcard_small_list originItem = this._OriginItem as ITEM_skillcard_small_list;

        GetGuiSkill().OnSkillCardRelease(originItem);

        if (targetItem == null)                         // 드래그하다가 바깥으로 빠져나온 경우
        {
            // A drop outside any target destroys the copy and reports a null-target drop only when
            // the origin is a mix slot. Equip-slot drags just end.
            if (_OriginItem._Type == GUIGodDragDropItem.Type.SKILL_SMALL_MIX)   // 조합에서의 경우에만 스킬카드 삭제
            {
                NGUITools.Destroy(gameObject);

                GetGuiSkill().OnSkillCardDrop(originItem, targetItem);
            }

            return;
        }

        // 원래 슬롯으로 갈 경우에 처리
        if (((MonoBehaviour)targetItem).gameObject.GetHashCode() == ((MonoBehaviour)_OriginItem).gameObject.GetHashCode())
        {
            return;
        }

        // Any other target restores the origin's look before GUIskill handles the move.
        originItem.SetEmpty(false);
        originItem.SetHighlight(false);

        GetGuiSkill().OnSkillCardDrop(originItem, targetItem);
    }

    protected override void OnFinishMoveSpring()
    {
        SetEmpty(false);
        SetHighlight(false);
    }

    public void PlayEquipEffect()
    {
        StopCoroutine("CoPlayAni");
        StartCoroutine("CoPlayAni");
    }

    /// <summary>
    /// The collider is off while the animation plays, so the slot cannot be clicked mid-effect.
    /// Stopping and waiting one frame lets the clip restart from the beginning; the collider
    /// returns once playback ends.
    /// </summary>
    IEnumerator CoPlayAni()
    {
        GetComponent<Collider>().enabled = false;

        GetComponent<Animation>().Stop("skillcard_small_select");

        yield return null;

        GetComponent<Animation>().Play("skillcard_small_select");

        while (GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }

        GetComponent<Collider>().enabled = true;
    }
}
