/*
 * A two-tab guide popup. On initialization it finds the on/off button states and guide panels for
 * Button_01 and Button_02, shows the first tab, and binds the back button to close.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skillcard_Guide_Popup : POPUP_Base
{
  private List<GameObject> _goOn = new List<GameObject>();
  private List<GameObject> _goOff = new List<GameObject>();
  private List<GameObject> _goGuide = new List<GameObject>();

  void InitComponent()
  {
    for(int i = 0; i < 2; ++i)
    {
      // "{0:00}" pads to two digits, so i = 0 gives "Button_01/on".
      string str = string.Format("Button_{0:00}/on", i + 1);
      _goOn.Add(util.Find(base.gameObject, str));

      str = string.Format("Button_{0:00}/off", i + 1);
      _goOff.Add(util.Find(base.gameObject, str));

      str = string.Format("img_box/guide_{0:00}", i + 1);
      _goGuide.Add(util.Find(base.gameObject, str));
    }
  }

  public override void OnInitialized()
  {
    base.OnInitialized();

    InitComponent();

    ProcessBtnClick(1);
    base.gameObject.SetActive(true);

    BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0);
  }

  /// <summary>
  /// btnNum is 1-based. Example: 2 gives index 1, so Button_02 shows on, Button_01 shows off, and
  /// only guide_02 is visible.
  /// </summary>
  void ProcessBtnClick(int btnNum)
  {
    int index = btnNum - 1;
    for(int i = 0; i < _goGuide.Count; ++i)
    {
      _goOn[i].SetActive(i == index);
      _goOff[i].SetActive(i == index ? false : true);
      _goGuide[i].SetActive(i == index);
    }
  }

  void OnButton_btn_close(GameObject goBtn)
  {
    PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
  }

  void OnButton_Button_01(GameObject goBtn)
  {
    ProcessBtnClick(1);
  }

  void OnButton_Button_02(GameObject goBtn)
  {
    ProcessBtnClick(2);
  }
}
