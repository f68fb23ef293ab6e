/*
 * Shows one stamp reward tier: a price icon for the reward's item type, the reward count, and a
 * description built from the tier's member count. A null info blanks the row instead.
 */
using UnityEngine;

public class ITEM_guild_stamp_reward_list : MonoBehaviour
{
	private UILabel _lblPrice;
	private UITexture _texPriceIco;
	private UILabel _lblDesc;
	
	void InitComponent()
	{
		_lblPrice = util.GetComponent<UILabel>(gameObject, "count");
		_texPriceIco = util.GetComponent<UITexture>(gameObject, "img/list_box/img_item");
		_lblDesc = util.GetComponent<UILabel>(gameObject, "des");
	}
	
	public void Initialize(GUILD_STAMP_INFO info)
	{
		InitComponent();
		
		if(info == null)
		{
			SetNullInfo();
			return;
		}
		
		util.SetPriceIco(_texPriceIco, info.rewardItemInfo.reward_ItemType);
		// The count is formatted as ITEM_TYPE_JOY whatever the reward's own item type is; that
		// type only chooses the icon.
		_lblPrice.text = StringManager.Instance().GetCountStringFromItemType(Define.ITEM_TYPE.ITEM_TYPE_JOY, info.rewardItemInfo.reward_iteminfo_value);
		
		_lblDesc.text = StringManager.Instance().GetSpecialString("GUILD_STAMP_REWARD_ITEM", info.memberCount);
	}
	
	private void SetNullInfo()
	{
		_lblPrice.text = string.Empty;
		_texPriceIco.mainTexture = null;
		_lblDesc.text = string.Empty;
	}
}
