/*
 * Server error types, each with a base value 10000 apart, from 30000 to 80000.
 */
using UnityEngine;

namespace ObveVik.Packet
{
	public enum ErrorServerType {
		ServerCommon = 30000,
		LoginServer = 40000,
		BillingServer = 50000,
		FriendServer = 60000,
		GuildServer = 70000,
		MiscServer = 80000
	};
}
