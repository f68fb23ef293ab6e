/*
 * Shows the VIP card for one grade together with its benefit lines. InitComponent wraps each child
 * of the benefit grid in a BenefitItem, in child order. Item i is paired with entry i of the VIP
 * rewards list, so the grid's children and the list entries line up by index. SetPopupArg sets the
 * titles by preview mode, may turn on the level-up sound, then sets the card and benefits for the
 * given grade.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vip_Info_Popup : POPUP_Base
{
	public class ARG
	{
		public bool _IsPreview = false;
		public int _Grade = 0;
		public bool _PlayLevelUp = true;
	}

	class BenefitItem
	{
		public GameObject	_go;
		public UITexture	_texIcon;
		public UILabel		_lblDesc;

		/// <summary>
		/// Keeps the row object plus its icon and description label, found by child name.
		/// </summary>
		public void Init(GameObject go)
		{
			_go = go;
			_texIcon = util.GetComponent<UITexture>(go, "icon");
			_lblDesc = util.GetComponent<UILabel>(go, "Label");
		}
	}


	ARG					_arg = null;
	GameObject			_goVIP1234;
	GameObject			_goVIP567;
	GameObject			_goVIP89;
	UISprite			_spNum;
	List<BenefitItem>	_lstBenefitItem	= new List<BenefitItem>();
	UILabel				_lblTitle;
	UILabel 			_lblTitleDesc;
	AttachSound 		_attachSound;
	

	void InitComponent()
	{		
		_attachSound = util.GetComponent<AttachSound>(gameObject);
		_goVIP1234 = util.Find(gameObject, "VIP_1234");
		_goVIP567 = util.Find(gameObject, "VIP_567");
		_goVIP89 = util.Find(gameObject, "VIP_89");
		_spNum = util.GetComponent<UISprite>(gameObject, "num/num");
		GameObject goGrid = util.Find(gameObject, "info/vip_benefit/ScrollView/Grid");
		for(int i = 0; i < goGrid.transform.childCount; ++i)
		{
			BenefitItem item = new BenefitItem();
			GameObject go = goGrid.transform.GetChild(i).gameObject;
			item.Init(go);
			_lstBenefitItem.Add(item);
		}
		_lblTitle = util.GetComponent<UILabel> (gameObject, "title/Label"); 
		_lblTitleDesc = util.GetComponent<UILabel> (gameObject, "lblLevelDesc"); 
		UIEventListener.Get(util.Find(gameObject, "btn_ok")).onClick = OnButton_btn_close;

		BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
	}

	protected override void Awake ()
	{
		_BindComponent = false;

		base.Awake ();
	}

	public override void Initialize ()
	{		
		base.Initialize ();
		
		InitComponent ();		
	}

	public override void SetPopupArg (object arg)
	{		
		base.SetPopupArg(arg);

		// The argument must be a Vip_Info_Popup.ARG; the code reads it without a null check.
		_arg = arg as ARG;

		if (_arg._IsPreview)
		{			
			_lblTitle.text = StringManager.Instance().GetSpecialString("VIP_LEVEL_UP",_arg._Grade);
			_lblTitleDesc.text = StringManager.Instance().GetString("s2309");
		}
		else
		{			
			_lblTitle.text = StringManager.Instance ().GetString ("s1411");
			_lblTitleDesc.text = StringManager.Instance().GetString("s2205");
		}

        // Sound is only switched on here, never off, so a false flag leaves the component as the
        // prefab set it.
        if(_arg._PlayLevelUp) {
            _attachSound.enabled = true;
        }
		
		SetCard(_arg._Grade);
		SetVipReward(_arg._Grade);
	}

	/// <summary>
	/// Grades above 7 use the VIP_89 card, 5 to 7 use VIP_567, and anything lower uses VIP_1234.
	/// Grade 6 shows VIP_567 with the sprite "level_number_6".
	/// </summary>
	void SetCard(int grade)
	{		
		_goVIP1234.SetActive(false);
		_goVIP567.SetActive(false);
		_goVIP89.SetActive(false);

		if(grade > 7)
		{
			_goVIP89.SetActive(true);
		}
		else if(grade > 4)
		{
			_goVIP567.SetActive(true);
		}
		else
		{
			_goVIP1234.SetActive(true);
		}

		string	spName = string.Format ("level_number_{0}", grade);
		_spNum.spriteName = spName;
	}

	/// <summary>
	/// The fixed rows are reused rather than rebuilt: a row is hidden when its reward's grade_limit
	/// is above the grade, and otherwise shown with that grade's text.
	/// </summary>
	void SetVipReward(int grade)
	{		
		for(int i = 0; i < _lstBenefitItem.Count; ++i)
		{
			BenefitItem item = _lstBenefitItem[i];
			VipRewardsInfo info = DataManager.instance._vipRewardsList[i];
			if(info.grade_limit > grade)
			{
				item._go.SetActive(false);
			}
			else
			{
				item._go.SetActive(true);
				item._lblDesc.text = StringManager.Instance().GetVipBenefitDesc(i, info, grade);
			}
		}
	}

	void Close()
	{
		PopupManager.ClosePopupEx(_PopupInfo, gameObject, false);
	}

	public void OnButton_btn_close(GameObject btnobj)
	{
		Close();	
	}
}
