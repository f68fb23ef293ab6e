/*
 * Shows the result of one dice dust draw. SetPopupArg stores the ARG, binds the UI and sets the
 * dust name; Show then starts ShowGachaResult. That coroutine chooses a label by whether the
 * owning dice is held, flags when the dust total crosses the next enchant threshold, and plays the
 * in-animation, a completion sound and a voice line picked by the dust amount. It closes the popup
 * three seconds after the animation ends. Closing by tap or by timeout goes through
 * OnClick_CloseGachaResult, which also re-enables the gacha scene's grid buttons.
 */
using System;
using System.Collections;

using GodLib;

using UnityEngine;

public class Dice_Dust_Gacha_Result_Popup : POPUP_Base
{
    /// <summary>
    /// _goalNum is the dust amount shown and used for the voice tier; the before and updated totals
    /// drive the threshold check.
    /// </summary>
    public class ARG
    { 
        public int _itemInfoID_DiceDust;
        public int _goalNum;
        public long _updatedDiceDust;
        public long _beforeDiceDust;
    }

    GameObject _goDustUp;
    UILabel _lblDustUp;
    Animation _aniGachaResult;

    UITexture _txtrDiceDust;
    UILabel _lblDiceDustCount;
    UIButton _btnGachaClose;
    UILabel _lblDiceDustName;

    ARG _arg;

    private void InitComponent()
    {
        _aniGachaResult = util.GetComponent<Animation>(gameObject);

        _goDustUp = util.Find(gameObject, "dust_up");
        // The dust-up badge stays hidden unless ShowGachaResult finds a threshold crossing.
        _goDustUp.SetActive(false);

        _lblDustUp = util.GetComponent<UILabel>(gameObject, "dust_up/Label");
        _txtrDiceDust = util.GetComponent<UITexture>(gameObject, "pop/img_piece");
        _lblDiceDustCount = util.GetComponent<UILabel>(gameObject, "pop/piece_count/num");
        _lblDiceDustName = util.GetComponent<UILabel>(gameObject, "pop/name_box/dice_piece_label");
        _btnGachaClose = util.GetComponent<UIButton>(gameObject, "TouchArea");
        // A tap anywhere on the touch area closes the result.
        UIEventListener.Get(_btnGachaClose.gameObject).onClick = OnClick_CloseGachaResult;
    }

    /// <summary>
    /// Components are bound here, so SetPopupArg must run before Show. If the dust item lookup
    /// fails, the name isn't set and no back-button handler is registered.
    /// </summary>
    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        _arg = (ARG)arg;

        InitComponent();
        
        ITEM_DICE_DUST itemDiceDust;
        if (!DataManager.instance.GetItemInfo(_arg._itemInfoID_DiceDust, out itemDiceDust))
        {
            MLog.LogError("Invalid ItemDust:" + _arg._itemInfoID_DiceDust);
            return;
        }

