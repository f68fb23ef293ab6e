/*
 * Fills one row of the ranking reward member list with a member's nickname and weekly rank points.
 * Initialize looks up the widgets and then fills them, so it expects a non-null info.
 */
using UnityEngine;

public class ITEM_guild_popup_ranking_reward_list : MonoBehaviour
{
	private UILabel _lblNick;
	private UILabel _lblPoint;
	private GameObject _goNoPoint;
	private UILabel _lblNoPoint;

	void InitComponent()
	{
		_lblNick = util.GetComponent<UILabel>(gameObject, "label_username");
		_lblNick.UseArial = true;
		
		_lblPoint = util.GetComponent<UILabel>(gameObject, "label_point");
		_goNoPoint = util.Find(gameObject, "none");
		_lblNoPoint = util.GetComponent<UILabel>(gameObject, "none/label_point");
	}
	
	public void Initialize(GuildUserInfo info)
	{
		InitComponent();
		
		_lblNick.text = info.nickname;

		// Members outside this week's ranking get an empty point label and the "none" group with
		// the no-join text instead.
		if(info.IsJoinThisWeekRank())
		{
			_lblPoint.text = StringManager.Instance().GetStringFromMoney(info.week_rankpoint);
			_goNoPoint.SetActive(false);
		}
		else
		{
			_lblPoint.text = string.Empty;
			_goNoPoint.SetActive(true);
			_lblNoPoint.text = StringManager.Instance().GetString("GUILD_RANK_NO_JOIN");
		}
	}
}
