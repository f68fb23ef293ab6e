using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: the frame loop, started as Player starts it, runs Splash to the login screen (through the version server's network error).</summary>
	[Collection("Player")]
	public class StartTests
	{
		[Fact]
		public void Splash_reaches_the_login_screen_with_GUIlogin_after_the_version_servers_network_error()
		{
			Harness.Boot();
			// the player is booted once a process (before the server stand-in), so the start is read from where the boot stopped:
			// the update popup's network error, then its OK's retry reaches the version server and the login screen
			Assert.Equal(StringManager.Instance().GetString("network_error"), Harness.BootVersionError);
			Assert.Equal("scene_login SCENE_LOGIN", Harness.BootScreen);
		}
	}
}
