/*
 * Keeps a cache of the player's Facebook friends and turns it into game-server friend data.
 * LoadUserInfoForFacebookFriend asks for the friends permission and queries the Graph API for each
 * friend's id, picture and name. It rebuilds the cache keyed by Facebook id and sends those ids to
 * the game server. The server reply fills FriendManager's map with the users whose sns_uid is in
 * the cache, and it reaches the caller through a callback parked in a field between send and
 * receive. The Try lookups read the cache and return false while the user adapter reports no
 * login.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using ObveVik.Packet;
using GodLib;

namespace Aether.Facebook
{
    class FriendAdapter : IFacebookFriend
    {
        /// <summary>
        /// Time of the last friend load, compared with TimeManager.GetCurrntUTCTime to throttle
        /// reloads; with the value 0 the check passes whenever the current time is at least 1800.
        /// </summary>
        private long _lastLoadFacebookFriendTime = 0;
        /// <summary>
        /// Facebook friends keyed by Facebook user id; each successful Graph API response replaces
        /// this field as a whole instead of merging into it.
        /// </summary>
        private Dictionary<string,FacebookUserInfo> _mapFbFriend = new Dictionary<string,FacebookUserInfo>();

        /// <summary>
        /// Callback of the pending game-server request; a second send before the reply overwrites
        /// it, so the reply reaches the latest caller's callback.
        /// </summary>
        private Action<bool> _sendGetFacebookFriendListFinishCb = null;

        public FriendAdapter()
        {
        }

        public bool TryGetFriendList(out List<FacebookUserInfo> storage)
        {
            if(Manager.userAdapter.IsLogined == false)
            {
                storage = null;
                return false;
            }
            
            // Returns a new list, so callers can change it without touching the cache; it is
            // empty, not null, when no friends are loaded.
            storage = new List<FacebookUserInfo>(_mapFbFriend.Values);
            
            return true;
        }

        public bool IsExistFacebookUserInfo(string facebookUserId)
        {
            // Unlike the Try methods, this check does not look at the login state.
            return _mapFbFriend.ContainsKey(facebookUserId);
        }

        public bool TryGetFacebookUserInfo(string facebookUserId, out FacebookUserInfo storage)
        {
            if(Manager.userAdapter.IsLogined == false)
            {
                storage = null;
                return false;
            }
            
            if (false == _mapFbFriend.TryGetValue(facebookUserId, out storage))
            {
                return false;
            }
            
            return true;
        }

        public void LoadUserInfoForFacebookFriend(Action<bool> finishCb, bool forced, bool isLock = true)
        {
            // Unless forced, a call made less than 1800 time units after the last load reports
            // false and loads nothing. Example: last time 1000 and now 2500 gives 1500, which is
            // under 1800, so the call ends here.
            if(false == forced && TimeManager.GetCurrntUTCTime() - _lastLoadFacebookFriendTime < 1800)
            {
                if(finishCb != null)
                {
                    finishCb(false);
                }
                return;
            }

            Manager.userAdapter.RequestPermissionAndDo(Permission.FRIENDS, (result) => {
                if(result == false)
                {
                    if(finishCb != null)
                    {
                        finishCb(false);
                    }

                    return;
                }

                FB.API("/me/friends?fields=id,picture,name", HttpMethod.GET, (graphResult) => {
                    if (!string.IsNullOrEmpty(graphResult.Error))
                    {
                        MLog.LogError("FB.API error: " + graphResult.Error);
                        if(finishCb != null)
                        {
                            finishCb(false);
                        }
                        return;
                    }
                    
                    // The out argument replaces the cache field with whatever ParseToMap builds
                    // from the raw JSON, so friends missing from this response drop out of the
                    // cache.
                    FacebookUserInfo.ParseToMap(graphResult.RawResult, out _mapFbFriend);
                    var fbFriendIdList = new List<string>(_mapFbFriend.Keys);
                    // With no friends there is nothing to ask the server, so the caller gets
                    // false.
                    if(fbFriendIdList.Count > 0)
                    {
                        SendGetFacebookFriendList(finishCb, isLock, fbFriendIdList);
                    }
                    else
                    {
                        if(finishCb != null)
                        {
                            finishCb(false);
                        }
                    }
                });
            });
        }

        public void ShowInviteDialog(string title, string msg, Action<bool, IEnumerable<string>> callback)
        {
            Action<bool> permissionAction = (success) => {
                if(success == false)
                {
                    if(callback != null)
                    {
                        callback(false, null);
                    }
                    return;
                }

                // The invite link carries the player's user id in the invite_scope_id query
                // parameter.
                string appLinkUrl = string.Format("{0}?invite_scope_id={1}", Url.AppInvite, Manager.userAdapter.GetUserId());
                Uri appLinkUri =  new Uri(appLinkUrl);
                Uri uri = new Uri(Url.AppInviteImg);

                FB.Mobile.AppInvite(appLinkUri, uri, (result) => {
                    // A cancelled dialog and an SDK error both count as failure; the id list
                    // argument is null on every path.
                    if(result.Cancelled || string.IsNullOrEmpty(result.Error) == false)
                    {
                        if(callback != null)
                        {
                            callback(false, null);
                        }
                        return;
                    }
                    
                    if(callback != null)
                    {
                        callback(true, null);
                    }
                });
            };

            // The invite dialog opens only after the friends permission is granted.
            Manager.userAdapter.RequestPermissionAndDo(Permission.FRIENDS, permissionAction);
        }

        
        private void SendGetFacebookFriendList(Action<bool> finishCb, bool isLock, List<string> fbFriendIdList)
        {
            _sendGetFacebookFriendListFinishCb = finishCb;
            WebNetworkMgr.instance.Send_GetSnsFriendList(this.ReceiveGetFacebookFriendList, isLock, Define.SNSTYPE.SNS_FACEBOOK, fbFriendIdList);
        }

		private void ReceiveGetFacebookFriendList(ObveVik.PacketWrapper packetWrapper)
        {
            if(packetWrapper._Success == false)
            {
                if (_sendGetFacebookFriendListFinishCb != null)
                {
                    _sendGetFacebookFriendListFinishCb(false);
                }
                return;
            }
            
            var packet = packetWrapper._ReceivePacket as Receive_GetSnsFriendListPacket;
            var dicFriendInfo = FriendManager.instance._mapFacebookUserInfo;
            // The shared map is cleared before it is refilled, so afterwards it holds only users
            // from this reply.
            dicFriendInfo.Clear();

            foreach(var info in packet.lstUserInfo)
            {
                var friendInfo = info.ShallowCopy();
                // Keeps only server users whose Facebook id is also in the Graph API friend cache.
                if (Manager.friendAdapter.IsExistFacebookUserInfo(friendInfo.sns_uid))
                {
                    // Dictionary.Add throws if two kept users share a userkey.
                    dicFriendInfo.Add(friendInfo.userkey, friendInfo);
                }
            }
			if (_sendGetFacebookFriendListFinishCb != null)
			{
				_sendGetFacebookFriendListFinishCb(true);
			}
        }

    }
}
