/*
 * Converts a target Transform's position into a 1280-wide reference space and stores it in
 * _ReCalc. The value is recomputed every Update and on each Get call. In NGUI mode, the target's
 * layer camera projects it to the screen, and GUIManager's always-on-top camera turns that into a
 * viewport point. In INGAME mode, the target's viewport point is passed through this object's
 * layer camera with ViewportToWorldPoint. GetTargetWidthHeight also returns the size of the
 * target's widget.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GetPositionMono : MonoBehaviour
{
	#region ENUM
	public enum Type
	{
		NGUI,
		INGAME,
	}
	#endregion
	
	#region PUBLIC & PRIVATE MEMBER
	public Type _calcType;
	public Transform	_trnTarget;
	public Vector3		_ReCalc;
	private Transform 	_transform;
	private UIWidget 	_cacheWidget;
	private Vector2		_cacheVec2 = new Vector2();
    #endregion

    #region MONOBEHAVIOUR METHOD
    void Awake()
	{
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		Checker();
	}
	#endregion

	#region PRIVATE METHOD
	private void Checker()
	{
		if(_trnTarget == null)
			return;
		if(_transform == null)
			_transform = transform;
		Vector3 viewport = Vector3.zero;
		if(_calcType == Type.NGUI)
		{
			Camera _cameraCur = NGUITools.FindCameraForLayer(_trnTarget.gameObject.layer);
			Vector3 screenpos = _cameraCur.WorldToScreenPoint(_trnTarget.position);
			Camera alwaysCamera = GUIManager.Instance._CameraAlwaysOnTop;
			viewport = alwaysCamera.ScreenToViewportPoint(screenpos);
		}
		else if(_calcType == Type.INGAME)
		{
			Camera camera = NGUITools.FindCameraForLayer(_trnTarget.gameObject.layer);
			Camera giveCamera = NGUITools.FindCameraForLayer(gameObject.layer); 
			// In this mode, viewport holds the world point that this object's camera gives for the
			// target's viewport point, and that point is scaled below.
			viewport = giveCamera.ViewportToWorldPoint(camera.WorldToViewportPoint(_trnTarget.position));
		}
		
		// Input Value Range
		// 720X1280
		// 1080x1920
		float calcY = 1280f * Screen.height / Screen.width;
		_ReCalc.x = 1280 * viewport.x;
		_ReCalc.y = calcY * viewport.y;
	}
	#endregion
	#region PUBLIC METHOD
	public Vector2 GetTargetPosition(Transform target)
	{
		// target이 존재하지 않는다면 0, 0, 0 리턴
		if (target == null)
		{
			return Vector2.zero;
		}
		_trnTarget = target;
		Checker();
		return new Vector2(_ReCalc.x, _ReCalc.y);
	}
	
	/// <summary>
	/// Also calls Checker, so _ReCalc is updated as a side effect. It returns zero in INGAME mode
	/// or when no widget is found, and GUISpotLight treats zero as a failure.
	/// </summary>
	public Vector2 GetTargetWidthHeight(Transform target)
	{
		if(target == null)
		{
			return Vector2.zero;
		}
		_trnTarget = target;
		Checker();
		if(_calcType == Type.NGUI)
		{
			_cacheWidget = _trnTarget.GetComponentInChildren<UIWidget>();
			if(_cacheWidget == null)
			{
				_cacheWidget = _trnTarget.GetComponent<UIWidget>();
				if( _cacheWidget == null )	return Vector2.zero;
				_cacheVec2.x = _cacheWidget.width;
				_cacheVec2.y = _cacheWidget.height;
				return _cacheVec2;
			}
			
			_cacheVec2.x = _cacheWidget.width;
			_cacheVec2.y = _cacheWidget.height;
			return _cacheVec2;
		}
		return Vector2.zero;
		
	}
	#endregion
}
