using System;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The network job: the login screen's guest login goes out through the client's own packets and
	/// socket to the server stand-in, and its answers reach the scene's handler through NetworkProcess.</summary>
	[Collection("Player")]
	public class LoginTests
	{
		[Fact]
		public void Guest_login_creates_an_account_and_fills_the_owner_from_the_answer()
		{
			Harness.Boot();
			Assert.True(Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60));

			Commands.Run("click TouchScreen");
			EngineLoop.Frame();
			Commands.Run("click btn_GuestLogin");

			bool filled = Harness.RunUntil(() => GameGlobal.Instance().OwnerInfo.nickName != null
				&& Utility.ByteToString(GameGlobal.Instance().OwnerInfo.nickName).StartsWith("Guest"), 30);

			Assert.True(filled, "the login answer did not fill the owner's info");
			Assert.True(GameGlobal.Instance()._account_Seq > 0);
		}
	}
}
