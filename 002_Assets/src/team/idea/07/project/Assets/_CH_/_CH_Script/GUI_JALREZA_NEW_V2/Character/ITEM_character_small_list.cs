/*
 * Shows one character as a grid cell: portrait, name, level, grade stars, and the frames and
 * badges for its state. Initialize runs the base drag-drop setup, caches child objects by path and
 * fills the display from the character. SetState, SetBlind and SetActive then change what is
 * visible. They must follow Initialize because they use the cached objects. Clicks reach the
 * callback from SetClickCb only while the cell's pivot is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ITEM_character_small_list : GUIGodDragDropItem
{
    public enum State
    {
        NORMAL = 0,
        EQUIP,
        SELECT,
        MIX,
    }

    private Character _character = null;

    private GameObject _goPivot = null;
    private GameObject _goFrameNormal = null;
    private GameObject _goFrameEquip = null;
    private GameObject _goFrameSelect = null;
    private GameObject _goFrameMix = null;
    private GameObject _goFrameBlind = null;
    private UITexture _texImg = null;
    private UILabel _lblLevel = null;
    private UILabel _lblName = null;
    private GameObject _goStateNew = null;
    private GameObject _goStateEquip = null;

    private UIGrid _gridSmallStar = null;
    private List<UITexture> _lstTexSmallStar = new List<UITexture>();
    private GameObject _goLargeStar = null;
    private GameObject _goLargeStarDiamond = null;
    private GameObject _goLargeStarGold = null;
    private GameObject _goLargeStarPlatinum = null;

    /// <summary>
    /// Set through SetClickCb. OnClickItem invokes it only while the pivot is active.
    /// </summary>
    private Action<ITEM_character_small_list> _clickCb = null;

    public bool _ShowEffect = true;

    /// <summary>
    /// Written only by SetState, so readers get the last state applied.
    /// </summary>
    public State _State
    {
        get;
        private set;
    }

    public Character _Character
    {
        get
        {
            return _character;
        }
    }

    /// <summary>
    /// Caches every child by path under this object and makes OnClickItem the NGUI click handler on
    /// the root, replacing any earlier onClick. The small star textures come from paths ending 01
    /// to 05, five in all. The list is cleared first so a repeat call still holds exactly five
    /// entries.
    /// </summary>
    public override void InitComponent()
    {
        _goPivot = util.Find(this.gameObject, "pivot");
        _goFrameEquip = util.Find(this.gameObject, "pivot/frame_equip");
        _goFrameNormal = util.Find(this.gameObject, "pivot/frame_normal");
        _goFrameSelect = util.Find(this.gameObject, "pivot/frame_select");
        _goFrameMix = util.Find(this.gameObject, "pivot/frame_mix");
        _goFrameBlind = util.Find(this.gameObject, "pivot/black_cover");
        _texImg = util.GetComponent<UITexture>(this.gameObject, "pivot/img_char/img");
        _lblLevel = util.GetComponent<UILabel>(this.gameObject, "pivot/Lv/level");
        _lblName = util.GetComponent<UILabel>(this.gameObject, "pivot/name");
        _goStateNew = util.Find(this.gameObject, "pivot/state_new");
        _goStateEquip = util.Find(this.gameObject, "pivot/state_equip");

        _goLargeStar = util.Find(this.gameObject, "pivot/star_info/large");
        _goLargeStarGold = util.Find(this.gameObject, "pivot/star_info/large/tx_gold");
        _goLargeStarPlatinum = util.Find(this.gameObject, "pivot/star_info/large/tx_platinum");
        _goLargeStarDiamond = util.Find(this.gameObject, "pivot/star_info/large/tx_diamond");

        _gridSmallStar = util.GetComponent<UIGrid>(this.gameObject, "pivot/star_info/small/pivot");
        // 2~6 까지
        _lstTexSmallStar.Clear();
        for (int i = 0; i < 5; ++i)
        {
            UITexture t2 = util.GetComponent<UITexture>(this.gameObject, string.Format("pivot/star_info/small/pivot/0{0}", i + 1));
            _lstTexSmallStar.Add(t2);
        }

        UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    /// <summary>
    /// Runs the base setup, stores the character, then caches the children. With a null character
    /// only the cache and click handler are set, and the cover, text and stars keep their prefab
    /// state. Otherwise the cover is removed and the info and stars are drawn from the character.
    /// </summary>
    public void Initialize(Type type, Character character, int slotIndex)
    {
        base.Initialize(type, slotIndex);
        _character = character;

        InitComponent();
        if (_character != null)
        {
            SetBlind(false);

            SetInfo();

            SetStar(_character.grade);
        }
    }

    private void SetInfo()
    {
        // The level label shows enchant_value. The portrait is loaded from Sprite/ingame_portrait
        // by the character's portraitName.
        _lblName.text = StringManager.Instance().GetString(_character.charaterInfo.nameIndex);
        _lblLevel.text = _character.enchant_value.ToString();

        string fileName = string.Format("Sprite/ingame_portrait/{0}", _character.charaterInfo.portraitName);
        UtilForNGUI.SetTexture2(_texImg, fileName);
    }

    public void SetParticleSystemStartSizeScale(float scale)
    {
    }

    public void SetClickCb(Action<ITEM_character_small_list> cb)
    {
        _clickCb = cb;
    }

    /// <summary>
    /// Hiding the pivot also disables this component. GetActive reports the pivot, so a hidden cell
    /// ignores clicks.
    /// </summary>
    public void SetActive(bool flag)
    {
        _goPivot.SetActive(flag);
        enabled = flag;
    }

    public bool GetActive()
    {
        return _goPivot.activeSelf;
    }

    public void SetBlind(bool flag)
    {
        _goFrameBlind.SetActive(flag);
    }

    /// <summary>
    /// Needs Initialize with a non-null character first, because it reads _Character.isNew. The
    /// badge and name toggle runs before the state branch so that EQUIP can override it: an
    /// equipped cell hides both the new badge and the name.
    /// </summary>
    public void SetState(ITEM_character_small_list.State state)
    {
        _State = state;

        // 우선 다 끄고
        _goFrameSelect.SetActive(false);
        _goFrameMix.SetActive(false);

        _goStateEquip.SetActive(false);
        _goFrameEquip.SetActive(false);

        if (_Character.isNew == true)
        {
            _goStateNew.SetActive(true);
            _lblName.gameObject.SetActive(false);
        }
        else
        {
            _goStateNew.SetActive(false);
            _lblName.gameObject.SetActive(true);
        }

        // 상황에 따라 키는구나
        if (_State == ITEM_character_small_list.State.NORMAL)
        {
            SetNormalFrame();
        }
        else if (_State == ITEM_character_small_list.State.EQUIP)
        {

            SetNormalFrame();
            _goFrameEquip.SetActive(true);

            _goStateEquip.SetActive(true);

            _goStateNew.SetActive(false);
            _lblName.gameObject.SetActive(false);
        }
        else if (_State == ITEM_character_small_list.State.SELECT)
        {
            // SELECT and MIX replace the normal frame rather than sitting on top of it. EQUIP
            // keeps the normal frame and adds its own.
            _goFrameNormal.SetActive(false);
            _goFrameSelect.SetActive(true);
        }
        else if (_State == ITEM_character_small_list.State.MIX)
        {
            _goFrameNormal.SetActive(false);
            _goFrameMix.SetActive(true);
        }
        else
        {
            // Reached only for a value outside the four defined states. The select, mix and equip
            // frames stay cleared, and the normal frame keeps its previous state.
            GodLib.MLog.LogError("Invalid state: " + state);
        }
    }

    /// <summary>
    /// Calls SetActive only when the frame is currently inactive.
    /// </summary>
    private void SetNormalFrame()
    {
        if (!_goFrameNormal.activeSelf)
        {
            _goFrameNormal.SetActive(true);
        }
    }

    /// <summary>
    /// Grades whose int value is 3 or less use the row of small stars, showing the value plus two.
    /// Higher values switch to one large star with a gold, platinum or diamond variant. A higher
    /// value matching none of the three leaves the variants as they were.
    /// </summary>
    private void SetStar(
        Define.CHARACTER_GRADE_TYPE charGradeType
    )
    {
        if ((int)charGradeType <= 3)
        {
            _gridSmallStar.gameObject.SetActive(true);
            _goLargeStar.SetActive(false);

            float halfX = _gridSmallStar.cellWidth * 0.5f;

            for (int i = 0; i < _lstTexSmallStar.Count; i++)
            {
                if (i < ((int)charGradeType + 2))
                {
                    _lstTexSmallStar[i].gameObject.SetActive(true);

                    if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_2)
                    {
                        UtilForNGUI.SetTexture2(_lstTexSmallStar[i], "Sprite/icon_group/icon_star/common_icon_star");
                    }
                    else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_3)
                    {
                        UtilForNGUI.SetTexture2(_lstTexSmallStar[i], "Sprite/icon_group/icon_star/common_icon_star");
                    }
                    else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_4)
                    {
                        UtilForNGUI.SetTexture2(_lstTexSmallStar[i], "Sprite/icon_group/icon_star/common_icon_star");
                    }
                    else
                    {
                        UtilForNGUI.SetTexture2(_lstTexSmallStar[i], "Sprite/icon_group/icon_star/common_icon_star");
                    }
                }
                else
                {
                    _lstTexSmallStar[i].gameObject.SetActive(false);
                }
            }

            // Shifts the row right by half a cell per hidden star so the shown stars stay
            // centered. Value 1 shows three stars and sets x to (5 - 3) * halfX = 2 * halfX; five
            // stars give x = 0.
            float nowX = (5 - Mathf.Min(5, ((int)charGradeType + 2))) * halfX;
            Vector3 tempPos = new Vector3(nowX, 0, 0);
            _gridSmallStar.transform.localPosition = tempPos;
        }
        else
        {
            _gridSmallStar.gameObject.SetActive(false);
            _goLargeStar.SetActive(true);

            if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_GOLD)
            {
                _goLargeStarGold.SetActive(true);
                _goLargeStarPlatinum.SetActive(false);
                _goLargeStarDiamond.SetActive(false);
            }
            else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_PLATINUM)
            {
                _goLargeStarGold.SetActive(false);
                _goLargeStarPlatinum.SetActive(true);
                _goLargeStarDiamond.SetActive(false);
            }
            else if (charGradeType == Define.CHARACTER_GRADE_TYPE.CHARACTER_GRADE_TYPE_5_DIAMOND)
            {
                _goLargeStarGold.SetActive(false);
                _goLargeStarPlatinum.SetActive(false);
                _goLargeStarDiamond.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Returns null with an error log outside SCENE_CHARACTER. Otherwise it returns the current
    /// root cast with as, which is also null when the root is not a GUIcharacter.
    /// </summary>
    private GUIcharacter GetGuiCharacter()
    {
        //강화나 합성에서 처리
        if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_CHARACTER)
        {
            GodLib.MLog.LogError("Current Scene must be SCENE_SKILL");
            return null;
        }

        return GameGlobal.Instance().currentSceneMsg._CurrentRoot as GUIcharacter;
    }

    /// <summary>
    /// Registered in InitComponent. Drops clicks while the pivot is hidden or when no callback is
    /// set.
    /// </summary>
    private void OnClickItem(GameObject go)
    {
        if (!GetActive())
            return;

        if (_clickCb != null)
            _clickCb(this);
    }

}
