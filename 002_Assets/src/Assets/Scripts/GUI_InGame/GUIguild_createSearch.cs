using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIguild_createSearch : MonoBehaviour
{
    private GUIguild_create _guiRoot;
    private UIToggle        _tgGuildName;
    private UIInput         _ipSearch;
    private UIGrid          _grid;
    private UIScrollView    _scrollView;

    private bool _initialized = false;
    private List<ITEM_guild_list> _lstItem = new List<ITEM_guild_list>();

    private void InitComponent()
    {
        _tgGuildName = util.GetComponent<UIToggle>(gameObject, "search/ToggleGuildName");
        _ipSearch = util.GetComponent<UIInput>(gameObject, "search/Input");
        _ipSearch.characterLimit = 12;
        List<EventDelegate> lstEvent = new List<EventDelegate>();
        lstEvent.Add(new EventDelegate(OnSubmit));
        _ipSearch.onSubmit = lstEvent;
        _ipSearch.label.UseArial = true;
        
        UIEventListener.Get(util.Find(gameObject, "search/btn_search")).onClick = OnButton_btn_search;
        
        _scrollView = util.GetComponent<UIScrollView>(gameObject, "ScrollView");
        _grid = util.GetComponent<UIGrid>(gameObject, "ScrollView/grid");
        _grid.sorting = UIGrid.Sorting.Custom;
    }
    
    private void OnEnable()
    {
        if (_ipSearch != null)
        {
            _ipSearch.value = string.Empty;
        }

        if (_lstItem != null && _lstItem.Count > 0)
        {
            GuildManager.instance._lstSearchResultGuildInfo.Clear();
            RefreshList();
        }
    }

    public void Initialize(GUIguild_create uiRoot)
    {
        _guiRoot = uiRoot;

        if (_initialized == false)
        {
            InitComponent();
            _initialized = true;
        }
        
        _guiRoot._guiLeft.Refresh(null);
    }

    private void OnFinishSearch()
    {
        if (this == null || gameObject == null) return;

        RefreshList();
    }

    private void OnSubmit()
    {
        if (_ipSearch.value.Trim().Length == 0) return;
        
        if (_tgGuildName.value)
        {
            GuildManager.instance.SendGuildSearchByGuildName(OnFinishSearch, _ipSearch.value);
        }            
        else
        {
            GuildManager.instance.SendGuildSearchByMasterName(OnFinishSearch, _ipSearch.value);
        }
    }

    // presentation
    private void OnButton_btn_search(GameObject go)
    {
        OnSubmit();
    }

    private void RefreshList()
    {
        _lstItem.Clear();
        GuildManager.instance._lstSearchResultGuildInfo.Shuffle();
        int count = Mathf.Min(GuildManager.instance._lstSearchResultGuildInfo.Count, 10);
        GameObject prefabObject = ResourceManager.Load("UI/Prefab/OutGame/Guild_List_Item") as GameObject;
        for (int i = 0; i < count; i++)
        {
            GuildInfo info = GuildManager.instance._lstSearchResultGuildInfo[i];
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
}
