/*
 * Debug viewer that previews the popup rows stored in DataManager._lstCheatPopup, picked by
 * number. The arrow keys move the number by 1 or 10 and wrap when the new number has no row. The
 * show button takes a typed number instead. Show first writes the row's raw fields into the
 * labels, then opens a real popup through PopupManager. It picks one of four layouts depending on
 * whether the title and cancel fields are empty.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Linq;

public class Cheat_Popup : POPUP_Base
{
	private const int DEFAULT_NUM = 1;

	private UILabel _lbNo;
	private UILabel _lbTitle;
	private UILabel _lbContent;
	private UILabel _lbParams;
	private UILabel _lbButtonOk;
	private UILabel _lbButtonCancel;

	private int _no;

	
	private void InitComponent()
	{
		_lbNo = util.GetComponent<UILabel>(gameObject, "Anchor/no/input_id/label", false);
		_lbTitle = util.GetComponent<UILabel>(gameObject, "Anchor/list/title/lb_value", false);
		_lbContent = util.GetComponent<UILabel>(gameObject, "Anchor/list/contents/lb_value", false);
		_lbParams = util.GetComponent<UILabel>(gameObject, "Anchor/list/params/lb_value", false);
		_lbButtonOk = util.GetComponent<UILabel>(gameObject, "Anchor/list/button_ok/lb_value", false);
		_lbButtonCancel = util.GetComponent<UILabel>(gameObject, "Anchor/list/button_cancel/lb_value", false);
	}

	public override void Initialize()
	{
		base.Initialize ();

		// Must run before the label writes below, since every label field stays null until it is
		// looked up here.
		InitComponent();
		_lbTitle.text = string.Empty;
		_lbContent.text = string.Empty;
		_lbParams.text = string.Empty;
		_lbButtonOk.text = string.Empty;
		_lbButtonCancel.text = string.Empty;

		_no = DEFAULT_NUM;
		_lbNo.text = _no.ToString();

		DebugConsole.Instance.Close();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			++_no;

			// Any missing key resets to 1, not only running past the end: with keys 1, 2 and 5,
			// pressing Right at 2 tries 3 and goes back to 1, so 5 can only be reached by typing
			// it.
			if (!IsExist(_no))
			{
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
				// Wraps to the key of the last entry in the collection's enumeration order; on an
				// empty collection LastOrDefault yields a default pair whose Key is 0.
				_no = DataManager.instance._lstCheatPopup.LastOrDefault().Key;
			}

			Show ();
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			_no -= 10;

			if (!IsExist(_no))
			{
				// Example with keys 1 to 25: at 5, Down tries -5, finds no row and lands on 25.
				_no = DataManager.instance._lstCheatPopup.LastOrDefault().Key;
			}

			Show ();
		}
	}

	private bool IsExist(int no)
	{
		return DataManager.instance._lstCheatPopup.ContainsKey(no);
	}

	void Show()
	{
		_lbNo.text = _no.ToString();

		CHEAT_POPUP_INFO info = DataManager.instance._lstCheatPopup[_no];
		_lbTitle.text = info.title;
		_lbContent.text = info.content;
		_lbButtonOk.text = info.btn_ok;
		_lbButtonCancel.text = info.btn_cancel;

		string strParam = string.Empty;

		// Only non-empty values are listed, each tagged with its circled index and followed by two
		// spaces; value_1 "A" with value_3 "C" gives "① A  ③ C  ".
		if (!string.IsNullOrEmpty(info.value_1)) strParam += "① " + info.value_1 + "  ";
		if (!string.IsNullOrEmpty(info.value_2)) strParam += "② " + info.value_2 + "  ";
		if (!string.IsNullOrEmpty(info.value_3)) strParam += "③ " + info.value_3 + "  ";
		if (!string.IsNullOrEmpty(info.value_4)) strParam += "④ " + info.value_4 + "  ";

		_lbParams.text = strParam;

		// The popup text is the content template filled with the four values, each first resolved
		// through GetString; the labels above keep the raw, unresolved keys.
		string content = StringManager.Instance().GetSpecialString(
			info.content, 
			StringManager.Instance().GetString(info.value_1), 
			StringManager.Instance().GetString(info.value_2), 
			StringManager.Instance().GetString(info.value_3), 
			StringManager.Instance().GetString(info.value_4));

		// These checks compare with string.Empty, so a null title or cancel field counts as
		// present here, unlike the IsNullOrEmpty checks used for the values.
		if (info.title == string.Empty && info.btn_cancel == string.Empty)
		{
			PopupManager.Instance.ShowPopup(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OK,
				message = content,
				okBtnName = StringManager.Instance().GetString(info.btn_ok),
				tintBackBoard = false,
			});
		}
		else if (info.btn_cancel == string.Empty)
		{
			// Reached when only the cancel text is empty, so the layout has a title and a single
			// OK button.
			PopupManager.Instance.ShowPopup(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OK_TITLE,
				taskName = StringManager.Instance().GetString(info.title),
				message = content,
				okBtnName = StringManager.Instance().GetString(info.btn_ok),
				tintBackBoard = false,
			});
		}
		else if (info.title == string.Empty)
		{
			// Reached when only the title is empty, so the layout has OK and Cancel buttons but no
			// title.
			PopupManager.Instance.ShowPopup(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL,
				message = content,
				okBtnName = StringManager.Instance().GetString(info.btn_ok),
				cancelBtnName = StringManager.Instance().GetString(info.btn_cancel),
				tintBackBoard = false,
			});
		}
		else
		{
			PopupManager.Instance.ShowPopup(new PopupInfo()
			{
				popupType = PopupManager.POPUPTYPE.OKCANCEL_TITLE,
				taskName = StringManager.Instance().GetString(info.title),
				message = content,
				okBtnName = StringManager.Instance().GetString(info.btn_ok),
				cancelBtnName = StringManager.Instance().GetString(info.btn_cancel),
				tintBackBoard = false,
			});
		}
	}

	void OnButton_btn_show(GameObject btnObj)
	{
		// Only plain digits pass, so signs, spaces and an empty label are rejected before
		// Convert.ToInt32 runs.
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

}
