/*
 * Shows the player slots of a free team room, building up to four slot items from the User1 to
 * User4 children and then showing four or two of them, depending on the play type. Initialize must
 * run before Show, because slot creation uses the user prefab on the owning GUIroom. Show picks
 * the slot count, clears every slot, seats the host in slot 0 when this client hosts and then
 * refreshes. RefreshUserInfo fills the visible slots through GetGameUser and asks the GUIroom to
 * start counting once no visible slot's gameDBNo is -1. Clicks on slots other than 0 go to the
 * GUIroom as invite requests.
 */
using GodLib;
using System.Resources;
using System.Collections.Generic;
using UnityEngine;

public class GUIRoomFreeTeam : MonoBehaviour
{
    private GUIroom _guiRoom;

    private GameObject _goRandomTeam;

    /// <summary>
    /// Kept parallel to _lstItem: both get an entry only when a User child exists, so index i in
    /// each refers to the same slot.
    /// </summary>
    private List<GameObject> _lstParent = new List<GameObject>();
    private List<ITEM_room_user_list> _lstItem = new List<ITEM_room_user_list>();


    /// <summary>
    /// Number of visible slots, set in Show; it stays 0 until Show runs, so until then the refresh
    /// loops do nothing.
    /// </summary>
    int _slotNum;

    private void InitComponent()
    {
        for (int i = 0; i < 4; i++)
        {
            GameObject user = util.Find(gameObject, string.Format("User{0}", i + 1));
            if (user != null)
            {
                _lstParent.Add(user);

                // Parents start hidden; Show reveals only the first _slotNum of them.
                user.SetActive(false);

                GameObject go = ResourceManager.Instantiate(_guiRoom._goPrefab_User, user.transform);
                ITEM_room_user_list item = go.AddComponent<ITEM_room_user_list>();
                item.Initialize(i);

                if (i != 0)
                {
                    // 서버는 0번이 방장!
                    item.SetClickCb(OnItemClick);
                }

                _lstItem.Add(item);
            }
        }

        _goRandomTeam = util.Find(gameObject, "team");
    }

    public void Initialize(GUIroom guiRoom)
    {
        _guiRoom = guiRoom;
        InitComponent();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        // The invite mode shows four slots and hides the team object; the other team mode shows
        // two slots and shows the team object. Any other play type logs an error and returns
        // before touching the slots.
        if (_guiRoom.GetPlayType() == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_INVITE_4)
        {
            _slotNum = 4;
            _goRandomTeam.SetActive(false);
        }
        else if (_guiRoom.GetPlayType() == Define.PLAY_TYPE.PLAY_TYPE_FREE_TEAM_4)
        {
            _slotNum = 2;
            _goRandomTeam.SetActive(true);
        }
        else
        {
            MLog.LogError("Invalid play type : " + _guiRoom.GetPlayType());
            return;
        }

        for (int i = 0; i < _lstItem.Count; i++)
        {
            _lstParent[i].SetActive(i < _slotNum);

            _lstItem[i].SetFriendInfoReceived(false);
            _lstItem[i].SetGameUser(null);
        }

        // 방장은 초대할 필요 없지
        if (GameGlobal.Instance().isHost == true)
        {
            _lstItem[0].SetFriendInfoReceived(true);
            _lstItem[0].SetGameUser(GameGlobal.Instance().Users[0]);
            _lstItem[0].SetRoomManster(true);
        }

        RefreshUserInfo();
    }


    /// <summary>
    /// Only the first _slotNum slots are checked, so hidden slots never hold back the countdown.
    /// </summary>
    bool CanStart()
    {
        for (int i = 0; i < _slotNum; i++)
        {
            if(_lstItem[i]._GameUser._userInfo.gameDBNo == -1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Marks friend info as received for users whose accountSeq is positive, but assigns a user
    /// object only to the local account's own slot.
    /// </summary>
    public void RefreshInvite()
    {
        for (int i = 0; i < _slotNum; i++)
        {
            GameUser gameUser = GetGameUser(i);

            ITEM_room_user_list item = _lstItem[i];
            item.SetFriendInfoReceived(gameUser._userInfo.accountSeq <= 0 ? false : true);
            if (i == 0)
            {
                item.SetRoomManster(true);
            }

            if (gameUser._userInfo.accountSeq == GameGlobal.Instance()._account_Seq)
            {
                item.SetGameUser(gameUser);
            }
        }
    }

    public void RefreshUserInfo()
    {
        for (int i = 0; i < _slotNum; i++)
        {
            GameUser gameUser = GetGameUser(i);

            ITEM_room_user_list item = _lstItem[i];
            item.SetGameUser(gameUser);
            if (i == 0)
            {
                item.SetRoomManster(true);
            }
            else
            {
                item.SetRoomManster(false);
            }
        }

        if (CanStart() == true)
        {
            _guiRoom.StartCount();
        }
    }

    /// <summary>
    /// Rotates input numbers so the owner's input number lands in slot 0. The owner is the last map
    /// entry for which IsOwner is true, or 0 when none matches.
    /// </summary>
    GameUser GetGameUser(int index)
    {
        Dictionary<int, long> sortedMap = new Dictionary<int, long>();

        GameGlobal.Instance().Users.Each(x =>
        {
            sortedMap.Add(x._inputNum, x._userInfo.accountSeq);
        });

        int owner = 0;

        // 주인 입력번호 찾기~
        Dictionary<int, long>.Enumerator enumerator = sortedMap.GetEnumerator();
        while (enumerator.MoveNext() == true)
        {
            if (GameGlobal.Instance().IsOwner(enumerator.Current.Value))
            {
                owner = enumerator.Current.Key;
            }
        }

        // Owner at 1 swaps slots 0 and 1; owner at 2 gives slots 0 to 3 the input numbers 2, 3, 0,
        // 1; any other owner gives 3, 2, 0, 1. Example: with the owner at 3, slot 0 shows input 3,
        // slot 1 shows input 2, and slots 2 and 3 show inputs 0 and 1.
        int realIndex = 0;

        // 방장을 기준으로 인덱스를 정렬
        if (owner == 0)
        {
            realIndex = index;
        }
        else if (owner == 1)
        {
            if (index == 0)
            {
                realIndex = 1;
            }
            else if (index == 1)
            {
                realIndex = 0;
            }
            else
            {
                realIndex = index;
            }
        }
        else if (owner == 2)
        {
            if (index == 0)
            {
                realIndex = 2;
            }
            else if (index == 1)
            {
                realIndex = 3;
            }
            else if (index == 2)
            {
                realIndex = 0;
            }
            else if (index == 3)
            {
                realIndex = 1;
            }
        }
        else
        {
            if (index == 0)
            {
                realIndex = 3;
            }
            else if (index == 1)
            {
                realIndex = 2;
            }
            else if (index == 2)
            {
                realIndex = 0;
            }
            else if (index == 3)
            {
                realIndex = 1;
            }
        }

        // Turns the chosen input number back into a GameUser by matching accountSeq, or null when
        // none matches.
        for( int i = 0; i < GameGlobal.Instance().Users.Count; i++ )
        {
            if( GameGlobal.Instance().Users[i]._userInfo.accountSeq == sortedMap[realIndex] )
            {
                return GameGlobal.Instance().Users[i];
            }
        }

        return null;
    }

    void OnItemClick(ITEM_room_user_list item)
    {
        _guiRoom.OnInviteClick(item._SlotNum);
    }
}
