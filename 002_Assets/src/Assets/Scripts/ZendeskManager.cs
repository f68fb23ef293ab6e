/*
 * Keeps a PlayerPrefs flag, "ZENDESK_TICKET_NEWS", marking whether a support ticket has news. The
 * other members have empty bodies, except RequestsListUpdated, which calls its callback straight
 * away.
 */
using UnityEngine;
using System;
using LitJson;
using GodLib.JsonUtil;

class ZendeskManager : Singleton<ZendeskManager> {
    bool _initialized = false;

    public void Init(string nickName, string accountSeq) { }

    void OnApplicationPause(bool pauseStatus) { }
    void OnZendeskCallback(string results) { }

    public void SetBeaconAccessToken(string accessToken) { }

    //===========================================================================
    public void ShowHelpCenter() { }

    public void ShowRequestCreation() { }

    public void ShowRequestsList() { }

    public void RequestsListUpdated(System.Action callback = null) {
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Returns true only when the stored value is exactly 1; it defaults to 0 when unset.
    /// </summary>
    public bool IsTicketUpdated() {
        return PlayerPrefs.GetInt("ZENDESK_TICKET_NEWS", 0) == 1;
    }

    void SetTicketUpdated() {
        PlayerPrefs.SetInt("ZENDESK_TICKET_NEWS", 1);
    }

    public void SetTicketOld() {
        PlayerPrefs.SetInt("ZENDESK_TICKET_NEWS", 0);
    }
}
