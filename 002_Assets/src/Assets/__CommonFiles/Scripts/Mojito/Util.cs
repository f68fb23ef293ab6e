/*
 * Builds request URLs from a send packet's server type, maps transport error text to a code, and
 * turns failed replies into popups. ExtractPacket runs after a reply arrives: it parses the
 * wrapper's JSON into a typed packet, sets the success flag, and calls the popup helpers for
 * missing replies or non-zero results. Guild-scene popups clear other popups and return to the
 * lobby on OK.
 */
using System;
using ObveVik.Packet;
using GodLib;

namespace ObveVik
{
	public static class Util
	{
		/// <summary>
		/// Only two texts are recognised: null or empty means OK, and the exact, case-sensitive
		/// text below means SERVER_DOWNED. Any other text gives UNKNOWN.
		/// </summary>
		public static WWW_ERROR_CODE GetWWWErrorCode(string wwwErrorText)
		{
			WWW_ERROR_CODE result = WWW_ERROR_CODE.UNKNOWN;
			if (string.IsNullOrEmpty(wwwErrorText))
			{
				result = WWW_ERROR_CODE.OK;
			}
			else if (wwwErrorText.Equals("couldn't connect to host"))
			{
				result = WWW_ERROR_CODE.SERVER_DOWNED;
			}
			return result;
		}

		/// <summary>
		/// Picks a base address by server type, then appends either the forced path or the send
		/// type's enum name; for example, a LoginServer packet with no forced URL and send type S
		/// gives LoginServerURL + "/S".
		/// </summary>
		public static string GetSendURL(BaseSendPacket packet)
		{
			ServerType serverType = packet._ServerType;
			SendType sendType = packet._SendType;
			string text = packet._ForceUrl;
			string text2 = null;
			if (serverType == ServerType.LoginServer)
			{
				text2 = WebDefineURL.LoginServerURL;
			}
			else if (serverType == ServerType.FriendServer)
			{
				text2 = WebDefineURL.FriendServerURL;
			}
			else if (serverType == ServerType.GuildServer)
			{
				text2 = WebDefineURL.GuildServerURL;
			}
			else if (serverType == ServerType.BillingServer)
			{
				text2 = WebDefineURL.BillingServerURL;
			}
			else if (serverType == ServerType.PromotionServer)
			{
				text2 = WebDefineURL.PromotionServerURL;
			}
			else if (serverType == ServerType.MiscServer)
			{
				text2 = WebDefineURL.MiscServerURL;
			}
			else if (serverType == ServerType.AtomServer)
			{
				text2 = "http://203.0.113.10/gsys";
			}
			else if (serverType == ServerType.MissionServer)
			{
				text2 = WebDefineURL.MissionAddress;
			}
			else if (serverType == ServerType.TranslationServer)
			{
				text2 = WebDefineURL.TranslationServerURL;
			}
			else
			{
				// An unmatched type returns a message string rather than an address, so callers
				// get no usable URL in that case.
				return "Invalid ServerType:" + serverType;
			}
			if (text == null)
			{
				return text2 + "/" + sendType;
			}
			return text2 + "/" + text;
		}

