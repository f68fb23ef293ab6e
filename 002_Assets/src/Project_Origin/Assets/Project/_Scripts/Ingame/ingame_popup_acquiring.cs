/*
 * Asks the player whether to use a buyout on a block. Show stores the block ID, fills the count
 * label and wires the take-over and cancel buttons to Ok and Cancel. Close reports the choice and
 * block ID back to the game main after the out animation.
 */
using UnityEngine;
using System.Collections;

public class popup_acquiring : popup_base
{
	int _blockID = -1;

	public popup_acquiring()
	{
		_PopupType = INGAME_POPUP.POPUP_ACQUIRING;
		_IsBackBtnClosed = false;		
	}

	public void Show( int buyoutCount, int blockID )
	{
		BackButtonController.instance.AddComponentEvent( this, "Cancel" );
		_blockID = blockID;
		GameObject obj = util.FindChildRecursive( gameObject.transform, "ingame_text_item_number" ).gameObject;
		obj.GetComponent<UILabel>().text = StringManager.Instance().Format("i_acquiring", buyoutCount);

		UIEventTrigger trigger = util.GetOrAddComponent<UIEventTrigger>( util.Find( gameObject, "ingame_button_takeover" ) );
		EventDelegate del = new EventDelegate();
		del.Set( this, "Ok" );
		// Clearing before adding keeps repeated Show calls from stacking handlers, so each click
		// fires Ok or Cancel once.
		trigger.onClick.Clear();
		trigger.onClick.Add(del);

		UIEventTrigger trigger2 = util.GetOrAddComponent<UIEventTrigger>( util.Find( gameObject, "ingame_button_takeover_cancel" ) );
		EventDelegate del2 = new EventDelegate();
		del2.Set( this, "Cancel" );
		trigger2.onClick.Clear();
		trigger2.onClick.Add(del2);

		base.Show();
	}

	/// <summary>
	/// Replaces the base close instead of extending it. It skips the callback and the _isShow
	/// check, does not reset _CurrentFontPopup, and ends by deactivating the popup.
	/// </summary>
	override protected IEnumerator Close( bool need )
	{
		StopCoroutine("CheckTime");
		// Frees the manager's current slot before the animation, but only if ACQUIRING is still
		// the current type there.
		_main.InGamePopupManager.ResetCurPopup( INGAME_POPUP_TYPE.ACQUIRING );

		SoundManager.instance.Play
		( new SoundInfo() { soundName = "ExcludeAssetBundle/Sound/FX_Popup_Out", isBGM = false });

		yield return StartCoroutine( util.WaitAnimation( gameObject.GetComponent<Animation>(), "common_popup_out" ) ); 
		// need is true after Ok and false after Cancel or countdown expiry.
		_main.OnUseBuyout( need, _blockID );
		gameObject.SetActive( false );
	}
}
