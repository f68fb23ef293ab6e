/// <summary>
/// The joy gifts between the owner and a friend (UserInfo.giftJoyRecord; the friend server's gift records
/// give them): when the owner may send again, until when the friend's gift can be taken, and whether it was.
/// </summary>
public class GiftJoyRecord
{
	/// <summary>UTC seconds until which the owner cannot send this friend another gift.</summary>
	public long sendCoolTime;

	/// <summary>UTC seconds until which the friend's gift can be taken.</summary>
	public long receiveEffectiveTime;

	public bool isReceived;

	public GiftJoyRecord()
	{
	}

	public GiftJoyRecord(GiftJoyRecord other)
	{
		sendCoolTime = other.sendCoolTime;
		receiveEffectiveTime = other.receiveEffectiveTime;
		isReceived = other.isReceived;
	}
}
