/// <summary>
/// Reads two rank mail records, each in a freshly created instance, then the MVP mail record. The
/// MVP object is created once with the packet and reused across decodes.
/// </summary>
public class P_GC_USE_GUILD_RANK_REWARD : PACKET_BASE
{
	public USER_MAIL_INFO[] userMailInfo_rank = new USER_MAIL_INFO[2];

	public USER_MAIL_INFO userMailInfo_mvp = new USER_MAIL_INFO();

	public override int Decoding(byte[] buffer, int startOffset)
	{
		int startOffset2 = startOffset;
		startOffset2 = base.Decoding(buffer, startOffset2);
		for (int i = 0; i < 2; i++)
		{
			this.userMailInfo_rank[i] = new USER_MAIL_INFO();
			startOffset2 = this.userMailInfo_rank[i].Decoding(buffer, startOffset2);
		}
		startOffset2 = this.userMailInfo_mvp.Decoding(buffer, startOffset2);
		return startOffset2;
	}
}
