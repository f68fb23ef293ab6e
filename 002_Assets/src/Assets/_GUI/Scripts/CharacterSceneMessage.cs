using UnityEngine;

/// <summary>
/// The character scene (SCENE_CHARACTER, GUIcharacter): the owner's characters, buying, leveling up, raising the grade
/// and equipping one. The answers of those requests update the screen.
/// </summary>
public class CharacterSceneMessage : SceneMessageEx
{
	GUIcharacter _guiCharacter;

	void OnEnable()
	{
		Initialize();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		_guiCharacter = _CurrentRoot as GUIcharacter;
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		if (_guiCharacter == null)
			return;
		switch ((Packet_GC.PACKET_GC)packetType)
		{
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_CHARACTER:
				{
					P_GC_BUY_ITEM_CHARACTER packet = packetObj as P_GC_BUY_ITEM_CHARACTER;
					if (packet != null)
						_guiCharacter.OnFinishBuy(packet.userItemInfo.iteminfo_char_ID);
				}
				break;
			case Packet_GC.PACKET_GC.GC_ENCHANT_CHARACTER:
				{
					P_GC_ENCHANT_CHARACTER packet = packetObj as P_GC_ENCHANT_CHARACTER;
					if (packet != null)
						_guiCharacter.OnFinishLevelUp(packet.userItemInfo.iteminfo_char_ID, true);
				}
				break;
			case Packet_GC.PACKET_GC.GC_EQUIP_USER_ITEM_CHARACTER:
				_guiCharacter.OnFinishEquip(GameGlobal.Instance().EquipInfo.character.iteminfo_char_ID);
				break;
		}
	}

	/// <summary>Goes on with the screen's game guide (a character reached its top level).</summary>
	public void CheckNextGameGuide()
	{
		StopCoroutine("CoSetGameGuide");
		StartCoroutine("CoSetGameGuide");
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_CHARACTER; }
	}

	public override string _ComponentName
	{
		get { return "GUIcharacter"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/Character_UI_Root"; }
	}
}
