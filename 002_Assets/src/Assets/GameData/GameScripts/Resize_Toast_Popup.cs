/*
 * Shows short toast messages in one of three layouts (common text, character resale result or item
 * gain) and plays one shared animation for each. Show drops anything waiting and plays at once.
 * Queue adds to a first-in-first-out list and plays immediately only if the animation is idle.
 * OnFinishToast must be called when a toast ends: it plays the next queued message, or hides the
 * toast and switches the toast camera off outside the game scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameDBData;
using GodLib;

public class Resize_Toast_Popup : POPUP_Base
{
	public enum TYPE
	{
		COMMON,
		CHARACTER_RESELL,
		GET_ITEM,
	}

	const string _aniName = "common_popup_toast";

	GameObject _goCommon = null;
	UILabel _lblMsgCommon = null;

	GameObject _goResellCharacter = null;
	UILabel _lblMsgResellCharacter = null;

	GameObject _goGetItem = null;
	UITexture _txGetItem = null;
	UILabel _lbGetItemCount = null;

	/// <summary>
	/// Pending messages with their layout, drained one per finished toast.
	/// </summary>
	Queue<KeyValuePair<TYPE, string>> _queueMsg = new Queue<KeyValuePair<TYPE, string>>();

	private void InitComponent()
	{
		_goCommon = util.Find(gameObject, "pivot/common", false);
		_lblMsgCommon = util.GetComponent<UILabel>(_goCommon, "lblMessage", false);

		_goResellCharacter = util.Find(gameObject, "pivot/character_sell_result", false);
		_lblMsgResellCharacter = util.GetComponent<UILabel>(_goResellCharacter, "label_white", false);

		_goGetItem = util.Find(gameObject, "pivot/get_item_result", false);
		_txGetItem = util.GetComponent<UITexture>(_goGetItem, "pop/tx_item", false);
		_lbGetItemCount = util.GetComponent<UILabel>(_goGetItem, "pop/item/lb_count", false);
	}

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize()
	{
		base.Initialize();
		InitComponent();
	}

	private void Play(TYPE type, string msg)
	{
		switch (type)
		{
		case TYPE.COMMON:
			_lblMsgCommon.text = msg;
			break;
		case TYPE.CHARACTER_RESELL:
			_lblMsgResellCharacter.text = msg;
			break;
		case TYPE.GET_ITEM:
			_lbGetItemCount.text = msg;
			break;
		}

		GUIManager.Instance.SetActiveToastCamera(true);

		// Exactly one layout child is active, the one matching type; the other two are hidden.
		_goCommon.SetActive(type == TYPE.COMMON);
		_goResellCharacter.SetActive(type == TYPE.CHARACTER_RESELL);
		_goGetItem.SetActive(type == TYPE.GET_ITEM);

		gameObject.SetActive(true);

		// Stopping first restarts the animation from the beginning when a toast is already
		// showing.
		GetComponent<Animation>().Stop(_aniName);
		GetComponent<Animation>().Play(_aniName);

		// The check runs after the toast is shown, so a null or empty msg still displays and
		// animates before the ArgumentException is thrown.
		if (string.IsNullOrEmpty(msg))
		{
			throw new ArgumentException("ShowToastError. msg is null");
		}
	}

	public void Show(string msg,TYPE type = TYPE.COMMON)
	{
		_queueMsg.Clear();
		Play(type, msg);
	}

	public void Show(string msg, TYPE type, Define.ITEM_TYPE item_type, int iteminfoID)
	{
		_queueMsg.Clear();
		string itemTextureName = StringManager.Instance().GetTextureNameFromItemType(item_type, iteminfoID);
		// The item icon is set before Play activates the get-item layout.
		UtilForNGUI.SetTexture2(_txGetItem, itemTextureName);
		Play(type, msg);
	}

	public void Queue(string msg, TYPE type = TYPE.COMMON)
	{
		_queueMsg.Enqueue(new KeyValuePair<TYPE, string>(type, msg));

		// While a toast is animating, a new message only waits in the queue, and OnFinishToast
		// plays it later. E.g. with three quick calls, the first plays and the other two wait.
		if (GetComponent<Animation>().isPlaying == true) {
			return;
		}

		KeyValuePair<TYPE, string> data = _queueMsg.Dequeue();
		Play(data.Key, data.Value);
	}

	public void OnFinishToast()
	{
		if (_queueMsg.Count > 0)
		{
			KeyValuePair<TYPE, string> data = _queueMsg.Dequeue();
			Play(data.Key, data.Value);
			return;
		}

		gameObject.SetActive(false);
		if (GameGlobal.Instance().GetCurrentScene() != GameGlobal.SCENE.SCENE_GAME)
		{
			GUIManager.Instance.SetActiveToastCamera(false);
		}
	}
}
