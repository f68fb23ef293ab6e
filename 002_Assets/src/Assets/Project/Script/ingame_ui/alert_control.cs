/*
 * Manages the alert balloons attached to one object. It keeps two slots of currently shown alerts,
 * creates each named alert prefab once under the UI alert mount and reuses it by name afterwards,
 * and runs the in and out animations as coroutines on this object. Init must run before any alert
 * is shown, since it supplies the main controller, the name of the child that alerts trace and the
 * mount they are parented to. It also sends a shared status string to the server, skipping a
 * status equal to the last one sent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class alert_control : MonoBehaviour {
	Dictionary<string, GameObject> _alertMap = new Dictionary<string, GameObject>();
	GameObject _uiAlertMount = null;
	ingame_main _main;
	/// <summary>
	/// Slots indexed by alertIdx, so only 0 and 1 are valid.
	/// </summary>
	GameObject[] _curAlerts = new GameObject[2];
	string _mountName;
	/// <summary>
	/// Set true by On and false by the Off coroutine; if an alert is shown again while its out
	/// animation plays, the pending hide is skipped.
	/// </summary>
	bool _lastSetActiveState;

	// 캐릭터의 상태를 서버로 통지할때 이전 상태와 비교하여 통지량을 줄이기위한 변수.
	string _prevSharedStatus = string.Empty;

	public GameObject[] CurAlerts {
		get { return _curAlerts; }
	}

	public void Init(ingame_main main, string mountName) {
		_main = main;
		_mountName = mountName;
		_uiAlertMount = util.FindChildRecursive( _main.GetUIRoot().transform, "alert_mount", false ).gameObject;
		
		_curAlerts[0] = null;
		_curAlerts[1] = null;
	}

	public GameObject GetAlert(string name) {
		if( !_alertMap.ContainsKey( name ) )
			return null;
		return _alertMap[name];
	}

	//풍선 타입으로 _second초 실행
	public GameObject OnShowAlert(string name, float second, int alertIdx = 0) {
		// When this object is inactive nothing is shown and null is returned, since coroutines
		// cannot run on an inactive object.
		if( gameObject.activeSelf) {
			GameObject ret = OnShowAlert(name, alertIdx);
			StartCoroutine( ret.GetComponent<alert_component>().SetDeactive(second) );
            return ret;
		}
		return null;
	}
	
	//풍선 타입으로 켬
	public GameObject OnShowAlert(string name, int alertIdx = 0) {
		Transform mount = util.FindChildRecursive(gameObject.transform, _mountName, false);
		
		return On(mount.gameObject, name, alertIdx);
	}

	//별도의 애니메이션으로 나왔다들어감.
	public GameObject OnShowItemAlert(string name, int alertIdx = 0) {
		Transform mount = util.FindChildRecursive(gameObject.transform, _mountName, false);
		
		return On(mount.gameObject, name,alertIdx,true);
	}
	
	/// <summary>
	/// Item alerts play in and out and then hide themselves; other alerts play in, then loop the
	/// "ingame_alert_ing" clip when the prefab has one and stay visible.
	/// </summary>
	IEnumerator Show(GameObject goAllert, bool isItemAlert) {
		if (isItemAlert)
		{
			yield return StartCoroutine( util.WaitAnimation( goAllert.GetComponent<Animation>(), "ingame_item_in") );
			yield return StartCoroutine( util.WaitAnimation( goAllert.GetComponent<Animation>(), "ingame_item_out") );
			goAllert.SetActive( false );
            
            yield break;
        }

        yield return StartCoroutine( util.WaitAnimation( goAllert.GetComponent<Animation>(), "ingame_alert_in") );
		if( goAllert.GetComponent<Animation>() != null && goAllert.GetComponent<Animation>().GetClip( "ingame_alert_ing" ) != null ) {
			goAllert.GetComponent<Animation>().Play( "ingame_alert_ing" );
		}
	}
	
	GameObject On(GameObject popupPos, string name, int alertIdx = 0, bool isItemAlert = false) {
		_lastSetActiveState = true;
		 
		// The same alert already visible in the slot is returned as is, without restarting its
		// animation; a different one is hidden first.
		if( _curAlerts[alertIdx] != null && _curAlerts[alertIdx].activeSelf ) {
			if( _curAlerts[alertIdx].name == name ) {
				return _curAlerts[alertIdx];
			}
			_curAlerts[alertIdx].SetActive(false);
		}


		if( _alertMap.ContainsKey( name ) ) {
			_curAlerts[alertIdx] = _alertMap[name];
			_curAlerts[alertIdx].SetActive(true);
		} else {
            // First use of a name loads the prefab from this path; the map entry makes every later
            // request reuse the same instance.
            var sPath = "UI/Prefab/InGame/" + name;
			_curAlerts[alertIdx] = NGUITools.AddChild(_uiAlertMount, ResourceManager.Load<GameObject>(sPath));
			_curAlerts[alertIdx].AddComponent<alert_component>();
			_curAlerts[alertIdx].name = name;
			_alertMap.Add(name, _curAlerts[alertIdx]);

			GamePlayer player = gameObject.GetComponent<GamePlayer>();
			if( player != null ) {
				UIWidget[] widgets =_curAlerts[alertIdx].GetComponentsInChildren<UIWidget>( true );
				foreach( UIWidget w in widgets ) {
					// Raises widget depth per player slot so their alerts stack; SlotIndex 2 adds
					// 2*5+30 = 40.
					w.depth += player.SlotIndex * 5 + 30;
				}
			}

		}
		
		// Positions the alert at once, before its first Update.
		_curAlerts[alertIdx].GetComponent<alert_component>().SetTrace(popupPos);
		StartCoroutine( Show(_curAlerts[alertIdx], isItemAlert) );	
		return _curAlerts[alertIdx];
	}
	
	IEnumerator Off(GameObject goAllert, bool immediately = false) {
		if( goAllert != null && goAllert.activeSelf ) {
			_lastSetActiveState = false;
			if( !immediately ) {
				yield return StartCoroutine( util.WaitAnimation(goAllert.GetComponent<Animation>(), "ingame_alert_out") );	
			}
			if( _lastSetActiveState == false )
				goAllert.SetActive( false );
		}
	}

	public void Off(string name) {
		if( !_alertMap.ContainsKey( name ) )
			return;

		GameObject go = _alertMap[name];
		if( gameObject.activeSelf ) {
			StartCoroutine( Off(go) );
		} else {
			// With this object inactive the alert is hidden directly, without the out animation.
			go.SetActive(false);
		}
	}
	
	public void OffCurrentAlert(int alertIdx = 0, bool immediately = false) {
		StartCoroutine( Off(_curAlerts[alertIdx], immediately) );
		// The slot is freed immediately while the started coroutine still animates the old object
		// out.
		_curAlerts[alertIdx] = null;
	}

	public void SendOnceInTurn_CG_SHARED_STATUS(string status) {
		// Repeated identical statuses are not resent; ClearRecord_CG_SHARED_STATUS resets this so
		// the next status always goes out.
		if( _prevSharedStatus == status ) return;
		_prevSharedStatus = status;

		P_CG_SHARED_STATUS packet = new P_CG_SHARED_STATUS();
		byte[] buf = Utility.StringToByte(status, -1);
		System.Buffer.BlockCopy(buf, 0, packet.status, 0, buf.Length);
		NetworkManager.Instance.Post_Send(packet.Encoding());
	}
	
	public void ClearRecord_CG_SHARED_STATUS() {
		this._prevSharedStatus = string.Empty;
	}
}
