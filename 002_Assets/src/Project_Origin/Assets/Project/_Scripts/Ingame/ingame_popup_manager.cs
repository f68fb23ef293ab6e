/*
 * Owns the in-game popups and tracks which one is current. Init creates the reusable popups once,
 * hidden under the popup panel and keyed by type. Show picks or creates the popup for a type and
 * records it as current. Closing popups call ResetCurPopup to restore the base UI. Other methods
 * cancel open popups, report whether a player choice is pending, or mark the result screen as
 * current.
 */
using UnityEngine;
using System.Collections.Generic;

public class ingame_popup_manager
{
	ingame_main _main;
	Dictionary<INGAME_POPUP_TYPE, GameObject> _popupObjMap = new Dictionary<INGAME_POPUP_TYPE, GameObject>();
	INGAME_POPUP_TYPE _curPopupType;
	/// <summary>
	/// Set when Show hides the skill card player-select UI, so ResetCurPopup restores that UI only
	/// in this case.
	/// </summary>
	bool			  isSkillEffectHide = false;

	GameObject 		  _curPopupObject;
	public INGAME_POPUP_TYPE CurPopupType { get { return _curPopupType; } }
	public GameObject 		 CurPopupObject { get { return _curPopupObject; } }

	public void Init( ingame_main main )
	{
		_main = main;

		// Each type can be added only once, because Dictionary.Add throws on a duplicate key.
		AddPopup( INGAME_POPUP_TYPE.ACQUIRING, "INGAME_POPUP_ACQUIRING" );
		AddPopup( INGAME_POPUP_TYPE.BETTING, "INGAME_POPUP_BETTING" );
		AddPopup( INGAME_POPUP_TYPE.LUCKY_CROSS_BLOCK, "INGAME_POPUP_LUCKY_ROAD" );
		AddPopup( INGAME_POPUP_TYPE.MISERY_CROSS_BLOCK, "INGAME_POPUP_MISERY_ROAD" );
		AddPopup( INGAME_POPUP_TYPE.PRISON_BREAK, "INGAME_POPUP_JAILBREAK" );
		AddPopup( INGAME_POPUP_TYPE.LOAN, "INGAME_POPUP_LOAN" );

		AddPopup( INGAME_POPUP_TYPE.PLAYER_INFO, "INGAME_POPUP_PLAYER_INFO" );
		AddPopup( INGAME_POPUP_TYPE.EXIT, "INGAME_POPUP_EXIT" );

        AddPopup(INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL, "INGAME_POPUP_TUTORIAL_DICE");
    }

	/// <summary>
	/// Needs _main from Init. The prefab must carry a popup_base, which is initialized with the
	/// callback and kept inactive until shown.
	/// </summary>
	public GameObject AddPopup( INGAME_POPUP_TYPE type, string popupPrefabName, popup_base.CallBackFunc func = null )
	{
		GameObject popup = util.AddChild( _main.GetUIPopupPanel(), 
										  ResourceManager.Load<GameObject>( string.Format( "UI/Prefab/InGame/{0}", popupPrefabName )));
		_popupObjMap.Add( type, popup );
		popup_base popupBase = popup.GetComponent<popup_base>();
		popupBase.Init( _main, func );
		popup.SetActive(false);

		return popup;
	}

	public GameObject Show( INGAME_POPUP_TYPE popupType )
	{
		// In auto play these decision popups are skipped and null is returned, leaving the current
		// popup unchanged.
		if( _main.IsAutoPlay == true )
		{
			switch( popupType )
			{
				case INGAME_POPUP_TYPE.ACQUIRING		:
				case INGAME_POPUP_TYPE.BETTING			:
                case INGAME_POPUP_TYPE.PRISON_BREAK		:
				case INGAME_POPUP_TYPE.LOAN				:
				case INGAME_POPUP_TYPE.SKILLCARD_DUMP	:
                case INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL:
					return null;
			}
		}

		// An open player info popup is cancelled when another type is requested; any other current
		// popup is simply replaced.
		if( _curPopupType != popupType && _curPopupType == INGAME_POPUP_TYPE.PLAYER_INFO )
		{
			popup_base popup = _popupObjMap[_curPopupType].GetComponent<popup_base>();
			popup.Cancel();
		}

		_curPopupType = popupType;
		// Block info popups stay hidden and disabled until ResetCurPopup clears the current type.
		_main.HideBlockInfoPopup();
		_main.IsEnableShowPopupBlockInfo = false;

		switch( _curPopupType )
		{
			// These stored popups are only looked up here; the caller runs their own Show, such as
			// popup_acquiring.Show with its count and block ID.
			case INGAME_POPUP_TYPE.ACQUIRING	   :
			case INGAME_POPUP_TYPE.BETTING		   :
			case INGAME_POPUP_TYPE.LUCKY_CROSS_BLOCK :
			case INGAME_POPUP_TYPE.MISERY_CROSS_BLOCK:
			case INGAME_POPUP_TYPE.PRISON_BREAK	   :
			case INGAME_POPUP_TYPE.LOAN			   :
			case INGAME_POPUP_TYPE.PLAYER_INFO     :
				_curPopupObject = _popupObjMap[_curPopupType];
				break;

            // These popups are shown here and registered with the back button. Only EXIT and
            // TUTORIAL_DICE_CONTROL are added in Init, so the lookup throws for the other three
            // unless AddPopup added them first.
            case INGAME_POPUP_TYPE.EXIT:
            case INGAME_POPUP_TYPE.TUTORIAL_EXIT:
            case INGAME_POPUP_TYPE.TUTORIAL_EXIT_REPLAY:
            case INGAME_POPUP_TYPE.TUTORIAL_RESULT:
            case INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL:
				SkillCardHud skillUI = _main.SkillHud;
				bool isVisibleUI = skillUI.IsVisibleUIPlayerSelect();
				if( isVisibleUI == true )
				{
					skillUI.VisibleUIPlayerSelect(false); 

					isSkillEffectHide = true;
				}	
	
				_curPopupObject = _popupObjMap[_curPopupType];
				popup_base pb = _curPopupObject.GetComponent<popup_base>();
				pb.Show();

				BackButtonController.instance.AddComponentEvent(pb, "Cancel", 0);
				break;

			// These three are new instances on every call and are not stored in the dictionary, so
			// CloseAllPopup does not reach them.
			case INGAME_POPUP_TYPE.MINI_BATTLE      :
				_curPopupObject = NGUITools.AddChild( _main.GetUIPopupPanel(), 
											ResourceManager.Load<GameObject>( "UI/Prefab/InGame/INGAME_POPUP_MINIBATTLE" ) );
				break;
			case INGAME_POPUP_TYPE.SKILLCARD_DUMP	:
				_curPopupObject = NGUITools.AddChild( _main.GetUIPopupPanel(), 
											ResourceManager.Load<GameObject>( "UI/Prefab/InGame/INGAME_POPUP_SKILLCARD_DUMP" ) );
				break;
			case INGAME_POPUP_TYPE.DRAW				:
				_curPopupObject = NGUITools.AddChild( _main.GetUIPopupPanel(), 
											ResourceManager.Load<GameObject>( "UI/Prefab/InGame/INGAME_POPUP_DRAW" ) );
				break;
		}

		// Mini battle keeps its prefab's own layers; every other popup moves to the popup panel's
		// layer.
		if( _curPopupType != INGAME_POPUP_TYPE.MINI_BATTLE )
			NGUITools.SetLayer( _curPopupObject, _main.GetUIPopupPanel().layer );

		return _curPopupObject;
	}

