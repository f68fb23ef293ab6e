using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The nickname rules of Nickname_Input_Popup: the popup's OK goes through StringManager.ProcessCheckNick,
	/// which refuses a nickname the code does not take with an OK popup that says why (and sends nothing).</summary>
	[Collection("Player")]
	public class NicknameTests
	{
		static void Started()
		{
			Harness.Boot();
			// one player a process: any of the login screen, a login under way or the lobby will do
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null
				|| GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_LOBBY, 60));
		}

		static void AssertRefusedWith(string nick, string message)
		{
			Assert.False(StringManager.Instance().ProcessCheckNick(nick, "Enter a nickname"));
			EngineLoop.Frame();
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), label => label.text == message);
			// close the popup: the lobby shows its own popups only while no other is open
			Player.Commands.Run("click Resize_Ok_Popup/Anchor/btn_ok");
			Assert.True(Harness.RunUntil(() => !UnityEngine.Object.FindObjectsOfType<UILabel>().Any(label => label.text == message), 10));
		}

		[Fact]
		public void An_empty_nickname_is_refused()
		{
			Started();
			AssertRefusedWith("  ", StringManager.Instance().GetString("NICKNAME_EMPTY"));
		}

		[Fact]
		public void A_nickname_longer_than_Define_allows_is_refused()
		{
			Started();
			AssertRefusedWith(new string('a', Define.MAX_NICKNAME_LEN + 1),
				StringManager.Instance().GetString("NICKNAME_LENGTH", Define.MIN_NICKNAME_LEN, Define.MAX_NICKNAME_LEN));
			Assert.True(StringManager.Instance().ProcessCheckNick(new string('a', Define.MAX_NICKNAME_LEN)));
		}

		[Fact]
		public void A_nickname_with_spaces_or_signs_is_refused()
		{
			Started();
			AssertRefusedWith("ab cd!", StringManager.Instance().GetString("ERROR_FILTER_STRING"));
		}
	}
}
