using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The login screen's Facebook and e-mail buttons: each signs in to its own account (the Facebook stand-in's user,
	/// the e-mail account given where the publisher SDK asks for it), which the options show linked.</summary>
	[Collection("Player")]
	public class LoginTests
	{
		const string EmailScreen = "Dradevo_Email_Login/";

		static void Click(string path)
		{
			Assert.True(Harness.RunUntil(() => Commands.FindObject(path) != null, 60), "no " + path);
			Commands.Run("click " + path);
		}

		/// <summary>Logs out from the options and touches a button of the login screen.</summary>
		static void LogOutAndTouch(string button)
		{
			Harness.LogOut();
			Click("TouchScreen");
			Click(button);
		}

		/// <summary>The e-mail and password typed on the SDK's e-mail login screen.</summary>
		static void SignInByEmail(string email, string password)
		{
			Assert.True(Harness.RunUntil(() => Commands.FindObject(EmailScreen + "Email") != null, 30), "no e-mail login screen");
			Commands.Run("type " + EmailScreen + "Email " + email);
			Commands.Run("type " + EmailScreen + "Password " + password);
			Commands.Run("click " + EmailScreen + "btn_login");
		}

		/// <summary>The lobby (a new account leaves its tutorial and names itself first); its account.</summary>
		static long Lobby()
		{
			Harness.LeaveNewAccountTutorial();
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come up");
			Harness.SettleLobbyPopups();
			return GameGlobal.Instance()._account_Seq;
		}

		/// <summary>The kinds of sign-in the options show linked.</summary>
		static string Linked()
		{
			Click("btn_setting");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Option_Popup/option/login") != null, 10));
			string linked = (Commands.FindObject("Option_Popup/option/login/btn_facebook/on") != null ? "facebook " : "")
				+ (Commands.FindObject("Option_Popup/option/login/btn_connect_accounts/on") != null ? "email" : "");
			Click("Option_Popup/btn_close");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Option_Popup") == null, 10));
			return linked.Trim();
		}

		/// <summary>The game connection drops with the lobby's popups open: its popup's OK goes to the login screen, which holds
		/// none of them and counts no popup; the next login's lobby comes up.</summary>
		[Fact]
		public void After_a_dropped_connection_the_login_screen_holds_no_popup_of_the_last_session()
		{
			Harness.EnterLobby();
			Click("btn_mission");
			Click("btn_inventory");
			Assert.True(Harness.RunUntil(() => Commands.FindObject("Inventory_Popup") != null, 10), "no inventory popup");
			// the server closes the player's game connection (the one his last packet came on: after a relogin, once it is used)
			var server = GameServer.Store.Current;
			Assert.True(Harness.RunUntil(() =>
			{
				lock (server.Lock)
					server.GameSessions[GameGlobal.Instance()._account_Seq].Close();
				return Commands.FindObject("Resize_Ok_Popup/Anchor/btn_ok") != null;
			}, 10), "the drop was not told");
			Click("Resize_Ok_Popup/Anchor/btn_ok");
			Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<GUIlogin>() != null, 30), "no login screen");
			Harness.Frames(2);
			Assert.Empty(System.Array.FindAll(Object.FindObjectsOfType<POPUP_Base>(), p => p._PopupInfo != null));
			Assert.Equal(0, GameGlobal.Instance()._PopupCnt);
			Click("TouchScreen");
			Lobby();
		}

		[Fact]
		public void The_Facebook_and_email_logins_open_their_own_accounts_which_the_options_show_linked()
		{
			Harness.EnterLobby();
			long guest = GameGlobal.Instance()._account_Seq;
			try
			{
				LogOutAndTouch("btn_FacebookLogin");
				long facebook = Lobby();
				Assert.NotEqual(guest, facebook);
				Assert.Equal("facebook", Linked());

				LogOutAndTouch("btn_EmailLogin");
				SignInByEmail("login@mail.com", "secret123");
				long email = Lobby();
				Assert.DoesNotContain(email, new[] { guest, facebook });
				Assert.Equal("email", Linked());

				// the address signs in to its account again, with its password only
				LogOutAndTouch("btn_EmailLogin");
				SignInByEmail("login@mail.com", "wrong123");
				Harness.Frames(5);
				Assert.Equal("wrong password", Commands.FindObject(EmailScreen + "Message").GetComponent<UILabel>().text);
				SignInByEmail("login@mail.com", "secret123");
				Assert.Equal(email, Lobby());
			}
			finally
			{
				// the guest comes back for the tests that follow
				if (Harness.InLobby())
					LogOutAndTouch("btn_GuestLogin");
				Assert.Equal(guest, Lobby());
			}
		}
	}
}
