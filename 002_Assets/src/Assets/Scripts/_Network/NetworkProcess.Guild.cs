// The project's packet hub, guild part (missing from the sources, written from the guild screens, the callers):
// a player's detail info, leaving or deleting the owner's guild, and the guild's weekly rank reward.
using System;
using System.Text;

public partial class NetworkProcess
{
	/// <summary>Asks for the detail info of a player (GC_USER_DETAIL_INFO answers).</summary>
	public void Send_CG_USER_DETAIL_INFO(long accountSeq)
	{
		P_CG_USER_DETAIL_INFO packet = new P_CG_USER_DETAIL_INFO();
		packet.guestAccID = accountSeq;
		Post(packet);
	}

	/// <summary>Takes the reward of the guild's rank of the week named rankName.</summary>
	public void Send_CG_USE_GUILD_RANK_REWARD(string rankName)
	{
		P_CG_USE_GUILD_RANK_REWARD packet = new P_CG_USE_GUILD_RANK_REWARD();
		byte[] name = Encoding.UTF8.GetBytes(rankName ?? string.Empty);
		Buffer.BlockCopy(name, 0, packet.week_rankname, 0, Math.Min(name.Length, packet.week_rankname.Length - 1));
		Post(packet);
	}

	/// <summary>The owner leaves his guild.</summary>
	public void Send_CG_LEAVE_GUILD()
	{
		P_CG_LEAVE_GUILD packet = new P_CG_LEAVE_GUILD();
		packet.guildSeq = OwnerGuildSeq();
		Post(packet);
	}

	/// <summary>The owner (its master and last member) deletes his guild.</summary>
	public void Send_CG_DELETE_GUILD()
	{
		P_CG_DELETE_GUILD packet = new P_CG_DELETE_GUILD();
		packet.guildSeq = OwnerGuildSeq();
		Post(packet);
	}

	static long OwnerGuildSeq()
	{
		GuildInfo info = GuildManager.instance._ownerGuildInfo;
		return info == null ? 0 : info.guild_seq;
	}
}
