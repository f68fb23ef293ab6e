/*
 * Dims the screen with an NGUI texture whose sliced inner rect is a see-through window, placed
 * over a target and sized to it. Four block widgets surround the window, and an optional lock
 * object can be switched on. The public Show overloads set the fields _x, _y, _width and _height,
 * pick a texture, and start PlaySpotLight. That coroutine shrinks the window from the texture's
 * size down to the target size over _kAniTime. The coroutine and Show change only these fields;
 * Redraw, called every Update, pushes them into the texture, the Target transform and the block
 * widgets. Positions use a reference space 1280 units wide, whose height scales with the screen's
 * aspect ratio.
 */
using UnityEngine;
using System.Collections;
using GodLib;

[ExecuteInEditMode]
public class GUISpotLight : MonoBehaviour
{
	#region CONST
    /// <summary>
    /// Length of the window-shrinking animation in PlaySpotLight, in seconds.
    /// </summary>
    const float _kAniTime = 0.25f;
	#endregion
	
	#region PUBLIC & PRIVATE MEMBER
	// 내부 기본 속성 값
	private Transform _trnGoal, _pivot;
	private UITexture _lightPoint = null;
	private LIGHT_TYPE _lightType = LIGHT_TYPE.TRANSPARENT;
	private GetPositionMono _getPositionMono = null;
	private GameObject _goLock, _goBlocker, _goTouchEffect, _goFollow;
	/// <summary>
	/// When set to true, the next Update calls Show() once; Show() sets it back to false. In edit
	/// mode this only activates the object.
	/// </summary>
	public bool _isPlay = false;
	public Transform _TargetGameObject;
	[Range(0, 2048)]
	public float _width = 100;
	[Range(0, 2048)]
	public float _height = 50;
	/// <summary>
	/// _x and _y become the local position of Pivot/Target in the 1280-wide reference space.
	/// </summary>
	[Range(0, 1280)]
    public float _x;
	[Range(0, 1000)]
	public float _y;

	// UI 출력에 필요한 색상 및 원 알파 값
	public Color _color = Color.black;
	[Range(0.0f, 1.0f)]
	public float _alpha = 0.9f;
	
	// 락 or 터치를 하는 정보
	public bool _isLock = true;
	public bool _isTouch = true;
	
	/// <summary>
	/// A world-space offset added to the followed object's position before it is projected to the
	/// screen.
	/// </summary>
	private Vector3 _offset;
    /// <summary>
    /// When true, Redraw resizes the four block widgets every frame to match the current window.
    /// Otherwise they change only inside PlaySpotLight.
    /// </summary>
    public bool _isAutoAdjustLock = false;
	public bool _isReplaySpotLight = false;		// 스팟라이트를 반복 실행 유무
	public bool _isTouchEffect = false;			// 스팟라이트를 터치 이펙트 유무

	/// <summary>
	/// Redraw refills this rect each frame, with x and y from Target and width and height from
	/// _width and _height, then assigns it back to the texture.
	/// </summary>
	private Rect _innerRect = new Rect(0, 0, 100, 100);
	private UIWidget[] _blockWidget = new UIWidget[4];
	private Transform[] _trnBlockWidget = new Transform[4];
	public enum LIGHT_TYPE
	{
		CIRCLE,
		SQUARE,
		TRANSPARENT,
	}

	/// <summary>
	/// The setter goes through ChangeLightPointTexture, so assigning the current type does nothing.
	/// </summary>
	public LIGHT_TYPE lightType
	{
		get { return _lightType; }
		set
		{
			ChangeLightPointTexture(value);
		}
	}
	#endregion

	#region MONOBEHAVIOUR METHOD
	/// <summary>
	/// Awake and OnEnable both call InitComponent, so it runs twice on first activation and again
	/// on every re-enable. Each run also restarts SetPivot.
	/// </summary>
	void Awake()
	{
		InitComponent();
	}

	void OnEnable()
	{
		InitComponent();
	}
	
	/// <summary>
	/// Because of ExecuteInEditMode, Redraw also runs in the editor, so inspector edits to
	/// position, size, color or alpha show at once.
	/// </summary>
	void Update()
	{
		if (_isPlay)
		{
			Show ();
		}
		// 변경되는 값에 따라 Redraw 수행
		Redraw();
	}
	#endregion

