using UnityEngine;

/// <summary>
/// The dice dust gacha scene (SCENE_DICE_GACHA, GUIdice_gacha): buying dice dust tickets and drawing dust. A drawn dust
/// plays on the machine; the answers of the purchases refresh the counts.
/// </summary>
public class DiceGachaSceneMessage : SceneMessageEx
{
	GUIdice_gacha _guiDiceGacha;

	void OnEnable()
	{
		Initialize();
		NetworkProcess.Instance().SetDelegateUpdateScene(ReceiverObj);
		_guiDiceGacha = _CurrentRoot as GUIdice_gacha;
	}

	public void ReceiverObj(int packetType, object packetObj)
	{
		if (_guiDiceGacha == null)
			return;
		switch ((Packet_GC.PACKET_GC)packetType)
		{
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_OTHER:
				_guiDiceGacha.OnResultDiceDustGacha(((P_GC_BUY_ITEM_OTHER)packetObj).userItemInfo);
				_guiDiceGacha.RefreshDiceCount();
				_guiDiceGacha.SetUI_Button();
				break;
			case Packet_GC.PACKET_GC.GC_BUY_ITEM_WALLET:
				_guiDiceGacha.RefreshDiceCount();
				_guiDiceGacha.SetUI_Button();
				break;
		}
	}

	/// <summary>Lets the grid's buttons be pressed or not (while a draw plays).</summary>
	public void SetActiveGridButton(bool flag)
	{
		if (_guiDiceGacha != null)
			_guiDiceGacha.SetActiveGridButton(flag);
	}

	public override GameGlobal.SCENE _SceneType
	{
		get { return GameGlobal.SCENE.SCENE_DICE_GACHA; }
	}

	public override string _ComponentName
	{
		get { return "GUIdice_gacha"; }
	}

	public override string _PrefabName
	{
		get { return "UI/Prefab/OutGame/DiceGacha_UI_Root"; }
	}
}
