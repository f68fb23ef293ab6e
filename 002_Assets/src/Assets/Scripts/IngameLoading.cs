/*
 * Drives the in-game loading screen. Show picks one loading-tip entry for the current map by
 * weighted random choice, after filtering by level, a stored play counter and whether ranking data
 * is available. For plain tips it adds a background prefab. For rank tips it fills a three-row
 * ranker panel instead. It also sets the tip text. Awake caches two characters on the progress
 * bar. The caller calls UpdateProgress repeatedly, which moves Red toward Billy and swaps walk or
 * wait poses. Finish shows the end poses and runs a callback one second later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public class IngameLoading : MonoBehaviour 
{
	/// <summary>
	/// One ranker row. Showing one of the three grade objects marks which ranking the row belongs
	/// to.
	/// </summary>
	private class Item : MonoBehaviour 
	{
		private UITexture _texNationalFlag = null;
		private UILabel _lblName = null;
		private UILabel _lblGuildName = null;
		private UILabel _lblPoint = null;
		private GameObject _goGradeSeason = null;
		private GameObject _goGradeAsset = null;
		private GameObject _goGradeGuild = null;

		public Item()
		{
		}

		public void InitComponent()
		{
			_texNationalFlag = util.GetComponent<UITexture>(gameObject, "national_flag/flag");
			_lblName = util.GetComponent<UILabel>(gameObject, "name");
			_lblGuildName = util.GetComponent<UILabel>(gameObject, "guild_name");
			_lblPoint = util.GetComponent<UILabel>(gameObject, "label_point");
			_goGradeSeason = util.Find(gameObject, "grade/grade_season");
			_goGradeAsset = util.Find(gameObject, "grade/grade_asset");
			_goGradeGuild = util.Find(gameObject, "grade/grade_guild");
		}

		public void SetSeasonRankInfo(UserInfo userInfo)
		{
			_goGradeSeason.SetActive(true);
			_goGradeAsset.SetActive(false);
			_goGradeGuild.SetActive(false);

			util.SetNationalFlag(_texNationalFlag, userInfo.nationalFlag);
			_lblName.text = userInfo.nickname;
			// A guildseq of 0 or less is treated as no guild and shows a blank guild name.
			if(userInfo.guildseq > 0)
			{
				_lblGuildName.text = userInfo.guildname;
			}
			else
			{
				_lblGuildName.text = string.Empty;
			}
			_lblPoint.text = StringManager.Instance().GetStringFromMoney(userInfo.rankpoint, true);
		}

		public void SetAssetRankInfo(UserInfo userInfo)
		{
			_goGradeSeason.SetActive(false);
			_goGradeAsset.SetActive(true);
			_goGradeGuild.SetActive(false);
			
			util.SetNationalFlag(_texNationalFlag, userInfo.nationalFlag);
			_lblName.text = userInfo.nickname;
			if(userInfo.guildseq > 0)
			{
				_lblGuildName.text = userInfo.guildname;
			}
			else
			{
				_lblGuildName.text = string.Empty;
			}
			_lblPoint.text = StringManager.Instance().GetStringFromMoney(userInfo.rankpoint, true);
		}

		public void SetGuildRankInfo(GuildInfo guildInfo)
		{
			_goGradeSeason.SetActive(false);
			_goGradeAsset.SetActive(false);
			_goGradeGuild.SetActive(true);

			util.SetNationalFlag(_texNationalFlag, guildInfo.national_Flag);
			_lblName.text = guildInfo.guildname;
			_lblGuildName.text = string.Empty;
			// Guild rows show the guild's weekly rank points in the point label.
			_lblPoint.text = StringManager.Instance().GetStringFromMoney(guildInfo.week_rankpoint, true);
		}
	}

	private GameObject _loadingTipRoot = null;
	private UILabel _lblTip = null;

	private GameObject _goTitleSeasonRank = null;
	private GameObject _goTitleAssetRank = null;
	private GameObject _goTitleGuildRank = null;

	private GameObject _goRankInfo = null;
	/// <summary>
	/// Initcomponent fills only slots 0 to 2, from the mvp/1 to mvp/3 children.
	/// </summary>
	private Item[] _items = new Item[(int)GameDefine.LAST_WEEK_RNAK_NUM];

	private Transform _billy = null; // dest
	private GameObject _billy_idle1 = null;
	private GameObject _billy_finish = null;

	private Transform _red = null; // source
	private GameObject _red_walk1 = null;
	private GameObject _red_walk2 = null;
	private GameObject _red_wait = null;
	private GameObject _red_finish = null;

	private UILabel _progress_text = null;
	/// <summary>
	/// The original Red position, used as the start of the progress interpolation.
	/// </summary>
	private Vector3 _start_positon = Vector3.zero;

	private Action _cb = null;

	private void Initcomponent()
	{
		_loadingTipRoot = util.Find(gameObject, "Camera/Panel/loding_tip");

		_lblTip = util.GetComponent<UILabel>(gameObject, "Camera/Panel/AnchorBottom/txt_tip");
		_goRankInfo = util.Find(gameObject, "Camera/Panel/RankInfo");
		_goRankInfo.SetActive(false);
		_goTitleSeasonRank = util.Find(_goRankInfo, "Title_Season");
		_goTitleSeasonRank.SetActive(false);
		_goTitleAssetRank = util.Find(_goRankInfo, "Title_Asset");
		_goTitleAssetRank.SetActive(false);
		_goTitleGuildRank = util.Find(_goRankInfo, "Title_Guild");
		_goTitleGuildRank.SetActive(false);

		// Each Initcomponent call adds new Item components to these children.
		_items[0] = util.Find(_goRankInfo, "mvp/1").AddComponent<Item>();
		_items[1] = util.Find(_goRankInfo, "mvp/2").AddComponent<Item>();
		_items[2] = util.Find(_goRankInfo, "mvp/3").AddComponent<Item>();
	}

	public void Show()
	{
		// 컴포넌트 찾기
		Initcomponent();

		LoadingTipInfo info = GetLoadingTip();

		// 배경
		SetBackground(info);

		// 팁
		SetLoadingTip(info);

		// 순위
		SetRankInfo(info);
	}

	private void SetBackground(LoadingTipInfo info)
	{
		// Rank tips show the rank panel instead of a background prefab.
		if(info.type == LOADING_TIP_INFO_TYPE.ASSET_RANK ||
		   info.type == LOADING_TIP_INFO_TYPE.GUILD_RANK ||
		   info.type == LOADING_TIP_INFO_TYPE.SEASON_RANK)
		{
			return;
		}

		// The tutorial always uses this background, whatever prefab the chosen tip names.
		string path = "UI/Prefab/Common/Loading_Tip_01";
		if(false == GameGlobal.Instance().isIngameTutorial)
		{
			path = String.Format("UI/Prefab/Common/{0}", info.prefabName);
		}

		NGUITools.AddChild(_loadingTipRoot, ResourceManager.Load_ConsiderLetterboxSize(path));
	}

	private void SetRankInfo(LoadingTipInfo info)
	{
		// Non-rank tip types leave the rank panel and titles hidden, as Initcomponent set them.
		switch(info.type)
		{
		case LOADING_TIP_INFO_TYPE.SEASON_RANK:
			SetSeasonRankInfo();
			_goTitleSeasonRank.SetActive(true);
			_goRankInfo.SetActive(true);
			break;
		case LOADING_TIP_INFO_TYPE.ASSET_RANK:
			SetAssetRankInfo();
			_goTitleAssetRank.SetActive(true);
			_goRankInfo.SetActive(true);
			break;
		case LOADING_TIP_INFO_TYPE.GUILD_RANK:
			SetGuildRankInfo();
			_goTitleGuildRank.SetActive(true);
			_goRankInfo.SetActive(true);
			break;
		}
	}

	private void SetNormalTip(LoadingTipInfo info)
	{
		_goRankInfo.SetActive(false);
	}

	private void SetSeasonRankInfo()
	{
		for(int i = 0; i < _items.Length; i++)
		{
			// GetLoadingTip offers season rank tips only when this list has at least
			// LAST_WEEK_RNAK_NUM entries. Guild and asset rank tips have the same check on their
			// own lists.
			UserInfo userInfo = FriendManager.instance._lstLastWeekRanker[i];
			
			_items[i].InitComponent();
			_items[i].SetSeasonRankInfo(userInfo);
		}
	}

	private void SetAssetRankInfo()
	{
		for(int i = 0; i < _items.Length; i++)
		{
			UserInfo userInfo = FriendManager.instance._lstLastWeekRankerAsset[i];
			
			_items[i].InitComponent();
			_items[i].SetAssetRankInfo(userInfo);
		}
	}

	private void SetGuildRankInfo()
	{
		for(int i = 0; i < _items.Length; i++)
		{
			GuildInfo guildInfo = GuildManager.instance._lstLastWeekRanker[i];
			
			_items[i].InitComponent();
			_items[i].SetGuildRankInfo(guildInfo);
		}
	}

	private void SetLoadingTip(LoadingTipInfo info)
	{
		if(null == info)
		{
			_lblTip.text = string.Empty;
			return;
		}
		
		if(GameGlobal.Instance().isIngameTutorial)
		{
			// In the tutorial the tip text always comes from the first entry under key 1, not from
			// the chosen info.
			_lblTip.text = StringManager.Instance().GetString(DataManager.instance._loadingTipInfoListMap[1][0].tip_stringIndex);
		}
		else
		{
			_lblTip.text = StringManager.Instance().GetString(info.tip_stringIndex);
		}
	}

	private LoadingTipInfo GetLoadingTip()
	{
		int randomRatioSum = 0;
		int myLevel = GameGlobal.Instance().GetMyLevel();
		// A persistent counter compared with each tip's limitPlayCount. It grows by one on every
		// call.
		int loadingTipIndex = PlayerPrefs.GetInt(PlayerPrefsKey.PLAY_COUNT_PER_MAP, 0);

		List<LoadingTipInfo> list = DataManager.instance._loadingTipInfoListMap[GameGlobal.Instance().RoomInfo.mapID];
		List<LoadingTipInfo> list2 = new List<LoadingTipInfo>();
		for(int i = 0; i < list.Count; i++)
		{
			LoadingTipInfo info = list[i];
			
			// Entries with a weight of zero or less can never be chosen.
			if(info.randomRatio <= 0)
			{
				continue;
			}
			
			if(info.limitUserLevel > myLevel)
			{
				continue;
			}
			
			if(info.limitPlayCount > loadingTipIndex)
			{
				continue;
			}

			if(info.type == LOADING_TIP_INFO_TYPE.SEASON_RANK &&
			   FriendManager.instance._lstLastWeekRanker.Count < (int)GameDefine.LAST_WEEK_RNAK_NUM)
			{
				continue;
			}

			if(info.type == LOADING_TIP_INFO_TYPE.ASSET_RANK &&
			   FriendManager.instance._lstLastWeekRankerAsset.Count < (int)GameDefine.LAST_WEEK_RNAK_NUM)
			{
				continue;
			}

			if(info.type == LOADING_TIP_INFO_TYPE.GUILD_RANK &&
			   false == GuildManager.instance.IsGuildMatchOpen())
			{
				continue;
			}

			if(info.type == LOADING_TIP_INFO_TYPE.GUILD_RANK &&
			   GuildManager.instance._lstLastWeekRanker.Count < (int)GameDefine.LAST_WEEK_RNAK_NUM)
			{
				continue;
			}
			
			list2.Add(info);
			randomRatioSum += info.randomRatio;
		}
		
		// The prefix increment stores the new value, so the counter goes up before the next screen
		// even if selection fails.
		PlayerPrefs.SetInt(PlayerPrefsKey.PLAY_COUNT_PER_MAP, ++loadingTipIndex);

		// Select
		int randomRatio = util.GetRandomNum(0, randomRatioSum);
		int randomRatioRage = 0;
		for(int i = 0; i < list2.Count; i++)
		{
			LoadingTipInfo info = list2[i];

			randomRatioRage += info.randomRatio;
			
			if(randomRatioRage >= randomRatio)
			{
				return info;
			}
		}
		
		// Reached when no entry passed the filters. It logs the level, sum and draw, then falls
		// back to the first unfiltered entry for the map.
		MLog.LogCritical(string.Format("GetLoadingTip failed.{0}:{1}:{2}", myLevel, randomRatioSum, randomRatio));
		return list[0];
	}
	
	private void Awake()
	{
		_billy = util.Find(gameObject, "Camera/Panel/AnchorBottom/ProgressBar/Billy").transform;
		_billy_idle1 = util.Find(_billy.gameObject, "billy_idle_01");
		_billy_finish = util.Find(_billy.gameObject, "billy_finish");

		_red = util.Find(gameObject, "Camera/Panel/AnchorBottom/ProgressBar/Red").transform;
		_red_walk1 = util.Find(_red.gameObject, "red_walk_01");
		_red_walk2 = util.Find(_red.gameObject, "red_walk_02");
		_red_wait = util.Find(_red.gameObject, "red_wait");
		_red_finish = util.Find(_red.gameObject, "red_finish");
		_progress_text = util.Find(_red.gameObject, "Text").GetComponent<UILabel>();

		_start_positon = _red.localPosition;

		_billy_idle1.SetActive(true);
		_billy_finish.SetActive(false);

		_red_walk1.SetActive(true);
		_red_walk2.SetActive(false);
		_red_wait.SetActive(false);
		_red_finish.SetActive(false);

		_cb = null;
	}

	public void UpdateProgress()
	{
		// 상태관리
		float progress = GameGlobal.Instance().GetIngameLoadingProgress();
		_progress_text.text = String.Format("{0:0}%", progress * 100f);
		// Red covers at most 91.5% of the gap to Billy. With a start x of 0, Billy at 1000 and
		// progress 0.5, Red sits at 457.5. The text rounds progress, so 0.456 shows "46%".
		_red.localPosition = _start_positon + (_billy.localPosition - _start_positon) * progress * 0.915f;

		// walk - wait
		bool wait = false;
		float eta = 0f;
		// The wait pose is used only when a next phase time is reported and it is more than 2
		// seconds away.
		if(true == GameGlobal.Instance().GetNextIngameLoadingPhaseTime(ref eta) &&
		   eta > 2.0f)
		{
			wait = true;
		}

		if(wait)
		{
			_red_walk1.SetActive(false);
			_red_walk2.SetActive(false);
			_red_wait.SetActive(true);
		}
		else
		{
			// The walk frames alternate on each call, so walking speed follows how often
			// UpdateProgress is called.
			if(true == _red_walk1.activeSelf)
			{
				_red_walk1.SetActive(false);
				_red_walk2.SetActive(true);
			}
			else
			{
				_red_walk1.SetActive(true);
				_red_walk2.SetActive(false);
			}

			_red_wait.SetActive(false);
		}
	}

	public void Finish(Action cb)
	{
		_red_walk1.SetActive(false);
		_red_walk2.SetActive(false);
		_red_wait.SetActive(false);
		_red_finish.SetActive(true);

		_billy_idle1.SetActive(false);
		_billy_finish.SetActive(true);

		// The callback is cleared after it runs, so it fires once. A second Finish within one
		// second replaces it, and the first coroutine to finish runs the newer callback.
		_cb = cb;
		StartCoroutine("WaitForMoment");
	}

	private IEnumerator WaitForMoment()
	{
		yield return new WaitForSeconds(1f);
		if(null != _cb)
		{
			_cb();
			_cb = null;
		}
	}
}
