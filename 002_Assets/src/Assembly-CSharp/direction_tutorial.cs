using UnityEngine;

using GodLib;
using Aether;


public partial class direction_tutorial : MonoBehaviour
{
    #region variable

    private ingame_main _main;
    private dummy_server _dummyServer;
    private long _enemyPlayerID = 0;

    private Transform _tutorialRoot;

    private GameObject _blockTouchBox;

    private GameObject _goBtnExit;
    public GameObject _toastBox;
    public GameObject _tooltipBox;

    private GameObject _slingshotTouchEffect;

    public bool _isGuideProcess = false;

    //추가 BEGIN: 0005689: [인게임튜토리얼] 클라이언트 튜토리얼 게임이 튕겨서 재시작할 경우 강제로 중단됨, 
    private int _savedPhaseIdx = 0;
    /// <summary>
    /// Written by the saveroom and SAVEROOM phases and read back on mission retry to resume at the
    /// saved phase, guide and cycle.
    /// </summary>
    private int _savedGuideIdx = 0;
    private int _savedRemainedCycle = 0;
    //추가 END: 0005689


    public bool _isShowBlockToll = false;
    public bool _tutorialBankrupt = false;
    public bool _waitingLoad = false;
    public float _aiDelayMin = 0f;
    public float _aiDelayMax = 0f;
    private bool _waitTooltipTouch = false;
    /// <summary>
    /// Matches the causeType passed to ShowSlingShotTouchEffect, so an effect only starts for the
    /// cause the current phase configured.
    /// </summary>
    private int _useTouchEffect = 0; // 0. 없음, 1. 슬링샷, 2. 스킬카드
    private bool _activeTouchEffect = false;
    public int _retryCount = 0;
    /// <summary>
    /// Overwritten by every USE_TOUCH_EFFECT phase; this initial value applies only until the first
    /// one runs.
    /// </summary>
    private float _waitTouchEffectTime = 2.0f; // 스킬카드나 주사위 슬링샷에 터치 효과를 주기까지의 시간.
    #endregion
}
