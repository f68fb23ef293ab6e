/*
 * Displays an ad texture passed in ARG, and tapping the image reports the placement id through the
 * supplied callback. Close and back both hide the ad through HatchManager and then close the
 * popup.
 */
using UnityEngine;

public class Hatch_Cross_Promo_Popup :  POPUP_Base
{
	public struct ARG
	{
		public Texture2D tex2DAd;
        public System.Action<string> ClickedAdCb;
        public string adPlacementId;
	}

    public ARG _arg = new ARG();

	struct Connector
	{
		public GameObject goBtnClose;
		public UITexture image;
	}

	Connector _conn = new Connector();

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	/// <summary>
	/// InitComponent assigns _arg.tex2DAd, so the texture shown is whatever _arg holds at this
	/// point.
	/// </summary>
	public override void OnInitialized ()
	{
        base.OnInitialized ();
		InitComponent();
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_confirm", 0f, null);
    }

	void InitComponent()
	{
		_conn.goBtnClose = util.Find(gameObject, "Anchor/btn_close");
		_conn.image = util.GetComponent<UITexture>(gameObject, "Anchor/content_tex");
		_conn.image.mainTexture = _arg.tex2DAd;

		UIEventListener.Get(_conn.goBtnClose).onClick = OnButton_btn_confirm;
        UIEventListener.Get(_conn.image.gameObject).onClick = OnButton_btn_clicked;
    }
	
	public override void SetPopupArg (object arg)
	{
		base.SetPopupArg (arg);
		_arg = (ARG)GetPopupArg();
	}

	void OnButton_btn_confirm(GameObject goBtn)
	{
        Singleton<DralaTo.HatchManager>.instance.HideAd(_arg.adPlacementId);

        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    void OnButton_btn_clicked(GameObject go)
    {
        // The callback fires only when it is set and the placement id is non-empty; the popup
        // stays open either way.
        if (_arg.ClickedAdCb != null && string.IsNullOrEmpty(_arg.adPlacementId) == false)
            _arg.ClickedAdCb.Invoke(_arg.adPlacementId);
    }
}
