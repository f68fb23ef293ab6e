using System;
using System.Collections.Generic;

namespace Aether.Facebook
{
	/// <summary>
	/// The owner's Facebook friends (Manager.friendAdapter): the friends the Graph API gives, their game
	/// accounts (FriendManager._mapFacebookUserInfo), and the invite dialog.
	/// </summary>
	interface IFacebookFriend
	{
		bool TryGetFriendList(out List<FacebookUserInfo> storage);
		bool IsExistFacebookUserInfo(string facebookUserId);
		bool TryGetFacebookUserInfo(string facebookUserId, out FacebookUserInfo storage);
		void LoadUserInfoForFacebookFriend(Action<bool> finishCb, bool forced, bool isLock = true);
		void ShowInviteDialog(string title, string msg, Action<bool, IEnumerable<string>> callback);
	}
}
