/*
 * Draws one row in the national flag popup. Initialize stores the owner, the flag info and the row
 * index, caches widgets only on the first call so the row can be reused, and then fills in the
 * flag texture, both name labels and the select mark. Clicking an unselected row marks it and
 * passes its index back to the owner.
 */
using UnityEngine;

public class ITEM_national_flag_setting : MonoBehaviour {

	UITexture _txtrNationalFlag;
	UILabel _lblNationalName;
	GameObject _goSelect;
	UILabel _lblNationalName_select;

	National_Flag_Setting_Popup _ownerPopup;

	bool _initialized = false;
	int _index = 0;
	NationalFlagInfo _nationFlagInfo;

	public void Initialize(National_Flag_Setting_Popup ownerPopup, NationalFlagInfo info, int index, bool isSelected = false)
	{
		_ownerPopup = ownerPopup;
		_nationFlagInfo = info;
		_index = index;

		// The guard lets Initialize run again with new data without looking up the widgets a
		// second time.
		if (_initialized == false)
		{
			InitComponent();
			_initialized = true;
		}

		SetUI(isSelected);

	}

	void InitComponent()
	{
		_txtrNationalFlag = util.GetComponent<UITexture>(gameObject, "national_flag/flag");
		_lblNationalName = util.GetComponent<UILabel>(gameObject, "Label");

		_goSelect = util.Find(gameObject, "select");
		_lblNationalName_select = util.GetComponent<UILabel>(gameObject, "select/Label");

		UtilForNGUI.ButtonEventSet(this, string.Empty, OnClick_SelectNationalFlag);
	}

	void SetUI (bool isSelected)
	{
		string texturePath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.NATIONAL_FLAG, _nationFlagInfo.resourcePath);
		UtilForNGUI.SetTexture2(_txtrNationalFlag, texturePath);

		_lblNationalName.text = StringManager.Instance().GetString(_nationFlagInfo.stringIndex);

		_lblNationalName_select.text = StringManager.Instance().GetString(_nationFlagInfo.stringIndex);

		SetSelect(isSelected);
	}

	public void SetSelect (bool val)
	{
		_goSelect.SetActive(val);
	}

	// MCC
	public int MCC
	{
		// Both values come from the info stored by Initialize.
		get { return _nationFlagInfo.mcc; }
	}
	public int FLAG_ID
	{
		get { return _nationFlagInfo.flagID; }
	}

	public void OnClick_SelectNationalFlag(GameObject btnObj)
	{
		// A row that is already selected ignores clicks, so the owner is not notified twice for
		// it.
		if(_goSelect.activeSelf) { return; }
		SetSelect(true);
		_ownerPopup.OnSelectedNationalFlag(_index);
	}
}
