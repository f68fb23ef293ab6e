/*
 * Displays one skill card enlarged. InitComponent loads the large card prefab under the slot, Set
 * fills it with a card and places the pivot, and closing plays an out animation before the popup
 * manager removes the popup. The _closing flag stops repeated close presses from starting the
 * animation twice.
 */
using static GUIskill;
using System.Collections;
using UnityEngine;

public class Skill_Large_Popup : POPUP_Base
{
    private ITEM_skillcard_large_list _skillLargeDetailInfo;

    private GameObject _goPivot;

    private bool _closing;

    private void InitComponent()
    {
        GameObject original = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List") as GameObject;
        _goPivot = util.Find(base.gameObject, "pivot");
        GameObject gameObject = util.Find(base.gameObject, "pivot/scale/slot");
        // The card view is created once per Initialize and reused by each Set call.
        GameObject go = ResourceManager.Instantiate(original, gameObject.transform, gameObject.layer);
        _skillLargeDetailInfo = go.AddComponent<ITEM_skillcard_large_list>();
        UIEventListener.Get(util.Find(base.gameObject, "btn_close")).onClick = OnButton_btn_close;
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    public override void Initialize()
    {
        base.Initialize();
        InitComponent();
    }

    /// <summary>
    /// The card goes into a one-entry SkillCardItem because the card view's Initialize takes that
    /// type. With no pivot given, the pivot moves to the world origin.
    /// </summary>
    public void Set(GameObject goPivot, SkillCard skillCard)
    {
        util.PlayPopupInSound();
        SkillCardItem skillCardItem = new SkillCardItem();
        skillCardItem.Add(skillCard);
        _skillLargeDetailInfo.Initialize(skillCardItem, -1);
        if (goPivot != null)
        {
            _goPivot.transform.position = goPivot.transform.position;
        }
        else
        {
            _goPivot.transform.position = new Vector3(0f, 0f, 0f);
        }
    }

    private IEnumerator CoClose()
    {
        // Waits for the out animation to finish so the popup is not removed while it is still
        // playing.
        yield return StartCoroutine(util.WaitAnimation(_goPivot.GetComponent<Animation>(), "common_popup_out"));
        PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
    }

    private void OnButton_btn_close(GameObject go)
    {
        if (!_closing)
        {
            util.PlayPopupOutSound();
            _closing = true;
            StartCoroutine(CoClose());
        }
    }
}
