/*
 * Scene message for the class screen: on enable it builds the scene UI through the base
 * Initialize, registers ReceiverObj as the network scene handler, and caches the new root as
 * GUIclass.
 */
using UnityEngine;

public class ClassSceneMessage : SceneMessageEx {
	
	private GUIclass _guiClass = null;

	void OnEnable()
	{
		Initialize();
		
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		
		_guiClass = _CurrentRoot as GUIclass;
	}
	
	public void ReceiverObj( int packetType, object packetObj )
	{
		switch((Packet_GC.PACKET_GC)packetType)
		{
		case Packet_GC.PACKET_GC.GC_BUY_ITEM_OTHER:
		case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
		case Packet_GC.PACKET_GC.GC_USE_FREE_CHARGE:
        case Packet_GC.PACKET_GC.GC_USE_FREE_CHARGE_AD_BONUS:
			// Any of these four purchase or free-charge results redraws the class screen; other
			// packet types are ignored.
			GUIclass _guiclass = _CurrentRoot as GUIclass;
			_guiclass.Refresh();
			break;
		}
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_CLASS; }
	}

	public override string _ComponentName
	{
		get { return "GUIclass"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Class_UI_Root"; }
	}

	public void RefreshGuildClassButton()
	{
		_guiClass.RefreshClassButton(UIDefine.CLASS_UI_TYPE.GUILD);
	}
}
