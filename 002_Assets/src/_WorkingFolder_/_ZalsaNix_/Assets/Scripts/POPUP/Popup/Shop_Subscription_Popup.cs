/*
 * Subscription popup with close, policy and terms buttons. Awake turns off component binding, so
 * Initialize wires the click handlers by hand. The two link buttons open URLs supplied by the data
 * manager.
 */
using UnityEngine;

public class Shop_Subscription_Popup : POPUP_Base
{
	private void InitComponent()
	{

        UIEventListener.Get(util.Find(base.gameObject, "Anchor/btn_close")).onClick = OnButton_btn_close;
        UIEventListener.Get(util.Find(base.gameObject, "Anchor/btn_policy")).onClick = OnButton_btn_policy;
        UIEventListener.Get(util.Find(base.gameObject, "Anchor/btn_terms")).onClick = OnButton_btn_terms;

    }

    protected override void Awake()
	{
		// Set before base.Awake so the flag is already false when the base Awake runs.
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		InitComponent();


		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }

	private void Close()
	{
		// Closes by passing a fresh PopupInfo that carries only the USER_INFO popup type, not the
		// stored popup info.
		PopupManager.ClosePopupEx(new PopupInfo
		{
			popupType = PopupManager.POPUPTYPE.USER_INFO
		}, base.gameObject);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		Close();
	}

    public void OnButton_btn_policy(GameObject btnobj)
    {
        Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.PRIVACY));
    }

    public void OnButton_btn_terms(GameObject btnobj)
    {
        Application.OpenURL(DataManager.instance.GetUrl(Define.eURL_TYPE.POLICY));
    }
}
