/// <summary>
/// The VIP privileges the server counts in USER_PRIVILEGE_INFO.vip_privilege (the index of each count).
/// </summary>
public enum eVipPrivilege
{
	/// <summary>The free skill cards the VIP grade gives (util.IsAbleVipEnhanceFreeSkillCard reads index 0).</summary>
	LUCKY_F_POWER_UP = 0,
}
