using System.Collections.Generic;
using UnityEngine;
using GodLib;

/// <summary>
/// The "new" marks of the lobby's buttons and of the tabs under them (inventory, community, mail, mission).
/// A mark is on while its kind has something the player has not looked at yet: the server's news set it
/// (SetServerSync(type, true), the Sync* look-ups), the screen that shows the news clears it
/// (SetServerSync(type, false)). A button's mark is on while one of the marks under it is on.
/// </summary>
public partial class NewIconManager : Singleton<NewIconManager>
{
	Dictionary<Type, bool> _dicServerSync = new Dictionary<Type, bool>();

	/// <summary>Whether the kind (or one of the kinds under it) has news.</summary>
	public bool IsNewIcon(Type type)
	{
		switch (type)
		{
			case Type.Inventory:
				return IsNewIcon(Type.InventorySkillcard) || IsNewIcon(Type.InventoryTreasurebox);
			case Type.InventorySkillcard:
				return GetServerSync(type) || IsNewIcon(Type.InventorySkillcardCollection);
			case Type.Community:
				return IsNewIcon(Type.CommunityFriends) || IsNewIcon(Type.CommunityGuild);
			case Type.CommunityFriends:
				return GetServerSync(type) || IsNewIcon(Type.CommunityFriendsGamefriends);
			case Type.CommunityGuild:
				return GetServerSync(type) || IsNewIcon(Type.CommunityGuildInvite);
		}
		return GetServerSync(type);
	}

	/// <summary>Sets (the server has news of the kind) or clears (the player has seen them) the mark of the kind.</summary>
	public void SetServerSync(Type type, bool value)
	{
		_dicServerSync[type] = value;
	}

	bool GetServerSync(Type type)
	{
		bool value;
		return _dicServerSync.TryGetValue(type, out value) && value;
	}

	/// <summary>Asks the friend server for the friend requests: the game friends tab is new while there are some.</summary>
	public void SyncCommunityFriends()
	{
		Singleton<FriendManager>.instance.SendGetFriendRequestList((bool success) =>
		{
			if (!success)
			{
				MLog.LogWarning("NewIconManager.SyncCommunityFriends: no friend request list");
				return;
			}
			SetServerSync(Type.CommunityFriendsGamefriends, Singleton<FriendManager>.instance._lstRequestedFriend.Count > 0);
		}, false);
	}

	/// <summary>The guild invites kept from the game server's guild events: the invite tab is new while the
	/// player is in no guild and has some.</summary>
	public void SyncCommunityGuild()
	{
		bool hasInvite = GameGlobal.Instance().OwnerInfo.guildSeq <= 0
			&& GuildManager.instance.GetEventCount(Define.GUILD_USER_EVENT.GUILD_USER_INVATE) > 0;
		SetServerSync(Type.CommunityGuildInvite, hasInvite);
	}
}
