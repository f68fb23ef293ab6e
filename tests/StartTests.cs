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
			// the player is booted once a process, so the start is read from where the boot stopped
			Assert.Equal("scene_login SCENE_LOGIN", Harness.BootScreen);
		}
	}
}