        _lblDiceDustName.text = StringManager.Instance().GetString(itemDiceDust.nameIndex);
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");
    }
    
    private void Close()
    {
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject, false);
    }

    public void Show()
    {
        // The string form of StopCoroutine matches the string-started coroutine, so calling Show
        // again restarts the sequence instead of running two at once.
        StopCoroutine("ShowGachaResult");
        StartCoroutine("ShowGachaResult");
    }

    private void OnClick_CloseGachaResult(GameObject btnObj)
    {
        // The button is disabled first so a second tap, or the timeout, can't run the close again.
        _btnGachaClose.isEnabled = false;
        _aniGachaResult.Stop();
        Close();
        SetActiveGridButton(true);
    }

    /// <summary>
    /// When the dust has no owning dice (ID 0), the whole body is skipped and nothing is shown or
    /// played.
    /// </summary>
    IEnumerator ShowGachaResult()
    {
        int itemInfoID_Dice = DataManager.instance.GetDiceDustOwnerDiceInfoID(_arg._itemInfoID_DiceDust);
        if (itemInfoID_Dice != 0)
        {
            if (GameGlobal.Instance().Inventory.GetDice(itemInfoID_Dice) == null)
            {
                _lblDustUp.text = StringManager.Instance().GetString("s2172");
            }
            else
            {
                _lblDustUp.text = StringManager.Instance().GetString("s2173");
            }

            // If the dice is owned, the need value for the next enchant grade is used instead of
            // the current one.
            int diceGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(itemInfoID_Dice);
            if (GameGlobal.Instance().Inventory.GetDice(itemInfoID_Dice) != null)
            {
                ++diceGrade;
            }

            long diceDustNeedVal = DataManager.instance.GetDiceEnchantDustNeedValue(itemInfoID_Dice, diceGrade);
            // For example, with a need of 10, a before-count of 8 and an updated count of 12, the
            // badge shows. With counts 10 and 14 it doesn't, because the threshold was already
            // reached.
            if (diceDustNeedVal != 0 &&
                _arg._beforeDiceDust < diceDustNeedVal && _arg._updatedDiceDust >= diceDustNeedVal)
            {
                _goDustUp.SetActive(true);
            }
            else
            {
                _goDustUp.SetActive(false);
            }

            ITEM_DICE_DUST itemDiceDust;
            if (DataManager.instance.GetItemInfo(_arg._itemInfoID_DiceDust, out itemDiceDust))
            {
                string texturePath = StringManager.Instance().GetFullTextureName(UITEXTURE_PATH_TYPE.DICE_DUST,
                    itemDiceDust.prefabName);
                UtilForNGUI.SetTexture2(_txtrDiceDust, texturePath);
            }

            _lblDiceDustCount.text = _arg._goalNum.ToString();

            _aniGachaResult.Play("dice_piece_gacha_result_popup_in");
            // The close tap and UI camera input are enabled only after this one-second intro.
            yield return new WaitForSeconds(1f);

            _btnGachaClose.isEnabled = true;
            GameGlobal.Instance().SetActiveUICameraInput(true);

            SoundManager.instance.StopEffect();
            SoundManager.instance.Play(new SoundInfo {isBGM = false, soundName = "Sound/FX_dice_complete"});
            PlayResultVoice();

            while (true)
            {
                yield return new WaitForEndOfFrame();
                // Ends the wait if the Animation component has been destroyed.
                if (_aniGachaResult == null)
                {
                    break;
                }

                AnimationState state = _aniGachaResult["dice_piece_gacha_result_popup_in"];
                // Stops waiting when the clip finishes or is no longer playing, for example after
                // a tap has stopped it.
                if (state.normalizedTime >= 1f || !state.enabled)
                {
                    break;
                }
            }

            yield return new WaitForSeconds(3f);
            // Passing null is fine here because the handler never reads its argument.
            OnClick_CloseGachaResult(null);
        }
    }

    void SetActiveGridButton(bool flag)
    {
        // Has an effect only when the current scene message is a DiceGachaSceneMessage.
        DiceGachaSceneMessage msg = GameGlobal.Instance().currentSceneMsg as DiceGachaSceneMessage;
        if (msg != null)
        {
            msg.SetActiveGridButton(flag);
        }
    }

    /// <summary>
    /// Chooses a voice line by dust amount: 12 or less, 13 to 25, 26 to 48, or above 48. For
    /// example, a goalNum of 20 picks Talk_4 or Talk_6.
    /// </summary>
    private void PlayResultVoice()
    {
        if (_arg._goalNum <= 12)
        {
            // The integer Range excludes its upper bound and gives 0 to 4. Values 0 to 3 map to
            // Talk_8 through Talk_11 and 4 falls through to Talk_3, each with a one-in-five
            // chance.
            int i = UnityEngine.Random.Range(0, 5);
            if (i == 0)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_8"
                });
                return;
            }

            if (i == 1)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_9"
                });
                return;
            }

            if (i == 2)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_10"
                });
                return;
            }

            if (i == 3)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_11"
                });
                return;
            }

            SoundManager.instance.Play(new SoundInfo
            {
                isBGM = false,
                soundName = "Sound/Voice_Dice_Talk_3"
            });
            return;
        }
        else if (_arg._goalNum <= 25)
        {
            // Each of the two lines in this tier has an even chance.
            int j = UnityEngine.Random.Range(0, 2);
            if (j == 0)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_4"
                });
                return;
            }

            SoundManager.instance.Play(new SoundInfo
            {
                isBGM = false,
                soundName = "Sound/Voice_Dice_Talk_6"
            });
            return;
        }
        else if (_arg._goalNum <= 48)
        {
            int k = UnityEngine.Random.Range(0, 2);
            if (k == 0)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_1"
                });
                return;
            }

            SoundManager.instance.Play(new SoundInfo
            {
                isBGM = false,
                soundName = "Sound/Voice_Dice_Talk_7"
            });
            return;
        }
        else
        {
            int l = UnityEngine.Random.Range(0, 2);
            if (l == 0)
            {
                SoundManager.instance.Play(new SoundInfo
                {
                    isBGM = false,
                    soundName = "Sound/Voice_Dice_Talk_2"
                });
                return;
            }

            SoundManager.instance.Play(new SoundInfo
            {
                isBGM = false,
                soundName = "Sound/Voice_Dice_Talk_5"
            });
        }
    }

    public void OnButton_TouchArea(GameObject btnObj)
    {
    }

    /// <summary>
    /// Unlike a tap, the back-button close doesn't re-enable the scene's grid buttons.
    /// </summary>
    public void OnButton_btn_close(GameObject btnObj)
    {
        Close();
    }
}
