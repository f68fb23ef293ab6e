/*
 * Scene message for the complete scene that names the GUIcomplete component and the
 * Complete_UI_Root prefab. On enable it registers ReceiverObj as the network scene delegate and
 * then runs Initialize; incoming packet type numbers are cast to the GC packet enum and switched
 * on.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using GameMessage;
using GameMessage.Private;

using GodLib;
// using GodLib.Debug;  (GodLib has no Debug namespace; one would hide Debug inside GodLib)
using GodLib.Scene;


public class CompleteSceneMessage : SceneMessageEx
{	
	public override GameGlobal.SCENE _SceneType { get { return GameGlobal.SCENE.SCENE_COMPLETE; } }
	public override string _ComponentName { get { return "GUIcomplete"; } }
	public override string _PrefabName { get { return "UI/Prefab/OutGame/Complete_UI_Root"; } }	
	
	void OnEnable()
	{
		NetworkProcess.Instance().SetDelegateUpdateScene( new DelegateUpdateScene( ReceiverObj ) );

		Initialize();
	}

	public void ReceiverObj( int packetType, System.Object packetObj )
	{
		Packet_GC.PACKET_GC eventCode = (Packet_GC.PACKET_GC)packetType;
		
		switch( eventCode )
		{
			case Packet_GC.PACKET_GC.GC_ERROR :
			{
				break;
			}
		}
	}
}
