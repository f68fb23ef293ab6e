/*
 * Shows an SNS share reward badge (background, icon and "+amount" label) and hides it while the
 * share reward is still on cooldown. Awake picks the icon and label from the "reward_dia" child if
 * active, otherwise from "reward_gp". Start looks up the reward for sns_type and hides the whole
 * object when none exists.
 */
using UnityEngine;

public class ShareReward : MonoBehaviour
{
    public SNS_REWARD_TYPE sns_type = SNS_REWARD_TYPE.SNS_REWARD_TYPE_END;

    UISprite _uiSpriteBG;
    UITexture _uiTexture;
    UILabel _uiLabel;

    void Awake()
    {
        _uiSpriteBG = transform.FindChild("bg").GetComponent<UISprite>();

        var reward_cash = util.Find(gameObject, "reward_dia", false);
        if (reward_cash != null && reward_cash.activeSelf)
        {
            _uiLabel = util.Find(gameObject, "reward_dia/Label", false).GetComponent<UILabel>();
            _uiTexture = reward_cash.transform.FindChild("ico").GetComponent<UITexture>();
        }
        else
        {
            var reward_money = util.Find(gameObject, "reward_gp", false);
            if (reward_money != null && reward_money.activeSelf)
            {
                _uiLabel = util.Find(gameObject, "reward_gp/Label", false).GetComponent<UILabel>();
                _uiTexture = reward_money.transform.FindChild("ico").GetComponent<UITexture>();
            }
        }
    }

	void Start()
    {
        SNS_REWARD_INFO info = DataManager.instance.GetSnsRewardInfo(sns_type);
        if (info == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        long limitTime = 0;

        switch (sns_type)
        {
            case SNS_REWARD_TYPE.SNS_REWARD_TYPE_JOY:
                limitTime = GameGlobal.Instance().userChargeInfo.limitchargetime_sns_joy;
                break;
            default:
                GodLib.MLog.LogError("unexpected sns reward type!");
                break;
        }

        // A zero limit is treated as cooldown data not yet loaded, so the badge stays visible.
        if (limitTime == 0)
        {
            // user_charge_info is not loaded
        }
        else if (TimeManager.GetCurrntUTCTime() < limitTime)
        {
            // The current UTC time is still before the stored limit, so the reward cannot be
            // earned again yet.
            this.SetOnOff(false);
        }

        if (_uiLabel != null)
        {
            _uiLabel.text = string.Format("+{0}", info.rewardItemInfo.reward_iteminfo_value);
        }
	}

    /// <summary>
    /// Depends on Awake having found an active reward child; all three parts are toggled together.
    /// </summary>
    public void SetOnOff(bool on)
    {
        NGUITools.SetActive(_uiSpriteBG.gameObject, on);
        NGUITools.SetActive(_uiTexture.gameObject, on);
        NGUITools.SetActive(_uiLabel.gameObject, on);
    }
}
