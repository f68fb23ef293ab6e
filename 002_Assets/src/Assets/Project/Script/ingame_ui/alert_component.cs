/*
 * Keeps an in-game alert balloon pinned over a target object. Each frame it takes the target's
 * viewport position from the camera of the target's layer, maps it into world space with the
 * camera of this object's layer, then raises or lowers it by an offset chosen from this object's
 * name and the target's screen height. SetTrace must run before the first Update, because it
 * stores the target that AutoTrace reads and finds the top and bottom arrow children it toggles.
 * SetDeactive waits the given seconds, then plays the out animation through Off before hiding the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class alert_component : MonoBehaviour {


	GameObject _traceTarget;

	Transform _bottomArrow;
	
	Transform _TopArrow;

	void Update () {
		AutoTrace ();
	}


	void AutoTrace() {
		UnityEngine.Camera uiCamera = NGUITools.FindCameraForLayer(_traceTarget.layer);
		UnityEngine.Camera inGameCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		
		UnityEngine.Vector3 pos = uiCamera.WorldToViewportPoint(_traceTarget.transform.position);
		UnityEngine.Vector3 desiredPosition = inGameCamera.ViewportToWorldPoint(pos);

		float yAdd = 0.1f;
		//item알림은 그대로

		if( gameObject.name.Contains("INGAME_ALERT_MOVABLE_TOLLS") ||
			gameObject.name.Contains("INGAME_ALERT_SKILL_TURNCOUNT") ||
			gameObject.name.Contains("INGAME_ALERT_COLOR_MONOPOLY") ||
		   	gameObject.name.Contains("INGAME_STATUS_ALERT_REWARD") ||
		   	gameObject.name.Contains("INGAME_ALERT_TODAYBUFF") ||
		   	gameObject.name.Contains("INGAME_STATUS_ALERT_CITY_MAXLEVEL") ||
		   	gameObject.name.Contains("INGAME_STATUS_ALERT_CITY_CONQUERED") ||
           	gameObject.name.Contains("INGAME_ALERT_ITEM_STATUS_RESCUE")) {
			yAdd = 0.1f;
		} else if( pos.y > 0.75f ) {
			
			yAdd = -0.6f;
			
			if( _bottomArrow )
				_bottomArrow.gameObject.SetActive(false);
			if( _TopArrow )
				_TopArrow.gameObject.SetActive(true);
			
		} else {
			yAdd = 0.1f;
			if( _bottomArrow )
				_bottomArrow.gameObject.SetActive(true);
			if( _TopArrow )
				_TopArrow.gameObject.SetActive(false);
		}
		
		// Character name alerts sit closer: an above-target offset of 0.1 becomes -0.05, and the
		// below-target -0.6 becomes -0.45.
		if( gameObject.name.Contains("INGAME_ALERT_CHARACTER_NAME") ) {
			if( yAdd > 0.0f )
				yAdd = -0.05f;
			else
				yAdd = -0.45f;		
		}

		//세금관련된 것만 미니맵모드에서 x,y값 다르게 설정한다.
		if (gameObject.name.Contains("INGAME_ALERT_TAX"))
		{
			GameObject main = GameObject.Find("MainMessage");
			if (main!=null)
			{
				ingame_main im = main.GetComponent<ingame_main>();
				// On map 3 the tax alert swaps to the minimap background and shifts with the
				// target's local height; for example targetY 10 gives x +2.4 and an offset of
				// -1.1.
				if (im!=null && im.MapLogicInfo.mapID==3)
				{
					float targetY = _traceTarget.transform.localPosition.y;
					util.Find(gameObject, "img_back_original", false).SetActive(false);
					util.Find(gameObject, "img_back_minimap", false).SetActive(true);

					desiredPosition.x += targetY*0.24f;
					yAdd = targetY * -0.11f;
				}
			}
		}



		desiredPosition.y = desiredPosition.y + yAdd;
		// Depth is flattened to 0 so only the mapped x and y matter.
		desiredPosition.z = 0;


		gameObject.transform.position = desiredPosition;
	}


	public void SetTrace(GameObject go) {
		_traceTarget = go;
		_bottomArrow = util.FindChildRecursive( this.transform, "Img_frame_end_bottom", false );
		_TopArrow = util.FindChildRecursive( this.transform, "Img_frame_end_top", false );
		AutoTrace();
	}
	
	IEnumerator Off() {
		yield return StartCoroutine( util.WaitAnimation( gameObject.GetComponent<Animation>(), "ingame_alert_out") );
		gameObject.SetActive(false);
	}
	
	public IEnumerator SetDeactive(float second) {
		yield return new WaitForSeconds( second );
		// An alert that was already hidden is not animated out again.
		if( gameObject.activeSelf ) {
			StartCoroutine( Off() );
		}
	}
}
