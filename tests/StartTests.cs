using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: the frame loop, started as Player starts it, runs Splash to the login screen.</summary>
	[Collection("Player")]
	public class StartTests
	{
		[Fact]
		public void Splash_reaches_the_login_screen_with_GUIlogin()
		{
			Harness.Boot();

			bool reached = Harness.RunUntil(() => UnityEngine.Object.FindObjectOfType<GUIlogin>() != null, 60);

			Assert.True(reached, "the login screen's GUIlogin was not created");
			Assert.Equal("scene_login", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(GameGlobal.SCENE.SCENE_LOGIN, GameGlobal.Instance().GetCurrentScene());
		}
	}
}
