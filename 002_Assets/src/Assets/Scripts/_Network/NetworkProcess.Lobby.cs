// The project's packet hub, the lobby's part (written from its callers): what the login answer gives the lobby's
// popups and guides (the newbie stamp, the tutorials done), and the newbie stamp taken.
using GodLib;

public partial class NetworkProcess
{
	/// <summary>The lobby's work of a game packet; false when the packet stops here.</summary>
	bool ProcessLobby(Packet_GC.PACKET_GC type, object obj)
	{
		switch (type)
		{
			case Packet_GC.PACKET_GC.GC_LOGIN_USER_INFO:
				{
					P_GC_LOGIN_USER_INFO info = (P_GC_LOGIN_USER_INFO)obj;
					GameGuideManager.Instance().setTutorialStatus(info.tutorialInfo);
					SetNewbieStamp(info.monthStampInfo);
					return true;
				}
			case Packet_GC.PACKET_GC.GC_USE_NEWBE_STAMP:
				{
					SetNewbieStamp(((P_GC_USE_NEWBE_STAMP)obj).newbeStampInfo);
					Newbie_Stamp_Popup popup = PopupManager.GetPopupRoot(PopupManager.POPUPTYPE.NEWBIE_STAMP) as Newbie_Stamp_Popup;
					if (popup != null)
						popup.SelectStamp();
					return true;
				}
		}
		return true;
	}

	/// <summary>The owner's newbie stamps; newbeStampTime is when the next one is due (server time).</summary>
	static void SetNewbieStamp(USER_MONTH_STAMP_INFO stamp)
	{
		GameGlobal.Instance().monthStampInfo = stamp;
		GameGlobal.Instance()._remindEndTime[GameGlobal.TIMER_TYPE.NEWBIE_STAMP] = ServerTimeToUTC(stamp.newbeStampTime);
	}
}
