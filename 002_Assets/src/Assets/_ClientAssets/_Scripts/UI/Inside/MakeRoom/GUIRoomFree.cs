/*
 * Shows the player slots of a free individual room with two or three players, one prefab item per
 * slot, and fills them from the global user list. Initialize must run first, because building the
 * slots reads the play type and the user prefab from the owning GUIroom. Show clears every slot
 * and seats the host in slot 0 when this client hosts. It then calls RefreshUserInfo, which fills
 * each slot through GetGameUser and asks the GUIroom to start counting once no slot's gameDBNo is
 * -1. Clicks on slots other than 0 are passed to the GUIroom as invite requests for that slot
 * number.
 */
using GodLib;
using System.Resources;
using System.Collections.Generic;
using UnityEngine;

public class GUIRoomFreeIndivisual : MonoBehaviour
{
    private GUIroom _guiRoom;
    private GameObject _go1vs1vs1;
    private GameObject _go1vs1;

    /// <summary>
    /// Slot count for the current play type: 2 or 3, or 0 for any other play type, in which case no
    /// slots are built and the slot loops do nothing.
    /// </summary>
    private int MAX_SLOT;

    private List<ITEM_room_user_list> _lstItem = new List<ITEM_room_user_list>();

    private void InitComponent()
    {
        _go1vs1 = util.Find(gameObject, "1vs1");
        _go1vs1vs1 = util.Find(gameObject, "1vs1vs1");

        GameObject goParent = null;
        Define.PLAY_TYPE pt = _guiRoom.GetPlayType();
        switch (pt)
        {
            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_2:
                {
                    MAX_SLOT = 2;
                    goParent = _go1vs1;

                    _go1vs1.SetActive(true);
                    _go1vs1vs1.SetActive(false);
                }
                break;

            case Define.PLAY_TYPE.PLAY_TYPE_FREE_INDIVIDUAL_INVITE_3:
                {
                    MAX_SLOT = 3;
                    goParent = _go1vs1vs1;

                    _go1vs1.SetActive(false);
                    _go1vs1vs1.SetActive(true);
                }
                break;
        }

        // Each slot item is created under the child User1, User2, ... of the active layout and
        // keeps its zero-based slot number, so list position and slot number match.
        for (int i = 0; i < MAX_SLOT; i++)
        {
            GameObject user = util.Find(goParent, string.Format("User{0}", i + 1));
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

        for (int i = 0; i < _lstItem.Count; i++)
        {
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
    /// Reads the users that RefreshUserInfo assigned, so it must run after them; a gameDBNo of -1
    /// in any slot keeps the room from starting.
    /// </summary>
    bool CanStart()
    {
        for (int i = 0; i < MAX_SLOT; i++)
        {
            if (_lstItem[i]._GameUser._userInfo.gameDBNo == -1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Unlike RefreshUserInfo, this marks a slot as having friend info when its user's accountSeq
    /// is positive, but only the local account's own slot gets its user object assigned.
    /// </summary>
    public void RefreshInvite()
    {
        for (int i = 0; i < MAX_SLOT; i++)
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
        for (int i = 0; i < MAX_SLOT; i++)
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
    /// Maps a display slot to a user so that slot 0 always shows the owner. The map is keyed by
    /// _inputNum, so two users with the same input number make Add throw, and the input number
    /// chosen below must be present or the indexer throws.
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

        // With the owner at input number 1, slots 0 and 1 swap; with the owner at 2, slots 0, 1
        // and 2 read input numbers 2, 0 and 1. Example: with the owner at input 2, slot 0 shows
        // the owner and slot 1 shows input 0.
        int realIndex = 0;

        // 소유자를 기준으로 인덱스 정렬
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
                realIndex = 0;
            }
            else if (index == 2)
            {
                realIndex = 1;
            }
        }

        // Turns the chosen input number back into a GameUser by matching accountSeq, or null when
        // none matches.
        for( int i = 0; i < GameGlobal.Instance().Users.Count; i++ )
        {
            if (GameGlobal.Instance().Users[i]._userInfo.accountSeq == sortedMap[realIndex] )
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
