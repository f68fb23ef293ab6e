using GodLib;

/// <summary>
/// A skill card the player owns (or one shown as if owned): the server's USER_ITEM_SKILL with its
/// ITEM_SKILLCARD table row.
/// </summary>
public class SkillCard
{
	public long seq;
	public int iteminfo_skill_ID;
	public int grade;
	public long limittime;

	/// <summary>The table row of the card (null when the table has no such card).</summary>
	public ITEM_SKILLCARD skillCardInfo;

	public static SkillCard Create(USER_ITEM_SKILL info)
	{
		SkillCard card = new SkillCard();
		card.seq = info.seq;
		card.iteminfo_skill_ID = info.iteminfo_skill_ID;
		card.grade = info.grade;
		card.limittime = info.limittime;

		ITEM_SKILLCARD row;
		if (!DataManager.instance._itemSkillCardMap.TryGetValue(info.iteminfo_skill_ID, out row))
		{
			MLog.LogWarning("SkillCard: no item info " + info.iteminfo_skill_ID);
		}
		card.skillCardInfo = row;
		return card;
	}

	/// <summary>The card's event (its event text, scripts and buffs) is running now.</summary>
	public bool IsEventCard()
	{
		return skillCardInfo != null && skillCardInfo.eventEndTime > TimeManager.GetCurrntUTCTime();
	}
}
