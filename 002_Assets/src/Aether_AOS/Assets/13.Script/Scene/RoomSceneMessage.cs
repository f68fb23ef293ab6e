/*
 * Routes room-scene packets to the GUIroom UI. OnEnable registers ReceiverObj as the scene packet
 * handler and then calls Initialize. ReceiverObj forwards user-info and friends-info packets to
 * the current root and drops every packet while that root is not a GUIroom.
 */
using UnityEngine;

using Gpm.Ui;
using SimpleJSON;

using GodLib;
using Aether;
using ObveVik;
using LitJson;
using Welmeza;

public class RoomSceneMessage : SceneMessageEx
{
    public override GameGlobal.SCENE _SceneType
    {
        get { return GameGlobal.SCENE.SCENE_ROOM; }
    }

    public override string _ComponentName
    {
        get { return "GUIroom"; }
    }

    public override string _PrefabName
    {
        get { return "UI/Prefab/OutGame/Room_UI_Root"; }
    }


    private void OnEnable()
    {
        // Set receive handler
        NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);

        Initialize();
    }

    public void ReceiverObj(int packetType, object packetObj)
    {
        GUIroom groom = null;
        groom = _CurrentRoot as GUIroom;
        if (groom == null)
        {
            return;
        }

        // Packet types other than these two are ignored.
        switch ((Packet_GC.PACKET_GC)packetType)
        {
            case Packet_GC.PACKET_GC.GC_USER_INFO:
                {
                    P_GC_USER_INFO gc_user_info = packetObj as P_GC_USER_INFO;
                    groom.OnReceiveUserInfo(gc_user_info);
                }
                break;

            case Packet_GC.PACKET_GC.GC_FRIENDS_INFO:
                {
                    P_GC_FRIENDS_INFO gc_friend_info = packetObj as P_GC_FRIENDS_INFO;
                    groom.OnReceiveFriendInfo(gc_friend_info);
                }
                break;
        }
    }

    public override void Release()
    {
        base.Release();
    }
}