	#region PUBLIC METHOD
	public void SetAlpha(float alpha)
	{
		_alpha = alpha;
	}
	/// <summary>
	/// For NGUI targets, the size comes from the target's widget, and a width or height other than
	/// -1 overrides it. For INGAME targets, -1 keeps the previous size. The position always comes
	/// from GetPositionMono. Clearing _goFollow stops Redraw from tracking an object set by the
	/// other overload.
	/// </summary>
	public void Show(Transform target, GetPositionMono.Type calcType, LIGHT_TYPE lightType = LIGHT_TYPE.CIRCLE, float width = -1, float height = -1)
	{
		if(target == null)
		{
			MLog.LogWarning("GUISpotLight - NULL target!");
			return;
		}

		_TargetGameObject = target;
		_goFollow = null;
		Vector2 pos = new Vector2();
		_getPositionMono._calcType = calcType;

		// UI의 경우, 폭과 높이를 자동계산한다. 입력값을 사용하지 않으며, 인게임의 경우는 사용자의 값을 삽입 할 수 있다.
		if (calcType == GetPositionMono.Type.NGUI)
		{
			pos = _getPositionMono.GetTargetWidthHeight(_TargetGameObject);
			// GetPositionMono returns zero when it finds no widget; the spotlight is then hidden
			// rather than drawn with a zero-size window.
			if( pos == Vector2.zero )
			{
				MLog.LogWarning("Target doesn't have NGUI WIDGET. : " + _TargetGameObject.name);
				Hide ();
				return;
			}
			_width = pos.x;
			_height = pos.y;
			if (width != -1)
				_width = width;
			if (height != -1)
				_height = height;
		}
		else
		{
			if (width != -1)
				_width = width;
			if (height != -1)
				_height = height;
		}
		if(target != null)
		{
			pos = _getPositionMono.GetTargetPosition(_TargetGameObject);
        }

        _x = pos.x;
        _y = pos.y;
        ChangeLightPointTexture(lightType);
		Show ();
	}

	
	/// <summary>
	/// When follow_target is given, the x and y arguments are replaced by the followed object's
	/// projected position, and Redraw repeats that projection every frame. Example: on a 1080x1920
	/// screen, calcY = 1280*1920/1080 ≈ 2275.6, so viewport (0.5, 0.25) maps to (640, ≈568.9).
	/// </summary>
	public void Show(float x, float y, float width, float height, LIGHT_TYPE lightType = LIGHT_TYPE.CIRCLE, GameObject follow_target = null, float xOffset = 0, float yOffset = 0)
	{
        _x = x;
		_y = y;

		_goFollow = follow_target;
		if(follow_target != null)
		{
			_offset = new Vector3(xOffset, yOffset);
			// 사용자가 지정한 인게임 오브젝트의 위치를 NGUI오브젝트에 표현해야 한다.
			Camera cam = NGUITools.FindCameraForLayer(_goFollow.layer);
			Vector3 fixedPos = cam.WorldToViewportPoint(_goFollow.transform.position + _offset);
			float calcY = 1280f * Screen.height / Screen.width;
			_x = 1280 * fixedPos.x;
			_y = calcY * fixedPos.y;
		}
		_width = width;
		_height = height;
		ChangeLightPointTexture(lightType);
		
        // Show
        Show();
    }

	/// <summary>
	/// In play mode, the coroutine is stopped and started by its string name, because StopCoroutine
	/// by name only affects coroutines started by name. The start size is the texture size minus 1,
	/// so the window opens from almost the whole texture.
	/// </summary>
	private void Show()
	{
        gameObject.SetActive(true);
		_goTouchEffect.SetActive(false);
        
        if (Application.isPlaying == false)
        {
        	_isPlay = false;
        	return;
        }
        
        StopCoroutine("PlaySpotLight");
        StartCoroutine("PlaySpotLight", new SpotLightInfo()
                                          {
                                              initialSize = new Vector2(_lightPoint.width - 1, _lightPoint.height - 1),
                                              finalSize = new Vector2(_width, _height)
                                          });
		Redraw();
		_isPlay = false;
	}

	/// <summary>
	/// Widening the window to the texture size minus 1 removes the visible hole before
	/// deactivation. Deactivating the GameObject also stops any running PlaySpotLight coroutine.
	/// </summary>
	public void Hide()
	{
		// Hide
		_width = _lightPoint.width - 1;
		_height = _lightPoint.height - 1;
		Redraw();
		
		_goTouchEffect.SetActive(false);
		gameObject.SetActive(false);
	}
    #endregion

    #region PRIVATE METHOD
   
