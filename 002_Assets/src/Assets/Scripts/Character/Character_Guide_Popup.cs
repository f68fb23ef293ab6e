/*
 * Shows a guide with seven pages, each having a button whose on and off states follow the selected
 * page. ProcessBtnClick takes a 1-based page number, activates only that page and its on state,
 * and refills page 4's text with the tax rate from DataManager. InitComponent must run before
 * ProcessBtnClick, because the arrays are filled there.
 */
using UnityEngine;
using System.Text;

public class Character_Guide_Popup : POPUP_Base
{
    /// <summary>
    /// Must match the seven Button_0N objects wired in InitComponent.
    /// </summary>
    private const int MAX = 7;
    private GameObject[] _goGuids = new GameObject[MAX];
    private GameObject[] _goOn = new GameObject[MAX];
    private GameObject[] _goOff = new GameObject[MAX];

    private void InitComponent()
    {
        util.AddLockBack(gameObject);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _goGuids.Length; i++)
        {
            // Resetting Length reuses one builder for every path in the loop.
            sb.Length = 0;
            sb.AppendFormat("img_box/guide_{0:00}", i + 1);
            _goGuids[i] = util.Find(gameObject, sb.ToString());

            sb.Length = 0;
            // The button prefix holds a single literal 0 before the number, so this naming pattern
            // only works up to page 9.
            sb.AppendFormat("Button_0{0}/on", i + 1);
            _goOn[i] = util.Find(gameObject, sb.ToString());

            sb.Length = 0;
            sb.AppendFormat("Button_0{0}/off", i + 1);
            _goOff[i] = util.Find(gameObject, sb.ToString());
        }

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;

        UIEventListener.Get(util.Find(gameObject, "Button_01")).onClick = OnButton_btn_01;
        UIEventListener.Get(util.Find(gameObject, "Button_02")).onClick = OnButton_btn_02;
        UIEventListener.Get(util.Find(gameObject, "Button_03")).onClick = OnButton_btn_03;
        UIEventListener.Get(util.Find(gameObject, "Button_04")).onClick = OnButton_btn_04;
        UIEventListener.Get(util.Find(gameObject, "Button_05")).onClick = OnButton_btn_05;
        UIEventListener.Get(util.Find(gameObject, "Button_06")).onClick = OnButton_btn_06;
        UIEventListener.Get(util.Find(gameObject, "Button_07")).onClick = OnButton_btn_07;
    }

    protected override void Awake()
    {
        _BindComponent = false;

        base.Awake();
    }

    public override void OnInitialized()
    {
        base.OnInitialized();

        InitComponent();

        // The guide opens on page 6 before the popup is made active.
        ProcessBtnClick(6);
        gameObject.SetActive(true);

        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

    /// <summary>
    /// For example, btnNum 4 gives index 3, which shows guide_04, turns on Button_04/on and turns
    /// off every other on state.
    /// </summary>
    private void ProcessBtnClick(int btnNum)
    {
        int index = btnNum - 1;

        for (int i = 0; i < _goGuids.Length; i++)
        {
            _goGuids[i].SetActive(i == index);
            _goOn[i].SetActive(i == index);
            _goOff[i].SetActive(i != index);
        }

        // 조세율 가이드는 텍스트를 변경해준다
        if (index == 3)
        {
            // The label is looked up and reformatted on every visit to page 4, using the TAX_RATE
            // entry of the in-game logic table as the format argument.
            UILabel content = util.GetComponent<UILabel>(_goGuids[index], "label_value");
            content.text = StringManager.Instance().GetString("SmallIsland_UI_015", DataManager.instance._lstIngameLogic[INGAME_LOGIC.TAX_RATE]);
        }
    }

    private void OnButton_btn_close(GameObject goBtn)
    {
        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    private void OnButton_btn_01(GameObject goBtn)
    {
        ProcessBtnClick(1);
    }

    private void OnButton_btn_02(GameObject goBtn)
    {
        ProcessBtnClick(2);
    }

    private void OnButton_btn_03(GameObject goBtn)
    {
        ProcessBtnClick(3);
    }

    private void OnButton_btn_04(GameObject goBtn)
    {
        ProcessBtnClick(4);
    }

    private void OnButton_btn_05(GameObject goBtn)
    {
        ProcessBtnClick(5);
    }

    private void OnButton_btn_06(GameObject goBtn)
    {
        ProcessBtnClick(6);
    }

    private void OnButton_btn_07(GameObject goBtn)
    {
        ProcessBtnClick(7);
    }
}
