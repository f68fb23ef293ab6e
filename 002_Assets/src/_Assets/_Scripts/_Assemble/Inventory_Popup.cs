/*
 * Shows four inventory shortcut buttons, each unlocked by player level, which lead to the dice,
 * character and skill scenes or open the treasure popup. OnEnable builds the buttons once. When
 * the open animation ends, the close handler is bound and a coroutine plays each button's
 * lock-open effect. It waits frame by frame until all four report finished, then refreshes the new
 * marks and the lobby tooltip. Button actions and closing are ignored until all four effects
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Inventory_Popup : POPUP_Base
{
    Inventory_Btn _btnDice;
    Inventory_Btn _btnCharacter;
    Inventory_Btn _btnSkillCard;
    Inventory_Btn _btnTreasureBox;
    /// <summary>
    /// Guards InitComponent so that re-enabling the popup does not rebuild the buttons;
    /// Inventory_Btn has its own guard as well.
    /// </summary>
    bool _initiazlied;


    protected override void Awake()
    {
        _BindComponent = false;
        base.Awake();
    }

    void InitComponent()
    {
        var go = util.FindChildRecursive(gameObject.transform, "btn_dice", true).gameObject;
        _btnDice = util.GetOrAddComponent<Inventory_Btn>(go);
        _btnDice.Initialize(1, GameGlobal.Instance().GetLimitedContentLevel("DICE"), () =>
        {
            if (!IsAllFinishedLockOpenEffect())
                return;
            
            Close();
            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_DICE, false, false, false);
        });

        var go1 = util.FindChildRecursive(gameObject.transform, "btn_character", true).gameObject;
        _btnCharacter = util.GetOrAddComponent<Inventory_Btn>(go1);
        _btnCharacter.Initialize(3, GameGlobal.Instance().GetLimitedContentLevel("CHARACTER"), () =>
        {
            if (!IsAllFinishedLockOpenEffect())
                return;

            Close();
            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_CHARACTER, false, false, false);
        });

        var go2 = util.FindChildRecursive(gameObject.transform, "btn_skillcard", true).gameObject;
        _btnSkillCard = util.GetOrAddComponent<Inventory_Btn>(go2);
        _btnSkillCard.Initialize(2, GameGlobal.Instance().GetLimitedContentLevel("SKILLCARD"), () =>
        {
            if (!IsAllFinishedLockOpenEffect())
                return;

            Close();
            GameGlobal.Instance().ChangeScene(GameGlobal.SCENE.SCENE_SKILL, false, false, false);
        });

        var go3 = util.FindChildRecursive(gameObject.transform, "btn_treasure_box", true).gameObject;
        _btnTreasureBox = util.GetOrAddComponent<Inventory_Btn>(go3);
        _btnTreasureBox.Initialize(4, GameGlobal.Instance().GetLimitedContentLevel("TREASURE_BOX"), () =>
        {
            if (!IsAllFinishedLockOpenEffect())
                return;

            // Unlike the other buttons, this one opens a popup and leaves the inventory open.
            PopupManager.ShowPopupEx(new PopupInfo() { popupType = PopupManager.POPUPTYPE.TODAY_TREASURE });
        });
    }

    void OnEnable()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!_initiazlied)
            InitComponent();

        _initiazlied = true;
    }

    /// <summary>
    /// Close and back are bound only here, so they cannot fire during the open animation. The
    /// unlock coroutine is started by name.
    /// </summary>
    internal override void OpenAnimationEnd(string animationName)
    {
        base.OpenAnimationEnd(animationName);

        UIEventListener.Get(util.Find(gameObject, "btn_close")).onClick = OnButton_btn_close;
        BackButtonController.instance.AddComponentEvent(this, "OnButton_btn_close");

        StartCoroutine("CoShowUnlockEffect");
    }

    /// <summary>
    /// Starts all four effects at once and polls each frame until every one has finished. It then
    /// waits for the end of the frame before refreshing the marks and the tooltip.
    /// </summary>
    IEnumerator CoShowUnlockEffect()
    {
        _btnDice.ShowLockOpenEffect();
        _btnCharacter.ShowLockOpenEffect();
        _btnSkillCard.ShowLockOpenEffect();
        _btnTreasureBox.ShowLockOpenEffect();

        while (true)
        {
            yield return null;

            if (!IsAllFinishedLockOpenEffect())
                continue;

            break;
        }

        yield return new WaitForEndOfFrame();

        RefreshAllButtonsNewIcon();
        ShowLobbyUITooltip();
    }

    /// <summary>
    /// A null button or one still animating blocks. Buttons whose effect the manager disables
    /// finish at once in CoLockOpenEffect.
    /// </summary>
    bool IsAllFinishedLockOpenEffect()
    {
        if (_btnDice == null || !_btnDice.IsFinishedLockOpenEffect())
            return false;

        if (_btnCharacter == null || !_btnCharacter.IsFinishedLockOpenEffect())
            return false;

        if (_btnSkillCard == null || !_btnSkillCard.IsFinishedLockOpenEffect())
            return false;

        if (_btnTreasureBox == null || !_btnTreasureBox.IsFinishedLockOpenEffect())
            return false;

        return true;
    }

    /// <summary>
    /// Uses the last '/'-separated part of the object name, so "Root/Inventory_Popup" gives
    /// "Inventory_Popup".
    /// </summary>
    void ShowLobbyUITooltip()
    {
        var separatedName = gameObject.name.Split('/');
        var popupName = separatedName[separatedName.Length - 1];
        GameGuideManager.Instance().ShowLobbyUITooltip(popupName);
    }

    /// <summary>
    /// After closing, restarts the lobby game guide, which Close alone does not do.
    /// </summary>
    void OnButton_btn_close(GameObject goBtn)
    {
        if (!IsAllFinishedLockOpenEffect())
            return;

        Close();

        LobbySceneMessage lobby = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
        if (lobby != null)
            lobby.RestartGameGuide();
    }

    /// <summary>
    /// When the current scene message is a lobby, updates its inventory icon before this popup
    /// closes.
    /// </summary>
    void Close()
    {
        LobbySceneMessage lobby = GameGlobal.Instance().currentSceneMsg as LobbySceneMessage;
        if (lobby != null)
            lobby.UpdateInventoryIcon();

        PopupManager.ClosePopupEx(_PopupInfo, gameObject);
    }

    /// <summary>
    /// The dice and character marks are always cleared; the skill card and treasure box marks
    /// follow NewIconManager.
    /// </summary>
    public void RefreshAllButtonsNewIcon()
    {
        _btnDice.SetNewMark(false);
        _btnCharacter.SetNewMark(false);
        _btnSkillCard.SetNewMark(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.InventorySkillcard));
        _btnTreasureBox.SetNewMark(Singleton<NewIconManager>.instance.IsNewIcon(NewIconManager.Type.InventoryTreasurebox));
    }


    /// <summary>
    /// One shortcut button. It shows the on or off state by level, plays the lock-open animation if
    /// the manager allows it, and reports when that animation is done.
    /// </summary>
    public class Inventory_Btn : MonoBehaviour
    {
        GameObject _goNew;
        GameObject _goOn;
        GameObject _goOff;

        Animation _aniLockOpen;
        GameObject _effLabelItem;

        System.Action _onTouchEvent;

        ContentOpenEventManager.Type _type;
        int _limitLevel;
        bool _bFinishLockOpenEvent;
        bool _initiazlied;

        /// <summary>
        /// Runs once; later calls with other arguments are ignored. A level at or above the limit
        /// shows the on state, so level 10 with limit 10 is unlocked. A lower level shows the off
        /// state with the required level in the lock label.
        /// </summary>
        public void Initialize(int type, int limitLevel, System.Action cbOnTouch)
        {
            if (_initiazlied)
                return;

            _type = (ContentOpenEventManager.Type)type;
            _onTouchEvent = cbOnTouch;
            _limitLevel = limitLevel;

            _goNew = util.Find(gameObject, "on/new");
            _goOn = util.Find(gameObject, "on");
            _goOff = util.Find(gameObject, "off");
            _aniLockOpen = util.GetComponent<Animation>(gameObject, "on/SocFx_open/Lock_open");
            _effLabelItem = util.Find(gameObject, "on/SocFx_open/eff_label_item");

            _goNew.SetActive(false);

            var level = GameGlobal.Instance().GetMyLevel();
            if (level >= _limitLevel)
            {
                _goOn.SetActive(true);
                _goOff.SetActive(false);

                // The lock animation object is shown but stopped here, so it plays only when
                // CoLockOpenEffect runs.
                if (Singleton<ContentOpenEventManager>.instance.EnableShowOpenEffect(_type))
                {
                    _aniLockOpen.gameObject.SetActive(true);
                    _aniLockOpen.Stop();
                }
                else
                {
                    _aniLockOpen.gameObject.SetActive(false);
                }

                _effLabelItem.SetActive(false);
            }
            else
            {
                _goOn.SetActive(false);
                _goOff.SetActive(true);

                util.GetComponent<UILabel>(_goOff, "lb_lock").text = StringManager.Instance().GetString("Level_contents_open_001", _limitLevel);
                _aniLockOpen.gameObject.SetActive(false);
                _effLabelItem.SetActive(false);
            }

            UIEventListener.Get(gameObject).onClick = OnButton_btn;

            _initiazlied = true;
        }

        /// <summary>
        /// Does nothing before Initialize. Restarts the effect coroutine by name, so repeated calls
        /// never run two copies at once.
        /// </summary>
        public void ShowLockOpenEffect()
        {
            if (!_initiazlied)
                return;

            StopCoroutine("CoLockOpenEffect");
            StartCoroutine("CoLockOpenEffect");
        }

        /// <summary>
        /// If the manager disables the effect, the button is marked finished at once. Otherwise the
        /// label effect is switched off and on again and the lock animation is awaited. The
        /// finished flag is then set and the manager records that the effect was shown.
        /// </summary>
        IEnumerator CoLockOpenEffect()
        {
            if (!Singleton<ContentOpenEventManager>.instance.EnableShowOpenEffect(_type))
            {
                _bFinishLockOpenEvent = true;
                yield break;
            }
            
            _effLabelItem.SetActive(false);
            _effLabelItem.SetActive(true);

            yield return StartCoroutine(util.WaitAnimation(_aniLockOpen, "lock_open"));
            _bFinishLockOpenEvent = true;

            Singleton<ContentOpenEventManager>.instance.SetOpenEffectState(_type);

            yield return null;
        }

        public void SetNewMark(bool value)
        {
            if (!_initiazlied)
                return;

            _goNew.SetActive(value);
        }

        public bool IsFinishedLockOpenEffect()
        {
            return _bFinishLockOpenEvent;
        }
        
        /// <summary>
        /// The level is checked again on tap, since the button stays clickable in the off state.
        /// </summary>
        void OnButton_btn(GameObject goBtn)
        {
            if (_limitLevel > GameGlobal.Instance().GetMyLevel())
                return;

            if (_onTouchEvent != null)
                _onTouchEvent();
        }
    }

}