	/// <summary>
	/// Needs the child objects Pivot, Pivot/Target, LightPoint, Blocker, TOUCH_EFFECT, Lock and
	/// Block0 to Block3. SetPivot is started before the height changes, but it waits until the end
	/// of the frame, so it reads the new height. For example, on a 1080x1920 screen, (int)(1920 *
	/// 1280/1080) gives a height of 2275.
	/// </summary>
	private void InitComponent()
	{
		// Component 초기화
		_pivot = util.GetComponent<Transform>(gameObject, "Pivot");
		_trnGoal = util.GetComponent<Transform>(gameObject, "Pivot/Target");
		_lightPoint = util.GetComponent<UITexture>(gameObject, "LightPoint");
		_getPositionMono = util.GetComponent<GetPositionMono>(gameObject, "Pivot");

		_goBlocker = util.Find(gameObject, "Blocker");
		_goBlocker.SetActive(false);

		_goTouchEffect = util.Find(gameObject, "Pivot/Target/TOUCH_EFFECT");
		_goTouchEffect.SetActive(false);

		// 처음 값
		_lightPoint.type = UIBasicSprite.Type.InnerSliced_Mojito;
		_innerRect = _lightPoint._InnerRect;

		StartCoroutine(SetPivot());
		// 풀스크린으로 작동되게끔 하는 기능
		_lightPoint.height = (int)(Screen.height * (1280.0f / Screen.width));

		_goLock = util.Find(gameObject, "Pivot/Target/Lock");
		for(int i = 0; i < 4; ++i)
		{
			_blockWidget[i] = util.GetComponent<UIWidget>(gameObject, string.Format("Pivot/Target/Lock/Block{0}", i));
			_trnBlockWidget[i] = _blockWidget[i].transform;
		}
	}

	/// <summary>
	/// This static vector is shared scratch space for every instance and is overwritten before each
	/// use.
	/// </summary>
	private static Vector3 _cachedVec3 = new Vector3();
	/// <summary>
	/// Moves Pivot by minus half the texture size, so Target's (0,0) lies half a texture to the
	/// left of and below Pivot's parent origin. Width and height are ints, so the halves use
	/// integer division: a height of 2275 gives -1137.
	/// </summary>
	private IEnumerator SetPivot()
	{
		yield return new WaitForEndOfFrame();

		_cachedVec3.x = -(_lightPoint.width / 2);
		_cachedVec3.y = -(_lightPoint.height / 2);
		_cachedVec3.z = 0;
		_pivot.localPosition = _cachedVec3;
	}

	// 화면 재계산 시작하는 부분
	private void Redraw()
	{
		if(_lightPoint == null)
			return;
		if(_trnGoal != null)
		{
            if (_goFollow != null)
            {
                Camera cam = NGUITools.FindCameraForLayer(_goFollow.layer);
                Vector3 fixedPos = cam.WorldToViewportPoint(_goFollow.transform.position + _offset);
                float calcY = 1280f * Screen.height / Screen.width;
                _x = 1280 * fixedPos.x;
                _y = calcY * fixedPos.y;
            }

            _cachedVec3.x = _x;
			_cachedVec3.y = _y;
			_cachedVec3.z = 0;
			_trnGoal.localPosition = _cachedVec3;
			_innerRect.x = _trnGoal.localPosition.x;
			_innerRect.y = _trnGoal.localPosition.y;
		}
		// 내부 값 재산정 하는 곳
		_innerRect.width = _width;
		_innerRect.height = _height;
		_lightPoint._InnerRect = _innerRect;
			
		// 색상 재산정 하는 곳
		_lightPoint.color = _color;
		_lightPoint.alpha = _alpha;

		SetLockBlock();
		SetBlockCollider();
		SetTargetObject();

		_lightPoint.MarkAsChanged();
	}

    private void SetBlockCollider()
    {
        if (_isAutoAdjustLock == false)
        {
            return;
        }
        SetBlockCollider(_width, _height);
    }

	/// <summary>
	/// The four widgets sit left (0), right (1), below (2) and above (3) the window, relative to
	/// Lock under Target. Example: with a texture of 1280x2275, Target at (640, 1000) and a 200x100
	/// window, the left and right widths are 540 each, the lower height is 950, the upper height is
	/// 1225, and the upper and lower widths are 300. With _isTouch false the window size becomes 0,
	/// so the blocks close the gap.
	/// </summary>
	private void SetBlockCollider(float width, float height)
	{
		if(_isTouch == false)
		{
			width = 0;
            height = 0;
		}
		_cachedVec3.x = 0;
		_cachedVec3.y = 0;
		_cachedVec3.z = 0;

		// Set Size
		_cachedVec3.x = -(width / 2);
        _trnBlockWidget[0].localPosition = _cachedVec3;
        _blockWidget[0].width = (int)_trnGoal.localPosition.x - (int)(width / 2);
        _blockWidget[0].height = 2000;

        _cachedVec3.x = width / 2;
        _trnBlockWidget[1].localPosition = _cachedVec3;
        _blockWidget[1].width = _lightPoint.width - (int)(_trnGoal.localPosition.x + width / 2);
        _blockWidget[1].height = 2000;

        _cachedVec3.x = 0;
        _cachedVec3.y = -(height / 2);
        _trnBlockWidget[2].localPosition = _cachedVec3;
        _blockWidget[2].width = (int)width + 100;
        _blockWidget[2].height = (int)_trnGoal.localPosition.y - (int)(height / 2);

        _cachedVec3.y = height / 2;
        _trnBlockWidget[3].localPosition = _cachedVec3;
        _blockWidget[3].width = (int)width + 100;
        _blockWidget[3].height = _lightPoint.height - (int)(_trnGoal.localPosition.y + height / 2);
	}

