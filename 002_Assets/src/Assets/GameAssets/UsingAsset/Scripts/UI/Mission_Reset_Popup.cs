/*
 * Shows a popup that closes itself 2.5 seconds after Initialize, using a coroutine that waits and
 * then closes with its own popup info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GodLib;

public class Mission_Reset_Popup : POPUP_Base {

	protected override void Awake() {
		//사운드로 인한 타이밍 문제로 Initialize의 시점을 조정한다.
		_BindComponent = false;
		base.Awake();
	}

	public override void Initialize() {
		base.Initialize( );

		StartCoroutine(CoWaitAndClose(2.5f));
	}

	IEnumerator CoWaitAndClose(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		PopupManager.ClosePopupEx(	_PopupInfo, gameObject);
	}
}
