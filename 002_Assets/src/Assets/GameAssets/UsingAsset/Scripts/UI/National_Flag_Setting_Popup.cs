/*
 * Lets the player choose a national flag from a reusable grid, for the lobby profile or for a
 * guild. Initialize loads the flag table and adds the grid. SetPopupArg, which needs that list,
 * stores the type and callback and preselects the current flag. It then sizes the grid, whose
 * OnItemActive sets up each visible row. Rows report picks through OnSelectedNationalFlag, which
 * redraws the grid. OK either sends a lobby flag update or hands the flag ID to the guild
 * callback, then closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class National_Flag_Setting_Popup : POPUP_Base
{
	private ARG _arg;
	private GameObject _prefabItem;
	private UIGridReuse _gridReuse;
	private List<NationalFlagInfo> _lstNationalFlagInfo;
	/// <summary>
	/// Stays -1 until SetPopupArg, which sets it through GetInfoIndexByFlag and so never leaves it
	/// at -1. The open animation scrolls to this line.
	/// </summary>
	private int _selectedIndex = -1;
	public enum TYPE { LOBBY, GUILD }
	private TYPE _type;
	Action<int> _cbSelectNationaFlag;

	#region Class
	public class ARG
	{
		public TYPE type;
		public Action<int> cbSelectNationalFlag;
	}
	#endregion

	void InitComponent()
	{
		GameObject gridObject = util.Find(gameObject, "panel/Grid");
		_gridReuse = gridObject.AddComponent<UIGridReuse>();
		_gridReuse._Prefab = ResourceManager.Load("UI/Prefab/OutGame/National_Flag_Setting_Popup_Item") as GameObject;
	}

	public override void Initialize()
	{
		base.Initialize();

		InitComponent();

		_lstNationalFlagInfo = new List<NationalFlagInfo>();
		// The list follows the dictionary's enumeration order, and grid indices refer to this
		// list.
		foreach (var info in DataManager.instance._dicNationalFlag)
		{
			_lstNationalFlagInfo.Add(info.Value);
		}
		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close", 0, null);
	}

	internal override void OpenAnimationEnd(string animationName)
	{
		base.OpenAnimationEnd(animationName);
		_gridReuse.MoveToLineImmediately(_selectedIndex);
	}

	public override void SetPopupArg(object arg)
	{
		base.SetPopupArg(arg);

		_arg = (ARG)arg;
		_type = _arg.type;
		_cbSelectNationaFlag = _arg.cbSelectNationalFlag;

		// Guild mode starts from the owned guild's flag, or from the player's own flag when there
		// is no guild.
		if (_type == TYPE.GUILD) {
			if (GuildManager.instance._ownerGuildInfo != null) {
				_selectedIndex = GetInfoIndexByFlag (GuildManager.instance._ownerGuildInfo.national_Flag);
			} else {
				_selectedIndex = GetInfoIndexByFlag (GameGlobal.Instance ().OwnerInfo.nationalFlag);
			}
		} else {
			_selectedIndex = GetInfoIndexByFlag(GameGlobal.Instance().OwnerInfo.nationalFlag);
		}

		_gridReuse.Initialize(OnItemActive);
		_gridReuse.ResetPosition(_lstNationalFlagInfo.Count);
	}

	private void OnItemActive(int index, GameObject go)
	{
		var info = _lstNationalFlagInfo[index];
		var item = util.GetOrAddComponent<ITEM_national_flag_setting>(go);
		item.Initialize(this, info, index, (_selectedIndex == index) ? true : false);
	}

	int GetInfoIndexByFlag(int nationalFlag)
	{
		int index = _lstNationalFlagInfo.FindIndex( x => {
			return x.flagID == nationalFlag;
		});
		// A flag not found in the table falls back to the first entry.
		if (index == -1)
			index = 0;

		return index;
	}

	public void OnSelectedNationalFlag(int index)
	{
		_selectedIndex = index;
		_gridReuse.Refresh(_lstNationalFlagInfo.Count);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		// Closes with a new PopupInfo carrying only the popup type, not the stored _PopupInfo.
		PopupInfo info = new PopupInfo();
		info.popupType = PopupManager.POPUPTYPE.NATIONAL_FLAG_SETTING;
		PopupManager.ClosePopupEx(info, gameObject);
	}

	public void OnButton_btn_ok(GameObject btnobj)
	{
		if (_type == TYPE.LOBBY) {
			// The lobby request is sent only when the chosen flag differs from the player's
			// current one.
			if (GameGlobal.Instance().OwnerInfo.nationalFlag != _lstNationalFlagInfo[_selectedIndex].flagID) {
				NetworkProcess.Instance().Send_CG_UPDATE_USER_NATIONAL_FLAG(_lstNationalFlagInfo[_selectedIndex].flagID);
			}
		} else if (_type == TYPE.GUILD) {
			if (_cbSelectNationaFlag != null)
				_cbSelectNationaFlag (_lstNationalFlagInfo [_selectedIndex].flagID);
		} else {
			GodLib.MLog.LogCritical ("Invalid POPUP_lobby_popup_national_flag_setting type: " + _type);
		}
		// OK always closes, whichever branch ran.
		OnButton_btn_close (null);
	}
}
