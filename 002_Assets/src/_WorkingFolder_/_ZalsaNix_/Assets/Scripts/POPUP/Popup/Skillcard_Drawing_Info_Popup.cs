/*
 * Lists the skill cards that a class ticket can yield. SetPopupArg turns the argument into a class
 * type and reads that ticket's card id list from the data manager. It then builds one large card
 * view per id in the grid, filling in image, name, description, star rank and an owned stamp.
 * Component lookup runs once behind the _initiazlied flag, but the back button is registered again
 * on every enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skillcard_Drawing_Info_Popup : POPUP_Base
{
    private bool _initiazlied;

    private List<int> _itemList;

    private UIGrid _grid;

    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    private void InitComponent()
    {
        _grid = util.GetComponent<UIGrid>(base.gameObject, "ScrollView/Grid");
        UIEventListener.Get(util.Find(base.gameObject, "btn_back").gameObject).onClick = OnButton_Btn_Close;
    }

    /// <summary>
    /// Runs on every activation, so back button registration is repeated each time the popup is
    /// shown.
    /// </summary>
    private void OnEnable()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!_initiazlied)
        {
            InitComponent();
        }
        _initiazlied = true;
        BackButtonController.instance.AddComponentEvent(this, "OnButton_Btn_Close");
    }

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);
        // The argument is unboxed as an int and cast to a class type. A class with no entry in the
        // ticket table makes the dictionary indexer throw.
        Define.CLASS_TYPE key = (Define.CLASS_TYPE)(int)GetPopupArg();
        CLASS_TICKET_INFO cLASS_TICKET_INFO = DataManager.instance._classTicketInfoList[key];
        _itemList = cLASS_TICKET_INFO.skillcard_id_List;
        SetSkillcardList();
    }

    private void SetSkillcardList()
    {
        GameObject original = ResourceManager.Load("UI/Prefab/OutGame/Skillcard_Large_List") as GameObject;
        // Each call instantiates new rows under the grid and leaves existing children in place.
        for (int i = 0; i < _itemList.Count; i++)
        {
            GameObject gameObject = ResourceManager.Instantiate(original, _grid.transform, _grid.gameObject.layer);
            UITexture component = util.Find(gameObject, "IMG_SKILL").GetComponent<UITexture>();
            UILabel component2 = util.Find(gameObject, "name").GetComponent<UILabel>();
            UILabel component3 = util.Find(gameObject, "desc").GetComponent<UILabel>();
            string fullTextureName = StringManager.Instance().GetFullTextureName(Define.ITEM_TYPE.ITEM_TYPE_SKILLCARD, DataManager.instance._itemSkillCardMap[_itemList[i]].spriteName);
            UtilForNGUI.SetTexture2(component, fullTextureName);
            component2.text = StringManager.Instance().GetString(DataManager.instance._itemSkillCardMap[_itemList[i]].nameStrID);
            component3.text = StringManager.Instance().GetSkillCardDesc(DataManager.instance._itemSkillCardMap[_itemList[i]], TimeManager.GetCurrntUTCTime());
            ITEM_SKILLCARD iTEM_SKILLCARD = DataManager.instance._itemSkillCardMap[_itemList[i]];
            if (iTEM_SKILLCARD != null)
            {
                // Unique cards show only the unique star and hide every numbered star. Other cards
                // show just the star object whose number equals the card level: level 4 turns on
                // 4star and turns off 2star, 3star, 5star and 6star. A level outside 2 to 6 leaves
                // all numbered stars off.
                if (iTEM_SKILLCARD.isUnique > 0)
                {
                    util.Find(gameObject, "unique_star").SetActive(true);
                    for (int j = 2; j <= 6; j++)
                    {
                        util.Find(gameObject, j + "star").SetActive(false);
                    }
                }
                else
                {
                    util.Find(gameObject, "unique_star").SetActive(false);
                    int num = iTEM_SKILLCARD.level;
                    for (int k = 2; k <= 6; k++)
                    {
                        util.Find(gameObject, k + "star").SetActive(k == num);
                    }
                }
            }
            util.Find(gameObject, "owned_stamp").SetActive(GameGlobal.Instance().Inventory.hasSkillCardByID(_itemList[i]));
            // The shared list item prefab carries extra parts, which are hidden here for this
            // read-only view.
            util.Find(gameObject, "disenchant").SetActive(false);
            util.Find(gameObject, "event_hologram").SetActive(false);
            util.Find(gameObject, "event_sticker").SetActive(false);
            util.Find(gameObject, "name/Count").SetActive(false);
        }
    }

    private void OnButton_Btn_Close(GameObject goBtn)
    {
        Close();
    }

    private void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, base.gameObject);
    }
}
