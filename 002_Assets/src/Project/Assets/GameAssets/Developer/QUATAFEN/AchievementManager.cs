/*
 * Holds achievement rows read from CSV records, merges server progress into them, and reports
 * finished achievements to platform services. AchievementInfo takes its static fields from a CSV
 * record and marks the platforms that apply in a bit mask; ParseServerJson and ServerDataClear set
 * and reset its progress fields. AchievementManager.Load may only run in the lobby; it requests
 * the achievement list and, on success, walks the entries in DataManager's map and sends a
 * completion for each finished, unrewarded one. SyncServerData refreshes a single entry from a
 * server node.
 */
using UnityEngine;

using SimpleJSON;
using GodLib;

using System;



// 업적
public class AchievementInfo
{
	public enum PlatformType : byte
	{
		Google		= 1,
		Apple		= 2,
		Facebook	= 4,
	}
	public int		seq;
	public string	desc;

	public int		group_seq = -1;
	public int		group_step = -1;
	public int		group_maxStep = -1;
	
	public int		mission_type;
	public long		mission_arg1;

	public string	platform_google_key;
	public string	platform_apple_key;
	public int		platform_facebook_reward_type;
	public int		platform_facebook_reward_info;
	public long		platform_facebook_reward_value;

	public long		mission_cval;
	public int		platform_google_rewarded;
	public int		platform_apple_rewarded;
	public int		platform_facebook_rewarded;

	/// <summary>
	/// Bit mask of PlatformType flags set in the constructor: Google and Apple when their key is
	/// non-empty, Facebook when the facebook column is 1; e.g. a row with both keys gives 1|2 = 3.
	/// </summary>
	private byte	platformType;
	
	public AchievementInfo(Aether.Csv.Record record)
	{
		seq		= record.GetField("seq").Get<int>();
		desc	= record.GetField("desc").Get<string>();

		group_seq = record.GetField("group_seq").Get<int>();
		group_step = record.GetField("group_step").Get<int>();
		group_maxStep = record.GetField("group_maxStep").Get<int>();
		
		mission_type		= record.GetField("mission_type").Get<int>();
		mission_arg1		= record.GetField("mission_data1").Get<long>();

		platform_google_key = record.GetField("google_key").Get<string>();
		if (string.IsNullOrEmpty(platform_google_key) == false)
		{
			platformType |= (byte)PlatformType.Google;
		}
		platform_apple_key = record.GetField("apple_key").Get<string>();
		if (string.IsNullOrEmpty(platform_apple_key) == false)
		{
			platformType |= (byte)PlatformType.Apple;
		}
		platform_facebook_reward_type = record.GetField("facebook_reward_type").Get<int>();
		platform_facebook_reward_info = record.GetField("facebook_reward_info").Get<int>();
		platform_facebook_reward_value= record.GetField("facebook_reward_value").Get<long>();

		if (record.GetField("facebook").Get<int>() == 1)
		{
			platformType |= (byte)PlatformType.Facebook;
		}
	}

	/// <summary>
	/// Overwrites only the progress fields; on an exception it logs the node and returns false, and
	/// fields assigned before the throw keep their new values.
	/// </summary>
	public bool ParseServerJson(SimpleJSON.JSONNode root)
	{
		try
		{
			mission_cval			= root["cval"].AsLong;
			platform_google_rewarded= root["platform"]["google"].AsInt;
			platform_apple_rewarded = root["platform"]["apple"].AsInt;
			platform_facebook_rewarded= root["platform"]["facebook"].AsInt;
		}
		catch (Exception e)
		{
			MLog.LogError("Exception: " + e.Message + ", Invalid JsonFormat:" + (string)root);
			return false;
		}
		return true;
	}

	public bool ContainType(PlatformType type)
	{
		// True only when every bit of type is set in the mask; e.g. mask 3 with Apple (2) gives
		// 3&2 = 2, so true, while Facebook (4) gives 0, so false.
		return ((byte)type == (platformType & (byte)type)) ? true : false; 
	}

	/// <summary>
	/// Field-by-field copy, so later changes to the copy's progress fields don't reach the
	/// original.
	/// </summary>
	public AchievementInfo ShallowCopy()
	{
		return this.MemberwiseClone() as AchievementInfo;
	}

	public void ServerDataClear()
	{
		mission_cval = 0;
		platform_google_rewarded = 0;
		platform_apple_rewarded = 0;
		platform_facebook_rewarded = 0;
	}
	
}

// Achievement는  Facebook Platform 으로 이식됨.
internal class AchievementManager : Singleton<AchievementManager>
{
	public AchievementManager()
	{
		_IsDirty = true;
	}
	private static Action<bool> _onReloaded;

	public bool _IsDirty { set; get; }

	// 게임페이지에서 받은 Complete업적에 대해서 서버로부터 최신데이터 받은것 처리.
	public void SyncServerData(SimpleJSON.JSONNode node)
	{
		// Nodes whose seq is not in the Facebook achievement map are ignored; the parse result is
		// not checked.
		int seq = node["seq"].AsInt;
		if (!DataManager.instance._mapFacebookAchievementInfo.ContainsKey(seq))
			return;
		DataManager.instance._mapFacebookAchievementInfo[seq].ParseServerJson(node);
	}

	// 업적 서버에서 모든 데이터 받고, 완료한 업적 GameCenter에 등록함.
	public void Load(Action<bool> reloadedCB)
	{
		// Outside the lobby the callback gets false at once and the dirty flag keeps its value.
		if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_LOBBY)
		{
			MLog.Log($"{System.Reflection.MethodBase.GetCurrentMethod().Name} should be called in the scene Lobby");
			
			if (reloadedCB != null)
				reloadedCB(false);

			return;
		}

		// Cleared before the request is sent, so it stays false even if the request later fails.
		_IsDirty = false;

		Action<bool> achievementsGetCB = delegate(bool success)
		{
			if (success)
			{
				UpdateGameCenterAchievment();
			}

			if (reloadedCB != null)
				reloadedCB(success);
		};

		WebNetworkMgr.instance.Send_GetFacebookAchievementList(achievementsGetCB);
	}

	// 완료한 업적 GameCenter에 등록함.
	private void UpdateGameCenterAchievment()
	{
		// An entry counts as finished once cval reaches mission_arg1; e.g. cval 10 with arg1 10
		// qualifies. Google is tried first, and Apple only when Google's reward flag is already
		// nonzero.
		foreach (AchievementInfo info in DataManager.instance._mapFacebookAchievementInfo.Values)
		{
			// 완료.
			if (info.mission_cval >= info.mission_arg1)
			{
				// 보상받지 않은 업적 서버에 등록.
				if (info.platform_google_rewarded == 0)
				{
					// Captured here so the callback unlocks the right achievement after the server
					// reports success.
					string key = info.platform_google_key;
					// google gameCenter에 등록했는지는 Success로 확인함
					WebNetworkMgr.instance.Send_CompleteSnsAchievement("google",info.seq, delegate (bool success)
					{
						// Success==true면 GameCenter에 등록 수행하도록 함.
						if (success)
						{
							GPGSController.instance.Achievement_Unlock(key);
						}
					}, true);
				}
				else if (info.platform_apple_rewarded == 0)
				{
					WebNetworkMgr.instance.Send_CompleteSnsAchievement("apple", info.seq, delegate (bool success)
					{
						if(success)
						{
						}
					}, true);
				}
			}
		}
	}
}
