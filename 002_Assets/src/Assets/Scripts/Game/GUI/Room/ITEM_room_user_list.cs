/*
 * Displays one room slot, either an invite button or the occupying user's name, guild and 3D
 * character model. GUIRoomTeamVsOther calls Initialize with the slot number, then drives the slot
 * through SetFriendInfoReceived and SetGameUser. The received flag decides which panel shows and
 * whether user data is drawn at all. A click on the invite button is passed to a callback that the
 * owner registers.
 */
using GodLib;
using UnityEngine;

public class ITEM_room_user_list : MonoBehaviour
{
    /// <summary>
    /// Set by Initialize and passed back to the room when the invite callback fires.
    /// </summary>
    public int _SlotNum { get; private set; }

    public GameUser _GameUser { get; private set; }

    private GameObject _goInvite;
    private UILabel _lbInvite;
    private GameObject _goInvited;
    private UILabel _lbName;
    private UILabel _lblGuildName;

    private bool _friendInfoReceived;

    /// <summary>
    /// Left null on slots that were given no callback, and clicks on such a slot do nothing.
    /// </summary>
    private System.Action<ITEM_room_user_list> _clickCb;

    // buff stat status
    private GameObject _go_buff_stat_object;

    // model
    private GameObject _go3DCharacterParent;
    private GameObject _go3DCharacter;
    private Animation _charAnimation;
    private CharacterMotionControl _motionControl;

    private void InitComponent()
    {
        _goInvite = util.Find(gameObject, "invite");
        _lbInvite = util.GetComponent<UILabel>(gameObject, "invite/lb_invite");
        _goInvited = util.Find(gameObject, "invited");
        _lbName = util.GetComponent<UILabel>(gameObject, "invited/lb_name");
        _lblGuildName = util.GetComponent<UILabel>(gameObject, "invited/lb_guild_name");
        _go3DCharacterParent = util.Find(gameObject, "invited/Model/character_3D");
        _motionControl = util.GetOrAddComponent<CharacterMotionControl>(gameObject);

        GameObject goBtn = util.Find(gameObject, "invite/btn_friend");
        UIEventListener.Get(goBtn).onClick = OnButton_btn_invite;
    }

    public void Initialize(int slotNum)
    {
        InitComponent();

        // The invite label depends on GameGlobal.currentGradeType at creation time and is not
        // refreshed later.
        SetInviteData();

        _lbName.text = string.Empty;
        _lblGuildName.text = string.Empty;
        _SlotNum = slotNum;
    }

    private void SetInviteData()
    {
        bool isGuildMatch = util.IsGuildMatch(GameGlobal.Instance().currentGradeType);
        if (isGuildMatch)
        {
            _lbInvite.text = StringManager.Instance().GetString("s2496");
        }
        else
        {
            _lbInvite.text = StringManager.Instance().GetString("s1872");
        }
    }

    private void SetUserEquipInfo(USER_EQUIP_INFO info)
    {
        USER_ITEM_CHARACTER userCharacter = info.character;
        if (!DataManager.instance._itemCharacterMap.ContainsKey(userCharacter.iteminfo_char_ID))
        {
            MLog.LogCritical("SetUserEquipInfo failed invalid iteminfo_char_ID: " + userCharacter.iteminfo_char_ID);
            return;
        }

        ITEM_CHARACTER data = DataManager.instance._itemCharacterMap[userCharacter.iteminfo_char_ID];

        Set3DCharacter(data);
    }

    /// <summary>
    /// Builds a label such as "Lv12 Name" from the level derived from exp and the nickname bytes;
    /// the guild label shows only when guildSeq is greater than 0.
    /// </summary>
    private void SetGameUser(USER_INFO info)
    {
        _lbName.text = string.Format("{0}{1} {2}", "Lv", util.GetUserLevel(info.exp), Utility.ByteToString(info.nickName));
        if (info.accountSeq != GameGlobal.Instance().OwnerInfo.accountSeq)
        {
            _lbName.UseArial = true;
        }
        _lblGuildName.gameObject.SetActive(info.guildSeq > 0);
        _lblGuildName.text = Utility.ByteToString(info.guildName);
    }

    //--- room 매니저 상태
    public void SetRoomManster(bool flag)
    {
    }

