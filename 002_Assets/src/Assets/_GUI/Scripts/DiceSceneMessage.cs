using UnityEngine;

/// <summary>
/// The dice scene (SCENE_DICE): the owner's dice and dice dust (GUIdice). The answers of the dice requests refresh the
/// screen: an enchant or a new dice from its dust (the compose popup shows it), the equipped dice, a dust sold.
/// </summary>
public class DiceSceneMessage : SceneMessageEx
{
	GUIdice _guiDice;

	void OnEnable()
	{
		Initialize();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		_guiDice = _CurrentRoot as GUIdice;
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		if (_guiDice == null)
			return;
		switch ((Packet_GC.PACKET_GC)packetType)
		{
			case Packet_GC.PACKET_GC.GC_RESELL_DICE_DUST:
				{
					P_GC_RESELL_DICE_DUST packet = packetObj as P_GC_RESELL_DICE_DUST;
					if (packet != null)
						_guiDice.OnResultSellDiceDust(packet.userItemInfo);
				}
				break;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_DICE:
				_guiDice.OnResultComposeDiceDust(((P_GC_BUY_ITEM_DICE)packetObj).userItemInfo_Dice, Dice_Dust_Compose_Popup.COMPOSE_RESULT_TOAST.CREATED);
				break;
			case Packet_GC.PACKET_GC.GC_ENCHANT_DICE:
				_guiDice.OnResultComposeDiceDust(((P_GC_ENCHANT_DICE)packetObj).userItemInfo, Dice_Dust_Compose_Popup.COMPOSE_RESULT_TOAST.ENCHANTED);
				break;
			case Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_DICE:
				_guiDice.SuccesssEquipDice(((P_GC_EQUIP_USER_ITEM_DICE)packetObj).userItemInfo.seq);
				break;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_OTHER:
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
				_guiDice.RefreshDiceCount();
				break;
		}
	}

	/// <summary>Shows the game guide of the dice screen again (after a popup that covered it closed).</summary>
	public void RestartGameGuide()
	{
		string[] prefab = _PrefabName.Split('/');
		string name = prefab[prefab.Length - 1].Replace("_LetterboxSize", string.Empty);
		GameGuideManager.Instance().ShowLobbyUITooltip(name);
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_DICE; }
	}

	public override string _ComponentName
	{
		get { return "GUIdice"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Dice_UI_Root"; }
	}
}
