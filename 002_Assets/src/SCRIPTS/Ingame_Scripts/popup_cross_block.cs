/*
 * Shows a short toast when a player lands on a lucky or unlucky board block. Show picks the title
 * and sub text, and for most block types a voice line, from the block type and the enable flag. It
 * then plays the toast clip forward and starts Close. Close waits, clears the popup manager's
 * current popup for the stored good-or-bad type, plays the same clip backwards and hides the
 * object.
 */
using System;
using System.Collections;
using UnityEngine;

public class popup_cross_block : popup_base
{
	private ingame_main.Block.Type _blockType;
	/// <summary>
	/// Kept for Close, which passes it back to the popup manager when the toast ends.
	/// </summary>
	private INGAME_POPUP_TYPE _crossType;
	public popup_cross_block()
	{
		_PopupType = popup_base.INGAME_POPUP.POPUP_CROSS_BLOCK;
	}

	/// <summary>
	/// For the acquiring, block, donate and tornado cases, enable chooses between two string keys
	/// and two voice clips; lotto, trip world and tax ignore it. Block types not listed here leave
	/// the labels unchanged and play no sound, but the toast still shows.
	/// </summary>
	public void Show(ingame_main.Block.Type blockType, bool enable, INGAME_POPUP_TYPE goodOrBad)
	{
		_limitTime = _main.MapLogicInfo.luckBadPopupTime;
		_blockType = blockType;
		_crossType = goodOrBad;
		UILabel titleLabel = util.FindChildRecursive(base.gameObject.transform, "text_title", false).gameObject.GetComponent<UILabel>();
		UILabel subLabel = util.FindChildRecursive(base.gameObject.transform, "text_sub", false).gameObject.GetComponent<UILabel>();
		switch (_blockType)
		{
		case ingame_main.Block.Type.BT_GET_ACQUIRING:
			if (enable)
			{
				titleLabel.text = StringManager.Instance().GetString("s1683", null);
				subLabel.text = StringManager.Instance().GetString("lucky_alert_2", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_LuckyRoad_map1_1";
				info.isBGM = false;
				soundManager.Play(info);
			}
			else
			{
				titleLabel.text = StringManager.Instance().GetString("s1908", null);
				subLabel.text = StringManager.Instance().GetString("s1909", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_LuckyRoad_map1_1a";
				info.isBGM = false;
				soundManager.Play(info);
			}
			break;
		case ingame_main.Block.Type.BT_GET_BLOCK:
			if (enable)
			{
				titleLabel.text = StringManager.Instance().GetString("s1684", null);
				subLabel.text = StringManager.Instance().GetString("lucky_alert_3", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_LuckyRoad_map1_2";
				info.isBGM = false;
				soundManager.Play(info);
			}
			else
			{
				titleLabel.text = StringManager.Instance().GetString("s1689", null);
				subLabel.text = StringManager.Instance().GetString("s1690", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_LuckyRoad_map1_2a";
				info.isBGM = false;
				soundManager.Play(info);
			}
			break;
		case ingame_main.Block.Type.BT_LOTTO:
		{
			titleLabel.text = StringManager.Instance().GetString("s1685", null);
			// The lotto reward is a percentage of the starting joy: startJoy 1,000,000 with
			// lottoReward 10 gives 100,000, which is formatted as money and inserted into
			// lucky_alert_1.
			string stringFromMoney = StringManager.Instance().GetStringFromMoney(util.GetMoneyFromDoubleType(this._main.ClassGradeInfo.startJoy * this._main.MapLogicInfo.lottoReward * 0.01), false);
			subLabel.text = string.Format(StringManager.Instance().GetString("lucky_alert_1", null), stringFromMoney);
			SoundManager soundManager = SoundManager.instance;
			SoundInfo info = new SoundInfo();
			info.soundName = "Sound/Voice_Ingame_LuckyRoad_map1_3";
			info.isBGM = false;
			soundManager.Play(info);
			break;
		}
		// Trip world shows text only and plays no voice.
		case ingame_main.Block.Type.BT_TRIP_WORLD:
			titleLabel.text = StringManager.Instance().GetString("SmallIsland_UI_019", null);
			subLabel.text = StringManager.Instance().GetString("SmallIsland_UI_020", null);
			break;
		// Tax ignores enable and always uses the same text and voice.
		case ingame_main.Block.Type.BT_GO_TAX:
			titleLabel.text = StringManager.Instance().GetString("s1686", null);
			subLabel.text = StringManager.Instance().GetString("curse_alert_1", null);
			{
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_UnluckyRoad_map1_1";
				info.isBGM = false;
				soundManager.Play(info);
				break;
			}
		case ingame_main.Block.Type.BT_DONATE_BLOCK:
			if (enable)
			{
				titleLabel.text = StringManager.Instance().GetString("s1687", null);
				subLabel.text = StringManager.Instance().GetString("curse_alert_2", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_UnluckyRoad_map1_2";
				info.isBGM = false;
				soundManager.Play(info);
			}
			else
			{
				titleLabel.text = StringManager.Instance().GetString("s1691", null);
				subLabel.text = StringManager.Instance().GetString("s1692", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_UnluckyRoad_map1_2a";
				info.isBGM = false;
				soundManager.Play(info);
			}
			break;
		case ingame_main.Block.Type.BT_TORNADO:
			if (enable)
			{
				titleLabel.text = StringManager.Instance().GetString("s1688", null);
				subLabel.text = StringManager.Instance().GetString("curse_alert_3", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_UnluckyRoad_map1_3";
				info.isBGM = false;
				soundManager.Play(info);
			}
			else
			{
				titleLabel.text = StringManager.Instance().GetString("s1693", null);
				subLabel.text = StringManager.Instance().GetString("s1694", null);
				SoundManager soundManager = SoundManager.instance;
				SoundInfo info = new SoundInfo();
				info.soundName = "Sound/Voice_Ingame_UnluckyRoad_map1_3a";
				info.isBGM = false;
				soundManager.Play(info);
			}
			break;
		}
		base.gameObject.SetActive(true);
		// Rewinding to time 0 and setting speed 1 is needed because Close leaves the clip at speed
		// -1; without this step, a popup shown again would play backwards.
		base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].time = 0f;
		base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].speed = 1f;
		base.gameObject.GetComponent<Animation>().Play("ingame_toast_alert");
		base.StartCoroutine(this.Close(enable));
	}

	/// <summary>
	/// Waits a fixed 3 seconds and releases the manager's current popup for _crossType. It then
	/// plays ingame_toast_alert in reverse and waits for the clip's length before hiding the
	/// object.
	/// </summary>
	protected override IEnumerator Close(bool need)
	{
		yield return new WaitForSeconds(3f);
		this._main.InGamePopupManager.ResetCurPopup(_crossType);
		// Starting at the clip's length with speed -1 turns the show animation into the close
		// animation.
		base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].time = base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].length;
		base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].speed = -1f;
		base.gameObject.GetComponent<Animation>().Play("ingame_toast_alert");
		yield return new WaitForSeconds(base.gameObject.GetComponent<Animation>()["ingame_toast_alert"].length);
		base.gameObject.SetActive(false);
	}
}
