/*
 * Displays one mailbox entry and forwards its reward button to the owning Mailbox_Popup.
 * Initialize must set the mail info before calling InitComponent, because InitComponent reads the
 * item type to choose between the item texture and the character texture.
 */
using UnityEngine;

public class ITEM_common_popup_mailbox_list : MonoBehaviour {
	public enum MailType
	{
		SPOINT,
		MAIL
	}

	Mailbox_Popup _owner;
	
	public MailType        _mailType;
	public USER_MAIL_INFO  _mailInfo;
	public int _seq;

	UILabel       _lblFrom;
	UILabel       _lblMessage;
	UILabel       _lblCount;
	UITexture     _texImg;
	UITexture     _texImgChar;
	
	void InitComponent ()
	{
		_lblFrom        = util.GetComponent<UILabel>(gameObject, "nickname", false);
		_lblMessage     = util.GetComponent<UILabel>(gameObject, "des", false);
		_lblCount       = util.GetComponent<UILabel>(gameObject, "count", false);
		_texImg         = util.GetComponent<UITexture>(gameObject, "img/list_box/img_item", false);
		_texImgChar     = util.GetComponent<UITexture>(gameObject, "img/list_box/img_char", false);

        // Exactly one of the two textures is shown: the character one for
        // ITEM_TYPE_GIFT_SHOP_DISPLAY_DIRECT and the item one otherwise. Only the item texture
        // receives an icon in MailItemSetting.
        _texImg.gameObject.SetActive(_mailInfo.itemType != (int)Define.ITEM_TYPE.ITEM_TYPE_GIFT_SHOP_DISPLAY_DIRECT);
        _texImgChar.gameObject.SetActive(_mailInfo.itemType == (int)Define.ITEM_TYPE.ITEM_TYPE_GIFT_SHOP_DISPLAY_DIRECT);
		
		UIEventListener.Get(util.Find(gameObject, "btn_reward", false)).onClick = OnButton_btn_receive;
    }
	
	public void Initialize (Mailbox_Popup owner, USER_MAIL_INFO userMailInfo)
	{
		_owner = owner;
		_mailType = MailType.MAIL;
		_mailInfo = userMailInfo;
		InitComponent();
		MailItemSetting();

        // The mail seq is cast down to int here, after the row has been filled.
        _seq = (int)userMailInfo.seq;
    }

    private void MailItemSetting ()
	{
		USER_MAIL_DISP_INFO mailDispInfo = StringManager.Instance().GetMailDispInfo(_mailInfo);

		_lblFrom.text = mailDispInfo.from;
		_lblMessage.text = mailDispInfo.title;
		_lblCount.text = mailDispInfo.count;
		UtilForNGUI.SetTexture2(_texImg, mailDispInfo.icoPath);
	}
	
	public void OnButton_btn_receive (GameObject btnobj)
	{
		// The whole mail record is passed, so the popup decides how the receive is carried out.
		_owner.SendReceive(_mailInfo);
	}
}
