/*
 * Debug viewer that previews the toast rows in DataManager._lstCheatToast, picked by number. Arrow
 * keys and the show button choose the number in the same way as the popup viewer. Show fills the
 * content and params labels. Then either a text toast is built from the content template, or, when
 * the content is "get_item", an item toast is built from the row's values. Show_GetItem reads
 * value_1 as the item type and takes one or two more numbers, depending on that type.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class Cheat_Toast_Popup : POPUP_Base
{
	private const int DEFAULT_NUM = 1;

	private UILabel _lbNo;
	private UILabel _lbContent;
	private UILabel _lbParams;

	private int _no;

	
	private void InitComponent()
	{
		_lbNo = util.GetComponent<UILabel>(gameObject, "Anchor/no/input_id/label", false);
		_lbContent = util.GetComponent<UILabel>(gameObject, "Anchor/list/contents/lb_value", false);
		_lbParams = util.GetComponent<UILabel>(gameObject, "Anchor/list/params/lb_value", false);
	}

	public override void Initialize()
	{
		base.Initialize ();

		InitComponent();
		_lbContent.text = string.Empty;
		_lbParams.text = string.Empty;

		_no = DEFAULT_NUM;
		_lbNo.text = _no.ToString();

		DebugConsole.Instance.Close();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			++_no;

			if (!IsExist(_no))
			{
				// Any gap in the keys sends Right and Up back to 1, so rows past a gap are reached
				// only by typing their number.
				_no = DEFAULT_NUM;
			}

			Show ();
		}
		else if (Input.GetKeyUp(KeyCode.UpArrow))
		{
			_no += 10;

			if (!IsExist(_no))
			{
				_no = DEFAULT_NUM;
			}

			Show ();
		}
		else if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			--_no;

			if (!IsExist(_no))
			{
				// Takes the key of the last entry in enumeration order; on an empty collection it
				// is the default pair's Key, 0.
				_no = DataManager.instance._lstCheatToast.LastOrDefault().Key;
			}

			Show ();
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			_no -= 10;

			if (!IsExist(_no))
			{
				_no = DataManager.instance._lstCheatToast.LastOrDefault().Key;
			}

			Show ();
		}
	}

	private bool IsExist(int no)
	{
		return DataManager.instance._lstCheatToast.ContainsKey(no);
	}

	void Show()
	{
		_lbNo.text = _no.ToString();

		CHEAT_TOAST_INFO info = DataManager.instance._lstCheatToast[_no];
		_lbContent.text = info.content;

		string strParam = string.Empty;

		// Example: value_2 "10" alone gives "② 10  ", with two trailing spaces left in place.
		if (!string.IsNullOrEmpty(info.value_1)) strParam += "① " + info.value_1 + "  ";
		if (!string.IsNullOrEmpty(info.value_2)) strParam += "② " + info.value_2 + "  ";
		if (!string.IsNullOrEmpty(info.value_3)) strParam += "③ " + info.value_3 + "  ";
		if (!string.IsNullOrEmpty(info.value_4)) strParam += "④ " + info.value_4 + "  ";

		_lbParams.text = strParam;

		// ToLower makes the marker case-insensitive, so "GET_ITEM" also routes to the item toast;
		// the params label has already been filled at this point.
		if (info.content.ToLower() == "get_item")
		{
			Show_GetItem(info);
			return;
		}

		// Each value is resolved through GetString before it is substituted into the content
		// template, and the result goes to ShowToastID.
		string content = StringManager.Instance().GetSpecialString(
			info.content, 
			StringManager.Instance().GetString(info.value_1), 
			StringManager.Instance().GetString(info.value_2), 
			StringManager.Instance().GetString(info.value_3), 
			StringManager.Instance().GetString(info.value_4));

		PopupManager.ShowToastID(content);
	}

	void OnButton_btn_show(GameObject btnObj)
	{
		// Rejects anything that is not only digits, including an empty label, before the
		// conversion runs.
		if (!Regex.IsMatch(_lbNo.text, "^[0-9]+$"))
		{
			PopupManager.ShowToast("ERROR: 숫자만 입력 가능합니다.");
			return;
		}

		_no = System.Convert.ToInt32(_lbNo.text);

		if (!IsExist(_no))
		{
			PopupManager.ShowToast("ERROR: cheat/cheat_popup.bytes 내 정의되지 않은 No 입니다.");
			return;
		}

		Show();
	}

	void Show_GetItem(CHEAT_TOAST_INFO info)
	{
		// All three start at 0. An item type that needs no extra numbers is therefore sent with
		// zero amounts. A value that int.TryParse cannot read also ends up as 0, because a failed
		// TryParse writes 0.
		int type = 0;
		int value_1 = 0;
		int value_2 = 0;

		if (string.IsNullOrEmpty(info.value_1)) { PopupManager.ShowToast("ERROR: (get_item) cheat/cheat_popup.bytes 내 value1 값이 빠졌습니다."); return; }
		else int.TryParse(info.value_1, out type);

		// For these types the row's value_2 becomes the first number passed on, for example
		// value_1 = the GEM type and value_2 "500" send (GEM, 500, 0).
		if (type == (int)Define.ITEM_TYPE.GEM
		||	type == (int)Define.ITEM_TYPE.EM
		||	type == (int)Define.ITEM_TYPE.STAMINA
		||	type == (int)Define.ITEM_TYPE.SUPER_STAMINA
		||	type == (int)Define.ITEM_TYPE.RESURRECTION
		||	type == (int)Define.ITEM_TYPE.FEVER
		)
		{
			if (string.IsNullOrEmpty(info.value_2)) { _lbContent.text = info.content + " (ERROR: Params 가 2개 필요)"; PopupManager.ShowToast("ERROR: (get_item) cheat/cheat_popup.bytes 내 value2 값이 빠졌습니다."); return; }
			else int.TryParse(info.value_2, out value_1);
		}

		// These types need two numbers: value_2 goes into local value_1 and value_3 into local
		// value_2, shifted by one from the row's field names.
		if (type == (int)Define.ITEM_TYPE.PET
		||	type == (int)Define.ITEM_TYPE.RUNE
		||	type == (int)Define.ITEM_TYPE.RUNE_CHOICE_NORMAL
		||	type == (int)Define.ITEM_TYPE.RUNE_CHOICE_SPECIAL
		||	type == (int)Define.ITEM_TYPE.EQUIP
		||	type == (int)Define.ITEM_TYPE.EQUIP_CHOICE_NORMAL
		||	type == (int)Define.ITEM_TYPE.EQUIP_CHOICE_SPECIAL
		||	type == (int)Define.ITEM_TYPE.PET_CHOICE
		||	type == (int)Define.ITEM_TYPE.GOODS_LEGEND
		)
		{
			if (string.IsNullOrEmpty(info.value_2)) { _lbContent.text = info.content + " (ERROR: Params 가 2개 필요)"; PopupManager.ShowToast("ERROR: (get_item) cheat/cheat_popup.bytes 내 value2 값이 빠졌습니다."); return; }
			else int.TryParse(info.value_2, out value_1);

			// On a missing third value the content label is tagged with an error and no item toast
			// is shown.
			if (string.IsNullOrEmpty(info.value_3)) { _lbContent.text = info.content + " (ERROR: Params 가 3개 필요)"; PopupManager.ShowToast("ERROR: (get_item) cheat/cheat_popup.bytes 내 value3 값이 빠졌습니다."); return; }
			else int.TryParse(info.value_3, out value_2);
		}

		PopupManager.ShowToastGetItem((Define.ITEM_TYPE)type, value_1, value_2);
	}

}
