/*
 * Shows a speech-bubble tooltip: it sizes a box sprite around a label, can reserve room for a
 * "Tap" mark under the text, turns on the one tail child matching the arrow direction, places it
 * along the box edge, and moves the whole object to the given position. InitComponent caches parts
 * and deactivates the object; Initialize stores the settings and calls SetUI, which ends by
 * activating the object, so OnEnable starts CoSetUI and the open animation. CoSetUI redoes the
 * layout one frame later while bSetUI is false, then reveals the tap mark at once or after
 * _touchDelayed seconds. OnDisable stops the animation coroutines and shrinks the object to zero
 * scale.
 */
using System.Collections;

using UnityEngine;



public class GameGuideLobbyTooltip : MonoBehaviour
{
    /// <summary>
    /// Lets Awake, Initialize and OnEnable all call InitComponent while only the first call does
    /// the work.
    /// </summary>
    private bool _bInit = false;

    private string _desc;       // 출력될 텍스트
    private string _arrowType;  // 말풍선 화살표방향 ("left", "top", "right", "bottom")
    private int _dist1 = 0;               // 주시대상과의 간격
    private int _dist2 = 0;               // Image 끝과 Text 끝의 간격
    private float _posX = 0;                // 문서 상 X 좌표
    private float _posY = 0;                // 문서 상 Y 좌표
    private int _fontSize = 0;            // 문서 상 폰트사이즈
    private bool _needClipping = false;        // 문서 상 클리핑 여부
    private string _resizeDirection;  // 조정 방향 ("plus", "minus")
    private int _playIdleMode = 0;
    private bool _bTouchMark = false;
    private float _touchDelayed = 0f;

    private UILabel _lblDesc;
    private UISprite _spBox;
    private Animation _ani;

    private void Awake()
    {
        InitComponent();
    }

    private void InitComponent()
    {
        if (_bInit)
        {
            return;
        }
        // The label and the box are found by child name, and the Animation must sit on this same
        // object.
        _lblDesc = util.GetComponent<UILabel>(this.gameObject, "Label");
        _ani = gameObject.GetComponent<Animation>();
        _spBox = util.Find(gameObject, "box").GetComponent<UISprite>();
        // Auto-play is off so clips start only from StartOpenAnimation, and the object stays
        // hidden until SetUI activates it.
        _ani.playAutomatically = false;
        gameObject.SetActive(false);
        _bInit = true;
    }

    private bool bInitiailzed = false;
    private bool bSetUI = false;

    public void Initialize(string desc, string arrowType, int dist1, int dist2, float posX,
        float posY, int fontSize, bool needClipping, string resizeDirection, int playIdleMode, bool bTouchMark, float touchDelayed)
    {
        // Runs first because an inactive object has not yet had Awake called, so the cached parts
        // may still be missing.
        InitComponent();
        _desc = desc;
        _arrowType = arrowType;
        _dist1 = dist1;
        _dist2 = dist2;
        _posX = posX;
        _posY = posY;
        _fontSize = fontSize;
        _needClipping = needClipping;
        _resizeDirection = resizeDirection;
        _playIdleMode = playIdleMode;
        _bTouchMark = bTouchMark;
        _touchDelayed = touchDelayed;

        SetUI();

        bInitiailzed = true;
    }

