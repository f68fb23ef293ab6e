/*
 * Shows the accrued-joy reward tiers one at a time, with the player's own tier and a countdown to
 * the season end. Initialize loads the tier list from DataManager, binds the widgets and starts
 * the countdown. Then MyInfoSetting finds the player's tier and sets cur_reward to its index, and
 * SetRewardInfo draws that tier. The left and right buttons move cur_reward, redraw, and run
 * ShowHideController, which animates the outgoing card (reward_next) against the incoming one
 * (reward).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataTable;
using ObveVik.Packet;

public class Ranking_Reward_Popup : POPUP_Base
{
	RANK_REWARD_INFO myRewardInfo;

	// UI components.
	UILabel		lb_rank;
	UILabel		lb_reward;
	UITexture	txt_reward;
	GameObject 	btn_left;
	GameObject 	btn_right;
	GameObject 	befo_reward;
	GameObject 	afte_reward;
	Animation 	befo_ani;
	Animation 	afte_ani;

	/// <summary>
	/// Index into _rewardList of the tier on screen; SetRewardInfo puts it back to 0 when it is out
	/// of range.
	/// </summary>
	int			cur_reward = 0;
	/// <summary>
	/// Texture of the tier drawn last; the arrow handlers copy it to the outgoing card before the
	/// next tier is drawn.
	/// </summary>
	string		befotextureName;
	List<RANK_REWARD_INFO> _rewardList = new List<RANK_REWARD_INFO>();
	
	/// <summary>
	/// Guards OnButton_btn_close so a second tap or back-key press does not close the popup twice.
	/// </summary>
	bool		_isClosing = false;
	
	public override void Initialize()
	{
		base.Initialize();
		
		// Set UI components.
		_rewardList		= DataManager.instance._rankRewardAccrueJoyInfoMap.Values.ToList();
		lb_rank			= util.GetComponent<UILabel>(gameObject, "reward_list/lb_rank");
		lb_reward		= util.GetComponent<UILabel>(gameObject, "reward_list/lb_reward");
		txt_reward		= util.GetComponent<UITexture>(gameObject, "reward_list/reward/txt_reward");
		btn_left		= util.Find(gameObject, "reward_list/btn_left");
		btn_right		= util.Find(gameObject, "reward_list/btn_right");
		afte_reward		= util.Find(gameObject, "reward_list/reward");
		befo_reward		= util.Find(gameObject, "reward_list/reward_next");
		
		befo_ani		= befo_reward.GetComponent<Animation>();
		afte_ani		= afte_reward.GetComponent<Animation>();
		
		// The outgoing card is shown only while a page animation runs.
		befo_reward.SetActive(false);

		StartCoroutine("FlowSeasonTime");
		
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
		
		// Start Setting.
		MyInfoSetting();
		SetRewardInfo();
	}

	void MyInfoSetting()
	{
	    myRewardInfo = null;

	    if(null != Singleton<FriendManager>.instance._RankInfoAccrueJoy)
        {
	        var myRank = Singleton<FriendManager>.instance._RankInfoAccrueJoy.curWeekMyInfo.rank;
	        var score = Singleton<FriendManager>.instance._RankInfoAccrueJoy.curWeekMyInfo.accrue_joy;
	        // Gives null when no tier holds this rank and score; the label branches below handle
	        // that case.
	        myRewardInfo = DataManager.instance.GetContainAccrueJoyRankRewardInfo(myRank, score);
        }

		GameObject	title_my		= util.Find(gameObject, "my_reward/label_title");
		GameObject	joy_my			= util.Find(gameObject, "my_reward/joy");
		GameObject	rank_my			= util.Find(gameObject, "my_reward/lb_my_rank");
		GameObject	reward_my		= util.Find(gameObject, "my_reward/reward");
		GameObject	noreward_my		= util.Find(gameObject, "my_reward/no_reward");
		GameObject	noreward_rank	= util.Find(gameObject, "my_reward/label_rank_empty");
	    
		UILabel 		lb_my_rank				= util.GetComponent<UILabel>(rank_my);
		UILabel 		lb_my_accrue_joy		= util.GetComponent<UILabel>(joy_my, "lb_my_accrue_joy");
        UILabel         lb_my_reward            = util.GetComponent<UILabel>(reward_my, "lb_reward");
        UITexture       txt_my_reward           = util.GetComponent<UITexture>(reward_my, "txt_reward");

  
        // Without server data, or with a rank of 0 or below, only the empty-rank label shows and
        // the tier list starts at its first entry.
        if (false == Singleton<FriendManager>.instance._RankInfoAccrueJoy._received 
            || Singleton<FriendManager>.instance._RankInfoAccrueJoy.curWeekMyInfo.rank <= 0)
		{
		    title_my.SetActive(false);
		    joy_my.SetActive(false);
		    rank_my.SetActive(false);
			reward_my.SetActive(false);
			noreward_my.SetActive(false);
			noreward_rank.SetActive(true);
			cur_reward = 0;
            return;
		}
		
			
		title_my.SetActive(true);
		joy_my.SetActive(true);
		rank_my.SetActive(true);
		noreward_rank.SetActive(false);
        // IndexOf gives -1 when myRewardInfo is null or not in the list, and SetRewardInfo then
        // falls back to index 0.
        cur_reward = _rewardList.IndexOf(myRewardInfo);

        // 나의 랭크 정보 텍스트를 꾸며줍니다.
        if (null != myRewardInfo && myRewardInfo.rank_min > 0)
        {
            // 최고 또는 최하위 리워드 표출
            if (myRewardInfo.rank_min == myRewardInfo.rank_max)
            {
                // A one-rank tier such as 1 to 1 passes one number to its format string; a range
                // such as 4 to 10 passes both numbers, below.
                lb_my_rank.text = StringManager.Instance().GetSpecialString(myRewardInfo.rankStringIndex,
                                                                            myRewardInfo.rank_min);
            }
            else
            {
                lb_my_rank.text = StringManager.Instance().GetSpecialString(myRewardInfo.rankStringIndex,
                                                                            myRewardInfo.rank_min, myRewardInfo.rank_max);
            }
        }
        else if (null != myRewardInfo && myRewardInfo.score_min > 0)
        {
            // 최고 순위자인 경우 입니다.
            string text = StringManager.Instance().GetStringFromMoney(myRewardInfo.score_min);

            lb_my_rank.text = StringManager.Instance().GetSpecialString(myRewardInfo.rankStringIndex, text);
        }
        else
        {
            // 최고 순위인데 최고 리워드 구간에 들어오지 않는 경우 입니다.
            var lastReward = DataManager.instance.GetLastAccrueJoyRankRewardInfo();
            var text = StringManager.Instance().GetStringFromMoney(lastReward.score_min);

            // The fallback uses the last tier's score_min with the fixed RankingReward_Mark_3
            // format.
            lb_my_rank.text = StringManager.Instance().GetSpecialString("RankingReward_Mark_3", text);
        }

        // 같이 공유하여 노출하는 조이 포인트의 경우 별도의 로직은 처리하지 않습니다.
        var joyPoint = Singleton<FriendManager>.instance._RankInfoAccrueJoy.curWeekMyInfo.accrue_joy;

        if (joyPoint > 0)
        {
            lb_my_accrue_joy.text = StringManager.Instance().GetStringFromMoney(joyPoint);
        }
        else
        {
            // A zero or negative score leaves the joy label blank.
            lb_my_accrue_joy.text = string.Empty;
        }

        // 리워드 아이템 정보 중 텍스쳐 표출을 위해 견본이 되는 항목을 하나 뽑아냅니다.
        int rewardItemType = (null != myRewardInfo) ? myRewardInfo.rewardItemInfo[0].reward_ItemType : 0;
        // With no tier, all three values are 0, which selects the no-reward object below. Only the
        // first item of the tier is shown.
        int rewardItemId = (null != myRewardInfo) ? myRewardInfo.rewardItemInfo[0].reward_iteminfoID : 0;
        long rewardValue = (null != myRewardInfo) ? myRewardInfo.rewardItemInfo[0].reward_iteminfo_value : 0;

        // 리워드 정보가 존재하는 경우 리워드
        // 없는 경우 리워드 없음 텍스쳐 출력
        if (rewardItemType > 0)
        {
            reward_my.SetActive(true);
            noreward_my.SetActive(false);

            txt_my_reward.gameObject.SetActive(true);

            string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardItemType, rewardItemId);
            UtilForNGUI.SetTexture2(txt_my_reward, texName);
            
            // N0 adds digit grouping with no decimals, so 12345 shows as 12,345 under an English
            // culture.
            lb_my_reward.text = rewardValue.ToString("N0");
        }
        else
        {
            reward_my.SetActive(false);
            noreward_my.SetActive(true);
        }
    }

	void SetRewardInfo()
	{
		// For example, -1 from IndexOf, or any index past the end, becomes 0.
		if(0 > cur_reward || cur_reward > _rewardList.Count -1)
		{
			cur_reward = 0;
		}

	    // A null entry clears only the rank label; the reward widgets and arrows keep their last
	    // state.
	    if (null == _rewardList[cur_reward])
	    {
            lb_rank.text = string.Empty;
            return;
	    }

        // 보상 랭크 정보 텍스트를 채워 넣어줍니다.
        if (_rewardList[cur_reward].rank_min > 0)
        {
            // 최고 또는 최하위 리워드 표출
            if (_rewardList[cur_reward].rank_min == _rewardList[cur_reward].rank_max)
            {
                lb_rank.text = StringManager.Instance().GetSpecialString(_rewardList[cur_reward].rankStringIndex,
                                                                         _rewardList[cur_reward].rank_min);
            }
            else
            {
                lb_rank.text = StringManager.Instance().GetSpecialString(_rewardList[cur_reward].rankStringIndex,
                                                                        _rewardList[cur_reward].rank_min, _rewardList[cur_reward].rank_max);
            }
        }
        else if (_rewardList[cur_reward].score_min > 0)
        {
            // 최고 순위 이상의 경우 자동 입력
            string text = StringManager.Instance().GetStringFromMoney(_rewardList[cur_reward].score_min);

            // A tier with no rank range is labelled by score: score_min when it is positive,
            // otherwise score_max.
            lb_rank.text = StringManager.Instance().GetSpecialString(_rewardList[cur_reward].rankStringIndex, text);
        }
        else
        {
            // 최저 순위 이하의 경우 자동 입력
            string text = StringManager.Instance().GetStringFromMoney(_rewardList[cur_reward].score_max);

            lb_rank.text = StringManager.Instance().GetSpecialString(_rewardList[cur_reward].rankStringIndex, text);
        }

        // 리워드 아이템에서 텍스쳐 출력을 위한 견본 하나 추출
        int rewardItemType = _rewardList[cur_reward].rewardItemInfo[0].reward_ItemType;
        // Only the first reward item of the tier is drawn.
        int rewardItemId = _rewardList[cur_reward].rewardItemInfo[0].reward_iteminfoID;
        long rewardValue = _rewardList[cur_reward].rewardItemInfo[0].reward_iteminfo_value;

        // 아이템 정보가 존재하는 경우 리워드
        // 없는 경우 리워드 없음 텍스쳐 출력
        if (0 < rewardItemType)
        {
            txt_reward.gameObject.SetActive(true);

            string texName = StringManager.Instance().GetTextureNameFromItemType((Define.ITEM_TYPE)rewardItemType, rewardItemId);
            // Kept so the next arrow press can show this image on the outgoing card.
            befotextureName = texName;
            UtilForNGUI.SetTexture2(txt_reward, texName);

            lb_reward.text = rewardValue.ToString("N0");
        }
        else
        {
            txt_reward.gameObject.SetActive(false);
            lb_reward.text = string.Empty;
        }
                 

        // 리워드 키 값에 따른 좌우 버튼 활성화 온 오프
        if(cur_reward >= (_rewardList.Count - 1)){	// 끝
			// At the last index the right arrow hides, at the first index the left arrow hides,
			// and in between both show.
			btn_right.SetActive(false);
			btn_left.SetActive(true);
		}else if(cur_reward <= 0){				// 처음
			btn_right.SetActive(true);
			btn_left.SetActive(false);
		}else{
			btn_right.SetActive(true);
			btn_left.SetActive(true);
		}
	}
	
	IEnumerator FlowSeasonTime()
	{
        string strTime = string.Empty;

        if (false == Singleton<FriendManager>.instance._RankInfoAccrueJoy._received)
        {
            strTime = StringManager.Instance().GetString("s2289");
            SetLabel("Ranking_Reward_Popup/lb_time", strTime);
            yield break;
        }

	    // Updates once per second until the coroutine is stopped. It shows the s2027 prefix with
	    // the remaining time, or the s2288 string once the time reaches zero.
	    for (;;)
	    {
	        long remindTime = GameGlobal.Instance().GetRemindTime(GameGlobal.TIMER_TYPE.RANK_REWARD);

	        if (remindTime <= 0)
	        {
	            strTime = StringManager.Instance().GetString("s2288");
	        }
	        else
	        {
	            strTime                                     = StringManager.Instance().TimeToStr(remindTime);
	        }
	        
            SetLabel("Ranking_Reward_Popup/lb_time", StringManager.Instance().GetString("s2027") + " " + strTime);
            
            yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator ShowHideController(bool toLeft)
	{
		// Both cards are visible during the swap; reward_next holds the previous tier's texture,
		// copied there by the arrow handler.
		befo_reward.SetActive(true);
		befo_ani.Stop();
		afte_ani.Stop();
		// The right arrow (toLeft true) plays hide on the old card and show on the new card
		// forward from time 0, and waits until show reaches 1.
		if(toLeft){
			befo_ani["rank_reward_hide"].normalizedTime = 0; 
			befo_ani["rank_reward_hide"].speed = 1;
			befo_ani.Play("rank_reward_hide");
			
			afte_ani["rank_reward_show"].normalizedTime = 0; 
			afte_ani["rank_reward_show"].speed = 1;
			afte_ani.Play("rank_reward_show");
			do{
				yield return new WaitForEndOfFrame( );
				// A destroyed Animation compares equal to null in Unity, so the wait ends if the
				// popup is torn down mid-swap.
				if (afte_ani == null)
					break;
			}while(afte_ani["rank_reward_show"].normalizedTime < 1 && afte_ani["rank_reward_show"].enabled);
		}else{
			
			// The left arrow plays the same clips backwards: show on the old card and hide on the
			// new card, from time 1 at speed -1, waiting until hide reaches 0.
			befo_ani["rank_reward_show"].normalizedTime = 1; 
			befo_ani["rank_reward_show"].speed = -1;
			befo_ani.Play("rank_reward_show");
			
			afte_ani["rank_reward_hide"].normalizedTime = 1; 
			afte_ani["rank_reward_hide"].speed = -1;
			afte_ani.Play("rank_reward_hide");	
			do{
				yield return new WaitForEndOfFrame( );
				if (afte_ani == null)
					break;
			}while(afte_ani["rank_reward_hide"].normalizedTime > 0 && afte_ani["rank_reward_hide"].enabled);
		}
		
		// After the swap the old card is hidden and the new card plays its effect clip.
		befo_reward.SetActive(false);
		afte_reward.GetComponent<Animation>().Play("rank_reward_effect");
	}

	// Button event.
	public void OnButton_btn_left(GameObject btnobj)
	{
		// Copies the texture drawn now onto the outgoing card before SetRewardInfo replaces it on
		// the incoming one.
		UtilForNGUI.SetTexture2(util.Find(befo_reward, "txt_reward").GetComponent<UITexture>(), befotextureName);

		// At index 0 the tier stays the same, but it is redrawn and the animation still runs.
		if(cur_reward > 0){cur_reward--;}
		SetRewardInfo();
		StartCoroutine(ShowHideController(false));
	}
	
	public void OnButton_btn_right(GameObject btnobj)
	{
		UtilForNGUI.SetTexture2(util.Find(befo_reward, "txt_reward").GetComponent<UITexture>(), befotextureName);

        if (cur_reward < _rewardList.Count - 1) { cur_reward++; }
		
		SetRewardInfo();
		StartCoroutine(ShowHideController(true));
	}
	
	public void OnButton_btn_close(GameObject btnobj)
	{
		if(_isClosing)
			return;
		
		_isClosing = true;
		
		CoroutineEx.StopAllCoroutineEx(this);
		// Closes with the PopupInfo this popup was opened with.
		PopupManager.ClosePopupEx (_PopupInfo, gameObject);
	}
}
