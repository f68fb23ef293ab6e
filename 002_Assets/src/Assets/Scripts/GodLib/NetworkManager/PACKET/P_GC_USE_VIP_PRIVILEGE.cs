/*
 * Reads a 32-bit privilege type, privilege info and wallet info, then exactly ten skill item
 * records, each in a freshly created instance. The loop bound of ten must match the array length,
 * and the returned offset points past the tenth record.
 */
using System;

public class P_GC_USE_VIP_PRIVILEGE : PACKET_BASE
{
	public int vipPrivilegeType;

	public USER_PRIVILEGE_INFO privilegeInfo = new USER_PRIVILEGE_INFO();

	public WALLET_INFO walletInfo = new WALLET_INFO();

	public USER_ITEM_SKILL[] userItemInfo_Skill = new USER_ITEM_SKILL[10];

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		this.vipPrivilegeType = BitConverter.ToInt32(buffer, startOffset2);
		startOffset2 += TYPE_INFO.IntSize;
		startOffset2 = this.privilegeInfo.Decoding(buffer, startOffset2);
		startOffset2 = this.walletInfo.Decoding(buffer, startOffset2);
		for (int i = 0; i < 10; i++)
		{
			this.userItemInfo_Skill[i] = new USER_ITEM_SKILL();
			startOffset2 = this.userItemInfo_Skill[i].Decoding(buffer, startOffset2);
		}
		return startOffset2;
	}
}
