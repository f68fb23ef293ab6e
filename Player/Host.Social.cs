// The community screens' prefabs (ranking, guild): the objects their code looks up that a blank placeholder does not give.
using UnityEngine;

namespace Player
{
	public static partial class Host
	{
		static partial void RegisterSocialPrefabs()
		{
			// a row of the joy ranking: Ranking_Popup_Item (a UIRootEx) binds the buttons of its objects by name when it wakes; the row has none
			Resources.RegisterPrefab("UI/Prefab/OutGame/Ranking_Popup_List", () => BuildPrefab("Ranking_Popup_List", s_rankingPopupList));
			// the joy ranking: the text of its "no score" label (string table key)
			Resources.RegisterPrefab("UI/Prefab/Outgame/Ranking_Popup", () => BuildPrefab("Ranking_Popup", new[] { "my_info/joy/lb_joy_noscore:UILabel=ranking_joy_noscore" }, true));
			// the guild info popup: its invite tab's search field is an input (its label is the text the search reads)
			Resources.RegisterPrefab("UI/Prefab/OutGame/Guild_Info_Popup", () => BuildPrefab("Guild_Info_Popup", new[]
			{
				"menu/invite/invite_friend/search/Input:UIInput", "menu/invite/invite_friend/search/Input/Label:UILabel",
			}, true));
		}

		static readonly string[] s_rankingPopupList =
		{
			"char_frame/img_pic/txt_img:UITexture", "char_frame/national_flag/flag:UITexture", "lb_nickname:UILabel", "lb_guild_name:UILabel",
			"joy/lb_joy:UILabel", "rank/lbl_normal_rank:UILabel", "top_rank/sp_bg:UISprite", "top_rank/lbl_top_rank:UILabel",
		};
	}
}
