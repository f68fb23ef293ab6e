using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The winning streaks popup after a winning streaks game (popup_result shows it before closing the result): a win offers the
/// next game (the class screen opens the winning streaks entry again) or the lobby; a lost game ends the streak and goes to
/// the lobby. The scene to go to is _returnScene (SCENE_NONE until a button is pressed); finishCB runs after the choice.
/// </summary>
public class popup_winning_streak : MonoBehaviour
{
	public enum POPUP_TYPE
	{
		WIN_TYPE,		// INGAME_WINNING_STREAK_RESULT_POPUP: the streak goes on
		END_TYPE,		// INGAME_WINNING_STREAK_END_POPUP: the streak ended, the owner may start again today
		LOSE_TYPE,		// INGAME_WINNING_STREAK_LOSE_POPUP: the streak ended
	}

	public GameGlobal.SCENE _returnScene = GameGlobal.SCENE.SCENE_NONE;

	ingame_main _main = null;
	POPUP_TYPE _popupType = POPUP_TYPE.WIN_TYPE;
	Action _finishCB = null;
	bool _closing = false;

	public POPUP_TYPE PopupType
	{
		get { return _popupType; }
	}

	public void Init(ingame_main main, POPUP_TYPE popupType, Action finishCB)
	{
		_main = main;
		_popupType = popupType;
		_finishCB = finishCB;

		GameObject goCount = util.Find(gameObject, "text_count", true);
		if (goCount != null && goCount.GetComponent<UILabel>() != null)
		{
			goCount.GetComponent<UILabel>().text = Singleton<WinningStreaksManager>.instance.GetDailyMaxCount().ToString();
		}

		GameObject goNext = util.Find(gameObject, "btn_next", true);
		if (goNext != null)
		{
			goNext.SetActive(_popupType == POPUP_TYPE.WIN_TYPE);
			UIEventListener.Get(goNext).onClick = OnClickNext;
		}

		GameObject goOk = util.Find(gameObject, "btn_ok", true);
		if (goOk != null)
		{
			UIEventListener.Get(goOk).onClick = OnClickOk;
		}

		BackButtonController.instance.AddComponentEvent(this, "OnBackButton");

		gameObject.SetActive(true);
		Animation ani = gameObject.GetComponent<Animation>();
		if (ani != null && ani.GetClip("common_popup_in") != null)
		{
			ani.Play("common_popup_in");
		}
	}

	/// <summary>The next winning streaks game: the class screen enters it by itself (WinningStreaksManager.WINNING_CASE.NEXT_START).</summary>
	void OnClickNext(GameObject go)
	{
		GameGlobal.Instance()._autoWinningStreaksPopupCase = (int)WinningStreaksManager.WINNING_CASE.NEXT_START;
		StartCoroutine(Close(GameGlobal.SCENE.SCENE_CLASS));
	}

	void OnClickOk(GameObject go)
	{
		StartCoroutine(Close(GameGlobal.SCENE.SCENE_LOBBY));
	}

	void OnBackButton()
	{
		StartCoroutine(Close(GameGlobal.SCENE.SCENE_LOBBY));
	}

	IEnumerator Close(GameGlobal.SCENE returnScene)
	{
		if (_closing)
			yield break;
		_closing = true;
		_returnScene = returnScene;

		SoundManager.instance.Play(new SoundInfo { soundName = "Sound/UI_Main", isBGM = false });

		Animation ani = gameObject.GetComponent<Animation>();
		if (ani != null && ani.GetClip("common_popup_out") != null)
		{
			yield return StartCoroutine(util.WaitAnimation(ani, "common_popup_out"));
		}

		if (_finishCB != null)
		{
			Action cb = _finishCB;
			_finishCB = null;
			cb();
		}
	}
}
