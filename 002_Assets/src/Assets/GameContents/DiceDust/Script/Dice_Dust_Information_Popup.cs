/*
 * Shows one dice's details in a popup. SetPopupArg reads the dice ID and the new flag from the ARG
 * struct, lifts the effect camera above the last popup camera, and calls Refresh. Refresh looks up
 * the dice's static data, sets the title, builds the 3D preview once and fills up to four ability
 * rows. The preview puts the dice prefab on a left and a right pivot with random face rotations
 * and adds tail and bounce effects. It then plays the roll animation with a swing sound and a
 * delayed bounce-sound coroutine, which the play button can replay.
 */
using System;
using System.Collections;
using GodLib;
using Network.PACKET.CS;
using Network.PACKET.SC;
using UnityEngine;

public class Dice_Dust_Information_Popup : POPUP_Base
{
    public enum COMPOSE_TYPE
    {
        NORMAL,
        INFORMATION,
    }
    
    public struct ARG
    {
        public int _itemInfoID_Dice;
        public COMPOSE_TYPE _composeType;
        public bool _isNew;
    }
    
    #region Constant Variables
    /// <summary>
    /// Number of ability rows. Every per-row array below is sized by it and filled in InitComponent
    /// from the children Ability0 to Ability3.
    /// </summary>
    private const int MAX_INFO_COUNT = 4;
    #endregion Constant Variables

    #region Member Variables
    private ARG _arg;
    private int _itemInfoID_Dice;
    private bool _isNew;

    private UILabel _lblPoupName;
    private Animation _aniDice;
    private Transform _trnPivotDice3D_Left;
    private Transform _trnPivotEffectTailLeft;
    private Transform _trnPivotEffectLeft1;
    private Transform _trnPivotEffectLeft2;
    private Transform _trnPivotDice3D_Right;
    private Transform _trnPivotEffectTailRight;
    private Transform _trnPivotEffectRight1;
    private Transform _trnPivotEffectRight2;

    private GameObject[] _goInfo = new GameObject[MAX_INFO_COUNT];
    private GameObject[] _goBlind = new GameObject[MAX_INFO_COUNT];
    private UILabel[] _lblInfoName = new UILabel[MAX_INFO_COUNT];
    private UILabel[] _lblInfoDesc = new UILabel[MAX_INFO_COUNT];
    private UILabel[] _lblAfterEnchant = new UILabel[MAX_INFO_COUNT];

    private UIScrollView _scrollView;
    private UIGrid _grid;
    private float _scrollViewOriginPosY;

    private Transform _trnDiceRoot;
    private string _swingSoundName;
    private string _boundSoundName;
    /// <summary>
    /// Stays null unless the dice has a special bounce effect. PlayBounceSound_1 checks for null to
    /// choose between the special and the normal bounce sound for the first hit.
    /// </summary>
    private string _spcialBoundSoundName;

    private GameObject[] _goNewAbilityEffect = new GameObject[MAX_INFO_COUNT];

    private int _curOwnDiceDustCount; // 현재 보유 중인 주사위 조각 개수
    private long _needDiceDustCount; // 요구되는 주사위 조각 개수
    private long _needGold; // 요구되는 골드
    private Camera _effectCamera;

    /// <summary>
    /// Layer index resolved once in Initialize, so it is ready before OnInitialized applies it to
    /// the dice hierarchy.
    /// </summary>
    private int _layer_ui_3;

    /// <summary>
    /// Set once the models and effects have been instantiated, so later Refresh calls do not stack
    /// a second set of dice under the same pivots.
    /// </summary>
    private bool _isDice3DModelCreated = false;
    #endregion Member Variable

    #region Unity_CallBack_Functions
    /// <summary>
    /// The layer is looked up before InitComponent, and both run before OnInitialized needs
    /// _aniDice and _layer_ui_3.
    /// </summary>
    public override void Initialize()
    {
        _layer_ui_3 = LayerMask.NameToLayer("UI_3");
        InitComponent();
    }

