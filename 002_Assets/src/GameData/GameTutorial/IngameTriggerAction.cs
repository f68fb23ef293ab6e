/*
 * Runs data-driven in-match tutorial steps: each action is built from a JSON node with TYPE,
 * DELAY_TIME and ARGS, and then applies one effect to the running match.
 * IngameTriggerActionBase.Create maps an ActionType to a new subclass instance, and LoadData must
 * then succeed before DoAction, since LoadData binds the action to the ingame_main used by most
 * effects. IngameTriggerComponent reads one trigger: a root AND/OR condition and the actions in
 * its DO list. It feeds the condition through UpdateTrigger and ReceiveEvent, and when the
 * condition is satisfied it runs the actions in order, postponing those with a positive delay
 * through GameGlobal's DelayCoroutine. REPEAT and REPEAT_COOLTIME decide whether and how often a
 * trigger may fire again.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using GodLib;

public abstract class IngameTriggerActionBase
{
    /// <summary>
    /// Member names are the TYPE strings used in trigger JSON, which IngameTriggerComponent parses
    /// with Enum.Parse, so renaming a member breaks existing data. INVALID, COMPLETE_MATCH_TUTORIAL
    /// and SHOW_MIGHTY_EAGLE_EFFECT have no branch in Create, so they log an error, return null,
    /// and the component skips the entry.
    /// </summary>
    public enum ActionType : int
    {
        INVALID = 0,

        PAUSE_GAME = 1,
        SHOW_TOOLTIP = 2,
        BLOCK_HIGHLIGHT = 3,
        SHOW_FORKED_ROAD_ARROW = 4,
        COMPLETE_MATCH_TUTORIAL = 5,
        SHOW_MIGHTY_EAGLE_EFFECT = 6,
        HIDE_TOOLTIP = 7,
        TUTORIAL_COMPLETE = 8,
        CUSTOM = 9,
        SHOW_SPOT_LIGHT = 10,
        HIDE_SPOT_LIGHT = 11,
        SET_BLACK_PANEL_DEPTH = 12,
        RESET_BLACK_PANEL_DEPTH = 13,
        SHOW_BLACK_PANEL = 14,
        HIDE_BLACK_PANEL = 15,
        SHOW_TOAST = 16,
        SET_INPUT_LOCK = 17,
        INSTANTIATE = 18,
        DESTROY = 19,
        DESTROY_WITH_TAG = 20,
        SHOW_INGAME_POPUP = 21,
        CLOSE_ALL_POPUP = 22,
    }

    public ingame_main _main;

    /// <summary>
    /// Seconds to wait after the trigger fires before DoAction runs; zero or less means DoAction
    /// runs at once, in the same pass.
    /// </summary>
    private float _delayTime;

    public abstract void DoAction();

    public abstract ActionType GetActionType();

    protected IngameTriggerActionBase()
    { }

    /// <summary>
    /// Returns a new, unloaded action; the caller must still call LoadData on it. Any type without
    /// a branch here logs an error and yields null.
    /// </summary>
    public static IngameTriggerActionBase Create(ActionType type)
    {
        if (type == ActionType.SHOW_TOOLTIP)
        {
            return new Action_ShowTooltip();
        }
        else if (type == ActionType.HIDE_TOOLTIP)
        {
            return new Action_HideTooltip();
        }
        else if (type == ActionType.PAUSE_GAME)
        {
            return new Action_PauseGame();
        }
        else if (type == ActionType.BLOCK_HIGHLIGHT)
        {
            return new Action_BlockHighlight();
        }
        else if (type == ActionType.SHOW_FORKED_ROAD_ARROW)
        {
            return new Action_ShowForkedRoadArrow();
        }
        else if (type == ActionType.TUTORIAL_COMPLETE)
        {
            return new Action_TutorialComplete();
        }
        else if (type == ActionType.CUSTOM)
        {
            return new Action_Custom();
        }
        else if (type == ActionType.SHOW_SPOT_LIGHT)
        {
            return new Action_ShowSpotLight();
        }
        else if (type == ActionType.HIDE_SPOT_LIGHT)
        {
            return new Action_HideSpotLight();
        }
        else if (type == ActionType.SET_BLACK_PANEL_DEPTH)
        {
            return new Action_SetBlackPanelDepth();
        }
        else if (type == ActionType.RESET_BLACK_PANEL_DEPTH)
        {
            return new Action_ResetBlackPanelDepth();
        }
        else if (type == ActionType.SHOW_BLACK_PANEL)
        {
            return new Action_ShowBlackPanel();
        }
        else if (type == ActionType.HIDE_BLACK_PANEL)
        {
            return new Action_HideBlackPanel();
        }
        else if (type == ActionType.SHOW_TOAST)
        {
            return new Action_ShowToast();
        }
        else if (type == ActionType.SET_INPUT_LOCK)
        {
            return new Action_SetInputLock();
        }
        else if (type == ActionType.INSTANTIATE)
        {
            return new Action_Instantiate();
        }
        else if (type == ActionType.DESTROY)
        {
            return new Action_Destroy();
        }
        else if (type == ActionType.DESTROY_WITH_TAG)
        {
            return new Action_DestroyWithTag();
        }
        else if (type == ActionType.SHOW_INGAME_POPUP)
        {
            return new Action_ShowIngamePopup();
        }
        else if (type == ActionType.CLOSE_ALL_POPUP)
        {
            return new Action_CloseAllPopup();
        }

        MLog.LogError("Not Found On Action Type [" + type.ToString() + "]");
        return null;
    }

    /// <summary>
    /// Every override calls this. It rejects a node whose TYPE is empty, stores the match
    /// reference, and reads DELAY_TIME.
    /// </summary>
    public virtual bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["TYPE"].Value.Length == 0)
        { return false; }

        _main = main;

        _delayTime = rootNode["DELAY_TIME"].AsFloat;
        return true;
    }

    /// <summary>
    /// Hook called by IngameTriggerComponent.ResetTrigger; none of the subclasses here override it.
    /// </summary>
    public virtual void Clear()
    {
    }

    public float GetDelayTime()
    {
        return _delayTime;
    }
}

/// <summary>
/// Darkens the whole board, flashes a chosen set of blocks lit (and optionally dark again) on a
/// timer, and then restores the board.
/// </summary>
public class Action_BlockHighlight : IngameTriggerActionBase
{
    /// <summary>
    /// ON schedules only lit steps; ON_OFF alternates lit and dark steps.
    /// </summary>
    private enum HIGHLIGHT_STYLE
    {
        ON = 0,
        ON_OFF = 1
    }

    private float interval;
    private int onOffCount;
    private string customBlock;
    private HIGHLIGHT_STYLE _highlightStyle;

    /// <summary>
    /// Ids of the blocks to flash. It is filled from block types in LoadData, or rebuilt from the
    /// player's current group on each DoAction when customBlock is MY_CURRENT_BLOCK_GROUP.
    /// </summary>
    private HashSet<int> _blockSet = new HashSet<int>();

    public Action_BlockHighlight() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        // Style and interval are required. With only two ARGS, onOffCount keeps its default of 0,
        // so DoAction schedules only the final restore.
        if (rootNode["ARGS"].Count <= 1)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        // ARGS layout is [style, interval, onOffCount, block types...]. From index 3 on, each
        // entry names a block type whose blocks are added, unless index 3 is
        // MY_CURRENT_BLOCK_GROUP, which ends parsing.
        for (int i = 0; i < rootNode["ARGS"].AsArray.Count; ++i)
        {
            if (i == 0) // HIGHLIGHT_STYLE
            {
                _highlightStyle = util.StringToEnum<HIGHLIGHT_STYLE>(rootNode["ARGS"].AsArray[0].Value);
            }
            else if (i == 1) // INTERVAL
            {
                interval = rootNode["ARGS"].AsArray[1].AsFloat;
            }
            else if (i == 2) // onOffCount
            {
                onOffCount = rootNode["ARGS"].AsArray[2].AsInt;
            }
            else // custom Block
            {
                if (rootNode["ARGS"].AsArray[3].Value == "MY_CURRENT_BLOCK_GROUP")
                {
                    customBlock = "MY_CURRENT_BLOCK_GROUP";
                    break;
                }

                // The lookup goes through _main at load time, so the set holds the blocks of that
                // type that exist when the trigger is loaded.
                ingame_main.Block.Type type = util.StringToEnum<ingame_main.Block.Type>(rootNode["ARGS"].AsArray[i].Value);
                foreach (ingame_main.Block block in _main.GetBlocksByType(type))
                {
                    _blockSet.Add(block.Id());
                }
            }
        }

        return true;
    }

    public override void DoAction()
    {
        // BlockHighlight, Change MyCurrentBlockGroup
        if (customBlock == "MY_CURRENT_BLOCK_GROUP")
        {
            _blockSet.Clear();
            // Finds the local player's current block through the account sequence, then collects
            // every block that shares its group number.
            ingame_main.Block playerCurrentBlock = _main.GetBlock(_main.GetPlayers()[GameGlobal.Instance()._account_Seq].CurrentBlockId());
            int groupNumber = playerCurrentBlock.Group();

            foreach (int key in _main.GetBlocks().Keys)
            {
                if (_main.GetBlock(key).Group() == groupNumber)
                {
                    _blockSet.Add(key);
                }
            }
        }

        // block group Highlight On/Off
        _main.ChangeAllBlockDark(true);
        {
            // Steps are spaced by interval seconds using a running count. With ON_OFF, interval
            // 0.5 and onOffCount 2, blocks go lit at 0, dark at 0.5, lit at 1.0 and dark at 1.5,
            // and the board is restored at 2.0. With ON and the same values, blocks go lit at 0
            // and 0.5, and the restore is at 1.0.
            int count = 0;
            for (int i = 0; i < onOffCount; ++i)
            {
                GameGlobal.Instance().DelayCoroutine(interval * count++, () => { ChangeObjectDark(false); });
                if (_highlightStyle == HIGHLIGHT_STYLE.ON_OFF)
                {
                    GameGlobal.Instance().DelayCoroutine(interval * count++, () => { ChangeObjectDark(true); });
                }
            }
            GameGlobal.Instance().DelayCoroutine(interval * count++, () =>
            {
                // Checked again when the delayed callback actually runs, interval*count seconds
                // after scheduling.
                if (_main == null)
                    return;

                _main.ChangeAllBlockDark(false);
            });
        }
    }

    /// <summary>
    /// Applies the dark state to each block's region object and records it in the block's IsDark
    /// flag, so the visual and the flag stay in step.
    /// </summary>
    private void ChangeObjectDark(bool b)
    {
        if (_main == null)
            return;

        foreach (int blockId in _blockSet)
        {
            ingame_main.Block block = _main.GetBlock(blockId);
            GameObject obj = _main.GetRegion(block.Id());
            _main.ChangeObjectDark(obj, b);
            _main.GetBlock(block.Id()).IsDark = b;
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.BLOCK_HIGHLIGHT;
    }
}

/// <summary>
/// Builds tooltip parameters either entirely from ARGS (11 entries) or from ARGS plus a preset row
/// in DataManager's tooltip list (8 entries).
/// </summary>
public class Action_ShowTooltip : IngameTriggerActionBase
{
    /// <summary>
    /// The ARGS length selects the mode; any other length makes LoadData fail.
    /// </summary>
    private const int kNoUsePresetArgsCount = 11;
    private const int kUsePresetArgsCount = 8;

    private List<string> _argList = new List<string>();

    public Action_ShowTooltip() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        JSONArray argsArr = rootNode["ARGS"].AsArray;
        if (argsArr.Count != kNoUsePresetArgsCount && argsArr.Count != kUsePresetArgsCount)
        { return false; }

        foreach (SimpleJSON.JSONNode arg in argsArr)
        {
            // Entries are stored as strings and only converted in DoAction, so a non-numeric value
            // throws from System.Convert when the tooltip is shown, not when it is loaded.
            _argList.Add(arg.Value);
        }

        return true;
    }

    public override void DoAction()
    {
        string txt = string.Empty;
        int fontSize = 0;
        string arrowDirection = string.Empty;
        float arrowPos = 0f;
        int arrowGap = 0;
        string anchorDirection = string.Empty;
        float anchorX = 0f;
        float anchorY = 0f;
        string resizeDirection = string.Empty;
        float resizeRatio = 0f;
        string layer = string.Empty;
        int depth = 0;

        // Full layout: text, arrow direction, arrow position, gap, anchor direction, anchor x,
        // anchor y, resize direction, resize ratio, layer, depth. The font size is fixed at 30.
        if (_argList.Count == kNoUsePresetArgsCount)
        {
            txt = _argList[0];
            fontSize = 30;
            arrowDirection = _argList[1];
            arrowPos = System.Convert.ToSingle(_argList[2]);
            arrowGap = System.Convert.ToInt32(_argList[3]);
            anchorDirection = _argList[4];
            anchorX = System.Convert.ToSingle(_argList[5]);
            anchorY = System.Convert.ToSingle(_argList[6]);
            resizeDirection = _argList[7];
            resizeRatio = System.Convert.ToSingle(_argList[8]);
            layer = _argList[9];
            depth = System.Convert.ToInt32(_argList[10]);
        }
        else if (_argList.Count == kUsePresetArgsCount)
        {
            // Preset layout: text, tooltip id, anchor direction, anchor x, anchor y, resize ratio,
            // layer, depth. Font size, arrow settings and resize direction come from the preset.
            int tooltipId = System.Convert.ToInt32(_argList[1]);
            GAME_GUIDE_TOOLTIP_INFO tooltipInfo;
            // Ids are 1-based, so id 3 reads list index 2. An id below 1 or past the end of the
            // list logs an error and falls back to the first preset.
            if (tooltipId < 1 || DataManager.instance._lstGameGuideTooltipInfo.Count < tooltipId)
            {
                MLog.LogError("Wrong Tooltip ID");
                tooltipInfo = DataManager.instance._lstGameGuideTooltipInfo[0];
            }
            else
            {
                tooltipInfo = DataManager.instance._lstGameGuideTooltipInfo[tooltipId - 1];
            }

            txt = _argList[0];
            fontSize = tooltipInfo.fontSize;
            arrowDirection = tooltipInfo.arrowDirection;
            arrowPos = tooltipInfo.arrowPosition;
            arrowGap = tooltipInfo.gap;
            anchorDirection = _argList[2];
            anchorX = System.Convert.ToSingle(_argList[3]);
            anchorY = System.Convert.ToSingle(_argList[4]);
            resizeDirection = tooltipInfo.resizeDirection;
            resizeRatio = System.Convert.ToSingle(_argList[5]);
            layer = _argList[6];
            depth = System.Convert.ToInt32(_argList[7]);
        }

        _main.ShowTooltip(null, txt, fontSize, arrowDirection, arrowPos, arrowGap, anchorDirection, anchorX, anchorY, resizeDirection, resizeRatio, layer, depth, false);
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_TOOLTIP;
    }
}

public class Action_HideTooltip : IngameTriggerActionBase
{
    public Action_HideTooltip() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        // Hides by tag rather than by reference, so it needs no link to the action that showed the
        // tooltip.
        _main.SetActiveWithTag("Tooltip", false);
    }

    public override ActionType GetActionType()
    {
        return ActionType.HIDE_TOOLTIP;
    }
}

public class Action_PauseGame : IngameTriggerActionBase
{
    bool pauseGame;

    public Action_PauseGame() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        // ARGS[0] is read as a bool and copied straight into the match's IsPauseGame flag by
        // DoAction.
        pauseGame = rootNode["ARGS"].AsArray[0].AsBool;

        return true;
    }

    public override void DoAction()
    {
        _main.IsPauseGame = pauseGame;
    }

    public override ActionType GetActionType()
    {
        return ActionType.PAUSE_GAME;
    }
}

public class Action_ShowForkedRoadArrow : IngameTriggerActionBase
{
    private int _blockType;
    private bool _show;

    public Action_ShowForkedRoadArrow() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 1)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        // Stored as the enum's number and cast back in DoAction.
        _blockType = util.StringToEnumNum<ingame_main.Block.Type>(rootNode["ARGS"].AsArray[0].Value);
        _show = rootNode["ARGS"].AsArray[1].AsBool;

        return true;
    }

    public override void DoAction()
    {
        // Uses the block that _main returns for this type, and looks up the arrow child by name
        // under that block's region on every call.
        ingame_main.Block block = _main.GetBlockByType((ingame_main.Block.Type)_blockType);
        GameObject arrow = util.FindChildRecursive(_main.GetRegion(block.Id()).transform, "effect_forked_lord_arrow", false).gameObject;
        if (arrow)
        {
            arrow.SetActive(_show);
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_FORKED_ROAD_ARROW;
    }
}

public class Action_TutorialComplete : IngameTriggerActionBase
{
    int _tutorialType;
    int _tutorialIdx;

    public Action_TutorialComplete() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 1)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _tutorialType = util.StringToEnumNum<GAME_GUIDE_TYPE>(rootNode["ARGS"].AsArray[0].Value);
        _tutorialIdx = util.StringToEnumNum<GameGuideManager.MATCH_TUTORIAL_TYPE>(rootNode["ARGS"].AsArray[1].Value);

        return true;
    }

    public override void DoAction()
    {
        // Completion is recorded only if the tutorial id is not already finished. In that case
        // "account_type_index," is appended to the comma-separated COMPLETED_TUTORIAL_INFO string
        // in PlayerPrefs; e.g. account 7, type 2, index 1 appends "7_2_1,".
        int tutorialId = GameGuideManager.Instance().getTutorialID((GAME_GUIDE_TYPE)_tutorialType, _tutorialIdx);
        if (!GameGuideManager.Instance().IsFinishedTutorial(tutorialId))
        {
            string complete = PlayerPrefs.GetString("COMPLETED_TUTORIAL_INFO", string.Empty);
            complete += GameGlobal.Instance()._account_Seq.ToString() + "_" + _tutorialType.ToString() + "_" + _tutorialIdx.ToString() + ",";
            PlayerPrefs.SetString("COMPLETED_TUTORIAL_INFO", complete);
        }

        // Runs even when the tutorial was already finished, storing the remaining cycle count as
        // the last match-tutorial turn.
        _main.LastMatchTutorialTurn = _main.GameStatus.RemainedCycle;
    }

    public override ActionType GetActionType()
    {
        return ActionType.TUTORIAL_COMPLETE;
    }
}

public class Action_Custom : IngameTriggerActionBase
{
    private string _customMsg;

    public Action_Custom() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _customMsg = rootNode["ARGS"].AsArray[0].Value;

        return true;
    }

    public override void DoAction()
    {
        // Only this message has an effect; any other string does nothing. It swaps the local
        // positions of the dice and money buttons, which are found by scene name.
        if (_customMsg == "tutorial_prisonbreak_ui_change")
        {
            GameObject dice = GameObject.Find("button_dice");
            GameObject money = GameObject.Find("button_money");

            Vector3 position = dice.transform.localPosition;
            dice.transform.localPosition = money.transform.localPosition;
            money.transform.localPosition = position;
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.CUSTOM;
    }
}

public class Action_ShowSpotLight : IngameTriggerActionBase
{
    private string _type;
    private string _target;
    private float _width;
    private float _height;
    private float _alpha;
    private string _layer;
    private float _xOffset;
    private float _yOffset;

    public Action_ShowSpotLight() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        // ARGS layout is [type, target, width, height, xOffset, yOffset, alpha, layer].
        _type = rootNode["ARGS"].AsArray[0].Value;
        _target = rootNode["ARGS"].AsArray[1].Value;
        _width = rootNode["ARGS"].AsArray[2].AsFloat;
        _height = rootNode["ARGS"].AsArray[3].AsFloat;
        _xOffset = rootNode["ARGS"].AsArray[4].AsFloat;
        _yOffset = rootNode["ARGS"].AsArray[5].AsFloat;
        _alpha = rootNode["ARGS"].AsArray[6].AsFloat;
        _layer = rootNode["ARGS"].AsArray[7].Value;

        return true;
    }

    public override void DoAction()
    {
        GameObject parent = null;

        // UI_ROOT parents the spotlight to the UI root and POPUP parents it to the popup panel
        // under Anchor. Any other layer passes a null parent to ShowSpotLight.
        if (_layer == "UI_ROOT")
        {
            parent = _main.GetUIRoot();
        }
        else if (_layer == "POPUP")
        {
            parent = util.Find(_main.GetUIRoot(), "Anchor/popup_panel", false);
        }

        _main.ShowSpotLight(_type, _target, _width, _height, _xOffset, _yOffset, _alpha, parent);
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_SPOT_LIGHT;
    }
}

public class Action_HideSpotLight : IngameTriggerActionBase
{
    public Action_HideSpotLight() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        _main.HideSpotLight();
    }

    public override ActionType GetActionType()
    {
        return ActionType.HIDE_SPOT_LIGHT;
    }
}

public class Action_SetBlackPanelDepth : IngameTriggerActionBase
{
    private int _depth;

    public Action_SetBlackPanelDepth() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _depth = rootNode["ARGS"].AsArray[0].AsInt;

        return true;
    }

    public override void DoAction()
    {
        // Finds the popup panel's black-box sprite by path on each call and overrides its depth;
        // ResetBlackPanelDepth restores it through _main.
        GameObject blackBox = util.Find(_main.GetUIRoot(), "Anchor/popup_panel/img_blackbox", false);
        blackBox.GetComponent<UISprite>().depth = _depth;
    }

    public override ActionType GetActionType()
    {
        return ActionType.SET_BLACK_PANEL_DEPTH;
    }
}

public class Action_ResetBlackPanelDepth : IngameTriggerActionBase
{
    public Action_ResetBlackPanelDepth() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        _main.ResetBlackBoxDepth();
    }

    public override ActionType GetActionType()
    {
        return ActionType.RESET_BLACK_PANEL_DEPTH;
    }
}

public class Action_ShowBlackPanel : IngameTriggerActionBase
{
    public Action_ShowBlackPanel() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        _main.ShowBlackBox(true);
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_BLACK_PANEL;
    }
}

public class Action_HideBlackPanel : IngameTriggerActionBase
{
    public Action_HideBlackPanel() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        _main.ShowBlackBox(false);
    }

    public override ActionType GetActionType()
    {
        return ActionType.HIDE_BLACK_PANEL;
    }
}

public class Action_ShowToast : IngameTriggerActionBase
{
    private string _strKey;
    /// <summary>
    /// Display time in seconds, used when ARGS holds only the string key.
    /// </summary>
    private float _lifeTime = 1.2f;

    public Action_ShowToast() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _strKey = rootNode["ARGS"].AsArray[0].Value;

        if (rootNode["ARGS"].AsArray.Count > 1)
        {
            _lifeTime = rootNode["ARGS"].AsArray[1].AsFloat;
        }

        return true;
    }

    public override void DoAction()
    {
        _main.ShowToast(_strKey, _lifeTime);
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_TOAST;
    }
}

public class Action_SetInputLock : IngameTriggerActionBase
{
    private bool _state;

    public Action_SetInputLock() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _state = rootNode["ARGS"].AsArray[0].AsBool;

        return true;
    }

    public override void DoAction()
    {
        // When locking, the black box is made almost fully transparent (alpha 1/255) before it is
        // shown, so it does not visibly dim the screen. Unlocking hides it and resets its alpha.
        if (_state)
        {
            _main.UIBlackBox.GetComponent<UISprite>().color = new Color(0.0f, 0.0f, 0.0f, 1.0f / 255.0f);
        }

        // One flag drives the slingshot lock, black-box visibility, popup lock and skill-card
        // touch lock, so locking and unlocking always toggle the same set.
        _main.SlingShotLock(_state);
        _main.ShowBlackBox(_state);
        _main.PopupLock = _state;
        _main.SkillHud.SkillCardTouchLock = _state;

        if (!_state)
        {
            _main.ResetBlackBoxAlpha();
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.SET_INPUT_LOCK;
    }
}

public class Action_Instantiate : IngameTriggerActionBase
{
    string _prefabPath;
    string _tag;
    float _lifeTime;

    /// <summary>
    /// The instance most recently created by DoAction; the delayed destroy reads this field when it
    /// runs.
    /// </summary>
    GameObject _go;

    public Action_Instantiate() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        // ARGS layout is [prefab path, tag, lifetime in seconds].
        _prefabPath = rootNode["ARGS"].AsArray[0].Value;
        _tag = rootNode["ARGS"].AsArray[1].Value;
        _lifeTime = rootNode["ARGS"].AsArray[2].AsFloat;

        return true;
    }

    public override void DoAction()
    {
        _go = _main.InstantiateWithTag(ResourceManager.Load<GameObject>(_prefabPath), _tag);

        // A lifetime of zero or less keeps the object until something else removes it, for example
        // a DESTROY_WITH_TAG action with the same tag.
        if (_lifeTime > 0.0f)
        {
            GameGlobal.Instance().DelayCoroutine(_lifeTime, () =>
            {
                // A destroyed Unity object converts to false, so an object already removed
                // elsewhere is skipped.
                if (_go)
                {
                    GameObject.Destroy(_go);
                }
            });
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.INSTANTIATE;
    }
}

public class Action_Destroy : IngameTriggerActionBase
{
    string _objectName;

    public Action_Destroy() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _objectName = rootNode["ARGS"].AsArray[0].Value;

        return true;
    }

    public override void DoAction()
    {
        // Looks the object up by scene name when the action runs; nothing happens if no object
        // matches.
        GameObject go = GameObject.Find(_objectName);
        if (go)
        {
            GameObject.Destroy(go);
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.DESTROY;
    }
}

public class Action_DestroyWithTag : IngameTriggerActionBase
{
    string _tag;

    public Action_DestroyWithTag() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _tag = rootNode["ARGS"].AsArray[0].Value;

        return true;
    }

    public override void DoAction()
    {
        // Every object that _main returns for the tag is destroyed.
        GameObject[] objects = _main.GetGameObejctWithTag(_tag);
        foreach (var obj in objects)
        {
            GameObject.Destroy(obj);
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.DESTROY_WITH_TAG;
    }
}

public class Action_ShowIngamePopup : IngameTriggerActionBase
{
    INGAME_POPUP_TYPE _type;

    public Action_ShowIngamePopup() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (rootNode["ARGS"].Count <= 0)
        { return false; }

        if (!base.LoadData(rootNode, main))
        { return false; }

        _type = util.StringToEnum<INGAME_POPUP_TYPE>(rootNode["ARGS"].AsArray[0].Value);

        return true;
    }

    public override void DoAction()
    {
        // Show returns the popup object or null. Only the dice-control tutorial popup needs an
        // extra Show call on its component; other types are left as returned.
        GameObject go = _main.InGamePopupManager.Show(_type);
        if (go != null)
        {
            switch (_type)
            {
                case INGAME_POPUP_TYPE.TUTORIAL_DICE_CONTROL:
                    popup_tutorial_dice it = go.GetComponent<popup_tutorial_dice>();
                    it.Show();
                    break;
                default:
                    break;
            }
        }
    }

    public override ActionType GetActionType()
    {
        return ActionType.SHOW_INGAME_POPUP;
    }
}

public class Action_CloseAllPopup : IngameTriggerActionBase
{
    public Action_CloseAllPopup() : base()
    { }

    public override bool LoadData(JSONNode rootNode, ingame_main main)
    {
        if (!base.LoadData(rootNode, main))
        { return false; }

        return true;
    }

    public override void DoAction()
    {
        // Closes the popup manager's popups and also the block info popup, which _main handles
        // separately.
        _main.InGamePopupManager.CloseAllPopup();
        _main.HideBlockInfoPopup();
    }

    public override ActionType GetActionType()
    {
        return ActionType.CLOSE_ALL_POPUP;
    }
}

/// <summary>
/// One trigger: a root condition tree plus an ordered list of actions, fired when the condition is
/// satisfied.
/// </summary>
public class IngameTriggerComponent
{
    private AndOrCond _rootCondition;

    private List<IngameTriggerActionBase> _actionList = new List<IngameTriggerActionBase>();

    /// <summary>
    /// Seconds since the last fire or reset, counted only after the game starts; compared against
    /// the cooldown for repeating triggers.
    /// </summary>
    private float _elapsedTime;

    private bool _repeated;

    private float _repeatedCooltime;

    /// <summary>
    /// Set on the first fire. For non-repeating triggers it blocks further fires until
    /// ResetTrigger.
    /// </summary>
    private bool _isFired;

    private ingame_main _main;

    public IngameTriggerComponent()
    { }

    public bool LoadData(JSONNode rootNode, ingame_main main)
    {
        _main = main;

        _repeated = rootNode["REPEAT"].AsBool;
        _repeatedCooltime = rootNode["REPEAT_COOLTIME"].AsFloat;

        JSONArray orArr = rootNode["OR"].AsArray;
        JSONArray andArr = rootNode["AND"].AsArray;
        JSONArray ifArr = rootNode["IF"].AsArray;

        // The root's kind is chosen by which list has entries: OR takes precedence over AND, and
        // an IF list alone is treated as AND. The root then loads from the same node.
        if (orArr.Count > 0)
        {
            _rootCondition = new AndOrCond(AndOrCond.AndOrType.OR);
        }
        else if (andArr.Count > 0)
        {
            _rootCondition = new AndOrCond(AndOrCond.AndOrType.AND);
        }
        else if (ifArr.Count > 0)
        {
            _rootCondition = new AndOrCond(AndOrCond.AndOrType.AND);
        }

        if (!_rootCondition.LoadData(rootNode, main))
        {
            return false;
        }

        // Actions
        JSONArray actionArr = rootNode["DO"].AsArray;

        // Create, Load Actions
        foreach (JSONNode node in actionArr)
        {
            // TYPE must be a value that Enum.Parse accepts for ActionType, otherwise it throws.
            // Accepted names without a Create branch yield null and are skipped.
            IngameTriggerActionBase.ActionType actionType = (IngameTriggerActionBase.ActionType)System.Enum.Parse(typeof(IngameTriggerActionBase.ActionType), node["TYPE"].Value);
            IngameTriggerActionBase action = IngameTriggerActionBase.Create(actionType);
            if (action != null)
            {
                // If any action fails to load, the whole trigger load fails.
                if (!action.LoadData(node, main))
                {
                    return false;
                }

                _actionList.Add(action);
            }
        }

        return true;
    }

    public virtual void ResetTrigger()
    {
        _rootCondition.ResetCondition();

        foreach (IngameTriggerActionBase action in _actionList)
        {
            action.Clear();
        }

        _isFired = false;
        _elapsedTime = 0.0f;
    }

    public void UpdateTrigger(float d_time)
    {
        // Nothing is tracked before the game starts, including elapsed time, so cooldowns count
        // only from game start.
        if (!_main.IsGameStart)
        {
            return;
        }

        _elapsedTime += d_time;

        _rootCondition.UpdateCondition(d_time);

        if (_rootCondition.Satisfied())
        {
            NotifyConditionSatisfied();
        }

        // SatisfiedClear runs after every check, whether or not the trigger fired.
        _rootCondition.SatisfiedClear();
    }

    private void NotifyConditionSatisfied()
    {
        // Non-repeating triggers fire once. Repeating ones wait for the cooldown: with
        // REPEAT_COOLTIME 3, a satisfied check 2 seconds after a fire is ignored, while one at 3
        // seconds fires.
        if (!_repeated && _isFired)
        {
            return;
        }
        else if (_repeated && _isFired && _repeatedCooltime > _elapsedTime)
        {
            return;
        }

        _isFired = true;
        _elapsedTime = 0.0f;

        // Actions start in list order. A delayed action is handed to a coroutine, so immediate
        // actions later in the list run before it.
        for (int i = 0; i < _actionList.Count; ++i)
        {
            if (_actionList[i].GetDelayTime() > 0.0f)
            {
                GameGlobal.Instance().DelayCoroutine(_actionList[i].GetDelayTime(), _actionList[i].DoAction);
            }
            else
            {
                _actionList[i].DoAction();
            }
        }

        // The condition is reset after firing, so the next fire needs it to be satisfied afresh.
        _rootCondition.ResetCondition();
    }

    public void ReceiveEvent(IngameTriggerConditionBase.EventType type, IngameTriggerConditionBase.EventData data)
    {
        _rootCondition.ReceiveEvent(type, data);
        // A zero delta re-evaluates the condition right after the event without advancing
        // _elapsedTime.
        UpdateTrigger(0.0f);
    }
}