		/// <summary>
		/// Shows a generic server error popup carrying the code, except for zero, SERVER_DOWNED and
		/// TIME_OUT, which show nothing here.
		/// </summary>
		public static void ShowWWWErrorPopup(WWW_ERROR_CODE errorCode)
		{
			if (errorCode != 0 && errorCode != WWW_ERROR_CODE.SERVER_DOWNED && errorCode != WWW_ERROR_CODE.TIME_OUT)
			{
				if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE)
				{
					GUIManager.Instance.ClearAllPopup();
				}
				PopupManager.ShowPopupEx(new PopupInfo
				{
					popupType = PopupManager.POPUPTYPE.OK,
					okAction = delegate
					{
						// The scene is checked again when OK is pressed, because it may have
						// changed while the popup was open.
						if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE)
						{
							GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
						}
					},
					message = StringManager.Instance().GetSpecialString("ERROR_SERVER2", errorCode)
				});
			}
		}

		/// <summary>
		/// Casts the server result to ErrorType, picks a string key for the popup text, and shows
		/// it together with the code; unlisted codes fall back to ERROR_SERVER2. The daypass
		/// already-bought code shows no popup.
		/// </summary>
		public static void ShowErrorPopup(int errorCode)
		{
			ErrorType errorType = (ErrorType)errorCode;
			if (errorType != ErrorType.GIVEMEINAPPITEM__ALREADY_BOUGHT_DAYPASS_ITEM)
			{
				PopupInfo popupInfo = new PopupInfo();
				popupInfo.popupType = PopupManager.POPUPTYPE.OK;
				string text = string.Empty;
				switch (errorType)
				{
				case ErrorType.ACCEPTFRIEND__MAX_FRIEND_COUNT_MINE:
					text = "r_account_error_4";
					break;
				case ErrorType.ACCEPTFRIEND__MAX_FRIEND_COUNT_YOURS:
					text = "s1774";
					break;
				case ErrorType.REQUESTFRIEND__TARGET_MAX_FRIEND_COUNT:
					text = "s1774";
					break;
				case ErrorType.ERROR_NO_USER:
					text = "r_account_error_1";
					break;
				case ErrorType.GUILDSTAMPREWARD__NOT_STAMP_YESTERDAY:
					text = "ERROR_GUILD_REWARD_NOT_STAMP_YESTERDAY";
					break;
				case ErrorType.GUILDSTAMP__ALREADY_GUILD_STAMP:
					text = "ERROR_ALREADY_GUILD_STAMP";
					break;
				case ErrorType.GUIDLSTAMP__INVALID_GUILD_STAMP_TIME:
					text = "ERROR_GUILD_STAMP";
					break;
				case ErrorType.ERROR_NOT_GUILD_MEMBER:
					text = "ERROR_NOT_GUILD_MEMBER";
					break;
				case ErrorType.ERROR_ALREADY_HAS_GUILD:
					text = "ERROR_ALREADY_HAS_GUILD";
					break;
				case ErrorType.ERROR_INVALID_GUILD_GRADE:
					text = "ERROR_INVALID_GUILD_GRADE";
					break;
				case ErrorType.ERROR_INVALID_GUILDKEY:
					text = "ERROR_INVALID_GUILDKEY";
					break;
				case ErrorType.REQUESTFREIND__REQUEST_TO_ALREADY_FRIEND:
					text = "r_account_error_3";
					break;
				case ErrorType.MISCSKILLCARDRATINGANDREWARD__ALREADY_RATED_SKILL_CARD_TYPE:
					text = "ERROR_ALREADY_RATED";
					break;
				case ErrorType.MISCSKILLCARDRATINGUPDATE__NOT_RATED_SKILL_CARD_TYPE:
					text = "ERROR_NOT_RATED";
					break;
				case ErrorType.GIVEMEINAPPITEM__ALREADY_BOUGHT_DAYPASS_ITEM:
					text = "ERROR_MONTHLY_GEM_ALREADY_BOUGHT";
					break;
				case ErrorType.BUYSPECIALPRODUCT__SPECIAL_PRODUCT_CLOSED:
					text = "Special_Product_UI_003";
					break;
				default:
					text = "ERROR_SERVER2";
					break;
				}
				// Guild-related errors get the same guild-scene handling as ShowWWWErrorPopup:
				// other popups are cleared now, and the player returns to the lobby on OK.
				if (errorType == ErrorType.GUILDSTAMPREWARD__NOT_STAMP_YESTERDAY || errorType == ErrorType.GUILDSTAMP__ALREADY_GUILD_STAMP || errorType == ErrorType.GUIDLSTAMP__INVALID_GUILD_STAMP_TIME || errorType == ErrorType.ERROR_NOT_GUILD_MEMBER || errorType == ErrorType.ERROR_ALREADY_HAS_GUILD || errorType == ErrorType.ERROR_INVALID_GUILD_GRADE || errorType == ErrorType.ERROR_INVALID_GUILDKEY)
				{
					if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE)
					{
						GUIManager.Instance.ClearAllPopup();
					}
					popupInfo.okAction = delegate
					{
						if (GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD || GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE)
						{
							GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
						}
					};
				}
				popupInfo.message = StringManager.Instance().GetSpecialString(text, errorCode);
				PopupManager.ShowPopupEx(popupInfo);
			}
		}

		/// <summary>
		/// Parses the JSON reply into a new T and records the outcome in _Success, which callers
		/// read afterwards. _ReceivePacket is set only when parsing completes and the result is not
		/// a disconnect code.
		/// </summary>
		public static void ExtractPacket<T>(PacketWrapper packetWrapper) where T : BaseReceivePacket, new()
		{
			// Fake-server requests are marked successful without parsing, and _ReceivePacket is
			// left untouched.
			if (packetWrapper._SendPacket._UseFakeServer)
			{
				packetWrapper._Success = true;
				return;
			}
			try
			{
				// A null root means no reply body. The transport error popup is shown only for
				// guild-server requests when the custom server flag is off.
				if (packetWrapper._JsonRoot == null)
				{
					packetWrapper._Success = false;
					if (packetWrapper._SendPacket._ServerType == ServerType.GuildServer && !GameGlobal.Instance()._useCustomlServer)
					{
						ShowWWWErrorPopup(packetWrapper._wwwErrorCode);
					}
					return;
				}
				T val = new T();
				val.JsonToPacket(packetWrapper._JsonRoot);
				if (packetWrapper._SendPacket._ServerType == ServerType.AtomServer)
				{
				}
				else if (val.result != 0)
				{
					packetWrapper._Success = false;
					MLog.LogWarning(typeof(T).Name + " Error code : " + val.result);
					// For these two codes, the finish callback is cleared so it will not run, and
					// a disconnect popup replaces the error popup. The method then returns before
					// storing the packet.
					if (val.result == 30010 || val.result == 30014)
					{
						packetWrapper._FinishCb = null;
						NetworkProcess.Instance().ShowDisconnectPopup(string.Empty, true);
						return;
					}
					ShowErrorPopup(val.result);
				}
				else
				{
					packetWrapper._Success = true;
				}
				packetWrapper._ReceivePacket = val;
			}
			catch (Exception exception)
			{
				// Parse failures are only logged: _Success keeps its earlier value, and
				// _ReceivePacket is not set by this call.
				MLog.LogError(typeof(T).Name + " Json extract failed.");
				MLog.LogError(exception);
			}
		}
	}
}
