using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIguild_createInvite : MonoBehaviour
{
    private GUIguild_create _guiRoot;
    private UIGrid          _grid;
    private UIScrollView    _scrollView;
    private GameObject      _goEmpty;
    private GameObject      _goTitle;

    private bool _initialized = false;
    private List<ITEM_guild_list> _lstItem = new List<ITEM_guild_list>();

    private void InitComponent()
    {
        _scrollView     = util.GetComponent<UIScrollView>(gameObject, "ScrollView");
        _grid           = util.GetComponent<UIGrid>(gameObject, "ScrollView/grid");
        _goEmpty        = util.Find(gameObject, "empty");
        _goTitle        = util.Find(gameObject, "title");
        
        UIEventListener.Get(util.Find(gameObject, "title/btn_allX")).onClick = OnButton_btn_refusal_all;
    }

    public void Initialize(GUIguild_create uiRoot)
    {
        _guiRoot = uiRoot;

        if (_initialized == false)
        {
            InitComponent();
            _initialized = true;
        }

        Refresh();
    }

    public void Refresh()
    {
        _guiRoot.RefreshInviteAlert();

        _lstItem.Clear();

        List<USER_GUILD_EVENT_INFO> lstEvent = GuildManager.instance.GetEventList(Define.GUILD_USER_EVENT.GUILD_USER_INVATE);
        int count = Mathf.Min(lstEvent.Count, 10);
        GameObject prefabObject = ResourceManager.Load("UI/Prefab/OutGame/Guild_List_Item") as GameObject;
        for (int i = 0; i < count; i++)
        {
            USER_GUILD_EVENT_INFO info = lstEvent[i];
            GuildInfo guildInfo = new GuildInfo();
            guildInfo.guild_seq = info.guildSeq;
            guildInfo.guildname = Utility.ByteToString(info.guildName);
            guildInfo.mcc = info.mcc;
            guildInfo.inviteeventSeq = info.seq;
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
                item.Initialize(i, ITEM_guild_list.TYPE.INVITE, SelectItem);
            }
            
            item.SetEventInfo(info);
            item.Refresh(guildInfo);
            _lstItem.Add(item);
        }
        
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            Transform tf = _grid.transform.GetChild(i);
            if (tf == null) continue;
            tf.gameObject.SetActive(count > i);
        }
        
        _goEmpty.SetActive(_lstItem.Count <= 0);
        _goTitle.SetActive(_lstItem.Count > 0);
        
        SelectItem(-1);
        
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
                GuildManager.instance.SendGuildInfo(delegate (GuildInfo info)
                {
                    if (this == null || gameObject == null) return;
                    
                    if (info == null)
                    {
                        PopupManager.ShowToastID("ERROR_INVALID_GUILDKEY");
                        NetworkProcess.Instance().Send_CG_DELETE_USER_GUILD_EVENT(item._guildInfo.inviteeventSeq);
                        GuildManager.instance.RemoveEvent(item._guildInfo.inviteeventSeq);
                        Refresh();
                        return;
                    }

                    USER_GUILD_EVENT_INFO eventInfo = item.GetEventInfo();
                    _guiRoot._guiLeft.SetEventInfo(eventInfo);
                    _guiRoot._guiLeft.SetRefreshCb(Refresh);
                    if (eventInfo == null)
                    {
                        info.inviteeventSeq = 0;
                    }
                    else
                    {
                        info.inviteeventSeq = eventInfo.seq;
                    }
                    _guiRoot._guiLeft.Refresh(info);
                }, item._guildInfo.guild_seq);
            }
        }
    }

    private IEnumerator CoRefreshGrid()
    {
        yield return new WaitForEndOfFrame();
        _grid.Reposition();
        _scrollView.ResetPosition();
    }

    private void OnButton_btn_refusal_all(GameObject goBtn)
    {
        NetworkProcess.Instance().Send_CG_DELETE_USER_GUILD_EVENT(-1);
        GuildManager.instance._lstGuildEventInfo.Clear();
        Refresh();
    }
}
