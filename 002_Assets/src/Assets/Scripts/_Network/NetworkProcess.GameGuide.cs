// The project's packet hub, game guide part (missing from the sources, written from GameGuideManager):
// the wait for a lock packet's answer, the tutorial completion request, the dice equip request and the
// owner's wallet from an answer.
using GodLib;

public partial class NetworkProcess
{
	/// <summary>True while a packet of the lock range is sent and its answer has not come yet.</summary>
	public bool IsLock
	{
		get { return _LastSendLockPacketCG != 0; }
	}

	/// <summary>Tells the game server that a tutorial (type, index) is completed, with its free enchant / free dice
	/// choices; false when the game socket is not connected (nothing is sent).</summary>
	public bool Send_CG_COMPLETE_TUTORIAL(int tutorialType, int tutorialIndex, int freeEnchantCharacterID, int freeMakeDiceID,
		long freeMakeDiceDustSeq, bool freeEnchantType, bool giveMeReward = true)
	{
		if (!NetworkManager.Instance.IsConnected())
		{
			MLog.LogWarning("Send_CG_COMPLETE_TUTORIAL: not connected");
			return false;
		}
		P_CG_COMPLETE_TUTORIAL packet = new P_CG_COMPLETE_TUTORIAL();
		packet.tutorialType = tutorialType;
		packet.tutorialIndex = tutorialIndex;
		packet.freeEnchantCharacterID = freeEnchantCharacterID;
		packet.freeMakeDiceID = freeMakeDiceID;
		packet.freeMakeDiceDustSeq = freeMakeDiceDustSeq;
		packet.freeEnchantType = freeEnchantType;
		packet.giveMeReward = giveMeReward;
		Post(packet);
		return true;
	}

	/// <summary>Equips the owner's dice (its item seq).</summary>
	public void Send_CG_EQUIP_USER_DICE(long userItemSeq)
	{
		P_CG_EQUIP_USER_DICE packet = new P_CG_EQUIP_USER_DICE();
		packet.userItemSeq = userItemSeq;
		Post(packet);
	}

	/// <summary>Takes the owner's wallet from an answer; with <paramref name="updateHud"/> the money HUD (and the lobby's joy) shows it.</summary>
	public void ReceiveWallet(WALLET_INFO walletInfo, bool updateHud = true)
	{
		if (walletInfo == null)
			return;
		GameGlobal.Instance().WalletInfo = walletInfo;
		if (!updateHud)
			return;
		GUIManager.Instance.UpdateBaseHud();
		SceneMessageEx scene = GameGlobal.Instance().currentSceneMsg;
		GUIlobby lobby = scene == null ? null : scene._CurrentRoot as GUIlobby;
		if (lobby != null)
			lobby.RefreshJoy();
	}
}