    /// <summary>
    /// UI 조정 수행
    /// </summary>
    private void SetUI()
    {
        _lblDesc.text = _desc;
        if (_needClipping)
        {
            UIPanel panel = gameObject.AddComponent<UIPanel>();
            panel.depth = 100;
        }

        _lblDesc.text = _desc;
        _lblDesc.fontSize = _fontSize;

        // box 크기 기본 설정
        _spBox.width = _lblDesc.width + _dist2;
        _spBox.height = _lblDesc.height + _dist2;

        // 정렬 보정
        float offset = System.Convert.ToSingle(_dist1);

        GameObject obTouchMark = util.Find(gameObject, "Tap");
        obTouchMark.SetActive(false);

        if (!_bTouchMark)
        {
            //Text
            _lblDesc.width = _lblDesc.width + _dist2;
            _lblDesc.height = _lblDesc.height + _dist2;

            _lblDesc.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else// 터치마크 있다면
        {
            
            UILabel lblTapMark = util.Find(obTouchMark, "TapLabel").GetComponent<UILabel>();
            // Space kept under the text for the tap mark, e.g. a tap label 30 high at y -10 gives
            // 50, so the text moves up by 25.
            float offsetYPos = lblTapMark.height + Mathf.Abs(lblTapMark.transform.localPosition.y) * 2;

            // The wider of the text and the tap label sets the box width, and the narrower one is
            // shifted by half the difference, e.g. 200 against 120 moves the tap by 40.
            if (_lblDesc.width > lblTapMark.width)
            {
                //Box
                _spBox.width = _lblDesc.width + _dist2;
                //Text
                _lblDesc.transform.localPosition = new Vector3(0f, offsetYPos * 0.5f, 0f);
                //Tap
                obTouchMark.transform.localPosition = new Vector3((_lblDesc.width - lblTapMark.width) * 0.5f, -_lblDesc.height * 0.5f, 0f);
            }
            else
            {
                //Box
                _spBox.width = lblTapMark.width + _dist2;
                //Text
                _lblDesc.transform.localPosition = new Vector3((lblTapMark.width - _lblDesc.width) * 0.5f, offsetYPos * 0.5f, 0f);
                //Tap
                obTouchMark.transform.localPosition = new Vector3(0f, -_lblDesc.height * 0.5f, 0f);
            }

            // The box height adds the reserved tap space, cast to int because widget sizes are
            // integers.
            _spBox.height = _lblDesc.height + (int)offsetYPos + _dist2;
        }
        
        // 테일 보정
        for (int i = 0; i < _spBox.transform.childCount; i++)
        {
            _spBox.transform.GetChild(i).gameObject.SetActive(_spBox.transform.GetChild(i).name == _arrowType);
        }

        // "minus" gives half the side minus _dist1 and "plus" gives _dist1 minus half the side;
        // with width 220, a top arrow and _dist1 30 that is 80 or -80. The halving is integer
        // division, and any other value keeps offset at _dist1.
        switch (_resizeDirection)
        {
            case "minus":
                if (_arrowType == "top" || _arrowType == "bottom")
                {
                    offset = _spBox.width / 2 - offset;
                }
                else if (_arrowType == "left" || _arrowType == "right")
                {
                    offset = _spBox.height / 2 - offset;
                }
                break;
            case "plus":
                if (_arrowType == "top" || _arrowType == "bottom")
                {
                    offset -= _spBox.width / 2;
                }
                else if (_arrowType == "left" || _arrowType == "right")
                {
                    offset -= _spBox.height / 2;
                }
                break;
        }

        // 테일 최종 포지션 적용
        Vector3 tailPos = new Vector3(0, 0, 0);
        // The tail sits 7 units inside the edge named by _arrowType, shifted by offset along that
        // edge.
        switch (_arrowType)
        {
            case "top":
                util.Find(_spBox.gameObject, _arrowType).transform.localPosition = new Vector3(offset, (_spBox.height / 2f) - 7, 0f);
                tailPos = new Vector3(-offset, -((_spBox.height / 2f) + 23), 0f);
                break;
            case "bottom":
                util.Find(_spBox.gameObject, _arrowType).transform.localPosition = new Vector3(offset, -((_spBox.height / 2f) - 7), 0f);
                tailPos = new Vector3(-offset, (_spBox.height / 2f) + 23, 0f); ;
                break;
            case "left":
                util.Find(_spBox.gameObject, _arrowType).transform.localPosition = new Vector3(-((_spBox.width / 2f) - 7), offset, 0f);
                tailPos = new Vector3((_spBox.width / 2f) + 23, -offset, 0f);
                break;
            case "right":
                util.Find(_spBox.gameObject, _arrowType).transform.localPosition = new Vector3((_spBox.width / 2f) - 7, offset, 0f);
                tailPos = new Vector3(-((_spBox.width / 2f) + 23), -offset, 0f);
                break;
        }

        tailPos = new Vector3(_posX, _posY, 0f);
        // The tooltip is placed at _posX/_posY in its parent's local space.
        transform.localPosition = tailPos;

        // Turning the object on from inactive runs OnEnable, which starts the coroutines below.
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        InitComponent();
        // Started by name so the string-based StopCoroutine calls in StopAllCoroutines can end
        // them.
        StartCoroutine("CoSetUI");
        StartCoroutine("StartOpenAnimation");
    }

    private IEnumerator CoSetUI()
    {
        if (!bSetUI)
        {
            // Blanks the label and waits for the end of the frame before laying out again with the
            // stored settings.
            _lblDesc.SetText(string.Empty);
            yield return new WaitForEndOfFrame();
            SetUI();
        }

        yield return new WaitForEndOfFrame();

        // The tap mark is revealed only after one more end-of-frame wait.
        if (_bTouchMark)
        {
            if (_touchDelayed > 0f)
            {
                StartCoroutine("WaitTouchMark");
            }
            else
            {
                ShowTouchMark();
            }
        }
    }

    private void OnDisable()
    {
        // This calls the class's own StopAllCoroutines, which ends only the named coroutines and
        // the animation.
        StopAllCoroutines();
        transform.localScale = new Vector3(0f, 0f);
    }

    /// <summary>
    /// 열기 입장 애니메이션
    /// </summary>
    IEnumerator StartOpenAnimation()
    {
        SoundInfo soundInfo = new SoundInfo();
        soundInfo.isBGM = false;
        soundInfo.soundName = "Sound/FX_Tutorial_BubbleStart";

        SoundManager.instance.Play(soundInfo);

        // Plays the bubble sound, then waits until the "tutorial_tooltip_in" clip finishes; idle
        // mode 0 ends the routine there.
        yield return StartCoroutine(util.WaitAnimation(gameObject.GetComponent<Animation>(), "tutorial_tooltip_in"));

        if (_playIdleMode == 0)
        {
            yield break;
        }

        // Mode 2 gives "tutorial_tooltip_idle_02"; the fixed leading 0 gives three digits for
        // values above 9.
        string clipName = string.Format("tutorial_tooltip_idle_0{0}", _playIdleMode);

        // Waits for three end-of-frame points before the idle clip starts.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        _ani.Play(clipName);
    }

    IEnumerator WaitTouchMark()
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(_touchDelayed);

        ShowTouchMark();
    }

    #region 외부 접근용 메서드들

    /// <summary>
    /// Hides MonoBehaviour.StopAllCoroutines for calls through this type; _ani is checked because
    /// this can run before InitComponent.
    /// </summary>
    public void StopAllCoroutines()
    {
        StopCoroutine("StartOpenAnimation");
        StopCoroutine("WaitTouchMark");

        if (_ani != null)
        {
            _ani.Stop();
        }
    }
    private void ShowTouchMark()
    {
        // Looks the Tap child up again on each call instead of using a cached reference.
        GameObject obTouchMark = util.Find(gameObject, "Tap");
        obTouchMark.SetActive(true);
    }

    #endregion
}
