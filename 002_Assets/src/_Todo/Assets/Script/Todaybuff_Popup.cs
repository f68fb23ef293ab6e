/*
 * Shows the buff of the day with its image, title, description and a countdown, plays a sound, and
 * closes itself after five seconds or on a tap. SetUI runs from Initialize and again when an
 * argument arrives. It chooses the buff from the global today buff, a forced buff, or the
 * argument.
 */
using UnityEngine;
using System.Collections;
using GodLib;


public class Todaybuff_Popup : POPUP_Base
{
	const float TIMER_DEFAULT_SEC = 5f;

	private UITexture _txtrImage;
	private UILabel _lblSubTitle;
	private UILabel _lblDesc;
	private UILabel _lblTime;		
	
	private Define.DAY_BUFF_EVENT forcedBuff = Define.DAY_BUFF_EVENT.DAY_BUFF_END;

	protected override void Awake()
	{
		_BindComponent = false;
		base.Awake ();
	}
	
	public override void Initialize()
	{
		base.Initialize ();
		InitComponent();
		SetUI();
	}

	void InitComponent()
	{
		_txtrImage = util.GetComponent<UITexture>(this.gameObject, "ico/ico_Texture");
		_lblSubTitle = util.GetComponent<UILabel>(this.gameObject, "sub_title/sub_title_Label");
		_lblDesc = util.GetComponent<UILabel>(this.gameObject, "sub_title/Label");
		_lblTime = util.GetComponent<UILabel>(this.gameObject, "time/time_Label");
	}	

	public override void SetPopupArg( object arg )
	{
		base.SetPopupArg( arg );

		if( GetPopupArg() == null )
			return;

		int forcedBuffid = (int)GetPopupArg();
		// Only IDs 2 to 7 are kept as a forced buff.
		if (forcedBuffid > 1 && forcedBuffid < 8)
		{
			forcedBuff = (Define.DAY_BUFF_EVENT)forcedBuffid;
		}
		SetUI();
	}

	private void SetUI()
	{
		Define.DAY_BUFF_EVENT buff = GameGlobal.Instance().todayBuffEvent;
		if (forcedBuff != Define.DAY_BUFF_EVENT.DAY_BUFF_END)
		{
			buff = forcedBuff;
		}

		object arg = GetPopupArg();
		// Any positive argument then sets the buff directly, whatever the range check above kept.
		if (arg != null && (int)arg > 0)
		{
			buff = (Define.DAY_BUFF_EVENT)((int)arg);
		}

		if (buff == Define.DAY_BUFF_EVENT.DAY_BUFF_CONTINUOUS_WIN)
		{
			MLog.LogError ("today buff event should not handle continuos win");
			// The continuous-win buff closes the popup after 0.1 seconds instead of showing it.
			StartCoroutine (CoWaitAndClose (0.1f));
			return;
		}
				
		TodayBuffEventInfo buffInfo = DataManager.instance.GetTodayBuffEventInfo(buff);
		if (buffInfo == null)
		{
			MLog.LogError("Invalid TodayBuffEvent:" + buff);
			// With no table entry, the UI stays unfilled and no close timer starts.
			return;
		}
		
		_txtrImage.mainTexture = ResourceManager.Load("Sprite/today_buff/" + buffInfo.textureName) as Texture;
		_lblSubTitle.text = StringManager.Instance().GetString(buffInfo.titleIndex);
		_lblDesc.text = StringManager.Instance ().GetString (buffInfo.descIndex);
		
		// Stopping DoTimer first keeps a second SetUI from running two countdowns. The close timer
		// is not stopped, so the earliest one closes the popup.
		StopCoroutine("DoTimer");
		StartCoroutine("DoTimer");
		StartCoroutine("CoWaitAndClose", TIMER_DEFAULT_SEC);

		GameGlobal.Instance().lastDisplayedBuffEvent = buff;
		
		UIEventListener.Get( util.Find( this.gameObject, "touch_box" ) ).onClick = OnButton_btn_close;

		//sound
		SoundInfo info = new SoundInfo();
		info.isBGM = false;
		info.soundName = "Sound/UI_Dailybuff";
		SoundManager.instance.Play(info);
	}

	private IEnumerator CoWaitAndClose(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		PopupManager.ClosePopupEx (_PopupInfo, this.gameObject);
	}

	private IEnumerator DoTimer()
	{
		long expiredTime = GameGlobal.Instance().todayBuffEventLimitTime;
		while (true)
		{
			// Remaining time is recomputed each second from the global limit and the current UTC
			// time; the loop ends after showing a value at or below zero.
			long duration = expiredTime - TimeManager.GetCurrntUTCTime();
			_lblTime.text = StringManager.Instance ().TimeToStrHMS(duration);

			if (duration <= 0)
				break;
			
			yield return new WaitForSeconds(1f);
		}
	}

	private void OnButton_btn_close( GameObject btnobj )
	{
		PopupManager.ClosePopupEx( _PopupInfo, this.gameObject );
	}
}
