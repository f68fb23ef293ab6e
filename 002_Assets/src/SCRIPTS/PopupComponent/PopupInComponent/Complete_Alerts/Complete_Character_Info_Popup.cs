/*
 * Lists the characters contained in a character ticket product, using the ticket ID given as the
 * popup argument. After base initialization, InitComponent places this panel above its parent
 * popup panel and sets a clipping camera to draw after the parent's camera. MakeCharacterItemList
 * then adds one display item per valid character ID in the ticket. Each item is built from a new
 * USER_ITEM_CHARACTER holding the ticket's grade and zero enchant, not from the user's own data.
 */
using System;
using GodLib;
using UnityEngine;

public class Complete_Character_Info_Popup : POPUP_Base
{
	UIGrid _grid;
	int _ticket_productID;

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);
        // The argument must be a boxed int; unboxing anything else throws.
        _ticket_productID = (int)GetPopupArg();
    }

	public override void OnInitialized()
	{
		base.OnInitialized();

		InitComponent();
		MakeCharacterItemList();
	}

	void InitComponent()
	{
		UIPanel popupPanel = util.GetComponent<UIPanel> (this.transform.parent.gameObject);
		UIPanel panel = util.GetComponent<UIPanel> (gameObject);
		// One above the parent popup's panel, so this content draws over it.
		panel.depth = popupPanel.depth + 1;

		_grid = util.GetComponent<UIGrid> (gameObject, "ScrollView/Grid");

		UIViewport viewPort = util.GetComponent<UIViewport> (gameObject, "CameraClipping");
		viewPort.sourceCamera = util.GetComponent<Camera> (this.transform.parent.gameObject, "Camera");
		Camera camera = util.GetComponent<Camera> (gameObject, "CameraClipping");
		// The clipping viewport follows the parent's camera, and its own camera is one depth
		// higher so it renders afterward; Resort refreshes NGUI's camera order after the change.
		camera.depth = viewPort.sourceCamera.depth + 1;
		UICamera uiCamera = util.GetComponent<UICamera> (gameObject, "CameraClipping");
		uiCamera.Resort ();

		UIEventListener.Get (util.Find (gameObject, "btn_close")).onClick = OnButton_btnClose;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btnClose", 0.0f, null);
	}

	void MakeCharacterItemList()
	{
		GameObject prefab = ResourceManager.Load ("UI/Prefab/OutGame/Character_Small_List") as GameObject;

		// An unknown ticket ID shows a toast, logs a warning and builds no items.
		if (DataManager.instance._mapTicketDetail_Character.ContainsKey (_ticket_productID) == false) {
			PopupManager.ShowToast ("Invalid ticket detail ID:" + _ticket_productID);
			MLog.LogWarning ("MakeCharacterItemList Fail. ticket_productID:" + _ticket_productID);
			return;
		}

		GameObject goScrollView = util.Find (gameObject, "ScrollView");
		// The scroll view is moved to the UI_Clipping layer, which is what the clipping camera
		// renders.
		NGUITools.SetLayer (goScrollView, LayerMask.NameToLayer ("UI_Clipping"));

		var ticket = DataManager.instance._mapTicketDetail_Character [_ticket_productID];
		for (int i = 0; i < ticket.lstTicketContainsID.Count; ++i) {
			int charInfoID = ticket.lstTicketContainsID [i];
			// lstCharGrades is read in parallel with lstTicketContainsID and must be at least as
			// long.
			int charGrade = ticket.lstCharGrades[i];
			// Unknown character IDs are reported and skipped, while the rest of the list is still
			// built.
			if (DataManager.instance._itemCharacterMap.ContainsKey (charInfoID) == false) {
				PopupManager.ShowToast ("Invalid characterId:" + charInfoID + " at ticket detail ID:" + _ticket_productID);
				MLog.LogWarning ("Invalid characterId:" + charInfoID + " at _ticket_productID:" + _ticket_productID);
				continue;
			}
			ITEM_CHARACTER charInfo = DataManager.instance._itemCharacterMap [charInfoID];

			GameObject item = ResourceManager.Instantiate (prefab, _grid.transform);
			ITEM_character_small_list itemChar = item.AddComponent<ITEM_character_small_list> ();
			USER_ITEM_CHARACTER fakeUserChar = new USER_ITEM_CHARACTER ();
			fakeUserChar.iteminfo_char_ID = charInfoID;
			fakeUserChar.grade = charGrade;
			fakeUserChar.enchant_value = 0;
			Character fake = Character.Create (fakeUserChar, false);
			fake.isNew = false;
			// Every item gets index 0, since these entries are never selected by position.
			itemChar.Initialize (GUIGodDragDropItem.Type.CHARACTER_SMALL_ALL, fake, 0);

			//for stats showing.
			itemChar.SetState(ITEM_character_small_list.State.NORMAL);

			itemChar.enabled = false;
		}

		_grid.Reposition ();
	}

	void OnButton_btnClose(GameObject goBtn)
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject);
	}
}
