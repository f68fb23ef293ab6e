/*
 * Lets the player choose which of four skill cards to discard. Show places a dummy copy of each
 * card in its own slot and wires each card's click to SelectRemoveSkill, which keeps at most one X
 * mark on and records its index. Close plays a slot-specific animation and the out animation,
 * resets the current popup, then reports the index to _main.OnRemoveSkillCard, using 3 when
 * nothing was chosen.
 */
using UnityEngine;
using System.Collections;

public class popup_skillcard_dump : popup_base
{
    /// <summary>
    /// Set when Close starts so later taps can no longer change the selection.
    /// </summary>
    bool _isPopupClosing = false;

    /// <summary>
    /// -1 means no card is marked.
    /// </summary>
    int _selectRemoveSkillIdx = -1;                   //선택한 버린 스킬 카드의 인덱스

    /// <summary>
    /// One X mark per slot; an element's index equals its card's index.
    /// </summary>
    GameObject[] selectMark = new GameObject[4];      //선택된 마크를 보여주는 이미지 오브젝트들

    public popup_skillcard_dump()
    {
        _PopupType = INGAME_POPUP.POPUP_SKILLCARD_DUMP;
        _IsBackBtnClosed = false;
    }

    /// <summary>
    /// skillObject must hold at least four cards, read in order into slots 01 to 04.
    /// </summary>
    public void Show(ingame_main main, System.Collections.Generic.List<GameObject> skillObject)
    {
        BackButtonController.instance.AddComponentEvent(this, "Cancel");//강제탈출 방지

        Init(main);

        _isPopupClosing = false;

        for (int i = 0; i < 4; ++i)
        {
            string objectName = $"skillcard_location_0{i + 1}";
            GameObject skillLocation = util.FindChildRecursive(gameObject.transform, objectName, false).gameObject;
            selectMark[i] = util.FindChildRecursive(skillLocation.transform, "img_x", false).gameObject;
            selectMark[i].SetActive(false);

            //카드 생성
            GameObject go = NGUITools.AddChild(skillLocation, ResourceManager.Load<GameObject>("UI/Prefab/Common/Skill_Card"));
            go.GetComponent<UIMessageSkillCard>().SkillID = skillObject[i].GetComponent<UIMessageSkillCard>().SkillID;
            go.GetComponent<UIMessageSkillCard>().IsDummy = true;

            UIWidget[] ws = go.GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget w in ws)
            {
                // Offsets each card's widget depths by ten per slot, e.g. slot 2 adds 20, so later
                // cards draw above earlier ones.
                w.depth += i * 10;
            }

            UIEventTrigger et = go.AddComponent<UIEventTrigger>();
            EventDelegate ed = new EventDelegate();
            ed.Set(this, "SelectRemoveSkill");

            // The slot's mark object is the click parameter; SelectRemoveSkill finds the slot by
            // comparing it with selectMark.
            ed.parameters[0] = util.MakeParameter(selectMark[i], typeof(GameObject));
            et.onClick.Add(ed);

            base.Show();
            gameObject.GetComponent<Animation>().Play("ingame_popup_skillcard_dump_in");
        }
    }

    public void SelectRemoveSkill(GameObject obj )
    {
        if (_isPopupClosing == true)
        {
            return;
        }

        for (int i = 0; i < selectMark.Length; ++i)
        {
            if (selectMark[i] == obj)
            {
                // Tapping a marked card unmarks it and resets the index to -1; tapping another
                // card moves the mark, e.g. slot 1 marked then slot 2 tapped leaves only slot 2 on
                // with index 2.
                selectMark[i].SetActive(!selectMark[i].activeSelf);
                if (selectMark[i].activeSelf == true)
                {
                    _selectRemoveSkillIdx = i;
                }
                else
                {
                    _selectRemoveSkillIdx = -1;
                }
            }
            else
            {
                selectMark[i].SetActive(false);
            }
        }
    }

    override protected IEnumerator Close(bool need)
    {
        _isPopupClosing = true;

        // With no selection the card in the last slot is discarded.
        if (_selectRemoveSkillIdx == -1)
        {
            _selectRemoveSkillIdx = 3;
        }

        // Slot 0 plays the right animation and slot 3 the left, with the two centre slots in
        // between.
        switch (_selectRemoveSkillIdx)
        {
            case 0: yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_popup_skillcard_dump_location_right")); break;
            case 1: yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_popup_skillcard_dump_location_right_center")); break;
            case 2: yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_popup_skillcard_dump_location_left_center")); break;
            case 3: yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_popup_skillcard_dump_location_left")); break;
        }

        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "ingame_popup_skillcard_dump_out"));

        _main.InGamePopupManager.ResetCurPopup(INGAME_POPUP_TYPE.SKILLCARD_DUMP);
        
        if (_selectRemoveSkillIdx == -1)
        {
            _selectRemoveSkillIdx = 3;
        }
        // Reported only after both animations have finished.
        _main.OnRemoveSkillCard(_selectRemoveSkillIdx);

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