    //--- invite 정보가 도착 했는지 change OnOff
    public void SetFriendInfoReceived(bool flag)
    {
        // The invite panel shows only to the host while no user info has arrived, and the invited
        // panel shows once it has.
        _friendInfoReceived = flag;
        _goInvite.SetActive(!_friendInfoReceived && GameGlobal.Instance().isHost);
        _goInvited.SetActive(_friendInfoReceived);
    }

    //--- set Data
    public void SetGameUser(GameUser gameUser)
    {
        // The user is stored and the panels updated even when the method returns early below.
        _GameUser = gameUser;
        _goInvite.SetActive(!_friendInfoReceived && GameGlobal.Instance().isHost);
        _goInvited.SetActive(_friendInfoReceived);
        // Model and name are drawn only after info has arrived, for a non-null user whose
        // character ID is not 0; otherwise the old model and name stay.
        if (!_friendInfoReceived) return;
        if (gameUser == null) return;
        if (gameUser._equipInfo.character.iteminfo_char_ID == 0) return;

        SetUserEquipInfo(gameUser._equipInfo);
        SetGameUser(gameUser._userInfo);
    }

    private void Set3DCharacter(ITEM_CHARACTER itemCharacter)
    {
        GameObject character_model = ResourceManager.Load<GameObject>(itemCharacter.lobby3DPrefabPath);

        // When the prefab fails to load, nothing changes and any earlier model stays in place.
        if (character_model != null)
        {
            if (_go3DCharacter != null)
            {
                Destroy(_go3DCharacter);
            }

            _go3DCharacter = NGUITools.AddChild(_go3DCharacterParent);
            _go3DCharacter.name = "Character";

            _go3DCharacter.transform.position = new Vector3(_go3DCharacter.transform.position.x,
                _go3DCharacter.transform.position.y,
                _go3DCharacter.transform.position.z);

            // The holder is created under the character parent and pushed 3 units along local z.
            _go3DCharacter.transform.localPosition = new Vector3(_go3DCharacter.transform.localPosition.x,
                _go3DCharacter.transform.localPosition.y,
                _go3DCharacter.transform.localPosition.z + 3f);

            var model = NGUITools.AddChild(_go3DCharacter, character_model);
            model.layer = LayerMask.NameToLayer("UI");
            GameGlobal.Instance().SetLayerChild(model, model.layer);

            model.name = "bird";

            // The model is scaled by the item's waiting-room scale and rotated about y by
            // character_Rotate.
            var scale = model.transform.localScale * (float)itemCharacter.scale_GuiildWaiting;
            model.transform.localScale = scale;
            model.transform.eulerAngles = new Vector3(model.transform.eulerAngles.x,
                model.transform.eulerAngles.y + (float)itemCharacter.character_Rotate, model.transform.eulerAngles.z);

            GameObject tempGameObject =
                (GameObject) Object.Instantiate(ResourceManager.Load<GameObject>("Model/character/Character_Shadow_Lobby"));
            Transform shadow_mountTransform = util.FindChildRecursive(model.transform, "shadow_mount");
            tempGameObject.layer = LayerMask.NameToLayer("UI");
            tempGameObject.transform.parent = shadow_mountTransform;

            tempGameObject.transform.position = shadow_mountTransform.transform.position;

            // The shadow gets scale_Shadow on x and y but keeps the mount's own z scale.
            tempGameObject.transform.localScale = new Vector3((float)itemCharacter.scale_Shadow, (float)itemCharacter.scale_Shadow,
                shadow_mountTransform.transform.localScale.z);

            // The idle motion runs only if the model has an Animation component, using the
            // waiting-room idle list.
            _charAnimation = model.GetComponentInChildren<Animation>();
            if (_charAnimation != null)
            {
                StopCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
                _motionControl.SetIdleMotionList(IDLE_MOTION_STATE.WAITING_ROOM);
                StartCoroutine(_motionControl.UpdateIdleAni(_charAnimation));
            }
        }
    }

    public void SetClickCb(System.Action<ITEM_room_user_list> cb)
    {
        _clickCb = cb;
    }

    //--- event
    private void OnButton_btn_invite(GameObject goBtn)
    {
        // Only the host can invite, and only into a slot that is empty or whose user has a
        // negative accountSeq.
        if (!GameGlobal.Instance().isHost) return;
        if (_GameUser != null && _GameUser._userInfo.accountSeq >= 0) return;

        if (_clickCb != null)
        {
            _clickCb(this);
        }
    }
}
