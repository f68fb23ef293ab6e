/*
 * Shows one reward in a popup. OnInitialized binds the name and count labels, the description
 * label, the item texture and the title sprite under fixed child paths, and maps the back button
 * to the confirm handler. Start then fills them from the Arg stored in the popup info. Confirming
 * asks the server for the mail list and closes the popup.
 */
using UnityEngine;

public class Mission_Achievements_Reward_Popup : POPUP_Base {

	public class Arg
	{
		public REWARD_ITEM_INFO reward;
		public string desc;
		public string spriteName;
	}

	/// <summary>
	/// Title sprite names. Start puts whatever Arg.spriteName holds on the title sprite; these are
	/// the values shown for it.
	/// </summary>
	public const string SpriteName_MISSION_ACHIEVEMENT		= "mission_title_achievement";
	public const string SpriteName_MISSION_COMPLETE 		= "mission_title_mission";

	UILabel _lblRewardName;
	UILabel _lblItemCount;
	UILabel _lblDesc;
	UITexture _txtrItem;
	UISprite _sprtTitle;

	void Start()
	{
		// The arg must be an Arg, or the cast throws. The widget fields must already be bound by
		// InitComponent, or the assignments below throw.
		Arg arg = (Arg)_PopupInfo.arg;

		_lblRewardName.text = StringManager.Instance().GetItemCountString(arg.reward, false);

		var count_text = arg.reward.reward_iteminfo_value.ToString();

		// Gold counts go through money formatting. Every other item type shows the raw
		// reward_iteminfo_value.
		if (arg.reward.reward_ItemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GOLD)
		{
			count_text = StringManager.Instance().GetStringFromMoney(arg.reward.reward_iteminfo_value);
		}


		_lblItemCount.text = count_text;
		_lblDesc.text = arg.desc;

		_sprtTitle.spriteName = arg.spriteName;

		var itemTextureName = StringManager.Instance().GetTextureNameFromItemType(
				(Define.ITEM_TYPE)arg.reward.reward_ItemType,
				arg.reward.reward_iteminfoID);
		UtilForNGUI.SetTexture2(_txtrItem, itemTextureName);

	}

	public override void OnInitialized()
	{
		InitComponent();
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_confirm", 0, null);
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);
	}

	void InitComponent()
	{
		_lblRewardName = util.GetComponent<UILabel>(gameObject, "ItemInfo/lblItemName");
		_lblItemCount = util.GetComponent<UILabel>(gameObject, "ItemInfo/ItemCount/lblItemCount");
		_lblDesc = util.GetComponent<UILabel>(gameObject, "lblDesc");
		_txtrItem = util.GetComponent<UITexture>(gameObject, "ItemInfo/Item/item_texture");
		_sprtTitle = util.GetComponent<UISprite> (gameObject, "Title/sprite");
	}

	public void OnButton_btn_confirm(GameObject btnobj)
	{
		NetworkProcess.Instance().Send_CG_USER_MAIL_LIST();

		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
