/*
 * Shows a popup of three skill deck presets whose buttons appear selected, deselected or locked
 * according to the player's VIP grade. Initialize builds the buttons once, and Show and Close run
 * the popup animation. A click on a preset either sends pending equip changes through the owner
 * first, or asks the server to switch to that deck, seeding an empty deck from deck 0 instead.
 * Refresh re-reads each button's state from the current deck and VIP data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUISkillPreset : MonoBehaviour
{
    const int PRESET_COUNT = 3;
    GUIskill _owner;
    GameObject _goAni;
    bool _initialized = false;
    /// <summary>
    /// True while the close animation coroutine runs, so repeated close requests don't start it
    /// twice.
    /// </summary>
    bool _onClosing = false;

    /// <summary>
    /// One preset button; _index is its deck index, 0 to 2.
    /// </summary>
    class ITEM : MonoBehaviour
    {
        int _index;
        GameObject _goSelect;
        GameObject _goDeselect;
        GameObject _goLock;

        // ===========================================
        void InitComponent()
        {
            _goSelect = util.Find(gameObject, "select");
            _goDeselect = util.Find(gameObject, "deselect");
            _goLock = util.Find(gameObject, "lock");
        }

        // ===========================================
        public void Initialize(int index)
        {
            _index = index;

            InitComponent();

            SetState();
        }

        // ===========================================
        int GetDeckOpenVipGrade(int deckIndex)
        {
            // Takes the first VIP entry in list order whose deck count covers deckIndex + 1; e.g.
            // deck index 2 needs a count of at least 3. Returns -1 when no entry qualifies.
            VIP_INFO vipInfo = DataManager.instance._vipInfoList.Find(x => x.skillcardDeckCount >= deckIndex + 1);
            if (vipInfo == null)
                return -1;

            return vipInfo.grade;
        }

        public bool IsLock()
        {
            int openVipLev = GetDeckOpenVipGrade(_index);
            // Locked when the user's grade is below the required grade; a -1 requirement never
            // locks.
            bool locked = GameGlobal.Instance().curUserVipInfo.grade >= openVipLev == false;

            return locked;
        }

        // ===========================================
        public void SetState()
        {
            _goSelect.SetActive(false);
            _goDeselect.SetActive(false);
            _goLock.SetActive(false);

            // Lock uses the same grade comparison as IsLock; an unlocked button shows as selected
            // only when its index equals the current deck index.
            int openVipLev = GetDeckOpenVipGrade(_index);
            if (GameGlobal.Instance().curUserVipInfo.grade < openVipLev)
            {
                _goLock.SetActive(true);
            }
            else
            {
                if (_index == GameGlobal.Instance().SkillDeckInfo.index)
                {
                    _goSelect.SetActive(true);
                }
                else
                {
                    _goDeselect.SetActive(true);
                }
            }
        }
    }

    ITEM[] _items = new ITEM[PRESET_COUNT];

    // ===========================================
    void InitComponent()
    {
        _goAni = util.Find(gameObject, "pivotAni");

        for (int i = 0; i < _items.Length; i++)
        {
            // Buttons are found as pivotAni/btn_preset1 to btn_preset3 and bound to deck indices 0
            // to 2.
            _items[i] = util.GetOrAddComponent<ITEM>(util.Find(gameObject, string.Format("pivotAni/btn_preset{0}", (i + 1))));
            _items[i].Initialize(i);
        }

        UIEventListener.Get(_items[0].gameObject).onClick = OnClickItem1;
        UIEventListener.Get(_items[1].gameObject).onClick = OnClickItem2;
        UIEventListener.Get(_items[2].gameObject).onClick = OnClickItem3;

        UIEventListener.Get(util.Find(gameObject, "pivotAni/btn_close")).onClick = OnClick_btn_close;
    }

    // ===========================================
    public void Initialize(GUIskill owner)
    {
        _owner = owner;

        // Component setup and click binding run once; later calls only replace the owner.
        if (!_initialized)
        {
            InitComponent();
            _initialized = true;
        }
    }

    // ===========================================
    public void Show()
    {
        _onClosing = false;
        _goAni.SetActive(true);

        // Makes the back button close the popup while it is shown.
        BackButtonController.instance.AddComponentEvent(this, "OnClick_btn_close");
    }

    // ===========================================
    IEnumerator CoClose()
    {
        // Hides the panel only after the out animation finishes.
        yield return StartCoroutine(util.WaitAnimation(_goAni.GetComponent<Animation>(), "common_popup_out"));
        _goAni.SetActive(false);
    }

    // ===========================================
    public void Close(bool bImmediately = false)
    {
        if (bImmediately)
        {
            // Stopping by name works because the coroutine is started by name below.
            StopCoroutine("CoClose");
            _onClosing = false;
            _goAni.SetActive(false);
        }
        else
        {
            if (_onClosing)
                return;

            _onClosing = true;
            StartCoroutine("CoClose");
        }
    }

    // ===========================================
    void OnClick_btn_close(GameObject go)
    {
        Close();
    }

    // ===========================================
    public void ProcessItemClick( int deckIndex )
    {
        // Out-of-range and locked presets are ignored.
        if (deckIndex < 0 || deckIndex >= PRESET_COUNT)
        {
            return;
        }

        if (_items[deckIndex].IsLock())
        {
            return;
        }

        // Pending equip edits take priority: they are sent first, and no deck switch is requested
        // here.
        if (_owner._guiSkillEquip.EquipSkillCardChanged())
        {
            // 스킬 장착 최종값이 바뀐 경우 메시지 전송 후 응답 받기 전까지는 프리셋 선택 못하도록 상태 설정
            _owner._State = GUIskill.SKILL_STATE.PACKET_WAIT_FOR_PRESET_CHANGE;
            _owner._presetChangeValue = deckIndex;
            _owner.SendEquipSkillcardItem();
        }
        else
        {
            if (deckIndex > 0)
            {
                // For decks 1 and 2, an invalid current equip sends the player to the lobby, and a
                // deck whose first sequence is 0 or less gets deck 0's sequences sent to it
                // instead of a switch.
                if (_owner.IsValidEquipSkillCard() == false)
                {
                    GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY, false, false, false);
                    return;
                }

                if (GameGlobal.Instance().SkillDeckInfo.seq_list[deckIndex][0] <= 0)
                {
                    NetworkProcess.Instance().Send_CG_EQUIP_USER_SKILLCARD_DECK(deckIndex, GameGlobal.Instance().SkillDeckInfo.seq_list[0]);
                    return;
                }
            }

            // Picking the deck already in use only refreshes the owner's deck view.
            if (deckIndex != GameGlobal.Instance().SkillDeckInfo.index)
            {
                NetworkProcess.Instance().Send_CG_EQUIP_USER_SKILLCARD(deckIndex);
            }
            else
            {
                _owner.RefreshDeck();
            }
        }
    }

    // ===========================================
    public void Refresh()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].SetState();
        }
    }

    // ===========================================
    void OnClickItem1(GameObject go)
    {
        ProcessItemClick(0);
    }

    // ===========================================
    void OnClickItem2(GameObject go)
    {
        ProcessItemClick(1);
    }

    // ===========================================
    void OnClickItem3(GameObject go)
    {
        ProcessItemClick(2);
    }
}
