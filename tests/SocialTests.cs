using System;
using System.IO;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The social jobs: guild, chat, friends and mail, with a second player on the server stand-in (an
	/// account of its store, speaking through the server's own classes or the chat protocol).</summary>
	[Collection("Player")]
	public class SocialTests
	{
		static Store Server { get { return GameServer.Program.Running; } }
		static long Me { get { return GameGlobal.Instance()._account_Seq; } }

		static void Dump(string name) { File.WriteAllText("/tmp/social_dump_" + name + ".txt", Commands.Show()); }

		/// <summary>A second player: an account with its user, on the server stand-in.</summary>
		static Account Other(string userKey)
		{
			Account a = Server.Login(userKey);
			if (!a.HasUser)
				Server.CreateUser(a, 0);
			return a;
		}

		static bool Click(string path)
		{
			if (!Harness.RunUntil(() => Commands.FindObject(path) != null, 10))
			{
				Dump("fail");
				return false;
			}
			Commands.Run("click " + path);
			return true;
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				EngineLoop.Frame();
		}

		static void BackToLobby()
		{
			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_LOBBY);
			Assert.True(Harness.RunUntil(Harness.InLobby, 60), "the lobby did not come back");
		}

		/// <summary>The owner leaves the guild he is in (through the server's own rule), so that a test starts guildless.</summary>
		static void LeaveGuild()
		{
			Server.Social.LeaveGuild(Me);
			GameGlobal.Instance().OwnerInfo.guildSeq = 0;
		}

		[Fact]
		public void A_guild_created_on_the_screens_is_found_by_another_player_who_joins_it()
		{
			Harness.EnterLobby();
			LeaveGuild();
			// a guild needs level 5 (1000 exp): the player has played that far
			Server.Find(Me).Exp = 1000;
			GameGlobal.Instance().OwnerInfo.exp = 1000;
			string name = "Dicers" + (Me % 1000);
			Dump("lobby");

			Assert.True(Click("btn_community"));
			Frames(60);
			Assert.True(Click("Community_Popup/btn_guild"));
			bool ok = Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD_CREATE, 30);
			Dump("scene");
			Assert.True(ok);
			Frames(60);
			Assert.True(Click("Anchor/Left/btn_create"));
			Frames(30);
			Dump("create");
			Commands.Run("type pop_create/moveObj/insert_nick/Input " + name);
			Assert.True(Click("pop_create/moveObj/btn_ok_price"));
			Frames(30);
			Dump("confirm");
			Assert.True(Click("Resize_Yes_No_Popup/Anchor/btn_ok"));
			Assert.True(Harness.RunUntil(() => GameGlobal.Instance().GetCurrentScene() == GameGlobal.SCENE.SCENE_GUILD, 30), "the guild scene did not come up");
			Guild guild = Server.Social.GuildOf(Me);
			Assert.Equal(name, guild.Name);

			Account other = Other("social-tests-joiner");
			var found = SocialRoutes.Answer(Server, "/guild/GuildSearchByGuildName", new System.Collections.Specialized.NameValueCollection { { "account_seq", other.AccountSeq.ToString() }, { "text", name } });
			Assert.Equal(guild.Seq, (long)found["guilds"][0]["guild_seq"]);
			Assert.Equal(0, Server.Social.JoinGuild(other.AccountSeq, guild.Seq, 0));

			GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_GUILD);
			Assert.True(Harness.RunUntil(() => GuildManager.instance._lstGuildUserInfo.Count == 2, 30), "the members are not both listed");
			BackToLobby();
		}
	}
}