	/// <summary>
	/// The skill UI restore depends only on the current type. The base UI and current slot are
	/// reset only when befoType still matches, so a late close of a replaced popup leaves the newer
	/// one current.
	/// </summary>
	public void ResetCurPopup( INGAME_POPUP_TYPE befoType )
	{ 
		switch( _curPopupType )
		{
			case INGAME_POPUP_TYPE.EXIT:
            case INGAME_POPUP_TYPE.TUTORIAL_EXIT:
            case INGAME_POPUP_TYPE.TUTORIAL_EXIT_REPLAY:
            case INGAME_POPUP_TYPE.TUTORIAL_RESULT:
            case INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL:
				SkillCardHud skillUI = _main.SkillHud;
				bool isVisibleUI = skillUI.IsVisibleUIPlayerSelect();
				if( isVisibleUI == false && isSkillEffectHide == true )
				{
					skillUI.VisibleUIPlayerSelect(true); 
					isSkillEffectHide = false;
				}	

				break;
		}

		if( _curPopupType == befoType )
		{
			_main.ActiveBaseUI(true, false);
			_main.IsEnableShowPopupBlockInfo = true;
			_curPopupType = INGAME_POPUP_TYPE.NONE;
			_curPopupObject = null;
		}
	}


	public void CloseAllPopup()
	{		
		// Tries enum values 0 through 17 by integer cast and cancels each stored popup that is
		// active.
		for( int typei = 0; typei < 18; typei++ )
		{
			if( !_popupObjMap.ContainsKey((INGAME_POPUP_TYPE)typei) ) continue;

			GameObject obj = _popupObjMap[(INGAME_POPUP_TYPE)typei];
			if( obj.activeSelf == false ) continue;

			popup_base popup = obj.GetComponent<popup_base>();
			popup.Cancel();
		}
	}

	public void CloseCurPopupForBattleResult()
	{
		if( _curPopupType == INGAME_POPUP_TYPE.PLAYER_INFO 
		 || _curPopupType == INGAME_POPUP_TYPE.EXIT )
		{
			popup_base popup = _popupObjMap[_curPopupType].GetComponent<popup_base>();
			popup.Cancel();
		}
	}

	/// <summary>
	/// True while a popup needing a player choice is current, until ResetCurPopup or SetResultPopup
	/// changes the type.
	/// </summary>
	public bool IsWaitingDecision()
	{
		if( _curPopupType == INGAME_POPUP_TYPE.ACQUIRING 
		||  _curPopupType == INGAME_POPUP_TYPE.BETTING 
		||  _curPopupType == INGAME_POPUP_TYPE.PRISON_BREAK 
		||  _curPopupType == INGAME_POPUP_TYPE.LOAN 
		||  _curPopupType == INGAME_POPUP_TYPE.MINI_BATTLE 
		||  _curPopupType == INGAME_POPUP_TYPE.SKILLCARD_DUMP 
        ||  _curPopupType == INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL)
			return true;

		return false;
	}

	/// <summary>
	/// Changes only the type, closing nothing. The stored popup object is kept, and ResetCurPopup
	/// calls for other types leave RESULT set.
	/// </summary>
	public void SetResultPopup()
	{
		_curPopupType = INGAME_POPUP_TYPE.RESULT;
	}
}
