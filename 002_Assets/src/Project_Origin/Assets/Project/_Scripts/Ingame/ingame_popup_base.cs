/*
 * Shared behaviour for in-game popups. Init binds the game main, the result callback and an
 * optional countdown label. Show activates the popup, plays its sound and in animation, starts the
 * countdown and hint-fade coroutines, and broadcasts a show event. Close is reached through Ok,
 * Cancel, countdown expiry or a tap; it stops those coroutines, plays the out animation and passes
 * the result to the callback. Init must run before Show, because Show and the timer read _main.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public class popup_base :  MonoBehaviour
{
    public enum INGAME_POPUP
    {
        POPUP_NONE = 0,
        POPUP_PLAYER_INFO,
        POPUP_BLOCK_INFO,
        POPUP_BETTING,
        POPUP_EXIT,
        POPUP_ACQUIRING,
        POPUP_JAIL_BREAK,
        POPUP_SKILLCARD_DUMP,
        POPUP_CROSS_BLOCK,
        POPUP_LOAN,
        POPUP_TUTORIAL_DICE_CONTORL,
    }

    INGAME_POPUP _popupType;
    public INGAME_POPUP _PopupType { get { return _popupType; } protected set { _popupType = value; } }


	public delegate void CallBackFunc( bool bOk  );

	/// <summary>
	/// Names the popup currently in front. It is set only after the open animation of block info,
	/// player info or exit popups ends, and Update uses it so only the front popup reacts to taps.
	/// </summary>
	static internal INGAME_POPUP _CurrentFontPopup = popup_base.INGAME_POPUP.POPUP_NONE;

	/// <summary>
	/// When true, any left mouse press while this popup is in front closes it as a cancel.
	/// </summary>
	protected bool _IsBackBtnClosed = false;
	protected ingame_main _main;
	protected CallBackFunc _callBackFunc;
	protected bool _isShow;
    /// <summary>
    /// Countdown length in seconds; Init replaces the default 10 with the map's normalPopupTime.
    /// </summary>
    protected int _limitTime = 10;
	/// <summary>
	/// Stays null without a time_count child or with the dummy server; Show starts CheckTime only
	/// under the same condition.
	/// </summary>
	UILabel _goTimeLabel = null;
    

	/// <summary>
	/// Records that ShowMap dimmed the widgets, so Close can restore them with HideMap.
	/// </summary>
	bool _isShowMap = false;

	virtual public void Init( ingame_main main, CallBackFunc func = null )
	{
		_main = main;
		_limitTime = _main.MapLogicInfo.normalPopupTime;
		_callBackFunc = func;

		// Instantiates the shared countdown prefab under time_count and keeps its time_num label
		// for CheckTime.
		Transform timeObj = util.FindChildRecursive( gameObject.transform, "time_count", false );
		if( timeObj != null && !_main.UseDummyServer )
		{
			GameObject timeObj2 = NGUITools.AddChild( timeObj.gameObject, ResourceManager.Load<GameObject>( "UI/Prefab/InGame/INGAME_POPUP_TIME_COUNT" ) );
			GameObject goTime = util.FindChildRecursive( timeObj2.transform, "time_num" ).gameObject;
			_goTimeLabel = goTime.GetComponent<UILabel>();
		}
	}

	virtual public void Show()
	{
		_isShow = true;

		_main.ActiveBaseUI(false, false);

		gameObject.SetActive(true);

		Transform timeObj = util.FindChildRecursive( gameObject.transform, "time_count", false );
		Transform text_next = util.FindChildRecursive( gameObject.transform, "text_next", false );
		if( timeObj != null && !_main.UseDummyServer )
		{
			StartCoroutine("CheckTime");
		}
		if( text_next != null )
		{
			StartCoroutine("HideShowMapDesc");
		}

		SoundManager.instance.Play
		( new SoundInfo() { soundName = "ExcludeAssetBundle/Sound/FX_Popup_In", isBGM = false });

        // Block info, player info and exit popups claim the front slot only after the in animation
        // finishes. Other popups just play it and never set _CurrentFontPopup.
        if(gameObject.GetComponent<Animation>().GetClip("common_popup_in"))
        {
            if(_PopupType == popup_base.INGAME_POPUP.POPUP_BLOCK_INFO
                || _PopupType == popup_base.INGAME_POPUP.POPUP_PLAYER_INFO
                || _PopupType == popup_base.INGAME_POPUP.POPUP_EXIT)
            {
                StartCoroutine("PlayOpenAnimation");
            }
            else
            {
                gameObject.GetComponent<Animation>().Play("common_popup_in");
            }
        }
        // Tells the trigger conditions which popup opened, passing the enum as an int.
        var evt = new IngameTriggerConditionBase.EventData_IngamePopup();
        evt._popupType = (int)_PopupType;
        evt._isShow = true;
        _main.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SHOW_INGAME_POPUP, evt);
    }

    IEnumerator PlayOpenAnimation()
    {
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "common_popup_in"));
        if(_PopupType == popup_base.INGAME_POPUP.POPUP_NONE)
        {
            MLog.LogError("unexpected popup type.");
        }
        _CurrentFontPopup = _PopupType;
    }

	/// <summary>
	/// Displays the remaining seconds and cancels once the count passes zero. With _limitTime 3,
	/// the label shows 3, 2, 1 and 0 a second apart, and Cancel runs right after 0 is shown, about
	/// three seconds in.
	/// </summary>
	private IEnumerator CheckTime()
	{
        //한번 돌리고 기다린다.
		int limitTime = _limitTime;
		while( true )
		{
			_goTimeLabel.text = limitTime.ToString();
			limitTime--;

			// A pause or popup lock holds the countdown after the decrement, so the shown number
			// stays until play resumes.
			while( _main.IsPauseGame == true || _main.PopupLock == true )
			{
				yield return new WaitForEndOfFrame();
			}

			SoundManager.instance.Play
				( new SoundInfo() { soundName = "Sound/FX_Timer", isBGM = false });

			if( limitTime < 0 )
				break;

			yield return new WaitForSeconds( 1.0f );
		}
		Cancel();
	}
	/// <summary>
	/// After two seconds, lowers the alpha of each widget under text_next by 0.05 every 0.05 s, so
	/// full opacity reaches zero in 20 steps, about one second. The outer loop has no exit and runs
	/// until Close stops it or the object is deactivated.
	/// </summary>
	private IEnumerator HideShowMapDesc()
	{
		GameObject goShowMapDesc = util.FindChildRecursive( gameObject.transform, "text_next" ).gameObject;
		yield return new WaitForSeconds( 2.0f );
		while( true )
		{
			UIWidget[] ws = goShowMapDesc.GetComponentsInChildren<UIWidget>( true );
			foreach( UIWidget w in ws ){
				Color tempColor = w.color;
				tempColor.a -= 0.05f;
				w.color = tempColor;
				if( tempColor.a <= 0 ){
					break;
				}
			}
			yield return new WaitForSeconds( 0.05f );
		}
	}

	/// <summary>
	/// _isShow is cleared first; if Show runs again during the out animation it sets _isShow back
	/// to true, and the check below then keeps the popup active.
	/// </summary>
	virtual protected IEnumerator Close( bool bOk  )
	{
		_isShow = false;
		StopCoroutine("CheckTime");
		StopCoroutine("HideShowMapDesc");

		if( _isShowMap == true ) HideMap();

		SoundManager.instance.Play
		( new SoundInfo() { soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out", isBGM = false });
		if( gameObject.GetComponent<Animation>().GetClip("common_popup_out")) 
			yield return StartCoroutine( util.WaitAnimation( gameObject.GetComponent<Animation>(), "common_popup_out" ) ); 

		// The callback receives true for Ok and false for Cancel, timeout or tap.
		if( _callBackFunc != null ) _callBackFunc( bOk );
		
		if( !_isShow ) gameObject.SetActive( false );

		if( popup_base._CurrentFontPopup == _PopupType )
		{
			popup_base._CurrentFontPopup = popup_base.INGAME_POPUP.POPUP_NONE;
		}
	}

	public void Cancel()
	{
		// Ok and Cancel both do nothing while PopupLock is set, so button presses during a lock
		// are dropped, not queued.
		if( _main.PopupLock == true ) return;

		SoundManager.instance.Play
		( new SoundInfo() { soundName = "Sound/UI_Main", isBGM = false });

		StartCoroutine( Close( false ) );
	}

	public void Ok()
	{
		if( _main.PopupLock == true ) return;

		SoundManager.instance.Play
		( new SoundInfo() { soundName = "Sound/UI_Main", isBGM = false });

		StartCoroutine( Close( true ) );
	}
	

	/// <summary>
	/// Multiplies popup alpha by 0.2 and the black backdrop by 0.01 so the map shows through.
	/// HideMap multiplies by 5 and 100 to undo this, so calls must alternate; a second ShowMap
	/// would dim again.
	/// </summary>
	public void ShowMap()
	{
		_isShowMap = true;
		
		UIWidget[] ws = gameObject.GetComponentsInChildren<UIWidget>( true );
		foreach( UIWidget tempWidget in ws ){
			Color tempColor = tempWidget.color;
			tempColor.a *= 0.2f;
			tempWidget.color = tempColor;
		}
		UIWidget[] wsBox = _main.UIBlackBox.GetComponentsInChildren<UIWidget>( true );
		foreach( UIWidget tempWidget in wsBox ){
			Color tempColor = tempWidget.color;
			tempColor.a *= 0.01f;
			tempWidget.color = tempColor;
		}

	}

	public void HideMap()
	{
		_isShowMap = false;
		

		UIWidget[] ws = gameObject.GetComponentsInChildren<UIWidget>( true );
		foreach( UIWidget tempWidget in ws ){
			Color tempColor = tempWidget.color;
			tempColor.a *= 5f;
			tempWidget.color = tempColor;
		}
		UIWidget[] wsBox = _main.UIBlackBox.GetComponentsInChildren<UIWidget>( true );
		foreach( UIWidget tempWidget in wsBox ){
			Color tempColor = tempWidget.color;
			tempColor.a *= 100;
			tempWidget.color = tempColor;
		}
	}

	

	
	/// <summary>
	/// A left press anywhere cancels the popup when it is in front and allows closing this way.
	/// Unlike Cancel, this path does not check PopupLock.
	/// </summary>
	void Update()
    {
		if( Input.GetMouseButtonDown( 0 ) && popup_base._CurrentFontPopup == _popupType && _IsBackBtnClosed )
		{
			SoundManager.instance.Play
			( new SoundInfo() { soundName = "Sound/UI_Main", isBGM = false });

			StartCoroutine( Close( false ) );			
		}
    }
}
