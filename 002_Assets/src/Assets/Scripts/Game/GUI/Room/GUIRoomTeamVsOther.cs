/*
 * Runs a two-slot room screen in which the local player's slot is always shown first and a
 * partner's slot second, and starts the room countdown once both slots hold a real user.
 * InitComponent builds one ITEM_room_user_list per slot from the room's user prefab. Show resets
 * the slots, fills slot 0 for the host and calls RefreshUserInfo. GetGameUser maps a slot index to
 * a user in GameGlobal.Users by their input numbers.
 */
using System.Collections.Generic;
using GodLib;
using UnityEngine;

public class GUIRoomTeamVsOther : MonoBehaviour
{
    public enum TYPE
    {
        RANK,
        FREE,
        GUILD,
    }

    /// <summary>
    /// Two slots, named User1 and User2 in the hierarchy.
    /// </summary>
    private const int MAX_SLOT = 2;

    private GUIroom _guiRoom;

    private UILabel _lbDesc;
    private List<ITEM_room_user_list> _lstItem = new List<ITEM_room_user_list>();

    private void InitComponent()
    {
        _lbDesc = util.GetComponent<UILabel>(gameObject, "guild/lb_desc");

        for (int i = 0; i < MAX_SLOT; ++i)
        {
            GameObject goItemList = util.Find(gameObject, string.Format("User{0}", i + 1));
            GameObject goItemObj = ResourceManager.Instantiate(_guiRoom._goPrefab_User, goItemList.transform, -1);

            var item = goItemObj.AddComponent<ITEM_room_user_list>();

            item.Initialize(i);

            // Slot 0 gets no click callback, so only the partner slot can open an invite.
            if (i != 0)
            {
                item.SetClickCb(OnItemClick);
            }

            _lstItem.Add(item);
        }
    }

    public void Initialize(GUIroom guiRoom)
    {
        _guiRoom = guiRoom;

        InitComponent();
    }

    public void Show(TYPE type)
    {
        gameObject.SetActive(true);

        if (type == TYPE.GUILD)
        {
            _lbDesc.text = StringManager.Instance().GetString("s2498");
        }
        else
        {
            _lbDesc.text = StringManager.Instance().GetString("s2053");
        }

        // Clears both slots first so that no user from an earlier showing stays on screen.
        for (int i = 0; i < _lstItem.Count; i++)
        {
            _lstItem[i].SetFriendInfoReceived(false);
            _lstItem[i].SetGameUser(null);
        }

        // 맨위 user를 여기서 셋팅
        if (GameGlobal.Instance().isHost)
        {
            _lstItem[0].SetFriendInfoReceived(true);
            _lstItem[0].SetGameUser(GameGlobal.Instance().Users[0]);
            _lstItem[0].SetRoomManster(true);
        }

        RefreshUserInfo();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when every slot's user has a gameDBNo other than -1.
    /// </summary>
    private bool CanStart()
    {
        for (int i = 0; i < _lstItem.Count; i++)
        {
            if (_lstItem[i]._GameUser._userInfo.gameDBNo == -1) return false;
        }

        return true;
    }

    /// <summary>
    /// Switches a slot to its invited view when its user has a positive accountSeq, and rebinds the
    /// user only on the slot that holds the local account.
    /// </summary>
    public void RefreshInvite()
    {
        for (int i = 0; i < MAX_SLOT; i++)
        {
            GameUser gameUser = GetGameUser(i);

            ITEM_room_user_list user = _lstItem[i];
            bool bInviteFriend = gameUser._userInfo.accountSeq > 0;
            user.SetFriendInfoReceived(bInviteFriend);
            if (i == 0)
                user.SetRoomManster(true);

            if (gameUser._userInfo.accountSeq == GameGlobal.Instance()._account_Seq)
                user.SetGameUser(gameUser);
        }
    }

    public void RefreshUserInfo()
    {
        for (int i = 0; i < MAX_SLOT; i++)
        {
            GameUser gameUser = GetGameUser(i);

            ITEM_room_user_list user = _lstItem[i];
            user.SetGameUser(gameUser);
            if (i == 0)
            {
                user.SetRoomManster(true);
            }
            else
                user.SetRoomManster(false);
        }

        // When both slots are filled, the room asks _guiRoom to start the count, so each refresh
        // with a full room calls it again.
        if (CanStart())
        {
            _guiRoom.StartCount();
        }
    }

    /// <summary>
    /// Keys are _inputNum values; a duplicate input number makes Dictionary.Add throw. If several
    /// entries match the owner, the last one wins, and if none match, userKey stays 0.
    /// </summary>
    private GameUser GetGameUser(int index)
    {
        Dictionary<int, long> sortedMap = new Dictionary<int, long>();
        GameGlobal.Instance().Users.Each(x =>
        {
            sortedMap.Add(x._inputNum, x._userInfo.accountSeq);
        });

        int userKey = 0;
        var enumUser = sortedMap.GetEnumerator();
        while (enumUser.MoveNext())
        {
            if (GameGlobal.Instance().IsOwner(enumUser.Current.Value))
            {
                userKey = enumUser.Current.Key;
            }
        }

        // Pairs input numbers 0 with 1 and 2 with 3, putting the owner's own number first. For
        // example, an owner with input number 2 maps index 0 to 2 and index 1 to 3, and an owner
        // with 1 maps index 0 to 1 and index 1 to 0.
        int slotIndex = 0;
        if (userKey == 0)
        {
            slotIndex = index;
        }
        else if (userKey == 1)
        {
            if (index == 0)
                slotIndex = 1;
            else if (index == 1)
                slotIndex = 0;
        }
        else if (userKey == 2)
        {
            if (index == 0)
                slotIndex = 2;
            else if (index == 1)
                slotIndex = 3;
        }
        else
        {
            if (index == 0)
                slotIndex = 3;
            else if (index == 1)
                slotIndex = 2;
        }

        // Looks up the account stored for that input number; a slotIndex absent from the map
        // throws KeyNotFoundException.
        for (int i = 0; i < GameGlobal.Instance().Users.Count; ++i)
        {
            var user = GameGlobal.Instance().Users[i];
            if (user._userInfo.accountSeq == sortedMap[slotIndex])
            {
                return user;
            }
        }

        return null;
    }

    /// <summary>
    /// Forwards the clicked slot's number to the room so it can open an invite.
    /// </summary>
    private void OnItemClick(ITEM_room_user_list item)
    {
        _guiRoom.OnInviteClick(item._SlotNum);
    }
}
