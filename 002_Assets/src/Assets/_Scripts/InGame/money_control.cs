/*
 * Animates money moving between the bank, a reward money box and up to four player HUD slots, and
 * keeps each HUD's money, fee and rank labels in step with player values. The public On* methods
 * cast the player objects, start a direction coroutine and return a util.Synchronizer that is
 * finished when the animation ends, so callers can wait on it. The transfer directions funnel into
 * PlayMoveMoney. It picks clip variants by money level, then runs the source HUD, fly and target
 * HUD effects in sequence. It also counts the transfers on each side so that overlapping transfers
 * share the same effect objects. Init must run first, because it stores the ingame_main controller
 * and instantiates every effect prefab, and most directions end by recomputing ranks through
 * RefreshIngameRankUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour so it can Instantiate prefabs and run the coroutines that drive every direction.
/// </summary>
public class money_control : MonoBehaviour
{
    /// <summary>
    /// Bank-side fly effect. It is used when the bank pays out, and as the bank target unless the
    /// source is slot 1 or 3.
    /// </summary>
    private GameObject _moneyFlyBank;
    /// <summary>
    /// Bank target fly effect used when the paying slot is 1 or 3.
    /// </summary>
    private GameObject _moneyFlyBankReverse;
    /// <summary>
    /// Current money info HUD. It is switched between "HUD_Money" and "HUD_Money_stat" through the
    /// MoneyHUD setter.
    /// </summary>
    private GameObject _moneyHUD;
    /// <summary>
    /// The "effect_MoneyInfo" child of the HUD that shows the running transfer total. Its
    /// activeSelf tells PlayMoveMoney whether a total is already on screen.
    /// </summary>
    private GameObject _moneyText;

    /// <summary>
    /// Seconds into the source fly clip at which the source HUD swaps to its after-transfer look,
    /// indexed by the source's level after paying. At level 3 the swap happens once the clip time
    /// reaches 0.24.
    /// </summary>
    private float[] FROM_MONEY_FLY_EVENT = new float[7] { 0.18f, 0.18f, 0.18f, 0.24f, 0.3f, 0.3f, 0.42f };
    /// <summary>
    /// Same idea for the target fly clip, indexed by the target's level after receiving, but
    /// compared with a strict greater-than. At level 4 the swap happens after 0.18.
    /// </summary>
    private float[] TO_MONEY_FLY_EVENT = new float[7] { 0.14f, 0.14f, 0.14f, 0.16f, 0.18f, 0.24f, 0.3f };
    
    /// <summary>
    /// Level thresholds as percentages of the grade's startJoy. GetMoneyLevel returns the first
    /// index whose threshold the amount stays below, and clip names use that index plus one.
    /// </summary>
    private long[] MONEY_LEVEL_VALUE = new long[7] {1, 3, 5, 15, 35, 60, 100};

    /// <summary>
    /// Running total paid into the money box. It grows on each payment in, is reset to 0 when a
    /// reward is collected, and is shown on the reward block alert.
    /// </summary>
    public System.Int64 _chargedTax = 0;
    /// <summary>
    /// Per-slot effect objects for slots 0 to 3. IN holds the before-transfer look and OUT the
    /// after-transfer look; Fly and FlyReverse hold the flying coins in either direction.
    /// </summary>
    private GameObject[] _hudMoneyIN = new GameObject[4];
    private GameObject[] _hudMoneyOUT = new GameObject[4];
    private GameObject[] _hudMoneyFly = new GameObject[4];
    private GameObject[] _hudMoneyFlyReverse = new GameObject[4];

    /// <summary>
    /// Transfers in progress per side, indexed by HUD index plus one so the bank (-1) lands on 0.
    /// IsLastDirectionMoveMoney and the cleanup in PlayMoveMoney read these counts to decide which
    /// transfer shows or hides the shared effects.
    /// </summary>
    private int[] _hudMoveMoneyCount = new int[5]; // 0:bank, 1:hud[0], 2:hud[1], 3:hud[2], 4:hud[3]
    /// <summary>
    /// Source and target of the transfer PlayMoveMoney is animating, or -1 when idle. A new
    /// transfer between the same two sides waits until these are reset.
    /// </summary>
    private int _curFromHUDIdx = -1;
    private int _curToHUDIdx = -1;

    /// <summary>
    /// Amount shown in the money text. It restarts with the transfer that brings the text up and
    /// grows with each transfer that overlaps it.
    /// </summary>
    public System.Int64 _curMoveMoney = 0;

    /// <summary>
    /// Controller set by Init. Every lookup of UI roots, players, blocks, alerts and HUD indexes
    /// goes through it.
    /// </summary>
    private ingame_main _control;

    //-------------------------------------------------------------------------------------
    public GameObject MoneyHUD {
        get { return _moneyHUD; }
        // Setting activates the new HUD, re-resolves its "effect_MoneyInfo" child into _moneyText
        // and hides it, so the next PlayMoveMoney starts with the text hidden.
        set
        {
            _moneyHUD = value;
            _moneyHUD.SetActive(true);
            _moneyText = util.Find(_moneyHUD, "effect_MoneyInfo", false);
            _moneyText.SetActive(false);
        }
    }

    //-------------------------------------------------------------------------------------
    public void Init(ingame_main control)
    {
        // Stored before LoadPrefab, which needs the controller to find the UI root.
        _control = control;

        LoadPrefab();
    }

    //-------------------------------------------------------------------------------------
    private void LoadPrefab()
    {
        // Each loop builds the resource path from the slot number plus one in two digits, so slot
        // 0 loads "..._HUD_01_IN". Every instance starts inactive and is shown only during a
        // transfer.
        for (int i=0; i<_hudMoneyIN.Length; ++i)
        {
            string filename = string.Format("UI/Prefab/InGame/INGAME_OBJECT_MONEY_HUD_{0:D2}_IN", i+1);
            _hudMoneyIN[i] = (GameObject)Instantiate(ResourceManager.Load<GameObject>(filename));
            _hudMoneyIN[i].SetActive(false);
        }

        for (int i=0; i<_hudMoneyOUT.Length; ++i)
        {
            string filename = string.Format("UI/Prefab/InGame/INGAME_OBJECT_MONEY_HUD_{0:D2}_OUT", i+1);
            _hudMoneyOUT[i] = (GameObject)Instantiate(ResourceManager.Load<GameObject>(filename));
            _hudMoneyOUT[i].SetActive(false);
        }

        for (int i=0; i<_hudMoneyFly.Length; ++i)
        {
            string filename = string.Format("UI/Prefab/InGame/INGAME_OBJECT_MONEY_FLY_HUD_{0:D2}", i+1);
            _hudMoneyFly[i] = (GameObject)Instantiate(ResourceManager.Load<GameObject>(filename));
            _hudMoneyFly[i].SetActive(false);
        }

        for (int i=0; i<_hudMoneyFlyReverse.Length; ++i)
        {
            string filename = string.Format("UI/Prefab/InGame/INGAME_OBJECT_MONEY_FLY_HUD_{0:D2}_REVERSE", i+1);
            _hudMoneyFlyReverse[i] = (GameObject)Instantiate(ResourceManager.Load<GameObject>(filename));
            _hudMoneyFlyReverse[i].SetActive(false);
        }

        // Counters start at zero. PlayMoveMoney relies on one increment and one decrement per side
        // for each transfer.
        for (int i=0; i<_hudMoveMoneyCount.Length; ++i)
        {
            _hudMoveMoneyCount[i] = 0;
        }

        _moneyFlyBank = (GameObject)Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_OBJECT_MONEY_FLY_BANK"));
        _moneyFlyBank.SetActive(false);

        _moneyFlyBankReverse = (GameObject)Instantiate(ResourceManager.Load<GameObject>("UI/Prefab/InGame/INGAME_OBJECT_MONEY_FLY_BANK_REVERSE"));
        _moneyFlyBankReverse.SetActive(false);

        // The money HUD is resolved last, through the setter, which also hides its effect text.
        MoneyHUD = ((Transform)util.FindChildRecursive(_control.GetUIRoot().transform, "HUD_Money", true)).gameObject;
    }

    //-------------------------------------------------------------------------------------
    private int GetMoneyLevel(System.Int64 money)
    {
        // Scans thresholds in ascending order; the multiplication is applied before the division
        // by 100. With startJoy 1000 the thresholds are 10, 30, 50, 150, 350, 600 and 1000, so an
        // amount of 40 gives level 2. Any amount below 10, including a negative one, gives level
        // 0.
        for (int i=0; i<MONEY_LEVEL_VALUE.Length; ++i)
        {
            if (money < MONEY_LEVEL_VALUE[i] * _control.ClassGradeInfo.startJoy / 100)
            {
                return i;
            }
        }

        // Amounts at or above the largest threshold clamp to the top level, which keeps indexes
        // valid for both event tables and all clip names.
        return (MONEY_LEVEL_VALUE.Length-1);
    }

    //-------------------------------------------------------------------------------------
    private bool IsLastDirectionMoveMoney(int hudIdx)
    {
        // The count includes the caller's own transfer, so a value of 1 or less means no other
        // transfer is using this side's effects. The bank passes -1 and reads counter 0.
        if (1 < _hudMoveMoneyCount[hudIdx+1])
        {
            return false;
        }

        return true;
    }

    //-------------------------------------------------------------------------------------
    public System.Collections.IEnumerator PlayMoveMoney(int fromHUDIdx,
                                                        int toHUDIdx,
                                                        long fromMoney_start,
                                                        long fromMoney_end,
                                                        long toMoney_start,
                                                        long toMoney_end)
    {
        // The moved amount comes from the source balances only. A zero or negative amount ends the
        // coroutine before any counter, flag or label is touched.
        long moveMoneyValue = fromMoney_start - fromMoney_end;
        if (0 >= moveMoneyValue)
        {
            yield break;
        }

        // Polls once per frame while the running transfer joins the same two sides in either
        // direction, so a second transfer between that pair waits its turn. Transfers between
        // other sides are not held here.
        while ((_curFromHUDIdx == toHUDIdx && _curToHUDIdx == fromHUDIdx) ||
               (_curFromHUDIdx == fromHUDIdx && _curToHUDIdx == toHUDIdx))
        {
            yield return null;
        }

        _curFromHUDIdx = fromHUDIdx;
        _curToHUDIdx = toHUDIdx;

        // The controller flag stays true until this transfer's cleanup ends.
        _control.IsInMovingMoney = true;

        // IN levels use the balance before the transfer and OUT levels the balance after it. The
        // moved amount sets the size of the fly clip.
        int fromMoneyLevelIN = GetMoneyLevel(fromMoney_start);
        int fromMoneyLevelOUT = GetMoneyLevel(fromMoney_end);
        int toMoneyLevelIN = GetMoneyLevel(toMoney_start);
        int toMoneyLevelOUT = GetMoneyLevel(toMoney_end);
        int moveMoneyLevel = GetMoneyLevel(moveMoneyValue);


        // Clip names carry the level plus one in two digits. A source starting at level 2 plays
        // "ingame_object_money_hud_appear_03".
        string fromMoneyAppear = string.Format("ingame_object_money_hud_appear_{0:D2}", fromMoneyLevelIN+1);
        string fromMoneyChange = string.Format("ingame_object_money_hud_change_{0:D2}", fromMoneyLevelIN+1);
        string fromMoneyChangeOut = string.Format("ingame_object_money_hud_change_disappear_{0:D2}", fromMoneyLevelIN+1);
        string fromMoneyChangeIn = string.Format("ingame_object_money_hud_change_appear_{0:D2}", fromMoneyLevelOUT+1);
        string fromMoneyStand = string.Format("ingame_object_money_hud_stand_{0:D2}", fromMoneyLevelOUT+1);
        string fromMoneyDisappear = string.Format("ingame_object_money_hud_disappear_{0:D2}", fromMoneyLevelOUT+1);

        string toMoneyAppear = string.Format("ingame_object_money_hud_appear_{0:D2}", toMoneyLevelIN+1);
        string toMoneyChange = string.Format("ingame_object_money_hud_change_{0:D2}", toMoneyLevelIN+1);
        string toMoneyChangeOut = string.Format("ingame_object_money_hud_change_disappear_{0:D2}", toMoneyLevelIN+1);
        string toMoneyChangeIn = string.Format("ingame_object_money_hud_change_appear_{0:D2}", toMoneyLevelOUT+1);
        string toMoneyDisappear	= string.Format("ingame_object_money_hud_disappear_{0:D2}", toMoneyLevelOUT+1);

        GameObject fromHudMoneyFly = null;
        int fromHudIndex = 0;

        // Source fly object: slots 1 and 3 use the reverse prefab. fromHudIndex picks the clip
        // family: 0 for the bank and slots 0 and 1, and 2 for slots 2 and 3.
        switch(fromHUDIdx)
        {
        case -1:    // from: bank
            fromHudMoneyFly = _moneyFlyBank;
            break;

        case 0:     // from: hud[0] (clock-wise)
            fromHudMoneyFly = _hudMoneyFly[0];
            break;

        case 1:     // from: hud[1] (reverse)
            fromHudMoneyFly = _hudMoneyFlyReverse[1];
            break;

        case 2:     // from: hud[2] (clock-wise)
            fromHudMoneyFly = _hudMoneyFly[2];
            fromHudIndex = 2;
            break;

        case 3:     // from: hud[3] (reverse)
            fromHudMoneyFly = _hudMoneyFlyReverse[3];
            fromHudIndex = 2;
            break;
        }

        GameObject toHudMoneyFly = null;
        int toHudIndex = -1;

        // The target fly object depends on the source. Target 0 and target 2 switch to the reverse
        // prefab when money comes from slot 1 or 3. Target 1 switches only for slot 3, and target
        // 3 only for slot 1. Switching also changes toHudIndex: money from slot 1 to slot 0 uses
        // _hudMoneyFlyReverse[0] with the "..._hud_02_income_NN" clip.
        switch(toHUDIdx)
        {
        case -1:    // to: bank
            if (fromHUDIdx == 1 || fromHUDIdx == 3)
            {
                toHudMoneyFly = _moneyFlyBankReverse;
            }
            else
            {
                toHudMoneyFly = _moneyFlyBank;
            }
            break;

        case 0:     // to: hud[0]
            if (fromHUDIdx == 1 || fromHUDIdx == 3)
            {
                toHudMoneyFly = _hudMoneyFlyReverse[0];
                toHudIndex = 1;
            }
            else
            {
                toHudMoneyFly = _hudMoneyFly[0];
                toHudIndex = 0;
            }
            break;

        case 1:     // to: hud[1]
            if (fromHUDIdx == 3)
            {
                toHudMoneyFly = _hudMoneyFlyReverse[1];
                toHudIndex = 0;
            }
            else
            {
                toHudMoneyFly = _hudMoneyFly[1];
                toHudIndex = 1;
            }
            break;

        case 2:     // to: hud[2]
            if (fromHUDIdx == 1 || fromHUDIdx == 3)
            {
                toHudMoneyFly = _hudMoneyFlyReverse[2];
                toHudIndex = 3;
            }
            else
            {
                toHudMoneyFly = _hudMoneyFly[2];
                toHudIndex = 2;
            }
            break;

        case 3:     // to: hud[3]
            if (fromHUDIdx == 1)
            {
                toHudMoneyFly = _hudMoneyFlyReverse[3];
                toHudIndex = 2;
            }
            else
            {
                toHudMoneyFly = _hudMoneyFly[3];
                toHudIndex = 3;
            }
            break;
        }

        string fromMoneyFly;
        // From slot 3 with a moved amount at level 4, the clip name is
        // "ingame_object_money_fly_hud_03_expense_05", because slot 3 maps to fromHudIndex 2.
        if (-1 != fromHUDIdx)
        {
            fromMoneyFly = string.Format("ingame_object_money_fly_hud_{0:D2}_expense_{1:D2}", fromHudIndex+1, moveMoneyLevel+1);
        }
        else
        {
            fromMoneyFly = string.Format("ingame_object_money_fly_bank_expense_{0:D2}", moveMoneyLevel+1);
        }

        string toMoneyFly;
        // The bank target is recognised by toHudIndex still being -1; only case -1 leaves it
        // unchanged.
        if (-1 == toHudIndex)
        {
            toMoneyFly = string.Format("ingame_object_money_fly_bank_income_{0:D2}", moveMoneyLevel+1);
        }
        else
        {
            toMoneyFly = string.Format("ingame_object_money_fly_hud_{0:D2}_income_{1:D2}", toHudIndex+1, moveMoneyLevel+1);
        }

        // Counts rise before every IsLastDirectionMoveMoney check below, so those checks already
        // include this transfer. They fall again after the target fly clip ends.
        _hudMoveMoneyCount[fromHUDIdx+1] += 1;
        _hudMoveMoneyCount[toHUDIdx+1] += 1;

        // The transfer that brings the text up resets the total, and transfers that overlap it add
        // to it. The label therefore shows their combined amount.
        if (!_moneyText.activeSelf)
        {
            _curMoveMoney = moveMoneyValue;
            _moneyText.SetActive(true);

            // Plays the plain intro clip when the effect object has it, falling back to the stat
            // variant otherwise.
            if (null != _moneyText.GetComponent<Animation>().GetClip("ingame_money_info_in"))
            {
                _moneyText.GetComponent<Animation>().Play("ingame_money_info_in");
            }
            else
            {
                _moneyText.GetComponent<Animation>().Play("ingame_money_stat_info_in");
            }
            
        }
        else
        {
            _curMoveMoney += moveMoneyValue;
        }

        GameObject moneyTextObj = ((Transform)util.FindChildRecursive(_moneyText.transform, "txt_money", true)).gameObject;
        moneyTextObj.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_curMoveMoney, true);

        AnimationState animState;

        // wait and play fromMoney HUD
        if (-1 != fromHUDIdx)
        {
            // With a player source, the target's appear clip starts without being awaited. It
            // starts only when no other transfer is using the target slot.
            if (-1 != toHUDIdx && IsLastDirectionMoveMoney(toHUDIdx))
            {
                _hudMoneyIN[toHUDIdx].SetActive(true);
                _hudMoneyIN[toHUDIdx].GetComponent<Animation>().Play(toMoneyAppear);
            }

            // wait and play because same player's money change effect
            if (IsLastDirectionMoveMoney(fromHUDIdx))
            {
                _hudMoneyIN[fromHUDIdx].SetActive(true);

                // Only the sole user of the slot starts the appear clip and waits for it to
                // finish.
                yield return StartCoroutine(util.WaitAnimation(_hudMoneyIN[fromHUDIdx].GetComponent<Animation>(), fromMoneyAppear));
            }
            else
            {
                // Another transfer sharing the slot has already started this appear clip on the
                // same object. This one only polls each frame until the clip finishes or stops,
                // instead of restarting it.
                do 
                {
                    yield return new WaitForEndOfFrame();
                    animState = _hudMoneyIN[fromHUDIdx].GetComponent<Animation>()[fromMoneyAppear];
                } while (animState.normalizedTime < 1.0f && animState.enabled);
            }
        }
        else if (-1 != toHUDIdx)
        {
            // Bank-to-player transfers have no source HUD, so the target's appear clip is what
            // gates the fly.
            if (IsLastDirectionMoveMoney(toHUDIdx))
            {
                _hudMoneyIN[toHUDIdx].SetActive(true);

                yield return StartCoroutine(util.WaitAnimation(_hudMoneyIN[toHUDIdx].GetComponent<Animation>(), toMoneyAppear));
            }
            else
            {
                do 
                {
                    yield return new WaitForEndOfFrame();
                    animState = _hudMoneyIN[toHUDIdx].GetComponent<Animation>()[toMoneyAppear];
                } while (animState.normalizedTime < 1.0f && animState.enabled);
            }
        }

        // play money fly
        fromHudMoneyFly.SetActive(true);

        if (-1 != fromHUDIdx)
        {
            _hudMoneyIN[fromHUDIdx].SetActive(true);

            // The source's before-look plays its change clip while the coins fly out.
            _hudMoneyIN[fromHUDIdx].GetComponent<Animation>().Play(fromMoneyChange);

            fromHudMoneyFly.GetComponent<Animation>().Play(fromMoneyFly);

            do
            {
                yield return new WaitForEndOfFrame();
                animState = fromHudMoneyFly.GetComponent<Animation>()[fromMoneyFly];

                // Once the fly clip passes the event time for the source's after-level, the
                // after-look is activated and the before-look plays its disappear clip. The
                // activeSelf check allows only one swap while the OUT object is shown.
                if (animState.time >= FROM_MONEY_FLY_EVENT[fromMoneyLevelOUT] && !_hudMoneyOUT[fromHUDIdx].activeSelf)
                {
                    _hudMoneyOUT[fromHUDIdx].SetActive(true);

                    _hudMoneyOUT[fromHUDIdx].GetComponent<Animation>().Play(fromMoneyChangeIn);


                    _hudMoneyIN[fromHUDIdx].GetComponent<Animation>().Play(fromMoneyChangeOut);
                }
            } while (animState.normalizedTime < 1.0f && animState.enabled);

            // After the fly clip ends, the before-look is hidden and the after-look settles into
            // its stand clip. It stays in that clip until the cleanup below.
            _hudMoneyIN[fromHUDIdx].SetActive(false);

            _hudMoneyOUT[fromHUDIdx].GetComponent<Animation>().Play(fromMoneyStand);
        }
        else
        {
            // A bank source has no HUD to swap, so the coroutine only waits for the bank fly clip.
            yield return StartCoroutine(util.WaitAnimation(fromHudMoneyFly.GetComponent<Animation>(), fromMoneyFly));
        }

        fromHudMoneyFly.SetActive(false);

        // The money text leaves only when neither side has another transfer in flight, so
        // overlapping transfers keep a single label up.
        if (IsLastDirectionMoveMoney(fromHUDIdx) && IsLastDirectionMoveMoney(toHUDIdx))
        {
            if (null != _moneyText.GetComponent<Animation>().GetClip("ingame_money_info_out"))
            {
                _moneyText.GetComponent<Animation>().Play("ingame_money_info_out");
            }
            else
            {
                _moneyText.GetComponent<Animation>().Play("ingame_money_stat_info_out");
            }
        }

        toHudMoneyFly.SetActive(true);
        toHudMoneyFly.GetComponent<Animation>().Play(toMoneyFly);

		// The voice number is the moved level plus one, with 2 folded to 1 and 4 folded to 3, so
		// only voices 1, 3, 5, 6 and 7 are requested. A level-1 move plays voice 1.
		int voiceSoundIndex = moveMoneyLevel + 1;
		if( voiceSoundIndex == 2 ) 
		{
			voiceSoundIndex = 1;
		} else if( voiceSoundIndex == 4 ) 
		{
			voiceSoundIndex = 3;
		}
		// A bank payout plays In when it reaches slot 0 (or slot 2 in team play) and Out for any
		// other target. A payment from slot 0, or from slot 2 in team play, plays Out. Every other
		// source plays In.
		if( fromHUDIdx == -1 ) 
		{
			if( toHUDIdx == 0 || (DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)(GameGlobal.Instance().RoomInfo.playType)) == true && toHUDIdx == 2) ) 
			{
				SoundInfo soundInfo = new SoundInfo();
				soundInfo.soundName = string.Format("Sound/Voice_Ingame_Toll_In{0}", voiceSoundIndex);
				soundInfo.isBGM = false;
				SoundManager.instance.Play(soundInfo);
			} else {
				SoundInfo soundInfo = new SoundInfo();
				soundInfo.soundName = string.Format("Sound/Voice_Ingame_Toll_Out{0}", voiceSoundIndex);
				soundInfo.isBGM = false;
				SoundManager.instance.Play(soundInfo);
			}
		} else if( fromHUDIdx == 0 ) 
		{
			SoundInfo soundInfo = new SoundInfo();
			soundInfo.soundName = string.Format("Sound/Voice_Ingame_Toll_Out{0}", voiceSoundIndex);
			soundInfo.isBGM = false;
			SoundManager.instance.Play(soundInfo);
			
		} else if( fromHUDIdx == 2 && DataManager.instance.IsPlayTypeTeam((Define.PLAY_TYPE)(GameGlobal.Instance().RoomInfo.playType)) == true ) 
		{
			SoundInfo soundInfo = new SoundInfo();
			soundInfo.soundName = string.Format("Sound/Voice_Ingame_Toll_Out{0}", voiceSoundIndex);
			soundInfo.isBGM = false;
			SoundManager.instance.Play(soundInfo);	
		} else {
			SoundInfo soundInfo = new SoundInfo();
			soundInfo.soundName = string.Format("Sound/Voice_Ingame_Toll_In{0}", voiceSoundIndex);
			soundInfo.isBGM = false;
			SoundManager.instance.Play(soundInfo);			
		}

        // aniEvent starts the target's change clip only once, after 0.12 seconds of the fly clip.
        // The first branch swaps in the after-look once the target's event time is passed. Every
        // event time is at least 0.14, so the change clip always comes first.
        bool aniEvent = false;
        do
        {
            yield return new WaitForEndOfFrame();
            animState = toHudMoneyFly.GetComponent<Animation>()[toMoneyFly];

            if (-1 != toHUDIdx)
            {
                if (animState.time > TO_MONEY_FLY_EVENT[toMoneyLevelOUT] && !_hudMoneyOUT[toHUDIdx].activeSelf)
                {
                    _hudMoneyOUT[toHUDIdx].SetActive(true);

                    _hudMoneyIN[toHUDIdx].GetComponent<Animation>().Play(toMoneyChangeOut);

                    _hudMoneyOUT[toHUDIdx].GetComponent<Animation>().Play(toMoneyChangeIn);
                }
                else if (animState.time > 0.12f && !aniEvent)
                {
                    _hudMoneyIN[toHUDIdx].GetComponent<Animation>().Play(toMoneyChange);

                    aniEvent = true;
                }
            }
			
        } while (animState.normalizedTime < 1.0f && animState.enabled);

		// The target's before-look is hidden only when no other transfer still uses that slot.
		if( -1 != toHUDIdx ) 
		{
	        if (IsLastDirectionMoveMoney(toHUDIdx))
	        {
	            _hudMoneyIN[toHUDIdx].SetActive(false);
	        }
			
		}

        toHudMoneyFly.SetActive(false);

        // Counters drop before the cleanup checks, so a zero below means this was the last
        // transfer on that side.
        _hudMoveMoneyCount[fromHUDIdx+1] -= 1;
        _hudMoveMoneyCount[toHUDIdx+1] -= 1;

        if (-1 != fromHUDIdx)
        {
            if (-1 != toHUDIdx)
            {
                // When both player sides are now idle, their disappear clips run together.
                // Otherwise each idle side fades on its own, one after the other.
                if (0 == _hudMoveMoneyCount[fromHUDIdx+1] && 0 == _hudMoveMoneyCount[toHUDIdx+1])
                {
                    yield return StartCoroutine(
                        util.WaitTwoAnimation(_hudMoneyOUT[fromHUDIdx].GetComponent<Animation>(),
                                              fromMoneyDisappear,
                                              _hudMoneyOUT[toHUDIdx].GetComponent<Animation>(),
                                              toMoneyDisappear));

                    _hudMoneyOUT[fromHUDIdx].SetActive(false);
                    _hudMoneyOUT[toHUDIdx].SetActive(false);
                }
                else
                {
                    if (0 == _hudMoveMoneyCount[fromHUDIdx+1])
                    {
                        yield return StartCoroutine(util.WaitAnimation(_hudMoneyOUT[fromHUDIdx].GetComponent<Animation>(), fromMoneyDisappear));

                        _hudMoneyOUT[fromHUDIdx].SetActive(false);
                    }

                    if (0 == _hudMoveMoneyCount[toHUDIdx+1])
                    {
                        yield return StartCoroutine(util.WaitAnimation(_hudMoneyOUT[toHUDIdx].GetComponent<Animation>(), toMoneyDisappear));

                        _hudMoneyOUT[toHUDIdx].SetActive(false);
                    }
                }
            }
            else
            {
                if (0 == _hudMoveMoneyCount[fromHUDIdx+1])
                {
                    yield return StartCoroutine(util.WaitAnimation(_hudMoneyOUT[fromHUDIdx].GetComponent<Animation>(), fromMoneyDisappear));

                    _hudMoneyOUT[fromHUDIdx].SetActive(false);
                }
            }
        }
        else if (-1 != toHUDIdx)
        {
            if (0 == _hudMoveMoneyCount[toHUDIdx+1])
            {
                yield return StartCoroutine(util.WaitAnimation(_hudMoneyOUT[toHUDIdx].GetComponent<Animation>(), toMoneyDisappear));

                _hudMoneyOUT[toHUDIdx].SetActive(false);
            }
        }

        // The text hides only when both sides are idle, judged on the counters already decremented
        // above.
        if (0 == _hudMoveMoneyCount[fromHUDIdx+1] && 0 == _hudMoveMoneyCount[toHUDIdx+1])
        {
            _moneyText.SetActive(false);
        }

        // Clearing the current pair lets waiting transfers between these sides proceed.
        _control.IsInMovingMoney = false;
        _curFromHUDIdx = -1;
        _curToHUDIdx = -1;

        // Restores MoneyHUD to "HUD_Money". This undoes the stat HUD that DirectionPayToll can
        // switch in, and the setter hides the effect text again.
        MoneyHUD = ((Transform)util.FindChildRecursive(_control.GetUIRoot().transform, "HUD_Money", true)).gameObject;
    }


    //-------------------------------------------------------------------------------------
    public void OnReadyForPlay(object obj)
    {
        // Fills one player's HUD with starting money and fee. The money label is set outside the
        // tutorial, or when there is no direction tutorial. Inside a directed tutorial it is set
        // only after a retry.
        ingame_main.Player player = (ingame_main.Player)obj;

        GameObject goHUD = _control.GetPlayInfo(player.AccountId()).HUD;

        if(!GameGlobal.Instance().isIngameTutorial || _control.DummyServer._directionTutorial == null)
        {
            GameObject goMoney = ((Transform)util.FindChildRecursive(goHUD.transform, "txt_money", true)).gameObject;
            goMoney.SetActive(true);

            goMoney.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(player.PlayMoney, true);
        }
        else
        {
            if(_control.DummyServer._directionTutorial._retryCount > 0)
            {
                GameObject goMoney = ((Transform)util.FindChildRecursive(goHUD.transform, "txt_money", true)).gameObject;
                goMoney.SetActive(true);

                goMoney.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(player.PlayMoney, true);
            }
        }

        // fee
        GameObject goFee = ((Transform)util.FindChildRecursive(goHUD.transform, "txt_joy", true)).gameObject;
        GameObject goText_Free = ((Transform)util.FindChildRecursive(goHUD.transform, "img_text_FREE", false)).gameObject;
        // Free play types show the FREE image in place of the fee label. Other types show JoyMoney
        // in the fee label.
        if (DataManager.instance.IsPlayTypeFree((Define.PLAY_TYPE)GameGlobal.Instance().RoomInfo.playType) == true) 
        {
            goText_Free.SetActive(true);
            goFee.SetActive(false);
        } 
        else 
        {
            goText_Free.SetActive(false);
            goFee.SetActive(true);
            goFee.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(player.JoyMoney, true);
        }
    }

    private IEnumerator DirectionOnUpdatePlayMoney(
        util.Synchronizer sync,
        GameObject hudRoot,
        ingame_main.Player p,
        long diffMoney)
    {
        GameObject playMoneyText = ((Transform)util.FindChildRecursive(hudRoot.transform, "txt_money", true)).gameObject;
        UILabel playLabel = playMoneyText.GetComponent<UILabel>();

        // The player already holds the new PlayMoney, so the old value is rebuilt by subtracting
        // the change. PlayMoney 500 with diffMoney -200 animates from 700 down to 500 in the OUT
        // panel.
        yield return StartCoroutine(DirectionMoneyInOut(hudRoot, p.PlayMoney - diffMoney, p.PlayMoney));

        // The label is set to the final value after the panel closes.
        playLabel.text = StringManager.Instance().GetStringFromMoney(p.PlayMoney, true);

        // sync is null when DirectionOnUpdateMoney calls this, because that caller signals once
        // for both updates.
        if (sync != null)
        {
            sync.SetFinish();
        }
        yield break;
    }

    private IEnumerator DirectionOnUpdateJoy(
        util.Synchronizer sync,
        GameObject hudRoot,
        ingame_main.Player p,
        long diffMoney)
    {
        GameObject joyMoneyText = ((Transform)util.FindChildRecursive(hudRoot.transform, "txt_joy", true)).gameObject;
        UILabel joyLabel = joyMoneyText.GetComponent<UILabel>();

        // Same as the play money path but with isJoy set, so the LOAN panels are used.
        yield return StartCoroutine(DirectionMoneyInOut(hudRoot, p.JoyMoney - diffMoney, p.JoyMoney, true));

        joyLabel.text = StringManager.Instance().GetStringFromMoney(p.JoyMoney, true);

        if (sync != null)
        {
            sync.SetFinish();
        }
        yield break;
    }

    private IEnumerator DirectionOnUpdateMoney(
        util.Synchronizer sync,
        GameObject hudRoot,
        ingame_main.Player p,
        long diffPlayMoney,
        long diffJoyMoney,
        bool joyFirst)
    {
        // Runs both updates one after another in the chosen order. Passing null syncs means only
        // the outer sync finishes, and only after both are done.
        if (joyFirst)
        {
            yield return StartCoroutine(DirectionOnUpdateJoy(null, hudRoot, p, diffJoyMoney));
            yield return StartCoroutine(DirectionOnUpdatePlayMoney(null, hudRoot, p, diffPlayMoney));
        }
        else
        {
            yield return StartCoroutine(DirectionOnUpdatePlayMoney(null, hudRoot, p, diffPlayMoney));
            yield return StartCoroutine(DirectionOnUpdateJoy(null, hudRoot, p, diffJoyMoney));
        }

        sync.SetFinish();

        yield break;
    }


    //-------------------------------------------------------------------------------------
    public util.Synchronizer OnUpdateMoney(object obj, long diffPlayMoney, long diffJoyMoney, bool joyFirst)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // Returns at once; the caller waits on the synchronizer, which finishes after both labels
        // have animated.
        StartCoroutine(DirectionOnUpdateMoney(sync, _control.GetPlayInfo(pl.AccountId()).HUD, pl, diffPlayMoney, diffJoyMoney, joyFirst));

        return sync;
    }

    public util.Synchronizer OnUpdateJoy(object obj, long diffJoyMoney)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // Same pattern with the joy label only; the inner coroutine finishes this sync directly.
        StartCoroutine(DirectionOnUpdateJoy(sync, _control.GetPlayInfo(pl.AccountId()).HUD, pl, diffJoyMoney));

        return sync;
    }

    //-------------------------------------------------------------------------------------
    private System.Collections.IEnumerator DirectionMoneyInOut(GameObject goHUD, System.Int64 before, System.Int64 after, bool isJoy = false)
    {
        // Nothing animates when both values format to the same text, even if the raw numbers
        // differ.
        if(StringManager.Instance().GetStringFromMoney(before, true).Equals(StringManager.Instance().GetStringFromMoney(after, true)))
        {
            yield break;
        }
        
        GameObject goMoneyPanel = null;
        // A decrease uses the OUT panel and an equal-or-greater value uses the IN panel. Joy
        // values use the LOAN variants.
        if(after < before)
        {
            if(isJoy)
            {
                goMoneyPanel = ((Transform)util.FindChildRecursive(goHUD.transform, "INGAME_LOAN_OUT", false)).gameObject;
            }
            else
            {
                goMoneyPanel = ((Transform)util.FindChildRecursive(goHUD.transform, "INGAME_MONEY_OUT", false)).gameObject;
            }
        }
        else
        {
            if(isJoy)
            {
                goMoneyPanel = ((Transform)util.FindChildRecursive(goHUD.transform, "INGAME_LOAN_IN", false)).gameObject;
            }
            else
            {
                goMoneyPanel = ((Transform)util.FindChildRecursive(goHUD.transform, "INGAME_MONEY_IN", false)).gameObject;
            }
        }
        goMoneyPanel.SetActive(true);

        GameObject goLabel = ((Transform)util.FindChildRecursive(goMoneyPanel.transform, "Label", false)).gameObject;
        UILabel uiLabel = goLabel.GetComponent<UILabel>();

        // The panel label starts at the old value and counts toward the new one.
        uiLabel.text = StringManager.Instance().GetStringFromMoney(before, true);

        GameObject goGroup = ((Transform)util.FindChildRecursive(goMoneyPanel.transform, "group", false)).gameObject;
        // The in clip is awaited. The move clip then plays while the number counts from before to
        // after with the 1.5 argument. The out clip is awaited before the panel hides.
        yield return StartCoroutine(util.WaitAnimation(goGroup.GetComponent<Animation>(), "ingame_hud_money_in"));
        goGroup.GetComponent<Animation>().Play("ingame_hud_money_move");
        // The loop sound runs only for a HUD whose name contains "01". The same check stops it
        // after counting.
        if (goHUD.name.Contains("01")) {
            SoundManager.instance.PlayEffectLoopSound("FX_Money_Up");
        }
        
        yield return StartCoroutine(util.ChangeNumberLabel(uiLabel, before, after, 1.5, true, true));
        
        if (goHUD.name.Contains("01")) {
            SoundManager.instance.StopEffectLoopSound("FX_Money_Up");
        }
        yield return StartCoroutine(util.WaitAnimation(goGroup.GetComponent<Animation>(), "ingame_hud_money_out"));
        
        goMoneyPanel.SetActive(false);
    }
    
    //-------------------------------------------------------------------------------------
    private IEnumerator DirectionGetMoneyFromBank(util.Synchronizer sync, ingame_main.Player pl, System.Int64 before, System.Int64 after)
    {
        // The bank side starts at amount and ends at 0, so PlayMoveMoney moves exactly after minus
        // before. Before 300 and after 800 move 500. A zero or negative amount skips the animation
        // but still refreshes ranks and finishes sync.
        System.Int64 amount = after - before;

        yield return StartCoroutine(PlayMoveMoney(-1, _control.GetHUDIndex(pl.AccountId()), amount, 0, before, after));
        RefreshIngameRankUI();

        sync.SetFinish();
    }

    //-------------------------------------------------------------------------------------
	private IEnumerator DirectionSendMoneyToBank(util.Synchronizer sync, ingame_main.Player pl, System.Int64 before, System.Int64 after)
    {
        System.Int64 amount = before - after;

        // The player is the source. With a target of -1, the amount-to-0 bank balances only name
        // target clips that are never played.
        yield return StartCoroutine(PlayMoveMoney(_control.GetHUDIndex(pl.AccountId()), -1, before, after, amount, 0));
        RefreshIngameRankUI();

        sync.SetFinish();
    }

	private IEnumerator DirectionMovePlayersMoney(util.Synchronizer sync, ingame_main.Player from, ingame_main.Player to,
        System.Int64 fBefore, System.Int64 fAfter, System.Int64 tBefore, System.Int64 tAfter)
	{
		// Both players' balances pass through unchanged. An index of -1 on either side is handled
		// by PlayMoveMoney as the bank.
		yield return StartCoroutine(PlayMoveMoney(_control.GetHUDIndex(from.AccountId()), _control.GetHUDIndex(to.AccountId()), fBefore, fAfter, tBefore, tAfter));
        RefreshIngameRankUI();

        sync.SetFinish();
	}

    //-------------------------------------------------------------------------------------
    private IEnumerator DirectionSendMoneyToMoneyBox(util.Synchronizer sync, ingame_main.Player pl, System.Int64 before, System.Int64 after)
    {
        System.Int64 amount = before - after;
        // The total rises before the animation so the reward alert below shows the new sum. With
        // 200 in the box, a 50 payment shows 250.
        _chargedTax += amount;

        yield return StartCoroutine(PlayMoveMoney(_control.GetHUDIndex(pl.AccountId()), -1, before, after, amount, 0));

        // effect
        foreach (ingame_main.Block block in _control.GetBlocks().Values) 
        {
            if( block.BlockType() == ingame_main.Block.Type.BT_REWARD || block.BlockType() == ingame_main.Block.Type.BT_START_REWARD ) 
            {
                GameObject goEffect = ((Transform)util.FindChildRecursive(_control.GetRegion(block.Id()).transform, "eff_money_in_tax", false)).gameObject;
                // Deactivating and then activating restarts the effect even if it was already
                // showing.
                goEffect.SetActive(false);
                goEffect.SetActive(true);

                // led animation
                GameObject alert = _control.GetBlockAlert(block.Id()).GetAlert("INGAME_STATUS_ALERT_REWARD");
                // The alert is shown only when missing or hidden. An alert that is already up just
                // gets its text updated.
                if (null == alert || (null != alert && !alert.activeSelf))
                {
                    alert = _control.GetBlockAlert(block.Id()).OnShowAlert("INGAME_STATUS_ALERT_REWARD");
                }
                GameObject goMoneyText = ((Transform)util.FindChildRecursive(alert.transform, "txt_money", true)).gameObject;
                goMoneyText.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(_chargedTax, true);

                IngameTriggerConditionBase.EventData_SendMoneyToMoneyBox data = new IngameTriggerConditionBase.EventData_SendMoneyToMoneyBox();
                data._playerID = pl.AccountId();
                // The trigger event is raised once per payment, after the alert text is set.
                _control.BroadCastTriggerEvent(IngameTriggerConditionBase.EventType.SEND_MONEY_TO_MONEY_BOX, data);

                break;
            }
        }
        RefreshIngameRankUI();

        sync.SetFinish();
    }

    //-------------------------------------------------------------------------------------
    private IEnumerator DirectionGetMoneyFromMoneyBox(util.Synchronizer sync, ingame_main.Player pl, System.Int64 before, System.Int64 after)
    {
        // The box total resets before the animation, so a payment arriving meanwhile starts a new
        // total.
        _chargedTax = 0;
        System.Int64 amount = after - before;

        yield return StartCoroutine(PlayMoveMoney(-1, _control.GetHUDIndex(pl.AccountId()), amount, 0, before, after));

        // Turns off the reward alert on the first reward block only.
        foreach (ingame_main.Block block in _control.GetBlocks().Values) 
        {
            if( block.BlockType() == ingame_main.Block.Type.BT_REWARD || block.BlockType() == ingame_main.Block.Type.BT_START_REWARD ) 
            {
                // led animation
                _control.GetBlockAlert(block.Id()).Off("INGAME_STATUS_ALERT_REWARD");

                break;
            } 
        }
        RefreshIngameRankUI();

        sync.SetFinish();
    }

	//-------------------------------------------------------------------------------------
	public util.Synchronizer OnPayToll(object from, object to, double discountValue, long[] moneys)
	{
        // fromMoney_1 : from player money, fromMoney_2 : from player after money
        // toMoney_1 : to player money    , toMoney_2 : to player after money
	    ingame_main.Player pl_1 = (ingame_main.Player)from;
	    ingame_main.Player pl_2 = (ingame_main.Player)to;

		util.Synchronizer sync = new util.Synchronizer();
		// moneys needs at least four entries, passed in order as fBefore, fAfter, tBefore and
		// tAfter.
		StartCoroutine(DirectionPayToll(sync, pl_1, pl_2, discountValue, moneys[0], moneys[1], moneys[2], moneys[3]));

		return sync;
	}

    //-------------------------------------------------------------------------------------
	private IEnumerator DirectionPayToll(util.Synchronizer sync, ingame_main.Player from, ingame_main.Player to, double discountValue,
        System.Int64 fBefore, System.Int64 fAfter, System.Int64 tBefore, System.Int64 tAfter)
    {
        // The toll shown on the payer's alert is the payer's loss, taken from the payer's
        // balances.
        System.Int64 amount = fBefore - fAfter;

        // play removal money alert
        GameObject alert = _control.GetCharAlert(from.AccountId()).OnShowAlert("INGAME_STATUS_ALERT_PAY_TOLL");
        if (null != alert)
        {
            GameObject goMoney = ((Transform)util.FindChildRecursive(alert.transform, "txt_money", false)).gameObject;
            goMoney.GetComponent<UILabel>().text = StringManager.Instance().GetStringFromMoney(amount, true);
            
            GameObject discount = ((Transform)util.FindChildRecursive(alert.transform, "TOLL_DISCOUNT", false)).gameObject;
            // The discount badge appears only for a positive discountValue, which is formatted
            // into the "item_alert012" string.
            if (0 < discountValue)
            {
                discount.SetActive(true);
                
                UILabel textPerCent = ((Transform)util.FindChildRecursive(discount.transform, "text_02", false)).gameObject.GetComponent<UILabel>();
                textPerCent.text = string.Format(StringManager.Instance().GetString("item_alert012"), discountValue);
                discount.GetComponent<Animation>().Play("ingame_item_in");
            }
            else
            {
                discount.SetActive(false);
            }
        }

        // If either player's HUD index is -1, only the alert is cleared and sync finished. No
        // animation or rank refresh runs.
        if (-1 == _control.GetHUDIndex(from.AccountId()) || -1 == _control.GetHUDIndex(to.AccountId()))
        {
            if (null != alert)
            {
                _control.GetCharAlert(from.AccountId()).Off("INGAME_STATUS_ALERT_PAY_TOLL");
            }
            sync.SetFinish();
            yield break;
        }

        // When GameGlobal reports the receiver as owner and the payer's block gives a positive
        // toll increase, the stat HUD replaces the money HUD for this transfer. The value is
        // rounded to one decimal, so 12.34 shows 12.3. Only deal and resort blocks write the text.
        if (GameGlobal.Instance().IsOwner(to.AccountId()))
        {
            double value = _control.GetTollIncreaseAbilityValue(_control.GetBlock(from.CurrentBlockId()));
            if (0 < value)
            {
                _control._moneyControl.MoneyHUD = ((Transform)util.FindChildRecursive(_control.GetUIRoot().transform, "HUD_Money_stat", true)).gameObject;
                UILabel textValue = util.Find(_control._moneyControl.MoneyHUD, "effect_MoneyInfo/txt_stat", false).GetComponent<UILabel>();
                
                if (_control.GetBlock(from.CurrentBlockId()).BlockType() == ingame_main.Block.Type.BT_DEAL)
                {
                    textValue.text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_001"), System.Math.Round(value, 1));
                }
                else if (_control.GetBlock(from.CurrentBlockId()).BlockType() == ingame_main.Block.Type.BT_RESORT)
                {
                    textValue.text = string.Format(StringManager.Instance().GetString("Ingame_Character_stat_002"), System.Math.Round(value, 1));
                }
            }
        }

        // The reaction animations start without waiting and run alongside the transfer.
        this.StartCoroutine(_control.PlayCharAnimation(to.AccountId(), "good", true));
        this.StartCoroutine(_control.PlayCharAnimation(from.AccountId(), "bad", true));

		yield return StartCoroutine(PlayMoveMoney(_control.GetHUDIndex(from.AccountId()), _control.GetHUDIndex(to.AccountId()), fBefore, fAfter, tBefore, tAfter));

        if (null != alert)
        {
            // The pay toll alert stays up for the whole transfer and is turned off only
            // afterwards.
            _control.GetCharAlert(from.AccountId()).Off("INGAME_STATUS_ALERT_PAY_TOLL");
        }

		RefreshIngameRankUI();

        sync.SetFinish();
    }

	//-------------------------------------------------------------------------------------
	public util.Synchronizer OnMoveMoney(object from, object to, long[] moneys)
	{
	    ingame_main.Player pl_1 = (ingame_main.Player)from;
	    ingame_main.Player pl_2 = (ingame_main.Player)to;
		
		util.Synchronizer sync = new util.Synchronizer();
		// moneys is read in the same order as in OnPayToll.
		StartCoroutine(DirectionMovePlayersMoney(sync, pl_1, pl_2, moneys[0], moneys[1], moneys[2], moneys[3]));
		
		return sync;
	}

    //-------------------------------------------------------------------------------------
    public util.Synchronizer OnGetReward(object obj, System.Int64 before, System.Int64 after)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // Collecting a reward empties the money box: _chargedTax is reset and the reward alert is
        // turned off.
        StartCoroutine(DirectionGetMoneyFromMoneyBox(sync, pl, before, after));

        return sync;
    }

    //-------------------------------------------------------------------------------------
    public util.Synchronizer OnGetMoneyFromBank(object obj, System.Int64 before, System.Int64 after)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // The bank pays the player the difference between after and before.
        StartCoroutine(DirectionGetMoneyFromBank(sync, pl, before, after));

        return sync;
    }

    //-------------------------------------------------------------------------------------
    public util.Synchronizer OnSendMoneyToMoneyBox(object obj, System.Int64 before, System.Int64 after)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // The payment is added to _chargedTax and shown on the reward block alert.
        StartCoroutine(DirectionSendMoneyToMoneyBox(sync, pl, before, after));

        return sync;
    }

    //-------------------------------------------------------------------------------------
    public util.Synchronizer OnPayPrisonBreakCharge(object obj, System.Int64 before, System.Int64 after)
    {
        ingame_main.Player pl = (ingame_main.Player)obj;

        util.Synchronizer sync = new util.Synchronizer();
        // The charge goes to the bank through DirectionSendMoneyToBank. The jailbreak alert is
        // shown right away with a 2.0 argument, alongside the animation rather than after it.
        StartCoroutine(DirectionSendMoneyToBank(sync, pl, before, after));

        // led animation
        _control.GetCharAlert(pl.AccountId()).OnShowAlert("INGAME_STATUS_ALERT_JAILBREAK_PAYMENTS", 2.0f);

        return sync;
    }


    //-------------------------------------------------------------------------------------
    public void RefreshIngameRankUI()
    {
        // Each player's rank is one plus the count of players with strictly more PlayMoney, so
        // ties share a rank. Money of 500, 300, 300 and 100 gives ranks 1, 2, 2 and 4. Bankrupt
        // players get rank 5, and each player is updated in its own coroutine.
        foreach (ingame_main.Player pl_1 in _control.GetPlayers().Values) 
		{
            if(pl_1.Bankruptcy)
            {
                StartCoroutine(RefreshIngameRankUI(pl_1.AccountId(), 5));
            }
            else
            {
                System.Int64 money_pl_1 = pl_1.PlayMoney;
                int rank = 0;
                foreach (ingame_main.Player pl_2 in _control.GetPlayers().Values)
                {
                    System.Int64 money_pl_2 = pl_2.PlayMoney;

                    if (money_pl_2 > money_pl_1)
                    {
                        rank += 1;
                    }
                }

                StartCoroutine(RefreshIngameRankUI(pl_1.AccountId(), rank+1));
            }
        }
    }

    private IEnumerator RefreshIngameRankUI(System.Int64 accountId, int rank)
    {
		GamePlayer gPl = _control.GetPlayInfo(accountId);
        GameObject hud = gPl.HUD;
        // Stops for a missing HUD. The GameObject test is false both for null and for a destroyed
        // object.
        if (!hud) 
        {
            yield break;
        }

		GameObject rankAni = ((Transform)util.FindChildRecursive(hud.transform, "rank_ani", false)).gameObject;

		// A rank change animates only when a previous rank is known. The first rank (RankInBattle
		// -1) or an unchanged rank is written directly.
		if (gPl.RankInBattle != -1 && gPl.RankInBattle != rank)
		{
			string aniBefore = string.Empty;
			string aniAfter = string.Empty;
			// With more than 19 cycles left, a flicker out and a pop in are used, with the
			// first-place pop when reaching rank 1. Later in the game, a smaller rank number uses
			// down out plus stamp in, and a larger one uses rotation out plus up smoke in.
			if (19 < _control.GameStatus.RemainedCycle)
			{
				aniBefore = "ingame_hud_rank_ficker_out";
				if (rank < gPl.RankInBattle)
				{
					if (rank == 1)
					{
						aniAfter = "ingame_hud_rank_1st_pop_in";
					}
					else
					{
						aniAfter = "ingame_hud_rank_pop_in";
					}
				}
				else
				{
					aniAfter = "ingame_hud_rank_pop_in";
				}
			}
			else
			{
				if (rank < gPl.RankInBattle)
				{
					aniBefore = "ingame_hud_rank_down_out";
					if (rank == 1)
					{
						aniAfter = "ingame_hud_rank_1st_stamp_in";
					}
					else
					{
						aniAfter = "ingame_hud_rank_stamp_in";
					}
				}
				else
				{
					aniBefore = "ingame_hud_rank_rotation_out";
					aniAfter = "ingame_hud_rank_up_smoke_in";
				}
			}

				// The rank is stored before the awaited clips, so a refresh started meanwhile
				// compares against the new rank. The label switches between the out and in clips.
				gPl.RankInBattle = rank;

				yield return StartCoroutine(util.WaitAnimation(rankAni.GetComponent<Animation>(), aniBefore));
				gPl.RefreshRankUI(rank);
				yield return StartCoroutine(util.WaitAnimation(rankAni.GetComponent<Animation>(), aniAfter));

				// Reaching first place shows the first-place alert for 2 seconds. It uses the
				// retake image once HasAchieve1stExperience is set and the achievement image
				// before that.
				if (gPl.RankInBattle == 1) 
				{
					GameObject ranking_1st_alert = util.Find(hud, "ranking_1st_alert", false);

					util.Find(ranking_1st_alert, "img_retake", false).SetActive(gPl.HasAchieve1stExperience);
					util.Find(ranking_1st_alert, "img_achievement", false).SetActive(!(gPl.HasAchieve1stExperience));

					GameObject goAlert = util.Find(hud, "ranking_1st_alert", false);
					goAlert.SetActive(true);
					yield return new WaitForSeconds(2.0f);
					goAlert.SetActive(false);
				}
		}
        else
        {
			gPl.RankInBattle = rank;
			gPl.RefreshRankUI(rank);
        }	

        // HasAchieve1stExperience is set only after the rank animation stops, polled once a
        // second. The first-place alert above therefore still used the achievement image this
        // time.
        if (gPl.RankInBattle == 1)
        {
            while (rankAni.GetComponent<Animation>().isPlaying)
            {
                yield return new WaitForSeconds(1.0f);
            }
            gPl.HasAchieve1stExperience = true;
        }
    }
}