    /// <summary>
    /// NGUITools.SetLayer also walks the children, so the instantiated dice models and effects
    /// under dice_3d move to UI_3 along with it.
    /// </summary>
    public override void OnInitialized()
    {
        // Show Forward를 해서 UI_3로 카메라를 못찾는다.
        // 그래서, Show 되고 난 후, 레이어를 직접 수정한다.
        NGUITools.SetLayer(_aniDice.gameObject, _layer_ui_3);
    }
    #endregion Unity_CallBack_Functions

    #region Init_Animation
    private void InitComponent()
    {
        // Title
        _lblPoupName = util.GetComponent<UILabel>(gameObject, "Title/label");

        // Left
        _aniDice = util.GetComponent<Animation>(gameObject, "LeftInfo/Dice/dice_3d");
        // Each side has a dice pivot with the tail pivot nested under it, so the tail effect
        // follows the rolling die, plus two separate bounce-effect pivots.
        _trnPivotDice3D_Left = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_left/dice_r").transform;
        _trnPivotEffectTailLeft = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_left/dice_r/dice_effect_tail_left").transform;
        _trnPivotEffectLeft1 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_left").transform;
        _trnPivotEffectLeft2 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_left2").transform;
        _trnPivotDice3D_Right = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r").transform;
        _trnPivotEffectTailRight = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r/dice_effect_tail_right").transform;
        _trnPivotEffectRight1 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_right").transform;
        _trnPivotEffectRight2 = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_right2").transform;
        // Centre pivot that receives the global bounce effect.
        _trnDiceRoot = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_effect_center").transform;
        _trnPivotDice3D_Right = util.Find(gameObject, "LeftInfo/Dice/dice_3d/dice_right/dice_r").transform;

        // Right
        _scrollView = util.GetComponent<UIScrollView>(gameObject, "RightInfo/Info/ScrollView");
        _scrollViewOriginPosY = _scrollView.transform.localPosition.y;

        _grid = util.GetComponent<UIGrid>(gameObject, "RightInfo/Info/ScrollView/Grid");
        
        for (int i = 0; i < MAX_INFO_COUNT; i++)
        {
            // The path is built from the row index; for example, i = 2 gives
            // "RightInfo/Info/ScrollView/Grid/Ability2/".
            _goInfo[i] = util.Find(gameObject, string.Format("RightInfo/Info/ScrollView/Grid/Ability{0}/", i));
            _goBlind[i] = util.Find(_goInfo[i], "black_cover");
            _lblInfoName[i] = util.GetComponent<UILabel>(_goInfo[i], "lblName");
            _lblInfoDesc[i] = util.GetComponent<UILabel>(_goInfo[i], "lblDesc");
            _lblAfterEnchant[i] = util.GetComponent<UILabel>(_goInfo[i], "AfterEnchant/lblAfterEnchant");

            // The new-ability effect is optional. Rows without that child keep a null entry, and
            // rows that have it start hidden.
            Transform goNewAbility = _goInfo[i].transform.Find("eff_open_a3_active");
            if (goNewAbility != null)
            {
                _goNewAbilityEffect[i] = goNewAbility.gameObject;
                _goNewAbilityEffect[i].SetActive(false);
            }
        }

        _effectCamera = util.GetComponent<Camera>(gameObject, "EffectCam");

        // The back button is bound to the close handler by method name.
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btnClose");
    }
    #endregion Init_Animation

    #region Override_Functions
    /// <summary>
    /// The stored argument is unboxed as ARG, which throws InvalidCastException if the popup was
    /// opened with another type. Only the dice ID and the new flag are read from it.
    /// </summary>
    public override void SetPopupArg(object arg)
    {
        base.SetPopupArg(arg);

        _itemInfoID_Dice = ((ARG)_PopupInfo.arg)._itemInfoID_Dice;
        _isNew = ((ARG)_PopupInfo.arg)._isNew;

        // One above the LAST_DEPTH popup camera, so the 3D dice and effects draw over the popup
        // UI. For example, depth 10 gives 11.
        _effectCamera.depth = GUIManager.Instance.GetPopupCamera("LAST_DEPTH").depth + 1;

        Refresh();
    }
    #endregion Override_Functions

