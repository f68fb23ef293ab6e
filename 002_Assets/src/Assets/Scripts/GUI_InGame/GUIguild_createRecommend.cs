using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIguild_createRecommend : MonoBehaviour
{
    private GUIguild_create _guiRoot;
    private UIGrid          _grid;
    private UIScrollView    _scrollView;
    private UITexture       _texNationalFlag;

    private int _curMcc = 0;
    private int _curNationalFlag = 0;

    private bool _initialized = false;
    private List<ITEM_guild_list> _lstItem = new List<ITEM_guild_list>();

    private void InitComponent()
    {
        _scrollView         = util.GetComponent<UIScrollView>(gameObject, "ScrollView");
        _grid               = util.GetComponent<UIGrid>(gameObject, "ScrollView/grid");
        _grid.sorting       = UIGrid.Sorting.Custom;
        _grid.onCustomSort  = SortGuildRecommend;
        _texNationalFlag    = util.GetComponent<UITexture>(gameObject, "title/national_flag/flag");

        UIEventListener.Get(util.Find(gameObject, "title/national_flag")).onClick = OnButton_btn_flag;
        UIEventListener.Get(util.Find(gameObject, "title/btn_refresh")).onClick = OnButton_btn_refresh;
    }

    public void Initialize(GUIguild_create uiRoot)
    {
        _guiRoot = uiRoot;

        if (_initialized == false)
        {
            InitComponent();
            _initialized = true;
        }

        _curMcc = int.Parse(DradevoController.instance.GetMCC());
        _curNationalFlag = GameGlobal.Instance().OwnerInfo.nationalFlag;

        SetFlag();
        _guiRoot._guiLeft.Refresh(null);
        GuildManager.instance.SendGuildRecommendList(OnFinishSendGuildRecommendList);
    }

    private void SetFlag()
    {
        util.SetNationalFlag(_texNationalFlag, _curNationalFlag);
    }

    private void OnFinishSendGuildRecommendList()
    {
        if (this == null || gameObject == null) return;

        RefreshList();
    }

    private int SortGuildRecommend(Transform lhs, Transform rhs)
    {
        ITEM_guild_list lItem = lhs.GetComponent<ITEM_guild_list>();
        ITEM_guild_list rItem = rhs.GetComponent<ITEM_guild_list>();
        GuildInfo linfo = lItem._guildInfo;
        GuildInfo rinfo = rItem._guildInfo;

        bool lisMy = linfo.national_Flag == _curNationalFlag;
        bool risMy = rinfo.national_Flag == _curNationalFlag;

        int compare = risMy.CompareTo(lisMy);

        return compare != 0 ? compare : 0;
    }

    private void RefreshList()
    {
        _lstItem.Clear();
        GuildManager.instance._lstGuildRecommend.Shuffle();
        int count = Mathf.Min(GuildManager.instance._lstGuildRecommend.Count, 10);
        List<GuildInfo> lstFinalData = new List<GuildInfo>();
        int countSameMcc = 0;
        for (int i = 0; i < GuildManager.instance._lstGuildRecommend.Count; i++)
        {
            if (countSameMcc >= count)
                break;

            if (GuildManager.instance._lstGuildRecommend[i].national_Flag == _curNationalFlag)
            {
                lstFinalData.Add(GuildManager.instance._lstGuildRecommend[i]);
                countSameMcc++;
            }
        }

        int countRandom = 0;
        for (int i = 0; i < GuildManager.instance._lstGuildRecommend.Count; i++)
        {
            if (countSameMcc + countRandom >= count)
                break;

            if (GuildManager.instance._lstGuildRecommend[i].national_Flag != _curNationalFlag)
            {
                lstFinalData.Add(GuildManager.instance._lstGuildRecommend[i]);
                countRandom++;
            }
        }
        
        GameObject prefabObject = ResourceManager.Load("UI/Prefab/OutGame/Guild_List_Item") as GameObject;
        for (int i = 0; i < lstFinalData.Count; i++)
        {
            GuildInfo info = lstFinalData[i];
            ITEM_guild_list item = null;
            if (_grid.transform.childCount > i)
            {
                Transform tf = _grid.transform.GetChild(i);
                item = tf.GetComponent<ITEM_guild_list>();
            }
            else
            {
                GameObject cloneObject = ResourceManager.Instantiate(prefabObject, _grid.transform, _grid.gameObject.layer);
                item = cloneObject.AddComponent<ITEM_guild_list>();
            }
            
            item.Initialize(i, ITEM_guild_list.TYPE.SEARCH, SelectItem);
            item.Refresh(info);
            _lstItem.Add(item);
        }
        
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            Transform tf = _grid.transform.GetChild(i);
            if (tf == null) continue;
            tf.gameObject.SetActive(count > i);
        }
        
        StartCoroutine(CoRefreshGrid());
    }

    public void SelectItem(int index)
    {
        _guiRoot._guiLeft.Refresh(null);
        for (int i = 0; i < _lstItem.Count; i++)
        {
            ITEM_guild_list item = _lstItem[i];
            item.Select(i == index);
            if (i == index)
            {
                _guiRoot._guiLeft.Refresh(item._guildInfo);
            }
        }
    }
    
    private IEnumerator CoRefreshGrid()
    {
        yield return new WaitForEndOfFrame();
        _grid.Reposition();
        _scrollView.ResetPosition();
    }

    private void OnButton_btn_flag(GameObject goBtn)
    {
        GameObject goCommon_Popup_Ex = PopupManager.ShowPopupEx(new PopupInfo
        {
            popupType = PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING,
            arg = new National_Flag_Setting_Popup.ARG
            {
                type = National_Flag_Setting_Popup.TYPE.GUILD,
                cbSelectNationalFlag = OnSelectNationFlag,
            },
        });
    }

    private void OnSelectNationFlag(int flagID)
    {
        if (this == null || gameObject == null) return;

        _curNationalFlag = flagID;
        SetFlag();
    }

    private void OnButton_btn_refresh(GameObject goBtn)
    {
        RefreshList();
    }
}