	/// <summary>
	/// Assigning the target each frame keeps GetPositionMono.Update computing positions for the
	/// current target.
	/// </summary>
	private void SetTargetObject()
	{
		if(_TargetGameObject == null)
			return;
		if(_getPositionMono == null)
			return;
		_getPositionMono._trnTarget = _TargetGameObject;
	}
	
	private void SetLockBlock()
	{
		if(_isLock == true)
		{
			_goLock.SetActive(true);
		}
		else
		{
			_goLock.SetActive(false);
        }
    }

    /// <summary>
    /// The Blocker stays active while the window shrinks. The block widgets get the final size
    /// first, so input is limited to the end area during the animation. Example: with t at 0.5, a
    /// width going from 1279 to 200 is 739.5. Only the fields change here; Redraw applies them.
    /// With replay on, the next run starts after 2.5 s under the same name, so Show() or Hide()
    /// still stop it.
    /// </summary>
    private IEnumerator PlaySpotLight(SpotLightInfo info)
    {
        _goBlocker.SetActive(true);
        float elapsed = 0.0f;

        float initialInnerWidth = info.initialSize.x;
		float initialInnerHeight = info.initialSize.y;
		float targetInnerWidth = info.finalSize.x;
		float targetInnerHeight = info.finalSize.y;
        float t = 0;

		SetBlockCollider(targetInnerWidth, targetInnerHeight);
        while (t < 1.0f)
        {
            _width = Mathf.Lerp(initialInnerWidth, targetInnerWidth, t);
			_height = Mathf.Lerp(initialInnerHeight, targetInnerHeight, t);

            elapsed += Time.deltaTime;
            t = elapsed / _kAniTime;
            yield return null;
        }

        _width = targetInnerWidth;
		_height = targetInnerHeight;
		SetBlockCollider(_width, _height);

        _goBlocker.SetActive(false);
		// Touch EFFECT
		if(_isTouchEffect == true)
		{
			_goTouchEffect.SetActive(true);
		}
        // 이펙트 반복 유무
        if (_isReplaySpotLight == true)
        {
            yield return new WaitForSeconds(2.5f);
            _goBlocker.SetActive(true);
            StartCoroutine("PlaySpotLight", new SpotLightInfo()
                                              {
                                                  initialSize = new Vector2(_lightPoint.width - 1, _lightPoint.height - 1),
                                                  finalSize = new Vector2(targetInnerWidth, targetInnerHeight)
                                              });
        }
    }

    /// <summary>
    /// _lightType starts as TRANSPARENT, so requesting TRANSPARENT first loads no texture.
    /// TRANSPARENT also keeps whatever border the previous type set.
    /// </summary>
    private void ChangeLightPointTexture(LIGHT_TYPE lightType)
    {
		if(_lightType == lightType)
			return;
		_lightType = lightType;
		if(_lightType == LIGHT_TYPE.CIRCLE)
		{
            UtilForNGUI.SetTexture2(_lightPoint, "Sprite/common_spotlight_circle_dim");
			_lightPoint.border = new Vector4(10, 10, 10, 10);
		}
		if(_lightType == LIGHT_TYPE.SQUARE)
		{
			UtilForNGUI.SetTexture2(_lightPoint, "Sprite/common_spotlight_square_dim");
			_lightPoint.border = new Vector4(30, 30, 30, 30);
		}
		if(_lightType == LIGHT_TYPE.TRANSPARENT)
		{
			UtilForNGUI.SetTexture2(_lightPoint, "Sprite/common_spotlight_transparent");
		}
	}
	#endregion
}
/// <summary>
/// Packs both sizes into one object, because StartCoroutine by name accepts a single argument.
/// </summary>
public class SpotLightInfo
{
    public Vector2 initialSize;
    public Vector2 finalSize;
}