    /// <summary>
    /// If the ID has no ITEM_DICE entry, it returns before touching the title, model or rows.
    /// </summary>
    public void Refresh()
    {
        ITEM_DICE itemDice = null;
        DataManager.instance.GetItemInfo(_itemInfoID_Dice, out itemDice);
        if (itemDice == null)
            return;

        _lblPoupName.text = StringManager.Instance().GetString(itemDice.nameIndex);

        SetDice3D_Model(itemDice);
        SetUI_RightInfo(itemDice);
    }

    /// <summary>
    /// Picks one of two title strings, depending on whether the inventory returns a USER_ITEM_DICE
    /// for this dice.
    /// </summary>
    private void SetUI_Title()
    {
        USER_ITEM_DICE userItemDice = GameGlobal.Instance().Inventory.GetDice(_itemInfoID_Dice);
        if (userItemDice == null)
        {
            _lblPoupName.text = StringManager.Instance().GetString("s1659");
        }
        else
        {
            _lblPoupName.text = StringManager.Instance().GetString("s1665");
        }
    }
    /// <summary>
    /// Runs once per popup instance because of the _isDice3DModelCreated guard.
    /// </summary>
    private void SetDice3D_Model(ITEM_DICE baseItemDice)
    {
        if (_isDice3DModelCreated)
            return;

        // Cleared first, so a dice without a special bounce effect falls back to the normal bounce
        // sound.
        _spcialBoundSoundName = null;

        // Model
        GameObject prefabDice = ResourceManager.Load("Model/Dice/" + baseItemDice.prefabName.ToUpper()) as GameObject;
        GameObject objDice = ResourceManager.Instantiate(prefabDice, _trnPivotDice3D_Left);
        // Each copy gets its own random rotation, so the two dice can show different faces.
        objDice.transform.localEulerAngles = GetRandomDice3DModelRotation();
        objDice = ResourceManager.Instantiate(prefabDice, _trnPivotDice3D_Right);
        objDice.transform.localEulerAngles = GetRandomDice3DModelRotation();

        // TailEffect (Particle)        
        DICE_EFFECT diceEffect = DataManager.instance.GetDiceEffect(baseItemDice.itemInfoID);
        if (!string.IsNullOrEmpty(diceEffect.tailEffectName[5]))
        {
            // A name containing '/' is loaded as a full resource path. Any other name is prefixed;
            // for example, "spark" loads "Effect/Prefab/dice/spark".
            if (diceEffect.tailEffectName[5].Contains("/"))
                prefabDice = ResourceManager.Load(diceEffect.tailEffectName[5]) as GameObject;
            else
                prefabDice = ResourceManager.Load("Effect/Prefab/dice/" + diceEffect.tailEffectName[5]) as GameObject;
            // One tail effect goes under each dice pivot, so it moves with the die.
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectTailLeft);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectTailRight);
        }

        if (!string.IsNullOrEmpty(diceEffect.bounceGlobalEffectName[5]))
        {
            if (diceEffect.bounceGlobalEffectName[5].Contains("/"))
                prefabDice = ResourceManager.Load(diceEffect.bounceGlobalEffectName[5]) as GameObject;
            else
                prefabDice = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", diceEffect.bounceGlobalEffectName[5])) as GameObject;
            ResourceManager.Instantiate(prefabDice, _trnDiceRoot);
        }
        
        // The special bounce effect also sets the special sound name. Special and normal bounce
        // effects are both placed on the same four pivots.
        if (!string.IsNullOrEmpty(diceEffect.bounceSpecialEffectName[5]))
        {
            _spcialBoundSoundName = "Sound/" + diceEffect.bounceSpecialSoundName[5];
            if (diceEffect.bounceSpecialEffectName[5].Contains("/"))
                prefabDice = ResourceManager.Load(diceEffect.bounceSpecialEffectName[5]) as GameObject;
            else
                prefabDice = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", diceEffect.bounceSpecialEffectName[5])) as GameObject;
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectLeft1);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectLeft2);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectRight1);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectRight2);
        }
        
        if (!string.IsNullOrEmpty(diceEffect.bounceEffectName[5]))
        {
            if (diceEffect.bounceEffectName[5].Contains("/"))
                prefabDice = ResourceManager.Load(diceEffect.bounceEffectName[5]) as GameObject;
            else
                prefabDice = ResourceManager.Load(string.Format("Effect/Prefab/dice/{0}", diceEffect.bounceEffectName[5])) as GameObject;
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectLeft1);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectLeft2);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectRight1);
            ResourceManager.Instantiate(prefabDice, _trnPivotEffectRight2);
        }

        // Sound
        _swingSoundName = "Sound/" + baseItemDice.swingSoundName;
        _boundSoundName = "Sound/" + diceEffect.bounceSoundName[5];


        // Set before the animation starts, so a later Refresh skips the whole build.
        _isDice3DModelCreated = true;

        //Animation
        _aniDice.Stop();
        _aniDice.clip = _aniDice.GetClip("dice_dust_compose_dice_3d_roll");
        _aniDice.Play();
        SoundManager.instance.Play(new SoundInfo { soundName = _swingSoundName, isBGM = false });
        // Stopping by name first restarts the bounce timing instead of overlapping two sound
        // sequences. Stopping by string only works because the coroutine is also started by
        // string.
        StopCoroutine("PlayBounceSound_1");
        StartCoroutine("PlayBounceSound_1");
    }
    /// <summary>
    /// For each row, it fetches the ability at the current enchant grade and hides the row when the
    /// type is negative. maxEnchant is enchantValueMax minus one; for example, 5 gives a top grade
    /// of 4.
    /// </summary>
    private void SetUI_RightInfo(ITEM_DICE baseItemDice)
    {
        int diceEnchantGrade = GameGlobal.Instance().Inventory.GetDiceEnchantGrade(_itemInfoID_Dice);
        int maxEnchant = DataManager.instance.GetDiceEnchantInfo(_itemInfoID_Dice).enchantValueMax - 1;
        bool isOwn = GameGlobal.Instance().Inventory.IsOwnDice(_itemInfoID_Dice);

        int abilityType;
        long abilityValue = 0;
        for (int i = 0; i < MAX_INFO_COUNT; ++i)
        {
            DataManager.instance.GetDiceAbility(baseItemDice.abilityIndex, i, _itemInfoID_Dice, diceEnchantGrade, out abilityType, out abilityValue);
            if (abilityType < 0)
            {
                _goInfo[i].SetActive(false);
                continue;
            }

            // The black cover shows only when the popup is not for a new dice and the value is not
            // positive. For example, _isNew false with value 0 shows the cover.
            _goBlind[i].SetActive(!_isNew && !(abilityValue > 0));
            Define.ABILITY_TYPE theAbilityType = (Define.ABILITY_TYPE)abilityType;
            _lblInfoName[i].text = StringManager.Instance().GetAbilityName(theAbilityType);
            _lblInfoDesc[i].text = StringManager.Instance().GetAbilityDesc(theAbilityType);

            // Not owned uses the create string. At the top grade it uses the plain trigger string.
            // Otherwise it shows the current and next-grade values; for example, grade 2 fetches
            // grades 2 and 3.
            string triggerValue = string.Empty;
            if (!isOwn)
            {
                triggerValue = StringManager.Instance().GetSpecialString("dice_trigger_create", abilityValue);
            }
            else if (diceEnchantGrade == maxEnchant)
            {
                triggerValue = StringManager.Instance().GetSpecialString("dice_trigger", abilityValue);
            }
            else
            {
                int tempAbilityType;
                long afterAbilityValue = 0;
                DataManager.instance.GetDiceAbility(baseItemDice.abilityIndex, i, _itemInfoID_Dice, diceEnchantGrade + 1, out tempAbilityType, out afterAbilityValue);
                triggerValue = StringManager.Instance().GetSpecialString("dice_trigger_up", abilityValue, afterAbilityValue);
            }

            // At the top grade the label reads as max level. Otherwise it shows the value at
            // maxEnchant, overwriting abilityType and abilityValue, which are fetched again on the
            // next row.
            string afterEnchantValue = "-";
            if (diceEnchantGrade == maxEnchant)
            {
                afterEnchantValue = StringManager.Instance().GetString("dice_max_level");
            }
            else
            {
                DataManager.instance.GetDiceAbility(baseItemDice.abilityIndex, i, _itemInfoID_Dice, maxEnchant, out abilityType, out abilityValue);
                afterEnchantValue = StringManager.Instance().GetSpecialString("dice_trigger_5", abilityValue);
            }

            _lblAfterEnchant[i].text = afterEnchantValue;

            // Activated last, so a row hidden on an earlier Refresh comes back once it has an
            // ability.
            _goInfo[i].SetActive(true);
        }
    }

    /// <summary>
    /// okAction runs before the popup is closed.
    /// </summary>
    public void OnButton_btnClose(GameObject btnobj)
    {
        if (_PopupInfo.okAction != null)
        {
            _PopupInfo.okAction();
        }
        PopupManager.ClosePopupEx(_PopupInfo, this.gameObject);
    }

    /// <summary>
    /// Replays the same roll animation, swing sound and bounce sequence as the first build, using
    /// the sound names stored there.
    /// </summary>
    public void OnButton_btn_play(GameObject go)
    {
        _aniDice.Stop();
        _aniDice.clip = _aniDice.GetClip("dice_dust_compose_dice_3d_roll");
        _aniDice.Play();
        SoundManager.instance.Play(new SoundInfo { soundName = _swingSoundName, isBGM = false });
        StopCoroutine("PlayBounceSound_1");
        StartCoroutine("PlayBounceSound_1");
    }
    /// <summary>
    /// Bounce timing: after 1s it plays the first hit (special sound if set, otherwise normal)
    /// together with a normal bounce, then another normal bounce 0.4s later, 1.4s in total.
    /// </summary>
    private IEnumerator PlayBounceSound_1()
    {
        yield return new WaitForSeconds(1f);
        MLog.Log("PlayBounceSound_1-1");

        if (_spcialBoundSoundName != null)
            SoundManager.instance.Play(new SoundInfo { soundName = _spcialBoundSoundName, isBGM = false });
        else
            SoundManager.instance.Play(new SoundInfo { soundName = _boundSoundName, isBGM = false });

        SoundManager.instance.Play(new SoundInfo { soundName = _boundSoundName, isBGM = false });

        yield return new WaitForSeconds(0.4f);
        MLog.Log("PlayBounceSound_1-2");
        SoundManager.instance.Play(new SoundInfo { soundName = _boundSoundName, isBGM = false });
    }

    /// <summary>
    /// Range(1, 7) returns 1 to 6, since the integer upper bound is exclusive. Each result turns
    /// 90, 180 or 270 degrees about x or z; for example, 5 gives (0, 0, 180).
    /// </summary>
    private Vector3 GetRandomDice3DModelRotation()
    {
        Vector3 ret = new Vector3();

        int id = UnityEngine.Random.Range(1, 7);

        switch (id)
        {
            case 1: // 1
                ret.x = 90;
                break;
            case 2: // 2
                ret.x = 180;
                break;
            case 3: // 3
                ret.x = 270;
                break;
            case 4: // 4
                ret.z = 90;
                break;
            case 5: // 5
                ret.z = 180;
                break;
            case 6: // 6
                ret.z = 270;
                break;
        }

        return ret;
    }
}
